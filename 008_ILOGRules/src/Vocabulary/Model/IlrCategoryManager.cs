using System.Collections;
using System.Collections.Specialized;

namespace ILOG.Rules.Vocabulary.Model
{
	/// <summary>
	/// The categories of a vocabulary, by label. The any category is shared by all vocabularies.
	/// </summary>
	public class IlrCategoryManager
	{
		public const string ANY_CATEGORY_NAME = "Any";

		public static readonly IlrCategory ANY_CATEGORY = new IlrCategory(ANY_CATEGORY_NAME);

		private readonly ListDictionary _categories = new ListDictionary();

		public IlrCategoryManager()
		{
			_categories.Add(ANY_CATEGORY_NAME, ANY_CATEGORY);
		}

		/// <summary>All categories, the any category first.</summary>
		public ICollection GetCategories()
		{
			return _categories.Values;
		}

		/// <summary>The category of that label, or null if there is none.</summary>
		public IlrCategory GetCategory(string label)
		{
			return label == null ? null : (IlrCategory)_categories[label];
		}

		/// <summary>The category of that label, created when it is new.</summary>
		public IlrCategory AddCategory(string label)
		{
			IlrCategory category = GetCategory(label);
			if (category == null)
			{
				category = new IlrCategory(label);
				_categories.Add(label, category);
			}
			return category;
		}

		/// <summary>
		/// The categories of an element from its "categories" property, a comma-separated list of
		/// labels; an element without it belongs to the any category, and an empty list to none.
		/// </summary>
		public IList GetCategories(IlrVocabularyElement element)
		{
			ArrayList result = new ArrayList();
			string labels = element.GetProperty("categories") as string;
			if (labels == null)
			{
				result.Add(ANY_CATEGORY);
				return result;
			}
			foreach (string label in labels.Split(','))
			{
				string l = label.Trim();
				if (l.Length > 0)
					result.Add(ANY_CATEGORY_NAME.Equals(l) ? ANY_CATEGORY : AddCategory(l));
			}
			return result;
		}
	}
}
