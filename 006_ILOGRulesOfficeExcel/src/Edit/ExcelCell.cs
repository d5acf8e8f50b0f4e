using ILOG.Rules.Dtx.Forms;
using Microsoft.Office.Interop.Excel;
using ILOG.Rules.Dtx.RuleTeamServer;
using ILOG.Rules.Dtx;
using System;
using ILOG.Rules.Dt;
using ILOG.Rules.Office.Excel.Utilities;
using ILOG.Rules.Office.Excel.Forms;
using ILOG.Rules.Office.Excel.Data;
using System.Linq;

namespace ILOG.Rules.Office.Excel.Edit
{
	/// <summary>
	/// A cell of the decision table. _row and _col are relative to the table, and _excelRow and
	/// _excelCol are the worksheet positions.
	/// </summary>
	internal class ExcelCell : IDTCell
	{
		private readonly WorkbookStore _store;
		private readonly Worksheet _sheet;
		private readonly int _row;
        private readonly int _excelRow;
		private readonly int _col;
        private readonly int _excelCol;

		internal ExcelCell( WorkbookStore store, Worksheet sheet, int row, int col )
		{
			_store = store;
			_sheet = sheet;
			_row = row;
            // For example, with FirstConditionRow 5, table row 0 is worksheet row 5.
            _excelRow = _row + _store.FirstConditionRow;
			_col = col;

            // at this moment the column passed is 0 based (= first of the decision table)
            // for Excel we need the equivalent Excel column, considering that there can be tables before the decision table
            _excelCol = ExcelUtilities.GetExcelColumnIndex( _sheet, _store.FirstDTColumn, _store.DTEdit, col );
		}

		#region IDTCell Members

		public DTCondition Condition
		{
			get
			{
                var descriptor = this._store.GetDescriptor(this._sheet, this._excelRow, this._excelCol);
			    return _store.DTEdit.GetCondition( descriptor );
			}
		}

		public DTConditionDefinition ConditionDefinition
		{
		    get
			{
				DTCondition condition = Condition;
				if ( condition != null )
				{
					return condition.Definition;
				}
				
                // When the cell has no condition of its own, the definition is chosen by column
                // index through the parent condition. When there is no parent, for instance in
                // the first column, no definition is returned.
                DTCondition parent = ParentCondition;
                if ( parent == null )
                {
                    return null;
                }
                return (DTConditionDefinition)parent.Definition.DTDocument.SelectDefinitions().First(def => def is DTConditionDefinition && def.DefinitionIndex == this._col);
			}
		}

        public DTCondition ParentCondition
        {
            get
            {
                // A cell in the table's first column has no parent.
                if ( _excelCol == _store.FirstDTColumn )
                {
                    return null;
                }
				else
				{
					// Walks left from the previous table column and returns the nearest condition
					// found on the same worksheet row.
					for ( int col = _col - 1; col >= 0; col-- )
					{
						int excelCol = ExcelUtilities.GetExcelColumnIndex( _sheet, _store.FirstDTColumn, _store.DTEdit, col );
						var descriptor = this._store.GetDescriptor(this._sheet, this._excelRow, excelCol);
					    DTCondition condition = _store.DTEdit.GetCondition( descriptor );
						if ( condition != null )
						{
							return condition;
						}
					}
					// didn't find back a condition, probably not possible
					return null;
				}
            }
        }

        public IDTCell  NextIDTCell
        {
			get{
				Range mergedRange = Extensions.GetMergedRange(_sheet, _excelRow, _excelCol);
                // Skips the whole merged block. For example, a cell at row 7 merged over 3 rows
                // gives a next cell at row 10.
                int nextIdxRow = _excelRow + Extensions.RowCount (mergedRange);
                // Returns null once the next row would fall below the last row of the table.
                if ( nextIdxRow > _store.LastDTRow )
				{
					return null;
				}
                return new ExcelCell( _store, _sheet, _row + Extensions.RowCount (mergedRange), _col );
			}
        }
	
		public int[] GetRows (IDTable table)
		{
			return null;
		}
		#endregion

	}
}
