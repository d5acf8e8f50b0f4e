using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;

namespace ILOG.Rules.Dtx.Office2007
{
	/// <summary>
	/// An Excel 2007 worksheet showing a decision table: a header row with the condition and
	/// action columns, then one row per line of the table. A condition that covers several lines
	/// is one merged cell. Also keeps the names of the sheets of the workbook being written, one
	/// per decision table.
	/// </summary>
	public class Worksheet
	{
		/// <summary>The element of a sheet in the workbook data.</summary>
		public const string SheetEltTag = "sheet";

		/// <summary>The element of the first row of the table in its sheet.</summary>
		public const string StartRowEltTag = "startRow";

		/// <summary>The element of the first column of the table in its sheet.</summary>
		public const string StartColEltTag = "startColumn";

		/// <summary>The element of the hash of the sheet part.</summary>
		public const string SheetHashTag = "sheetHash";

		/// <summary>The element of the hash of the decision table.</summary>
		public const string DtxHashTag = "dtxHash";

		private const string SpreadsheetNamespace = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
		private const int MaxSheetNameLength = 31;

		private static readonly Dictionary<Guid, string> _sheetNames = new Dictionary<Guid, string>();
		private static readonly HashSet<string> _usedNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

		private readonly XmlElement _decisionTable;
		private readonly CultureInfo _culture;
		private readonly Styles _styles;

		/// <param name="name">The name of the decision table; the name of its sheet is given by
		/// <see cref="CreateSheetName"/>.</param>
		/// <param name="decisionTable">The decision table.</param>
		/// <param name="culture">The culture of the table.</param>
		/// <param name="styles">The styles of the workbook, to which the table's styles are added.</param>
		public Worksheet(string name, DTDocument decisionTable, CultureInfo culture, Styles styles)
		{
			_decisionTable = decisionTable.DocumentElement;
			_culture = culture;
			_styles = styles;
			_styles.CreateDefaultStyles();
		}

		/// <summary>
		/// True when the sheet is the selected tab of the workbook.
		/// </summary>
		public bool SheetSelected { get; set; }

		#region Sheet names

		/// <summary>
		/// Starts the names of a workbook: the names of its sheets are taken, none is given to a
		/// decision table yet. A null workbook has no sheets.
		/// </summary>
		public static void InitializeSheetName(XmlDocument workbook)
		{
			_sheetNames.Clear();
			_usedNames.Clear();
			if (workbook != null)
			{
				XmlNamespaceManager nsmgr = new XmlNamespaceManager(workbook.NameTable);
				nsmgr.AddNamespace("x", SpreadsheetNamespace);
				foreach (XmlElement sheet in workbook.SelectNodes("/x:workbook/x:sheets/x:sheet", nsmgr))
				{
					_usedNames.Add(sheet.GetAttribute("name"));
				}
			}
		}

		/// <summary>
		/// Gives an existing sheet name to a decision table.
		/// </summary>
		public static void RegisterName(string sheetName, Guid decisionTable)
		{
			_sheetNames[decisionTable] = sheetName;
			_usedNames.Add(sheetName);
		}

		/// <summary>
		/// Frees the sheet name of a removed decision table.
		/// </summary>
		public static void RemoveDT(Guid decisionTable)
		{
			string name;
			if (_sheetNames.TryGetValue(decisionTable, out name))
			{
				_usedNames.Remove(name);
				_sheetNames.Remove(decisionTable);
			}
		}

		/// <summary>
		/// Gives a decision table a sheet name made from its name: the characters a sheet name may
		/// not hold become '_', the name is cut to 31 characters, and a taken name gets a number,
		/// as in "Prices (2)".
		/// </summary>
		public static void CreateSheetName(string name, Guid decisionTable)
		{
			RemoveDT(decisionTable);
			StringBuilder builder = new StringBuilder(string.IsNullOrEmpty(name) ? "Sheet" : name);
			foreach (char c in "[]:*?/\\")
			{
				builder.Replace(c, '_');
			}
			string baseName = builder.ToString();
			string sheetName = Cut(baseName, MaxSheetNameLength);
			for (int index = 2; _usedNames.Contains(sheetName); index++)
			{
				string suffix = " (" + index.ToString(CultureInfo.InvariantCulture) + ")";
				sheetName = Cut(baseName, MaxSheetNameLength - suffix.Length) + suffix;
			}
			RegisterName(sheetName, decisionTable);
		}

