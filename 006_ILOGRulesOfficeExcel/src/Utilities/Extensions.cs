namespace ILOG.Rules.Office.Excel.Utilities
{
	using Excel = Microsoft.Office.Interop.Excel;

	/// <summary>
	/// Extensions.
	/// </summary>
	public static class Extensions
	{
		/// <summary>
		/// Returns the address of the range in the specified reference style.
		/// </summary>
		public static string Address(this Excel.Range range, Excel.XlReferenceStyle type)
		{
			return range.get_Address(_missing, _missing, type, _missing, _missing);
		}

		/// <summary>
		/// Returns number of rows in the specified range.
		/// </summary>
		public static int RowCount(this Excel.Range range)
		{
			return range.Rows.Count;
		}

		/// <summary>
		/// Returns row of last cell in the specified range.
		/// </summary>
		public static int LastRow(this Excel.Range range)
		{
			int lastRow = range.Row + range.RowCount() - 1;
			return lastRow;
		}

		/// <summary>
		/// Determines if the specified range is a full row selection. A full
		/// row can span one or more workbook rows.
		/// </summary>
		public static bool IsFullRowSelected(this Excel.Range range)
		{
			string rangeAddress = range.Address(Excel.XlReferenceStyle.xlR1C1);
			// The R1C1 address is tested because whole-row ranges have a distinctive form there,
			// which is read by ExcelUtilities.
			return ExcelUtilities.IsRowRange(rangeAddress);
		}



		/// <summary>
		/// Determines if the specified range is a full worksheet selection. A full
		/// worksheet selection can span one or more worksheets rows.
		/// </summary>
		public static bool IsFullWorksheetSelected(this Excel.Range range)
		{
			bool isFullWorksheetSelected = range.IsFullRowSelected();
			if (!isFullWorksheetSelected)
				return false;

			// The entire first column has as many rows as the sheet, so equal row counts on a
			// full-row selection mean the whole sheet.
			Excel.Range wholeRowRange = range.Worksheet.GetRange(1, 1).EntireColumn;

			int selRowCount = range.RowCount();
			int wholeRowRangeRowCount = wholeRowRange.RowCount();
			isFullWorksheetSelected = selRowCount == wholeRowRangeRowCount;
			return isFullWorksheetSelected;
		}

		/// <summary>
		/// Returns number of columns in the specified range.
		/// </summary>
		public static int ColumnCount(this Excel.Range range)
		{
			return range.Columns.Count;
		}

		/// <summary>
		/// Returns column of last cell in the specified range.
		/// </summary>
		public static int LastColumn(this Excel.Range range)
		{
			// Only lastcol is returned; for columns 3..5 it is 3 + 3 - 1 = 5.
			int firstcol = System.Convert.ToInt32(range.Column.ToString());
			int lastcol = firstcol + range.ColumnCount() - 1;
			int colCount = range.ColumnCount();
			int colIndex = ((Excel.Range)range.Columns[colCount, System.Type.Missing]).Column;
			return lastcol;
		}

		/// <summary>
		/// Determines if the specified range is a full column selection. A full
		/// column can span one or more workbook rows.
		/// </summary>
		public static bool IsFullColumnSelected(this Excel.Range range)
		{
			string rangeAddress = range.Address(Excel.XlReferenceStyle.xlR1C1);
			return ExcelUtilities.IsColumnRange(rangeAddress);
		}

		/// <summary>
		/// Determines if a range contains another range.
		/// </summary>
		public static bool Contains(this Excel.Range range, Excel.Range sel)
		{
			if (range == null || sel == null) return false;
			var rangeFirstRow = range.Row;
			var selFirstRow = sel.Row;
			var rangeFirstCol = range.Column;
			var selFirstCol = sel.Column;
			// End positions are exclusive (first + count), which is consistent on both sides, so
			// containment holds as with inclusive ends.
			var rangeLastRow = rangeFirstRow + RowCount(range);
			var selLastRow = selFirstRow + RowCount(sel);
			var rangeLastCol = rangeFirstCol + ColumnCount(range);
			var selLastCol = selFirstCol + ColumnCount(sel);

			if (rangeFirstRow <= selFirstRow
				&& selLastRow <= rangeLastRow
				&& rangeFirstCol <= selFirstCol
				&& selLastCol <= rangeLastCol)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Determines if a range intersects another range.
		/// </summary>
		public static bool Intersects(this Excel.Range range, Excel.Range sel)
		{
			if (range == null || sel == null) return false;

			if (Contains(range, sel))
				return true;

			var rangeFirstRow = range.Row;
			var selFirstRow = sel.Row;
			var rangeFirstCol = range.Column;
			var selFirstCol = sel.Column;
			var rangeLastRow = rangeFirstRow + RowCount(range);
			var selLastRow = selFirstRow + RowCount(sel);
			var rangeLastCol = rangeFirstCol + ColumnCount(range);
			var selLastCol = selFirstCol + ColumnCount(sel);

			// With exclusive ends, touching ranges do not intersect; e.g. rows 1..3 (end 4) and a
			// range starting at row 4 share no row.
			if (rangeLastRow <= selFirstRow
				|| selLastRow <= rangeFirstRow)
				return false;

			if (rangeLastCol <= selFirstCol
				|| selLastCol <= rangeFirstCol)
				return false;

			return true;
		}

		/// <summary>
		/// Union of two ranges.
		/// </summary>
		public static Excel.Range Union(this Excel.Range r1, Excel.Range r2)
		{
			return AddIn.Application.Union(r1, r2,
				_missing, _missing, _missing, _missing, _missing, _missing,
				_missing, _missing, _missing, _missing, _missing, _missing,
				_missing, _missing, _missing, _missing, _missing, _missing,
				_missing, _missing, _missing, _missing, _missing, _missing,
				_missing, _missing, _missing, _missing);
		}


		/// <summary>
		/// If the range is merged returns merge area otherwise 
		/// the range
		/// </summary>
		public static Excel.Range GetMergeArea(this Excel.Range range)
		{
			try
			{
				// MergeCells is DBNull when the range mixes merged and unmerged cells; such ranges
				// are returned unchanged.
				if (range.MergeCells != System.DBNull.Value
					&& System.Convert.ToBoolean(range.MergeCells))
				{
					range = ((Excel.Range)range.Cells[1, 1]).MergeArea;
				}
			}
			catch (System.Exception)
			{ }

			return range;
		}

		/// <summary>
		/// Checks selection spans across MultipleDTColumns
		/// Returns true if selection is across multiple DT Columns.
		/// Returns false if selection is within single DT Column.
		/// </summary>
		public static bool IsMultipleDTColumnSelected(this Excel.Range selection, Excel.Range dtArea)
		{
			// A selection not wholly inside the table counts as spanning several columns.
			if (dtArea.Contains(selection))
			{
				Excel.Worksheet selsheet = selection.Worksheet;
				int headerRow = dtArea.Row;
				int selectionLastCol = selection.Column + selection.ColumnCount() - 1;
				int selectionFirscol = selection.Column;
				// The header cell, merged across the column's width, gives the extent of one table
				// column; the selection must lie within it.
				Excel.Range headerCell = selsheet.GetMergedRange(headerRow, selection.Column);
				int lastCol = headerCell.Column + headerCell.ColumnCount() - 1;
				if (headerCell.Column <= selectionFirscol && selectionLastCol <= lastCol)
				{
					return false;
				}
			}
			return true;
		}


		/// <summary>
		/// Gets the range spanning the specified first and last rows and columns.
		/// If the range cannot be built, returns the cell at the first row and column.
		/// </summary>
		public static Excel.Range GetRange(this Excel.Worksheet sheet, int firstRow, int lastRow,
			 int firstCol, int lastCol)
		{
			try
			{
				Excel.Range firstCell =
									((Excel.Worksheet)sheet).Cells[firstRow, firstCol] as Excel.Range;
				Excel.Range lastCell =
									((Excel.Worksheet)sheet).Cells[lastRow, lastCol] as Excel.Range;
				Excel.Range range = ((Excel.Worksheet)sheet).get_Range(firstCell, lastCell);
				return range;
			}
			catch(System.Exception)
			{ }
			// When the two-corner range cannot be built, e.g. for out-of-bounds indices, the first
			// cell is returned instead.
			return ((Excel.Worksheet)sheet).Cells[firstRow, firstCol] as Excel.Range;
		}


		/// <summary>
		/// Returns the range contained in the specified row and column.
		/// </summary>
		public static Excel.Range GetRange(this Excel.Worksheet sheet, int row, int col)
		{
			return sheet.GetRange(row, row, col, col);
		}

		/// <summary>
		/// Gets the merged range containing the two specified points.
		/// </summary>
		public static Excel.Range GetMergedRange(this Excel.Worksheet sheet,
											int firstRow, int lastRow,
											 int firstCol, int lastCol)
		{
			Excel.Range range = sheet.GetRange(firstRow, lastRow, firstCol, lastCol);

			if (range != null)
			{
				range = range.GetMergeArea();
			}

			return range;
		}

		/// <summary>
		/// Returns the merged range contained in the specified row and column.
		/// </summary>
		public static Excel.Range GetMergedRange(this Excel.Worksheet sheet, int row, int col)
		{
			return sheet.GetMergedRange(row, row, col, col);
		}

		/// <summary>
		/// Gets the range of the header containing the DT grid and the
		/// specified Excel column index.
		/// </summary>
		public static Excel.Range GetDTHeaderRange(this Excel.Worksheet sheet, int firstDTRow,
			 int excelColumnIndex)
		{
			Excel.Range range = sheet.GetRange(firstDTRow, firstDTRow, excelColumnIndex,
											  excelColumnIndex);
			range = range.GetMergeArea();
			return range;
		}

		private static readonly object _missing = System.Type.Missing;
	}
}
