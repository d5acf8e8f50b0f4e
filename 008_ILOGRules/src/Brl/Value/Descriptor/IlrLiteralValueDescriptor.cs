using System;
using System.Globalization;
using System.Text;
using ILOG.Rules.Brl.Brldf;
using ILOG.Rules.Brl.SyntaxTree;
using ILOG.Rules.Vocabulary.Model;

namespace ILOG.Rules.Brl.Value.Descriptor
{
	/// <summary>
	/// The value descriptor of the literal concepts: numbers, quoted strings and characters,
	/// booleans and quoted dates.
	/// </summary>
	internal class IlrLiteralValueDescriptor : IlrAbstractValueDescriptor
	{
		private readonly IlrValueDescriptorHelper.LiteralKind _kind;

		public IlrLiteralValueDescriptor(IlrConcept concept, IlrValueDescriptorHelper.LiteralKind kind)
			: base(concept)
		{
			_kind = kind;
		}

		public override string GetParsableRepresentation(IlrBRLDefinition definition)
		{
			return "{" + GetConcept().GetIdentifier() + "}";
		}

		public override string GetDefaultValue(IlrBRLDefinition definition)
		{
			switch (_kind)
			{
				case IlrValueDescriptorHelper.LiteralKind.Number:
					return "0";
				case IlrValueDescriptorHelper.LiteralKind.String:
					return "\"\"";
				case IlrValueDescriptorHelper.LiteralKind.Boolean:
					// Only this kind reads the definition, so a Boolean default needs a non-null
					// definition.
					return definition.GetKeyword("false");
			}
			// Characters and dates have no default.
			return null;
		}

		public override object GetValue(string text, IlrBRLDefinition definition)
		{
			// Without a definition the invariant culture applies. Only dates use the culture;
			// numbers always parse invariantly.
			return Parse(text, definition == null ? CultureInfo.InvariantCulture : definition.GetLocale(), true);
		}

		public override object GetValue(string text)
		{
			return Parse(text, CultureInfo.InvariantCulture, false);
		}

		private object Parse(string text, CultureInfo culture, bool quoted)
		{
			text = text.Trim();
			switch (_kind)
			{
				case IlrValueDescriptorHelper.LiteralKind.Number:
					long l;
					// Integers that fit in an int come back as int, larger ones as long. For
					// example, "3000000000" gives a long.
					if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out l))
						return l >= int.MinValue && l <= int.MaxValue ? (object)(int)l : l;
					// Anything not an integer, such as "1.5", is read as a double. Non-numeric
					// text throws FormatException.
					return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
				case IlrValueDescriptorHelper.LiteralKind.String:
					return quoted ? Unquote(text) : text;
				case IlrValueDescriptorHelper.LiteralKind.Character:
					// The first character is kept; empty text throws.
					return (quoted ? Unquote(text) : text)[0];
				case IlrValueDescriptorHelper.LiteralKind.Boolean:
					// Only "true" or "false" in any case are accepted, not localized keywords.
					return bool.Parse(text);
				case IlrValueDescriptorHelper.LiteralKind.Date:
					return DateTime.Parse(quoted ? Unquote(text) : text, culture);
			}
			return text;
		}

		public override bool CheckValue(IlrSyntaxTree.Node node, object value)
		{
			switch (_kind)
			{
				case IlrValueDescriptorHelper.LiteralKind.Number:
					return value is int || value is long || value is double || value is decimal || value is float;
				case IlrValueDescriptorHelper.LiteralKind.String:
					return value is string;
				case IlrValueDescriptorHelper.LiteralKind.Character:
					return value is char;
				case IlrValueDescriptorHelper.LiteralKind.Boolean:
					return value is bool;
				case IlrValueDescriptorHelper.LiteralKind.Date:
					return value is DateTime;
			}
			// Kinds not listed accept any non-null value.
			return value != null;
		}

		public override string GetPersistentText(object value)
		{
			// The round-trip format keeps the full date, time and kind.
			if (value is DateTime)
				return ((DateTime)value).ToString("o", CultureInfo.InvariantCulture);
			// Lower case, because Convert.ToString would give "True".
			if (value is bool)
				return (bool)value ? "true" : "false";
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		public override string GetLocalizedText(object value, IlrBRLDefinition definition)
		{
			CultureInfo culture = definition == null ? CultureInfo.InvariantCulture : definition.GetLocale();
			switch (_kind)
			{
				case IlrValueDescriptorHelper.LiteralKind.String:
					return Quote(Convert.ToString(value, CultureInfo.InvariantCulture), '"');
				case IlrValueDescriptorHelper.LiteralKind.Character:
					return Quote(Convert.ToString(value, CultureInfo.InvariantCulture), '\'');
				case IlrValueDescriptorHelper.LiteralKind.Boolean:
					return definition == null ? GetPersistentText(value) : definition.GetKeyword((bool)value ? "true" : "false");
				case IlrValueDescriptorHelper.LiteralKind.Date:
					// Short date of the culture, which GetValue parses back with the same culture.
					return Quote(((DateTime)value).ToString("d", culture), '"');
			}
			return GetPersistentText(value);
		}

		/// <summary>Removes the quotes around a string literal and its escapes.</summary>
		internal static string Unquote(string text)
		{
			// Quotes are removed only when both ends carry the same quote character. A backslash
			// keeps the next character literally, except \n and \t. A trailing lone backslash
			// stays.
			if (text.Length >= 2 && (text[0] == '"' || text[0] == '\'') && text[text.Length - 1] == text[0])
				text = text.Substring(1, text.Length - 2);
			StringBuilder buffer = new StringBuilder(text.Length);
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (c == '\\' && i + 1 < text.Length)
				{
					c = text[++i];
					if (c == 'n') c = '\n';
					else if (c == 't') c = '\t';
				}
				buffer.Append(c);
			}
			return buffer.ToString();
		}

		private static string Quote(string text, char quote)
		{
			// Backslashes are escaped first, so the ones added before quotes are not doubled: a"b
			// gives "a\"b".
			return quote + text.Replace("\\", "\\\\").Replace(quote.ToString(), "\\" + quote) + quote;
		}
	}
}
