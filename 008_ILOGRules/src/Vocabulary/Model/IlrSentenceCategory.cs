namespace ILOG.Rules.Vocabulary.Model
{
	/// <summary>
	/// The kind of a sentence: how it reads in a rule. One instance each.
	/// </summary>
	public sealed class IlrSentenceCategory
	{
		/// <summary>A value: "the age of {0}".</summary>
		public static readonly IlrSentenceCategory NAVIGATION_LITERAL = new IlrSentenceCategory("navigation");
		/// <summary>A condition: "{0} is a minor".</summary>
		public static readonly IlrSentenceCategory PREDICATE_LITERAL = new IlrSentenceCategory("predicate");
		/// <summary>An action: "set the age of {0} to {1}".</summary>
		public static readonly IlrSentenceCategory ACTION_LITERAL = new IlrSentenceCategory("action");
		/// <summary>An operator: "{0} + {1}".</summary>
		public static readonly IlrSentenceCategory OPERATOR_LITERAL = new IlrSentenceCategory("operator");
		/// <summary>Adds to a collection: "add {1} to the children of {0}".</summary>
		public static readonly IlrSentenceCategory COLLECTION_ADD_LITERAL = new IlrSentenceCategory("collectionAdd");
		/// <summary>Removes from a collection: "remove {1} from the children of {0}".</summary>
		public static readonly IlrSentenceCategory COLLECTION_REMOVE_LITERAL = new IlrSentenceCategory("collectionRemove");

		public static readonly IlrSentenceCategory[] VALUES = { NAVIGATION_LITERAL, PREDICATE_LITERAL, ACTION_LITERAL, OPERATOR_LITERAL, COLLECTION_ADD_LITERAL, COLLECTION_REMOVE_LITERAL };

		private readonly string _name;

		private IlrSentenceCategory(string name)
		{
			_name = name;
		}

		public string GetName()
		{
			return _name;
		}

		public override string ToString()
		{
			return _name;
		}
	}
}
