using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace ILOG.Rules
{
	/// <summary>
	/// String formatting, joining, escaping and splitting helpers.
	/// </summary>
	public static class StringExtensions
	{
		/// <summary>
		/// Formats with the invariant culture.
		/// </summary>
		public static string FormatString(this string format, params object[] args)
		{
			return string.Format(CultureInfo.InvariantCulture, format, args);
		}

		/// <summary>
		/// The part of the text before the first occurrence of the separator, or the whole text
		/// when the separator does not occur.
		/// </summary>
		public static string SubstringBeforeFirst(this string text, string separator)
		{
			int index = text.IndexOf(separator, StringComparison.Ordinal);
			return index < 0 ? text : text.Substring(0, index);
		}

		/// <summary>
		/// Appends the text of each item to builder (a new one if null), separated by separator.
		/// </summary>
		public static StringBuilder StringConcat<T>(this IEnumerable<T> items, string separator, Func<T, string> toText, StringBuilder builder = null)
		{
			if (builder == null)
			{
				builder = new StringBuilder();
			}
			bool first = true;
			foreach (T item in items)
			{
				if (!first)
				{
					builder.Append(separator);
				}
				first = false;
				builder.Append(toText(item));
			}
			return builder;
		}

		/// <summary>
		/// Replaces each line break (CR LF, CR or LF) by the replacement.
		/// </summary>
		public static string ReplaceNewLines(this string text, string replacement)
		{
			return text.Replace("\r\n", replacement).Replace("\r", replacement).Replace("\n", replacement);
		}

		/// <summary>
		/// Puts a backslash before each backslash and each of the given characters.
		/// </summary>
		public static string Escape(this string text, string specialChars)
		{
			StringBuilder result = new StringBuilder(text.Length);
			foreach (char c in text)
			{
				if (c == '\\' || specialChars.IndexOf(c) != -1)
				{
					result.Append('\\');
				}
				result.Append(c);
			}
			return result.ToString();
		}

		/// <summary>
		/// Splits "{a,b}" into "a" and "b": the text between open and close, cut at each separator
		/// that no backslash escapes, with the escapes removed.
		/// </summary>
		public static IEnumerable<string> Itemize(this string text, char open, char close, char separator)
		{
			string body = text.Trim();
			if (body.Length >= 2 && body[0] == open && body[body.Length - 1] == close)
			{
				body = body.Substring(1, body.Length - 2);
			}
			List<string> items = new List<string>();
			if (body.Length == 0)
			{
				return items;
			}
			StringBuilder item = new StringBuilder();
			for (int i = 0; i < body.Length; i++)
			{
				char c = body[i];
				if (c == '\\' && i + 1 < body.Length)
				{
					item.Append(body[++i]);
				}
				else if (c == separator)
				{
					items.Add(item.ToString());
					item.Length = 0;
				}
				else
				{
					item.Append(c);
				}
			}
			items.Add(item.ToString());
			return items;
		}

		/// <summary>
		/// The text without any white space: "Foo[ , ]" gives "Foo[,]".
		/// </summary>
		public static string RemoveAllWhiteSpaces(this string text)
		{
			StringBuilder result = new StringBuilder(text.Length);
			foreach (char c in text)
			{
				if (!char.IsWhiteSpace(c))
				{
					result.Append(c);
				}
			}
			return result.ToString();
		}
	}
}
