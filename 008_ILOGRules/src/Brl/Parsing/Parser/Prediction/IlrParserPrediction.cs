using ILOG.Rules.Vocabulary.Model;

namespace ILOG.Rules.Brl.Parsing.Parser.Prediction
{
	/// <summary>
	/// A text that may come at an offset of a rule text: a keyword or phrase, a variable, a
	/// value or a placeholder.
	/// </summary>
	public class IlrParserPrediction
	{
		/// <summary>The kinds of prediction.</summary>
		public enum Kind
		{
			Keyword,
			Vocabulary,
			Variable,
			Value,
			PlaceHolder
		}

		private readonly string _proposal;
		private readonly Kind _kind;
		private readonly IlrVocabularyElement _element;
		private readonly IlrConcept _concept;

		/// <summary>A value proposal.</summary>
		public IlrParserPrediction(string proposal)
			: this(proposal, Kind.Value, null, null)
		{
		}

		public IlrParserPrediction(string proposal, Kind kind, IlrVocabularyElement element, IlrConcept concept)
		{
			_proposal = proposal;
			_kind = kind;
			_element = element;
			_concept = concept;
		}

		/// <summary>The text proposed.</summary>
		public string GetProposal()
		{
			return _proposal;
		}

		public Kind GetKind()
		{
			return _kind;
		}

		/// <summary>The vocabulary element the proposal comes from, or null.</summary>
		public IlrVocabularyElement GetElement()
		{
			return _element;
		}

		/// <summary>The concept of the predicted expression, or null.</summary>
		public IlrConcept GetConcept()
		{
			return _concept;
		}

		public override bool Equals(object obj)
		{
			IlrParserPrediction other = obj as IlrParserPrediction;
			return other != null && other._proposal == _proposal;
		}

		public override int GetHashCode()
		{
			return _proposal.GetHashCode();
		}

		public override string ToString()
		{
			return _proposal;
		}
	}
}
