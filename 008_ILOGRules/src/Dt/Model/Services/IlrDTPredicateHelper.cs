using System;
using System.Text.RegularExpressions;
using ILOG.Rules.Dt.Model.Expression;
using ILOG.Rules.Vocabulary.Model;
using ILOG.Rules.Vocabulary.Model.Helper;

namespace ILOG.Rules.Dt.Model.Services
{
	/// <summary>
	/// Recognizes the predicates of condition cells from the identifier of their fact type,
	/// "class/method(parameter types)", such as
	/// "ilog.rules.brl.Number/isLessThan(ilog.rules.brl.Number)".
	/// </summary>
	public static class IlrDTPredicateHelper
	{
		private static readonly string[] FloatTypes = { "System.Single", "System.Double", "System.Decimal", "float", "double", "decimal" };
		private static readonly string[] IntTypes = { "System.Byte", "System.SByte", "System.Int16", "System.UInt16", "System.Int32", "System.UInt32", "System.Int64", "System.UInt64", "byte", "short", "int", "long" };
		private static readonly Regex Placeholder = new Regex(@"\{0\}");

		/// <summary>The fact type identifier of the predicate's sentence, or "" when it has none.</summary>
		public static string GetSentenceIdentifier(IlrDTExpressionInstance predicate)
		{
			IlrDTExpressionDefinition definition = predicate.GetDefinition();
			IlrSentence sentence = definition == null ? null : definition.GetSentence();
			return sentence == null ? string.Empty : sentence.GetFactType().GetIdentifier();
		}

		public static bool IsIsEquals(string sentenceId)
		{
			return MethodName(sentenceId) == "equals";
		}

		public static bool IsDoesNotEquals(string sentenceId)
		{
			return MethodName(sentenceId) == "doesNotEqual";
		}

		public static bool IsIsLessThan(string sentenceId)
		{
			return MethodName(sentenceId) == "isLessThan";
		}

		public static bool IsIsLessThanOrEquals(string sentenceId)
		{
			return MethodName(sentenceId) == "isLessThanOrEquals";
		}

		public static bool IsIsGreaterThan(string sentenceId)
		{
			return MethodName(sentenceId) == "isGreaterThan";
		}

		public static bool IsIsGreaterThanOrEquals(string sentenceId)
		{
			return MethodName(sentenceId) == "isGreaterThanOrEquals";
		}

		/// <summary>Between, both bounds included ("isBetween" or "isBetweenII").</summary>
		public static bool IsIsBetweenII(string sentenceId)
		{
			string name = MethodName(sentenceId);
			return name == "isBetween" || name == "isBetweenII";
		}

		public static bool IsIsBetweenIE(string sentenceId)
		{
			return MethodName(sentenceId) == "isBetweenIE";
		}

		public static bool IsIsBetweenEI(string sentenceId)
		{
			return MethodName(sentenceId) == "isBetweenEI";
		}

		public static bool IsIsBetweenEE(string sentenceId)
		{
			return MethodName(sentenceId) == "isBetweenEE";
		}

		public static bool IsIsIn(string sentenceId)
		{
			return MethodName(sentenceId) == "isIn";
		}

		public static bool IsIsNotIn(string sentenceId)
		{
			return MethodName(sentenceId) == "isNotIn";
		}

		/// <summary>A number concept other than the number concept itself that stands for a floating-point type.</summary>
		public static bool IsFloatAlias(IlrConcept concept)
		{
			return IsAlias(concept, FloatTypes);
		}

		/// <summary>A number concept other than the number concept itself that stands for an integer type.</summary>
		public static bool IsIntAlias(IlrConcept concept)
		{
			return IsAlias(concept, IntTypes);
		}

		/// <summary>
		/// The format of a parameter of a predicate, taken from the "shortFormatter" of its fact
		/// type ("= {0}", "[{0},{0}]"): for parameter n, the text up to the (n+1)-th "{0}" after the
		/// previous one, the last parameter taking the rest. Null when the fact type has no
		/// formatter or fewer placeholders.
		/// </summary>
		public static string GetPredicateFormat(DTContext context, IlrSentence sentence, int argIndex)
		{
			string formatter = sentence.GetFactType().GetProperty("shortFormatter") as string;
			if (formatter == null)
				return null;
			MatchCollection matches = Placeholder.Matches(formatter);
			if (argIndex < 0 || argIndex >= matches.Count)
				return null;
			int start = argIndex == 0 ? 0 : matches[argIndex - 1].Index + matches[argIndex - 1].Length;
			int end = argIndex == matches.Count - 1 ? formatter.Length : matches[argIndex].Index + matches[argIndex].Length;
			return formatter.Substring(start, end - start);
		}

		private static bool IsAlias(IlrConcept concept, string[] types)
		{
			if (concept == null || concept.GetIdentifier() == IlrVocabularyHelper.NUMBER_CONCEPT || !IlrVocabularyHelper.IsNumber(concept))
				return false;
			string original = concept.GetProperty("original_type") as string;
			return original != null && Array.IndexOf(types, original) >= 0;
		}

		private static string MethodName(string sentenceId)
		{
			if (sentenceId == null)
				return null;
			int slash = sentenceId.IndexOf('/');
			int paren = sentenceId.IndexOf('(', slash + 1);
			return paren < 0 ? sentenceId.Substring(slash + 1) : sentenceId.Substring(slash + 1, paren - slash - 1);
		}
	}
}
