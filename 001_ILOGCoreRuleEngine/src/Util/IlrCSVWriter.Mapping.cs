/*
 * Writes comma-separated records to a TextWriter, one field at a time. WriteField puts the
 * separator and a space before every field after the first in a record. EndRecord writes a newline
 * and resets that state, so a caller writes all fields of a record and then calls EndRecord.
 */
using System.Text;
using System.IO;
using ILOG.J2CsMapping.IO;
using System;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Util
{
	[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrCSVWriter
	{
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private const char DEFAULT_SEP = ',';
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private char fieldSep;
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private System.IO.TextWriter writer;
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private bool needSeparator = false;
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private System.Text.StringBuilder buf = new System.Text.StringBuilder();
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public IlrCSVWriter(System.IO.TextWriter w, char sep)
		{
			{
				writer = w;
				fieldSep = sep;
			}
		}
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public IlrCSVWriter(System.IO.TextWriter w) : this(w, DEFAULT_SEP)
		{
		}
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public void  EndRecord()
		{
			needSeparator = false;
			writer.Write('\n');
		}
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public void  WriteField(object value)
		{
			// A null value throws NullReferenceException here. An empty string writes no quotes at
			// all, so fields "a", "", "b" come out as "a", , "b".
			string v = value.ToString();
			if (needSeparator)
			{
				writer.Write(fieldSep);
				writer.Write(' ');
			}
			if (!v.Equals("")) 
			{
				writer.Write("\"" + QuotedValue(v) + "\"");
			}
			needSeparator = true;
		}
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private string QuotedValue(string v)
		{
			if (v.IndexOf("\"") != - 1)
			{
				// Clears the shared buffer before it is reused, then doubles each quote, so say
				// "hi" becomes say ""hi"".
				buf.Length = 0;
				for (int i = 0; i < v.Length; i++)
				{
					if (v[i] == '"')
					{
						buf.Append("\"\"");
					}
					else
					{
						buf.Append(v[i]);
					}
				}
				return buf.ToString();
			}
			return v;
		}
	}
}
