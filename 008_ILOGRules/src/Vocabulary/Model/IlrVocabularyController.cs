namespace ILOG.Rules.Vocabulary.Model
{
	/// <summary>
	/// The services of a vocabulary: its cache and its categories.
	/// </summary>
	public class IlrVocabularyController
	{
		private readonly IlrCacheManager _cacheManager = new IlrCacheManager();
		private readonly IlrCategoryManager _categoryManager = new IlrCategoryManager();

		public IlrCacheManager GetCacheManager()
		{
			return _cacheManager;
		}

		public IlrCategoryManager GetCategoryManager()
		{
			return _categoryManager;
		}
	}
}
