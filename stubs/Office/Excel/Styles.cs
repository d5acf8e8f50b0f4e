// Stands in for the Excel host's object model (Microsoft.Office.Interop.Excel), in memory.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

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

		/// <summary>Takes the named cell styles of a workbook's styles part, with their fill and font colours.</summary>
		internal void Load(XElement styleSheet)
		{
			XNamespace x = styleSheet.Name.Namespace;
			List<XElement> formats = styleSheet.Elements(x + "cellStyleXfs").Elements(x + "xf").ToList();
			foreach (XElement cellStyle in styleSheet.Elements(x + "cellStyles").Elements(x + "cellStyle"))
			{
				Style style = this[(string)cellStyle.Attribute("name")] ?? Add((string)cellStyle.Attribute("name"));
				XElement format = formats[(int)cellStyle.Attribute("xfId")];
				XElement fill = styleSheet.Elements(x + "fills").Elements(x + "fill").ElementAt((int?)format.Attribute("fillId") ?? 0);
				XAttribute fillColor = fill.Elements(x + "patternFill").Elements(x + "fgColor").Attributes("rgb").FirstOrDefault();
				if (fillColor != null) style.Interior.Color = OleColor(fillColor.Value);
				XElement font = styleSheet.Elements(x + "fonts").Elements(x + "font").ElementAt((int?)format.Attribute("fontId") ?? 0);
				XAttribute fontColor = font.Elements(x + "color").Attributes("rgb").FirstOrDefault();
				if (fontColor != null) style.Font.Color = OleColor(fontColor.Value);
			}
		}

		/// <summary>An ARGB colour of the styles part (AARRGGBB) as an OLE colour (0x00BBGGRR).</summary>
		private static int OleColor(string argb)
		{
			int rgb = System.Convert.ToInt32(argb.Substring(argb.Length - 6), 16);
			return (rgb >> 16) | (rgb & 0xFF00) | ((rgb & 0xFF) << 16);
		}

		public IEnumerator GetEnumerator()
		{
			return _styles.GetEnumerator();
		}
	}
}
