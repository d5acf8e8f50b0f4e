using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ILOG.Rules.Dtx.RuleTeamServer
{
	/// <summary>
	/// Reads cells copied as text: comma-separated values, or tab-separated when the first line
	/// has a tab (as a spreadsheet copies them); quoted fields may hold separators, quotes ("")
	/// and line breaks.
	/// </summary>
	public static class CsvReader
	{
		/// <summary>
		/// Reads the rows, each a string[] of the same length: the largest field count, returned
		/// in itemCount. Missing fields are null; so are empty ones when emptyAsNull is true.
		/// </summary>
		public static IList ParseCsv(TextReader reader, ref int itemCount, bool emptyAsNull)
		{
			string text = reader.ReadToEnd();
			int firstLineEnd = text.IndexOf('\n');
			char separator = (firstLineEnd < 0 ? text : text.Substring(0, firstLineEnd)).IndexOf('\t') >= 0 ? '\t' : ',';
			List<List<string>> rows = new List<List<string>>();
			List<string> row = new List<string>();
			StringBuilder field = new StringBuilder();
			bool quoted = false;
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (quoted)
				{
					if (c != '"')
						field.Append(c);
					else if (i + 1 < text.Length && text[i + 1] == '"')
						field.Append(text[++i]);
					else
						quoted = false;
				}
				else if (c == '"')
					quoted = true;
				else if (c == separator)
					row.Add(EndField(field, emptyAsNull));
				else if (c == '\n' || c == '\r')
				{
					if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
						i++;
					row.Add(EndField(field, emptyAsNull));
					rows.Add(row);
					row = new List<string>();
				}
				else
					field.Append(c);
			}
			if (field.Length > 0 || row.Count > 0)
			{
				row.Add(EndField(field, emptyAsNull));
				rows.Add(row);
			}
			ArrayList result = new ArrayList();
			itemCount = 0;
			foreach (List<string> r in rows)
				itemCount = System.Math.Max(itemCount, r.Count);
			foreach (List<string> r in rows)
			{
				string[] values = new string[itemCount];
				r.CopyTo(values);
				result.Add(values);
			}
			return result;
		}

		private static string EndField(StringBuilder field, bool emptyAsNull)
		{
			string value = field.ToString();
			field.Length = 0;
			return value.Length == 0 && emptyAsNull ? null : value;
		}
	}
}
