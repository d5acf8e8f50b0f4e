using System;
using System.Collections;
using System.Globalization;
using ILOG.Rules.Dt.Error;
using ILOG.Rules.Dt.Model.Expression;
using ILOG.Rules.Vocabulary.Model;
using ILOG.Rules.Vocabulary.Model.Helper;

namespace ILOG.Rules.Dt.Expression
{
	/// <summary>
	/// The text given to a place holder by an expression instance. Its value is that of the
	/// literal it holds, read for the place holder's concept: a number (long when integral,
	/// else double), a string between double quotes, true or false, a character between single
	/// quotes, a date, the identifier of a concept instance, or for a collection "{a, b}" the
	/// list of the item values.
	/// </summary>
	public class ExpressionParameter : IlrDTExpressionParameter
	{
		private readonly ExpressionInstance _instance;
		private readonly int _index;
		private readonly string _text;
		private IlrDTErrorManagerImpl _errorManager;

		public ExpressionParameter(ExpressionInstance instance, int index, string text)
		{
			_instance = instance;
			_index = index;
			_text = text;
		}

		public ExpressionInstance GetExpressionInstance()
		{
			return _instance;
		}

		public IlrDTExpressionPlaceHolder GetPlaceHolder()
		{
			return _instance.GetDefinition().GetPlaceHolders()[_index];
		}

		public string GetText()
		{
			return _text;
		}

		public object GetValue()
		{
			if (_text == null)
				return null;
			IlrDTExpressionPlaceHolder placeHolder = GetPlaceHolder();
			if (placeHolder.GetCardinality() == IlrCardinality.MULTIPLE_LITERAL)
			{
				ArrayList values = new ArrayList();
				foreach (string item in ExpressionHelper.SplitCollection(_text))
				{
					object value = ReadValue(item, placeHolder.GetConcept());
					if (value == null)
						return null;
					values.Add(value);
				}
				return values;
			}
			return ReadValue(_text.Trim(), placeHolder.GetConcept());
		}

		public bool IsLiteral()
		{
			return GetValue() != null;
		}

		public IlrCardinality GetCardinality()
		{
			return GetPlaceHolder().GetCardinality();
		}

		/// <summary>
		/// A literal of the place holder's concept, or an expression that reads as a value of it.
		/// </summary>
		public bool IsValid()
		{
			return GetErrorManager().IsEmpty();
		}

		public IlrDTErrorManager GetErrorManager()
		{
			if (_errorManager == null)
			{
				_errorManager = new IlrDTErrorManagerImpl();
				if (_text == null || _text.Trim().Length == 0)
					_errorManager.AddError(new ExpressionError(ExpressionError.ERROR, "The parameter " + (_index + 1) + " is empty.", null));
				else if (!IsLiteral() && GetCardinality() != IlrCardinality.MULTIPLE_LITERAL
					&& _instance.GetManager().ReadTerm(_text, GetPlaceHolder().GetConcept()) == null)
					_errorManager.AddError(new ExpressionError(ExpressionError.ERROR, "The parameter '" + _text + "' is not a value of the expected type.", _text));
			}
			return _errorManager;
		}

		/// <summary>The value of a literal text for a concept, or null when it is none.</summary>
		internal static object ReadValue(string text, IlrConcept concept)
		{
			if (text.Length == 0)
				return null;
			if (text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"')
				return concept == null || IlrVocabularyHelper.IsString(concept) ? text.Substring(1, text.Length - 2) : null;
			if (concept == null)
				return null;
			if (IlrVocabularyHelper.IsNumber(concept))
			{
				long l;
				double d;
				if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out l))
					return l;
				if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
					return d;
				return null;
			}
			if (IlrVocabularyHelper.IsBoolean(concept))
				return text == "true" ? (object)true : text == "false" ? (object)false : null;
			if (IlrVocabularyHelper.IsCharacter(concept))
				return text.Length == 3 && text[0] == '\'' && text[2] == '\'' ? (object)text[1] : null;
			string id = concept.GetIdentifier();
			if (id == "ilog.rules.brl.Date" || id == "ilog.rules.brl.SimpleDate")
			{
				DateTime date;
				return DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out date) ? (object)date : null;
			}
			IlrConceptInstance instance = ExpressionParser.FindInstance(concept.GetVocabulary(), text);
			return instance == null ? null : instance.GetIdentifier();
		}

		public override string ToString()
		{
			return _text;
		}
	}
}
