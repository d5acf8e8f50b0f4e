using System;
using System.Text;

namespace ILOG.Rules.Vocabulary.Model.Helper
{
	/// <summary>
	/// Lexical rules of the vocabulary texts: quoted variable names and escaped characters.
	/// </summary>
	public static class IlrVocabularyLexicalHelper
	{
		/// <summary>
		/// True when the name can be written between single quotes as a variable: not blank, and
		/// without quote or control characters.
		/// </summary>
		public static bool IsQuotedVariable(string name)
		{
			if (name == null || name.Trim().Length == 0)
				return false;
			foreach (char c in name)
			{
				if (c == '\'' || char.IsControl(c))
					return false;
			}
			return true;
		}

		/// <summary>
		/// Replaces the escapes \\, \", \', \n, \r, \t and \uXXXX by the characters they stand for;
		/// any other backslash is kept.
		/// </summary>
		public static string Unescape(string text)
		{
			if (text == null || text.IndexOf('\\') < 0)
				return text;
			StringBuilder sb = new StringBuilder(text.Length);
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (c != '\\' || i + 1 == text.Length)
				{
					sb.Append(c);
					continue;
				}
				char n = text[++i];
				switch (n)
				{
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case '\\': case '"': case '\'': sb.Append(n); break;
					case 'u':
						if (i + 4 < text.Length)
						{
							sb.Append((char)Convert.ToInt32(text.Substring(i + 1, 4), 16));
							i += 4;
							break;
						}
						goto default;
					default: sb.Append('\\').Append(n); break;
				}
			}
			return sb.ToString();
		}
	}
}
