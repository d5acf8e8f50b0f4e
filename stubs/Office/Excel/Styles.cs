// Stands in for the Excel host's object model (Microsoft.Office.Interop.Excel), in memory.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Excel
{
	/// <summary>The cell styles of a workbook, with the built-in Normal, Good, Bad and Neutral ones.</summary>
	public class Styles : IEnumerable
	{
		private readonly List<Style> _styles = new List<Style>();

		internal Styles()
		{
			// Built-in styles, colours as OLE colours (0x00BBGGRR).
			Add("Normal");
			Style good = Add("Good"), bad = Add("Bad"), neutral = Add("Neutral");
			good.Interior.Color = 0xCEEFC6; good.Font.Color = 0x006100;
			bad.Interior.Color = 0xCEC7FF; bad.Font.Color = 0x06009C;
			neutral.Interior.Color = 0x9CEBFF; neutral.Font.Color = 0x00659C;
		}

		public int Count
		{
			get { return _styles.Count; }
		}

		public Style this[object Index]
		{
			get { return Index is string ? _styles.Find(s => s.Name == (string)Index) : _styles[System.Convert.ToInt32(Index) - 1]; }
		}

		public Style Add(string Name, object BasedOn = null)
		{
			if (_styles.Exists(s => s.Name == Name))
			{
				throw new System.Runtime.InteropServices.COMException("A style named '" + Name + "' exists.");
			}
			Style style = new Style(Name);
			_styles.Add(style);
			return style;
		}

		public IEnumerator GetEnumerator()
		{
			return _styles.GetEnumerator();
		}
	}
}
