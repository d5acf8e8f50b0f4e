using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace ILOG.Rules.Dtx.Office2007
{
	/// <summary>
	/// The named cell styles that decision table sheets use in an Excel 2007 workbook, and the
	/// indexes of their cell formats in the workbook's styles part. Styles missing from the part
	/// are added to it when it is saved.
	/// </summary>
	public class Styles
	{
		/// <summary>The style of the condition column headers.</summary>
		public const string ConditionHeaderStyle = "DT Header1";

		/// <summary>The style of the action column headers.</summary>
		public const string ActionHeaderStyle = "DT Header2";

		/// <summary>The style of the condition cells.</summary>
		public const string ConditionStyle = "Condition";

		/// <summary>The style of the action cells.</summary>
		public const string ActionStyle = "Action";

		private const string SpreadsheetNamespace = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";

		private static readonly string[] DefaultStyleNames = { ConditionHeaderStyle, ActionHeaderStyle, ConditionStyle, ActionStyle };

		private readonly Dictionary<string, int> _indexes = new Dictionary<string, int>();
		private readonly List<string> _created = new List<string>();

		// The counts of the styles part these styles go into; until one is loaded, those of the
		// built-in empty workbook.
		private int _fontCount = 1;
		private int _fillCount = 2;
		private int _borderCount = 1;
		private int _cellStyleFormatCount = 1;
		private int _cellFormatCount = 1;

		public Styles()
		{
		}

		/// <param name="createDefaultStyles">True to create the decision table styles at once.</param>
		public Styles(bool createDefaultStyles)
		{
			if (createDefaultStyles)
			{
				CreateDefaultStyles();
			}
		}

		/// <summary>
		/// The index of the cell format of a style.
		/// </summary>
		public int GetStyleIndex(string name)
		{
			return _indexes[name];
		}

		/// <summary>
		/// Reads the counts of a styles part and the decision table styles it already has.
		/// </summary>
		public void Load(XmlDocument styleDocument)
		{
			XmlNamespaceManager nsmgr = CreateNamespaceManager(styleDocument);
			XmlElement root = styleDocument.DocumentElement;
			_fontCount = root.SelectNodes("x:fonts/x:font", nsmgr).Count;
			_fillCount = root.SelectNodes("x:fills/x:fill", nsmgr).Count;
			_borderCount = root.SelectNodes("x:borders/x:border", nsmgr).Count;
			_cellStyleFormatCount = root.SelectNodes("x:cellStyleXfs/x:xf", nsmgr).Count;
			XmlNodeList cellFormats = root.SelectNodes("x:cellXfs/x:xf", nsmgr);
			_cellFormatCount = cellFormats.Count;
			foreach (XmlElement cellStyle in root.SelectNodes("x:cellStyles/x:cellStyle", nsmgr))
			{
				string name = cellStyle.GetAttribute("name");
				for (int i = 0; i < cellFormats.Count; i++)
				{
					if (((XmlElement)cellFormats[i]).GetAttribute("xfId") == cellStyle.GetAttribute("xfId") && !_indexes.ContainsKey(name))
					{
						_indexes[name] = i;
					}
				}
			}
		}

		/// <summary>
		/// Creates the decision table styles that are not there yet.
		/// </summary>
		public void CreateDefaultStyles()
		{
			foreach (string name in DefaultStyleNames)
			{
				if (!_indexes.ContainsKey(name))
				{
					_indexes[name] = _cellFormatCount + _created.Count;
					_created.Add(name);
				}
			}
		}

		/// <summary>
		/// Adds the created styles to a styles part: for each, a font, a fill, a border, a named
		/// cell style and the cell format that the sheets use.
		/// </summary>
		public void Save(XmlDocument styleDocument)
		{
			XmlNamespaceManager nsmgr = CreateNamespaceManager(styleDocument);
			XmlElement root = styleDocument.DocumentElement;
			XmlElement fonts = GetList(root, "fonts", nsmgr);
			XmlElement fills = GetList(root, "fills", nsmgr);
			XmlElement borders = GetList(root, "borders", nsmgr);
			XmlElement cellStyleFormats = GetList(root, "cellStyleXfs", nsmgr);
			XmlElement cellFormats = GetList(root, "cellXfs", nsmgr);
			XmlElement cellStyles = GetList(root, "cellStyles", nsmgr);
			foreach (string name in _created)
			{
				bool header = name == ConditionHeaderStyle || name == ActionHeaderStyle;
				string color = header ? "FFD9D9D9" : (name == ConditionStyle ? "FFDCE6F1" : "FFFFFFCC");
				AppendXml(fonts, header ? "<font><b/><sz val=\"11\"/><name val=\"Calibri\"/></font>" : "<font><sz val=\"11\"/><name val=\"Calibri\"/></font>");
				AppendXml(fills, "<fill><patternFill patternType=\"solid\"><fgColor rgb=\"" + color + "\"/><bgColor indexed=\"64\"/></patternFill></fill>");
				AppendXml(borders, "<border><left style=\"thin\"/><right style=\"thin\"/><top style=\"thin\"/><bottom style=\"thin\"/><diagonal/></border>");
				string format = string.Format(CultureInfo.InvariantCulture, "numFmtId=\"0\" fontId=\"{0}\" fillId=\"{1}\" borderId=\"{2}\" applyFont=\"1\" applyFill=\"1\" applyBorder=\"1\"",
					_fontCount++, _fillCount++, _borderCount++);
				AppendXml(cellStyleFormats, "<xf " + format + "/>");
				AppendXml(cellFormats, "<xf " + format + " xfId=\"" + _cellStyleFormatCount.ToString(CultureInfo.InvariantCulture) + "\"><alignment wrapText=\"1\" vertical=\"top\"/></xf>");
				AppendXml(cellStyles, "<cellStyle name=\"" + name + "\" xfId=\"" + _cellStyleFormatCount.ToString(CultureInfo.InvariantCulture) + "\"/>");
				_cellStyleFormatCount++;
				_cellFormatCount++;
			}
			_created.Clear();
			foreach (XmlElement list in new XmlElement[] { fonts, fills, borders, cellStyleFormats, cellFormats, cellStyles })
			{
				list.SetAttribute("count", list.ChildNodes.Count.ToString(CultureInfo.InvariantCulture));
			}
		}

		private static XmlNamespaceManager CreateNamespaceManager(XmlDocument document)
		{
			XmlNamespaceManager nsmgr = new XmlNamespaceManager(document.NameTable);
			nsmgr.AddNamespace("x", SpreadsheetNamespace);
			return nsmgr;
		}

		/// <summary>
		/// The list element of the given name, created after the lists that come before it when
		/// it is missing.
		/// </summary>
		private static XmlElement GetList(XmlElement root, string name, XmlNamespaceManager nsmgr)
		{
			XmlElement list = (XmlElement)root.SelectSingleNode("x:" + name, nsmgr);
			if (list == null)
			{
				string[] order = { "numFmts", "fonts", "fills", "borders", "cellStyleXfs", "cellXfs", "cellStyles" };
				XmlNode previous = null;
				for (int i = 0; i < order.Length && order[i] != name; i++)
				{
					previous = root.SelectSingleNode("x:" + order[i], nsmgr) ?? previous;
				}
				list = root.OwnerDocument.CreateElement(name, SpreadsheetNamespace);
				root.InsertAfter(list, previous);
			}
			return list;
		}

		/// <summary>
		/// Appends the element written in the text, in the namespace of the styles part.
		/// </summary>
		private static void AppendXml(XmlElement list, string xml)
		{
			XmlNamespaceManager nsmgr = new XmlNamespaceManager(list.OwnerDocument.NameTable);
			nsmgr.AddNamespace(string.Empty, SpreadsheetNamespace);
			XmlParserContext context = new XmlParserContext(null, nsmgr, null, XmlSpace.None);
			using (XmlReader reader = XmlReader.Create(new StringReader(xml), new XmlReaderSettings { ConformanceLevel = ConformanceLevel.Fragment }, context))
			{
				list.AppendChild(list.OwnerDocument.ReadNode(reader));
			}
		}
	}
}
