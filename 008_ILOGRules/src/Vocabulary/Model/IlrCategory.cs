namespace ILOG.Rules.Vocabulary.Model
{
	/// <summary>
	/// A rule category: vocabulary elements tagged with it are offered only to rules of that
	/// category.
	/// </summary>
	public sealed class IlrCategory
	{
		private readonly string _label;

		public IlrCategory(string label)
		{
			_label = label;
		}

		public string GetLabel()
		{
			return _label;
		}

		public override string ToString()
		{
			return _label;
		}
	}
}
