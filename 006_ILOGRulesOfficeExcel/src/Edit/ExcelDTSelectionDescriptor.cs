/*
 * Describes a decision-table selection as row, column and sub-column bounds, tied to the worksheet
 * and workbook store it belongs to. The store and sheet are fixed at construction. They are used
 * to work out the end sub-column when the base selection leaves it unset.
 */
using System;

using Microsoft.Office.Interop.Excel;



using ILOG.Rules.Dtx.Commands;
using ILOG.Rules.Office.Excel.Data;
using ILOG.Rules.Office.Excel.Utilities;

namespace ILOG.Rules.Office.Excel.Edit
{
	internal class ExcelDTSelectionDescriptor : DTSelectionDescriptor
	{
		private WorkbookStore _store;
		private Worksheet _sheet;

		internal ExcelDTSelectionDescriptor(WorkbookStore store, Worksheet sheet, int row0, int row1, int col0, int col1, int subCol0, int subCol1)
			: base(row0, row1, col0, col1, subCol0, subCol1)
		{
			_store = store;
			_sheet = sheet;
		}

		internal WorkbookStore WorkbookStore
		{
			get
			{
				return _store;
			}
		}

		internal Worksheet Worksheet
		{
			get
			{
				return _sheet;
			}
		}

		public override int RealEndSubColumn
		{
			get
			{
				// A value of -1 means no end sub-column was given. The method then finds the sheet
				// column for EndColumn, reads its header on the table's first row and returns that
				// header's argument count. For example, a header with 3 arguments yields 3.
				if (_endSubColumnIndex == -1)
				{
					int leftCol = ExcelUtilities.GetExcelColumnIndex(_sheet, _store.FirstDTColumn, _store.DTEdit, EndColumn);
					Range lastColRng = _sheet.GetDTHeaderRange(_store.FirstDTRow, leftCol);
					return ExcelUtilities.GetColumnArgumentCount(lastColRng);
				}
				else
					return _endSubColumnIndex;
			}
		}
	}
}
