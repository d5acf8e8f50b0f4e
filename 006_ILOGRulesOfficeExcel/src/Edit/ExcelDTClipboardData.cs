using System;
using Microsoft.Office.Interop.Excel;
using ILOG.Rules.Dtx;
using ILOG.Rules.Dtx.Commands;
using ILOG.Rules.Dtx.Forms;
using ILOG.Rules.Dtx.Forms.Design;
using DTCellDescriptor = ILOG.Rules.Dtx.RuleTeamServer.DTCellDescriptor;
using DTColumnDescriptor = ILOG.Rules.Dtx.RuleTeamServer.DTColumnDescriptor;
using ILOG.Rules.Dtx.RuleTeamServer;
using ILOG.Rules.Office.Excel.Data;
using ILOG.Rules.Office.Excel.Forms;
using ILOG.Rules.Office.Excel.Utilities;

namespace ILOG.Rules.Office.Excel.Edit
{
    /// <summary>
    /// Clipboard data for an Excel decision table.
    /// </summary>
    internal class ExcelDTClipboardData : DTClipboardData
    {
        #region Private members

        /// <summary>
        /// The associated workbook store.
        /// </summary>
        [NonSerialized]
        WorkbookStore _store;

        /// <summary>
        /// The origin worksheet.
        /// </summary>
        [NonSerialized]
        Worksheet _sheet;

        #endregion

        #region Constructors

        /// <summary>
        /// Create clipboard data from a selection.
        /// </summary>
        public static ExcelDTClipboardData CreateClipboardData(
            ExcelDTSelectionDescriptor dtSelection)
        {
            // The store and sheet are set before Initialize because the overrides called during
            // initialization read them.
            ExcelDTClipboardData data = new ExcelDTClipboardData(
                dtSelection.WorkbookStore, dtSelection.Worksheet);
            data.Initialize(dtSelection.WorkbookStore.DTEdit.Document,
                dtSelection);
            return data;
        }

        /// <summary>
        /// Constructor for subclasses.
        /// </summary>
        protected ExcelDTClipboardData(WorkbookStore store, Worksheet sheet)
        {
            _store = store;
            // Both fields are non-serialized, so a clipboard copy that has been serialized and
            // read back has them null, and the column lookups below cannot run on it.
            _sheet = sheet;
        }

        #endregion

        #region DTClipboardData implementation

        /// <summary>
        /// Gets the action set delimiters for a within-lines selection.
        /// </summary>
        /// <param name="selection">
        /// The selection descriptor.
        /// </param>
        protected override DTActionSet[] GetSelectionActionSets(
            DTSelectionDescriptor selection)
        {
            // Check for the special case where no lines are selected.
            if (selection.StartRow == -1 || selection.EndRow == -1)
            {
                // No action sets are returned when either end of the selection has no row.
                return null;
            }
            
            // Get the Excel sheet.
            Worksheet sheet = _sheet;

            // Get the index of the column.
            DTGridDescriptor d;
            Int32 excelColumn;

            // Get the rule for the first selected line.
            DTActionSet firstActionSet =
                _store.DTEdit.GetActionSet(selection.StartRow);
            // A line without its own action set is resolved through the condition cell in the
            // selected column, taking the first action set under it.
            if (firstActionSet == null)
            {
                // A negative sub-column means no sub-column is selected, so the column itself is
                // used; for example column 3 with sub-column 1 gives 4.
                int c = selection.StartColumn +
                    ((selection.StartSubColumn < 0)
                    ? 0 : selection.StartSubColumn);
                excelColumn = ExcelUtilities.GetExcelColumnIndex(sheet,
                    _store.FirstDTColumn, _store.DTEdit, c);

                // Get the condition cell for the first selected rule.
                d = _store.GetDescriptor(sheet,
                    selection.StartRow + _store.FirstConditionRow, excelColumn);
                DTCondition cd = _store.DTEdit.GetCondition(d);
                firstActionSet = DTUtilities.GetFirstActionSet(cd);
            }

            // Get the rule for the last selected line.
            DTActionSet lastActionSet =
                _store.DTEdit.GetActionSet(selection.EndRow);
            // The end of the selection is resolved the same way, but takes the last action set
            // under the condition.
            if (lastActionSet == null)
            {
                int c = selection.EndColumn +
                    ((selection.EndSubColumn < 0)
                    ? 0 : selection.EndSubColumn);
                excelColumn = ExcelUtilities.GetExcelColumnIndex(sheet,
                    _store.FirstDTColumn, _store.DTEdit, c);

                // Get the condition cell for the last selected rule.
                d = _store.GetDescriptor(sheet,
                    selection.EndRow + _store.FirstConditionRow, excelColumn);
                DTCondition cd = _store.DTEdit.GetCondition(d);
                lastActionSet = DTUtilities.GetLastActionSet(cd);
            }

            // Create the action set array.
            return new DTActionSet[] { firstActionSet, lastActionSet };
        }

        /// <summary>
        /// Gets the definition for the specified column.
        /// </summary>
        /// <param name="columnIndex">
        /// The zero-based index of the condition or action column.
        /// </param>
        protected override DTDefinition GetColumnDefinition(
            int columnIndex)
        {
            // The column descriptor is read from the table's first row, which holds the column
            // headers.
            int excelColumn = ExcelUtilities.GetExcelColumnIndex(_sheet,
                _store.FirstDTColumn, _store.DTEdit, columnIndex);
            DTColumnDescriptor d = _store.GetDescriptor(_sheet,
                _store.FirstDTRow, excelColumn) as DTColumnDescriptor;
            return _store.DTEdit.GetDefinition(d);
        }

        /// <summary>
        /// Gets the column browse object for the specified column.
        /// </summary>
        /// <param name="columnIndex">
        /// The zero-based index of the condition or action column.
        /// </param>
        protected override object GetColumnBrowseObject(
            int columnIndex)
        {
            int excelColumn = ExcelUtilities.GetExcelColumnIndex(_sheet,
                _store.FirstDTColumn, _store.DTEdit, columnIndex);
            DTColumnDescriptor d = _store.GetDescriptor(_sheet,
                _store.FirstDTRow, excelColumn) as DTColumnDescriptor;
            IDTColumn column =
                new ExcelDTColumn(_store, _store.DTEdit, d);
            return new DTConditionColumnDescriptor(column);
        }

        /// <summary>
        /// Gets the maximum number of parameters for the specified column.
        /// </summary>
        /// <param name="columnIndex">
        /// The zero-based index of the condition or action column.
        /// </param>
        protected override int GetMaxParametersCount(int columnIndex)
        {
            // Passes the column index straight through without mapping it to a sheet column.
            return _store.DTEdit.GetColumnsCount(columnIndex);
        }

        #endregion
    }
}
