// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
using System.Globalization;

namespace ILOG.J2CsMapping.Util
{
	/// <summary>
	/// Identifier character classes of the C# language (Java's Character.isJavaIdentifier*).
	/// </summary>
	public static class Character
	{
		/// <summary>A letter (Lu, Ll, Lt, Lm, Lo, Nl) or '_'.</summary>
		public static bool IsCSharpIdentifierStart(char c)
		{
			if (c == '_')
				return true;
			switch (char.GetUnicodeCategory(c))
			{
				case UnicodeCategory.UppercaseLetter:
				case UnicodeCategory.LowercaseLetter:
				case UnicodeCategory.TitlecaseLetter:
				case UnicodeCategory.ModifierLetter:
				case UnicodeCategory.OtherLetter:
				case UnicodeCategory.LetterNumber:
					return true;
			}
			return false;
		}

		/// <summary>A start character, a digit, a combining mark, a connector or a formatting character.</summary>
		public static bool IsCSharpIdentifierPart(char c)
		{
			if (IsCSharpIdentifierStart(c))
				return true;
			switch (char.GetUnicodeCategory(c))
			{
				case UnicodeCategory.DecimalDigitNumber:
				case UnicodeCategory.NonSpacingMark:
				case UnicodeCategory.SpacingCombiningMark:
				case UnicodeCategory.ConnectorPunctuation:
				case UnicodeCategory.Format:
					return true;
			}
			return false;
		}
	}
}
