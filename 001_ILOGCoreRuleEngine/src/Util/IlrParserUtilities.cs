using System;
using System.ComponentModel;
using System.Text;

namespace ILOG.CoreRuleEngine.Util
{
	/// <summary>
	/// Reads source-code literals: a string in double quotes or a character in single quotes,
	/// with the escapes \n \t \b \r \f \\ \' \".
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrParserUtilities
	{
		/// <summary>
		/// Returns the string written by a string literal, such as "a\n".
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static string ParseStringLiteral(string source)
		{
			return Unescape(source.Substring(1, source.Length - 2));
		}

		/// <summary>
		/// Returns the character written by a character literal, such as '\t'.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static char ParseCharacterLiteral(string source)
		{
			string value = Unescape(source.Substring(1, source.Length - 2));
			if (value.Length != 1)
				throw new FormatException(source);
			return value[0];
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private static string Unescape(string text)
		{
			StringBuilder buffer = new StringBuilder(text.Length);
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (c == '\\' && i + 1 < text.Length)
				{
					c = text[++i];
					switch (c)
					{
						case 'n': c = '\n'; break;
						case 't': c = '\t'; break;
						case 'b': c = '\b'; break;
						case 'r': c = '\r'; break;
						case 'f': c = '\f'; break;
					}
				}
				buffer.Append(c);
			}
			return buffer.ToString();
		}
	}
}
