using System;
using System.Collections.Generic;
using System.Text;

namespace ILOG.Rules.Windows.Forms
{
	/// <summary>
	/// Builds small RTF documents for rich tool tips.
	/// </summary>
	public static class RtfPainter
	{
		private const string Header = @"{\rtf1\ansi\deff0{\fonttbl{\f0\fswiss Tahoma;}}\f0\fs16 ";

		/// <summary>
		/// The header in bold, then the text.
		/// </summary>
		public static string FormatAsRtfWithHeader(string header, string text)
		{
			return Header + @"\b " + Escape(header) + @"\b0\par " + Escape(text) + "}";
		}

		/// <summary>
		/// One bullet a line, with the text that toText gives for each item.
		/// </summary>
		public static string FormatAsRtfList<T>(IEnumerable<T> items, Converter<T, string> toText)
		{
			StringBuilder rtf = new StringBuilder(Header);
			bool first = true;
			foreach (T item in items)
			{
				if (!first)
					rtf.Append(@"\par ");
				first = false;
				rtf.Append(@"\bullet  ").Append(Escape(toText(item)));
			}
			return rtf.Append('}').ToString();
		}

		private static string Escape(string text)
		{
			StringBuilder result = new StringBuilder();
			foreach (char c in text ?? string.Empty)
			{
				if (c == '\\' || c == '{' || c == '}')
					result.Append('\\').Append(c);
				else if (c == '\n')
					result.Append(@"\par ");
				else if (c == '\r')
					continue;
				else if (c > 127)
					result.Append(@"\u").Append((int)(short)c).Append('?');
				else
					result.Append(c);
			}
			return result.ToString();
		}
	}
}
