using ILOG.Rules.Vocabulary.Model;

namespace ILOG.Rules.Dt.Model.Services
{
	/// <summary>
	/// A predicate that a condition cell can apply to its column's value: its sentence and the
	/// text that follows the value, such as "is between {1} and {2}".
	/// </summary>
	public class IlrDTPredicateDescriptor
	{
		private readonly IlrSentence _sentence;
		private readonly string _text;

		public IlrDTPredicateDescriptor(IlrSentence sentence, string text)
		{
			_sentence = sentence;
			_text = text;
		}

		public IlrSentence GetSentence()
		{
			return _sentence;
		}

		/// <summary>The fact type identifier, as the predicate helper reads it.</summary>
		public string GetIdentifier()
		{
			return _sentence.GetFactType().GetIdentifier();
		}

		public string GetText()
		{
			return _text;
		}

		public override string ToString()
		{
			return _text;
		}
	}
}