		/// <summary>
		/// The sheet name of a decision table, or null when it has none.
		/// </summary>
		public static string GetSheetName(Guid decisionTable)
		{
			string name;
			return _sheetNames.TryGetValue(decisionTable, out name) ? name : null;
		}

		private static string Cut(string text, int length)
		{
			return text.Length > length ? text.Substring(0, length) : text;
		}

		#endregion

		#region Sheet content

		/// <summary>
		/// Writes the worksheet part, the table starting at the given row and column (from 1).
		/// </summary>
		public void WriteExcelSheet(XmlWriter writer, int startRow, int startColumn)
		{
			XmlNamespaceManager nsmgr = new XmlNamespaceManager(_decisionTable.OwnerDocument.NameTable);
			nsmgr.AddNamespace("dt", DTXmlConstants.DTNamespaceUri);
			XmlNodeList conditionDefinitions = _decisionTable.SelectNodes("dt:Structure/dt:ConditionDefinitions/dt:ConditionDefinition", nsmgr);
			XmlNodeList actionDefinitions = _decisionTable.SelectNodes("dt:Structure/dt:ActionDefinitions/dt:ActionDefinition", nsmgr);
			List<string> columns = new List<string>();
			foreach (XmlElement definition in conditionDefinitions)
			{
				columns.Add(definition.GetAttribute(DTXmlConstants.IdAttrTag));
			}
			int actionStart = columns.Count;
			foreach (XmlElement definition in actionDefinitions)
			{
				columns.Add(definition.GetAttribute(DTXmlConstants.IdAttrTag));
			}

			// The cells by row, then column; the header row is row 0.
			SortedDictionary<int, SortedDictionary<int, KeyValuePair<string, int>>> cells = new SortedDictionary<int, SortedDictionary<int, KeyValuePair<string, int>>>();
			List<string> merges = new List<string>();
			int column = 0;
			foreach (XmlElement definition in conditionDefinitions)
			{
				SetCell(cells, 0, column++, GetText(definition.SelectSingleNode("dt:ExpressionDefinition", nsmgr)), _styles.GetStyleIndex(Styles.ConditionHeaderStyle));
			}
			foreach (XmlElement definition in actionDefinitions)
			{
				SetCell(cells, 0, column++, GetText(definition.SelectSingleNode("dt:ExpressionDefinition", nsmgr)), _styles.GetStyleIndex(Styles.ActionHeaderStyle));
			}
			XmlElement partition = (XmlElement)_decisionTable.SelectSingleNode("dt:Body/dt:Partition", nsmgr);
			if (partition != null)
			{
				WritePartition(partition, 1, columns, actionStart, cells, merges, startRow, startColumn, nsmgr);
			}

			writer.WriteStartDocument(true);
			writer.WriteStartElement("worksheet", SpreadsheetNamespace);
			writer.WriteStartElement("sheetViews", SpreadsheetNamespace);
			writer.WriteStartElement("sheetView", SpreadsheetNamespace);
			if (SheetSelected)
			{
				writer.WriteAttributeString("tabSelected", "1");
			}
			writer.WriteAttributeString("workbookViewId", "0");
			writer.WriteEndElement();
			writer.WriteEndElement();
			writer.WriteStartElement("sheetData", SpreadsheetNamespace);
			foreach (KeyValuePair<int, SortedDictionary<int, KeyValuePair<string, int>>> row in cells)
			{
				writer.WriteStartElement("row", SpreadsheetNamespace);
				writer.WriteAttributeString("r", (startRow + row.Key).ToString(CultureInfo.InvariantCulture));
				foreach (KeyValuePair<int, KeyValuePair<string, int>> cell in row.Value)
				{
					writer.WriteStartElement("c", SpreadsheetNamespace);
					writer.WriteAttributeString("r", GetCellName(startRow + row.Key, startColumn + cell.Key));
					writer.WriteAttributeString("s", cell.Value.Value.ToString(CultureInfo.InvariantCulture));
					writer.WriteAttributeString("t", "inlineStr");
					writer.WriteStartElement("is", SpreadsheetNamespace);
					writer.WriteStartElement("t", SpreadsheetNamespace);
					writer.WriteAttributeString("xml", "space", null, "preserve");
					writer.WriteString(cell.Value.Key);
					writer.WriteEndElement();
					writer.WriteEndElement();
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			if (merges.Count != 0)
			{
				writer.WriteStartElement("mergeCells", SpreadsheetNamespace);
				writer.WriteAttributeString("count", merges.Count.ToString(CultureInfo.InvariantCulture));
				foreach (string merge in merges)
				{
					writer.WriteStartElement("mergeCell", SpreadsheetNamespace);
					writer.WriteAttributeString("ref", merge);
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			writer.WriteEndDocument();
		}

		/// <summary>
		/// Writes the conditions of a partition from the given row; returns the number of rows
		/// they take, at least one.
		/// </summary>
		private int WritePartition(XmlElement partition, int row, List<string> columns, int actionStart,
			SortedDictionary<int, SortedDictionary<int, KeyValuePair<string, int>>> cells, List<string> merges, int startRow, int startColumn, XmlNamespaceManager nsmgr)
		{
			int column = Math.Max(0, columns.IndexOf(partition.GetAttribute(DTXmlConstants.DefIdAttrTag)));
			int rows = 0;
			foreach (XmlElement condition in partition.SelectNodes("dt:Condition", nsmgr))
			{
				int span = 1;
				XmlElement subPartition = (XmlElement)condition.SelectSingleNode("dt:Partition", nsmgr);
				if (subPartition != null)
				{
					span = WritePartition(subPartition, row + rows, columns, actionStart, cells, merges, startRow, startColumn, nsmgr);
				}
				else
				{
					foreach (XmlElement action in condition.SelectNodes("dt:ActionSet/dt:Action", nsmgr))
					{
						int actionColumn = columns.IndexOf(action.GetAttribute(DTXmlConstants.DefIdAttrTag), actionStart);
						if (actionColumn != -1)
						{
							string text = action.GetAttribute(DTXmlConstants.EnabledAttrTag) == "false" ? string.Empty : GetText(action.SelectSingleNode("dt:Expression", nsmgr));
							SetCell(cells, row + rows, actionColumn, text, _styles.GetStyleIndex(Styles.ActionStyle));
						}
					}
				}
				string conditionText = condition.SelectSingleNode("dt:Otherwise", nsmgr) != null
					? DTUtilities.GetOtherwiseDisplayText(_culture)
					: GetText(condition.SelectSingleNode("dt:Expression", nsmgr));
				SetCell(cells, row + rows, column, conditionText, _styles.GetStyleIndex(Styles.ConditionStyle));
				if (span > 1)
				{
					merges.Add(GetCellName(startRow + row + rows, startColumn + column) + ":" + GetCellName(startRow + row + rows + span - 1, startColumn + column));
				}
				rows += span;
			}
			return Math.Max(rows, 1);
		}

		/// <summary>
		/// The text of an expression: its parameter values separated by ", ", or its text when it
		/// has no parameter.
		/// </summary>
		private static string GetText(XmlNode expression)
		{
			if (expression == null)
			{
				return string.Empty;
			}
			List<string> values = new List<string>();
			foreach (XmlNode child in expression.ChildNodes)
			{
				if (child.LocalName == DTXmlConstants.ParamEltTag)
				{
					values.Add(child.InnerText.Trim());
				}
			}
			return values.Count != 0 ? string.Join(", ", values.ToArray()) : expression.InnerText.Trim();
		}

		private static void SetCell(SortedDictionary<int, SortedDictionary<int, KeyValuePair<string, int>>> cells, int row, int column, string text, int style)
		{
			SortedDictionary<int, KeyValuePair<string, int>> cellsOfRow;
			if (!cells.TryGetValue(row, out cellsOfRow))
			{
				cellsOfRow = new SortedDictionary<int, KeyValuePair<string, int>>();
				cells[row] = cellsOfRow;
			}
			cellsOfRow[column] = new KeyValuePair<string, int>(text, style);
		}

		/// <summary>
		/// The name of a column, from 1: A to Z, then AA, AB and so on.
		/// </summary>
		public static string GetColumnName(int column)
		{
			StringBuilder name = new StringBuilder();
			for (; column > 0; column = (column - 1) / 26)
			{
				name.Insert(0, (char)('A' + (column - 1) % 26));
			}
			return name.ToString();
		}

		private static string GetCellName(int row, int column)
		{
			return GetColumnName(column) + row.ToString(CultureInfo.InvariantCulture);
		}

		#endregion
	}
}
