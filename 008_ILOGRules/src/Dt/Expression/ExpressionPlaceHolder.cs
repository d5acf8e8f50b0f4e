using ILOG.Rules.Dt.Model.Expression;
using ILOG.Rules.Vocabulary.Model;

namespace ILOG.Rules.Dt.Expression
{
	/// <summary>
	/// A place holder of an expression definition, such as "&lt;a number&gt;": the concept and
	/// cardinality of the role it fills, and its default value.
	/// </summary>
	public class ExpressionPlaceHolder : IlrDTExpressionPlaceHolder
	{
		private readonly string _text;
		private readonly string _defaultValue;
		private readonly IlrConcept _concept;
		private readonly IlrCardinality _cardinality;

		public ExpressionPlaceHolder(string text, string defaultValue, IlrConcept concept, IlrCardinality cardinality)
		{
			_text = text;
			_defaultValue = defaultValue;
			_concept = concept;
			_cardinality = cardinality ?? IlrCardinality.SINGLE_LITERAL;
		}

		public string GetText()
		{
			return _text;
		}

		public string GetDefaultValue()
		{
			return _defaultValue;
		}

		public IlrCardinality GetCardinality()
		{
			return _cardinality;
		}

		public IlrConcept GetConcept()
		{
			return _concept;
		}

		public bool IsValid()
		{
			return _concept != null;
		}

		public override string ToString()
		{
			return _text;
		}
	}
}
