// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
using System;
using System.Globalization;
using System.Text;
using ILOG.J2CsMapping.Util;

namespace ILOG.J2CsMapping.Text
{
	/// <summary>
	/// Formats and parses DateTime values with a Java date pattern (java.text.SimpleDateFormat),
	/// translated to a .NET custom format.
	/// </summary>
	public class SimpleDateFormat : DateFormat
	{
		private readonly CultureInfo culture;
		private string format;

		public SimpleDateFormat(string pattern, CultureInfo culture)
		{
			this.culture = culture ?? CultureInfo.CurrentCulture;
			ApplyPattern(pattern);
		}

		public void ApplyPattern(string pattern)
		{
			format = Translate(pattern);
		}

		public override string Format(object obj)
		{
			return ((DateTime)obj).ToString(format, culture);
		}

		public override object ParseObject(string source)
		{
			DateTime result;
			if (source == null || !DateTime.TryParseExact(source.Trim(), format, culture, DateTimeStyles.AllowWhiteSpaces, out result))
				throw new ParseException("Unparseable date: \"" + source + "\"");
			return result;
		}

		/// <summary>
		/// Java pattern letters to .NET ones; quoted text and other characters stay literal.
		/// </summary>
		private static string Translate(string pattern)
		{
			StringBuilder result = new StringBuilder();
			int i = 0;
			while (i < pattern.Length)
			{
				char c = pattern[i];
				if (c == '\'')
				{
					int end = pattern.IndexOf('\'', i + 1);
					if (end == i + 1)
					{
						result.Append("\\'");
						i += 2;
						continue;
					}
					if (end < 0)
						end = pattern.Length;
					foreach (char q in pattern.Substring(i + 1, end - i - 1))
						Literal(result, q);
					i = end + 1;
					continue;
				}
				int count = 1;
				while (i + count < pattern.Length && pattern[i + count] == c)
					count++;
				i += count;
				switch (c)
				{
					case 'y': result.Append(count == 2 ? "yy" : "yyyy"); break;
					case 'M': result.Append('M', Math.Min(count, 4)); break;
					case 'd': result.Append(count >= 2 ? "dd" : "d"); break;
					case 'H': case 'h': case 'm': case 's': result.Append(c, Math.Min(count, 2)); break;
					case 'k': result.Append('H', Math.Min(count, 2)); break;
					case 'K': result.Append('h', Math.Min(count, 2)); break;
					case 'S': result.Append('f', Math.Min(count, 7)); break;
					case 'E': result.Append(count >= 4 ? "dddd" : "ddd"); break;
					case 'a': result.Append("tt"); break;
					case 'z': case 'Z': result.Append("zzz"); break;
					case 'G': result.Append("gg"); break;
					default:
						for (int n = 0; n < count; n++)
							Literal(result, c);
						break;
				}
			}
			return result.Length == 1 ? "%" + result : result.ToString();
		}

		/// <summary>A character that stands for itself: escaped, except white space.</summary>
		private static void Literal(StringBuilder result, char c)
		{
			if (!char.IsWhiteSpace(c))
				result.Append('\\');
			result.Append(c);
		}
	}
}
