using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;
using ILOG.Rules.Dt.Model.Expression;
using ILOG.Rules.Vocabulary.Model;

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
		private CultureInfo _culture;
		private readonly Styles _styles;
		private readonly DTDocument _document;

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
			if (_styles != null)
			{
				_styles.CreateDefaultStyles();
			}
			_document = decisionTable;
		}

		/// <param name="decisionTable">The decision table.</param>
		/// <param name="culture">The culture of the table.</param>
		/// <param name="styles">The styles of the workbook, or null when the cells are only
		/// traversed.</param>
		public Worksheet(DTDocument decisionTable, CultureInfo culture, Styles styles)
			: this(null, decisionTable, culture, styles)
		{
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

		#region Cell traversal

		/// <summary>
		/// The culture of the texts written (the "otherwise" text).
		/// </summary>
		public CultureInfo CurrentCulture
		{
			get { return _culture; }
			set { _culture = value; }
		}

		/// <summary>The sheet row (from 1) of the first header row of the table.</summary>
		public int FirstRow { get; set; }

		/// <summary>The sheet column (from 1) of the first column of the table.</summary>
		public int FirstColumn { get; set; }

		/// <summary>
		/// The number of header rows: two when a column has several arguments (its header
		/// spans its argument columns, each of which has a sub-header), else one.
		/// </summary>
		public int HeaderRowSpan
		{
			get
			{
				foreach (DTDefinition definition in _document.SelectDefinitions())
				{
					if (GetArgumentCount(definition) > 1)
					{
						return 2;
					}
				}
				return 1;
			}
		}

		/// <summary>
		/// The number of sheet columns of a definition: one per argument of its expression, at
		/// least one.
		/// </summary>
		public static int GetArgumentCount(DTDefinition definition)
		{
			IList<IlrDTExpressionPlaceHolder> placeHolders = definition.ExpressionDefinition != null ? definition.ExpressionDefinition.PlaceHolders : null;
			return placeHolders != null && placeHolders.Count > 1 ? placeHolders.Count : 1;
		}

		/// <summary>
		/// Visits the header cells: per column its header (over its argument columns, and over
		/// both header rows when it has one argument), then the argument sub-headers.
		/// </summary>
		public void TraverseColumnHeaderCells(TraversalCellValues traversal)
		{
			int headerRows = HeaderRowSpan;
			int column = FirstColumn;
			foreach (DTDefinition definition in _document.SelectDefinitions())
			{
				int count = GetArgumentCount(definition);
				string text = definition.ExpressionDefinition != null ? definition.ExpressionDefinition.ExpressionText : string.Empty;
				traversal.Visit(new Cell(definition.Id, text), FirstRow, column, count == 1 ? headerRows : 1, count);
				if (headerRows > 1)
				{
					IList<IlrDTExpressionPlaceHolder> placeHolders = definition.ExpressionDefinition.PlaceHolders;
					for (int arg = 0; arg < count; arg++)
					{
						// A one-argument column has a fake sub-header, covered by its header.
						string argText = count > 1 ? placeHolders[arg].GetText() : string.Empty;
						traversal.Visit(new HeaderArgCell(definition.Id + "#" + arg, argText, count > 1 ? arg : -1), FirstRow + 1, column + arg, 1, 1);
					}
				}
				column += count;
			}
		}

		/// <summary>
		/// Visits the body cells, below the header rows: a condition over the rows of its
		/// sub-conditions, one cell per argument, and the actions of each last condition on its
		/// row.
		/// </summary>
		public void TraverseCells(TraversalCellValues traversal)
		{
			List<int> columns = new List<int>();
			int column = FirstColumn;
			foreach (DTDefinition definition in _document.SelectDefinitions())
			{
				columns.Add(column);
				column += GetArgumentCount(definition);
			}
			DTPartition root = _document.RootPartition;
			if (root != null)
			{
				TraversePartition(root, 0, FirstRow + HeaderRowSpan, columns, traversal);
			}
		}

		/// <summary>
		/// Visits a partition whose first row is the given row of the body (from 0), shown at the
		/// given sheet row; returns the number of rows it takes, at least one.
		/// </summary>
		private int TraversePartition(DTPartition partition, int bodyRow, int row, List<int> columns, TraversalCellValues traversal)
		{
			int rows = 0;
			foreach (DTCondition condition in partition.Conditions)
			{
				int span = 1;
				DTPartition subPartition = condition.To as DTPartition;
				if (subPartition != null)
				{
					span = TraversePartition(subPartition, bodyRow + rows, row + rows, columns, traversal);
				}
				else
				{
					// A row ending before the last condition column: its later condition cells and
					// every action cell are still cells of the table, empty where nothing is set.
					DTActionSet actionSet = condition.To as DTActionSet;
					int conditionCount = _document.ConditionDefinitions.Count;
					for (int empty = Math.Max(0, partition.DefinitionIndex) + 1; empty < conditionCount; empty++)
					{
						VisitArguments(_document.ConditionDefinitions[empty], null, bodyRow + rows, empty, row + rows, columns[empty], 1, traversal);
					}
					for (int index = 0; index < _document.ActionDefinitions.Count; index++)
					{
						DTAction action = actionSet != null ? actionSet.GetActionForDefinition(index) : null;
						VisitArguments(_document.ActionDefinitions[index], action != null && action.Enabled ? action : null, bodyRow + rows, conditionCount + index, row + rows, columns[conditionCount + index], 1, traversal);
					}
				}
				int conditionColumn = Math.Max(0, partition.DefinitionIndex);
				VisitArguments(condition.Definition, condition, bodyRow + rows, conditionColumn, row + rows, columns[conditionColumn], span, traversal);
				rows += span;
			}
			return Math.Max(rows, 1);
		}

		/// <summary>
		/// Visits the cells of an expression: one per argument, indexed "row.column.argument" with
		/// the body row and the table column (conditions, then actions) from 0.
		/// </summary>
		private void VisitArguments(DTDefinition definition, DTExpressionInstanceHolder holder, int bodyRow, int tableColumn, int row, int column, int rowSpan, TraversalCellValues traversal)
		{
			int count = GetArgumentCount(definition);
			DTExpressionInstance expression = holder != null ? holder.Expression : null;
			string index = bodyRow.ToString(CultureInfo.InvariantCulture) + "." + tableColumn.ToString(CultureInfo.InvariantCulture) + ".";
			if (expression != null && expression.IsOtherwisePredicate)
			{
				// "Otherwise" stands over all the argument columns.
				traversal.Visit(new Cell(index + "0", DTUtilities.GetOtherwiseDisplayText(_culture)), row, column, rowSpan, count);
				return;
			}
			IList<IlrDTExpressionPlaceHolder> placeHolders = definition.ExpressionDefinition != null ? definition.ExpressionDefinition.PlaceHolders : null;
			for (int arg = 0; arg < count; arg++)
			{
				string text = expression != null && arg < expression.Parameters.Count ? expression.GetParameterText(arg) : string.Empty;
				IlrDTExpressionPlaceHolder placeHolder = placeHolders != null && arg < placeHolders.Count ? placeHolders[arg] : null;
				traversal.Visit(new ArgCell(index + arg.ToString(CultureInfo.InvariantCulture), text, arg, placeHolder), row, column + arg, rowSpan, 1);
			}
		}

		/// <summary>A cell of the table: the index of its table element and its text.</summary>
		public class Cell
		{
			public Cell(string index, string text)
			{
				Index = index;
				Text = text;
			}

			/// <summary>The place of the cell in the table: "row.column.argument" for a body cell (see TraverseCells), the column identifier for a header.</summary>
			public string Index { get; private set; }

			public string Text { get; private set; }
		}

		/// <summary>A body cell showing one argument of an expression.</summary>
		public class ArgCell : Cell
		{
			/// <summary>The kinds of values of an argument, which give the cell's number format.</summary>
			public enum ArgDataType
			{
				Text,
				XLDecimal
			}

			public ArgCell(string index, string text, int argIndex, IlrDTExpressionPlaceHolder placeHolder)
				: base(index, text)
			{
				ArgIndex = argIndex;
				DataType = ComputeType(placeHolder);
			}

			/// <summary>The index of the argument, or -1 for a cell over all the arguments.</summary>
			public int ArgIndex { get; private set; }

			public ArgDataType DataType { get; private set; }

			/// <summary>
			/// Numbers (a concept of a numeric type, such as int or java.lang.Double) are decimals;
			/// anything else is text.
			/// </summary>
			public static ArgDataType ComputeType(IlrDTExpressionPlaceHolder placeHolder)
			{
				IlrConcept concept = placeHolder != null ? placeHolder.GetConcept() : null;
				string name = concept != null ? concept.GetName() : null;
				if (name != null)
				{
					switch (name.Substring(name.LastIndexOf('.') + 1).ToLowerInvariant())
					{
						case "byte": case "short": case "int": case "integer": case "long":
						case "float": case "double": case "bigdecimal": case "biginteger": case "number": case "decimal":
							return ArgDataType.XLDecimal;
					}
				}
				return ArgDataType.Text;
			}
		}

		/// <summary>A header cell of one argument column; -1 for the fake sub-header of a one-argument column.</summary>
		public class HeaderArgCell : Cell
		{
			public HeaderArgCell(string index, string text, int argIndex)
				: base(index, text)
			{
				ArgIndex = argIndex;
			}

			public int ArgIndex { get; private set; }
		}

		/// <summary>
		/// Writes the traversed cells; before each Write, the current position, span, cell and
		/// number format are set.
		/// </summary>
		public abstract class IndexedCellWriter
		{
			public int CurrentRow { get; internal set; }

			public int CurrentColumn { get; internal set; }

			public int CurrentRowSpan { get; internal set; }

			public int CurrentColumnSpan { get; internal set; }

			public Cell ActualCell { get; internal set; }

			/// <summary>The number format of the current cell, or null to leave the cell's format.</summary>
			public string NumberFormat { get; internal set; }

			public abstract void Write(string value);

			/// <summary>The A1 address of a cell, as "C7".</summary>
			public static string ComputeAddress(int row, int column)
			{
				return GetCellName(row, column);
			}
		}

		/// <summary>Hands the traversed cells and their values to a writer.</summary>
		public class TraversalCellValues
		{
			private readonly IndexedCellWriter _writer;
			private readonly Worksheet _worksheet;

			public TraversalCellValues(IndexedCellWriter writer, Worksheet worksheet)
			{
				_writer = writer;
				_worksheet = worksheet;
			}

			internal void Visit(Cell cell, int row, int column, int rowSpan, int columnSpan)
			{
				_writer.CurrentRow = row;
				_writer.CurrentColumn = column;
				_writer.CurrentRowSpan = rowSpan;
				_writer.CurrentColumnSpan = columnSpan;
				_writer.ActualCell = cell;
				ArgCell argCell = cell as ArgCell;
				_writer.NumberFormat = argCell != null ? NumberFormatProperties.GetNumberFormatAttribute(argCell.DataType) : null;
				_writer.Write(cell.Text);
			}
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
