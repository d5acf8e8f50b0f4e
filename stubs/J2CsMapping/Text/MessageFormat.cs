// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
using System;
using System.Globalization;
using System.Text;

namespace ILOG.J2CsMapping.Text
{
	/// <summary>
	/// Java's java.text.MessageFormat: "{n}" stands for argument n, text inside single quotes is
	/// literal and "''" is one quote.
	/// </summary>
	public static class MessageFormat
	{
		public static string Format(string pattern, params object[] arguments)
		{
			StringBuilder result = new StringBuilder();
			bool quoted = false;
			for (int i = 0; i < pattern.Length; i++)
			{
				char c = pattern[i];
				if (c == '\'')
				{
					if (i + 1 < pattern.Length && pattern[i + 1] == '\'')
					{
						result.Append('\'');
						i++;
					}
					else
						quoted = !quoted;
				}
				else if (c == '{' && !quoted)
				{
					int end = pattern.IndexOf('}', i);
					if (end < 0)
						throw new ArgumentException("Unmatched braces in the pattern: " + pattern);
					string element = pattern.Substring(i + 1, end - i - 1);
					int comma = element.IndexOf(',');
					int index = int.Parse((comma < 0 ? element : element.Substring(0, comma)).Trim(), CultureInfo.InvariantCulture);
					if (arguments == null || index >= arguments.Length)
						result.Append('{').Append(index).Append('}');
					else
						result.Append(ToText(arguments[index]));
					i = end;
				}
				else
					result.Append(c);
			}
			return result.ToString();
		}

		private static string ToText(object argument)
		{
			if (argument == null)
				return "null";
			IFormattable formattable = argument as IFormattable;
			return formattable != null ? formattable.ToString(null, CultureInfo.CurrentCulture) : argument.ToString();
		}
	}
}
