/*
 * Pastes clipboard content into a decision table laid out on an Excel worksheet, and adapts the
 * sheet's cells, columns and action sets to the base copy manager's paste pipeline. Paste builds a
 * data provider from one of three sources: an in-Excel copy recorded in CopiedDTData, CSV
 * clipboard data, or plain clipboard text. For an in-Excel copy, it converts the copied Excel
 * range into decision-table row and column indexes. These include sub-column offsets when a
 * definition spans several Excel columns. It then locates the target column the same way and
 * passes both descriptions to PasteCore, while ReleaseData drops the worksheet, manager and
 * copied-data references.
 */
using System;
using System.Text;

using Microsoft.Office.Interop.Excel;

using ILOG.Rules.Dtx.RuleTeamServer;
using ILOG.Rules.Dtx.Commands;
using ILOG.Rules.Office.Excel.Utilities;
using static ILOG.Rules.Office.Excel.Services.CommandService;
using ILOG.Rules.Office.Excel.Data;
using ILOG.Rules.Dtx;
using System.Windows.Forms;
using System.IO;
using ILOG.Rules.Office.Excel.Forms;
using ILOG.Rules.Dtx.Forms;
using ILOG.Rules.Dtx.Forms.Design;
using DTCellDescriptor = ILOG.Rules.Dtx.RuleTeamServer.DTCellDescriptor;
using DTColumnDescriptor = ILOG.Rules.Dtx.RuleTeamServer.DTColumnDescriptor;

namespace ILOG.Rules.Office.Excel.Edit
{
   using Excel = Microsoft.Office.Interop.Excel;

   internal class ExcelDTCopyManager : AbstractDTCopyManager
   {
      private Excel.Worksheet _worksheet;
      private WorkbookManager _manager;
      /// <summary>
      /// Describes the source of the last copy (its workbook store, worksheet and copied cell
      /// range). Only Paste reads it.
      /// </summary>
      private CopiedDTData _copiedDTData;

      /// <summary>
      /// Defaults to pasting both rows and conditions.
      /// </summary>
      public ExcelDTCopyManager(WorkbookManager manager, Excel.Worksheet worksheet,
         CopiedDTData copiedDTData) :
         this(manager, worksheet, copiedDTData, DTPasteMode.RowsAndConditions)
      {
      }

      public ExcelDTCopyManager(WorkbookManager manager, Excel.Worksheet worksheet,
         CopiedDTData copiedDTData, DTPasteMode pasteMode) :
         base(pasteMode)
      {
         _worksheet = worksheet;
         _copiedDTData = copiedDTData;
         _manager = manager;
      }

      protected sealed override ILOG.Rules.Dtx.DTDocument Document
      {
         // Resolved again on each access from the matrix stored under the worksheet's index, so
         // nothing is cached between calls.
         get { return _manager.WorkbookStore.GetMatrix(_worksheet.Index).Document; }
      }

      protected override ILOG.Rules.Dtx.Forms.IDTCell GetCellAt(int row, int col)
      {
         WorkbookStore store = _manager.WorkbookStore;
         // A new cell wrapper is built on every call.
         return new ExcelCell(store, _worksheet, row, col);
      }

      protected override DTActionSet GetActionSetAt(int row)
      {
         return _manager.WorkbookStore.DTEdit.GetActionSet(row);
      }

      protected override DTPasteResult CreateDTPasteResult(int startSubColumn,
         bool fullColumnSelected)
      {
         return new DTPasteResult(startSubColumn, fullColumnSelected);
      }

      protected override object GetColumnDescriptor(int columnIndex, bool undoEnabled)
      {
         WorkbookStore store = _manager.WorkbookStore;
         // Maps the logical column index to its Excel column, then reads the descriptor stored in
         // the table's first row at that column. That descriptor is wrapped as a condition column
         // descriptor that carries the undo flag.
         int column = ExcelUtilities.GetExcelColumnIndex(_worksheet,
            store.FirstDTColumn, store.DTEdit, columnIndex);

         DTColumnDescriptor dtCol =
            store.GetDescriptor(_worksheet, store.FirstDTRow, column)
            as DTColumnDescriptor;

         return new DTConditionColumnDescriptor(
            new ExcelDTColumn(store, store.DTEdit, dtCol))
            {
               UndoEnabled = undoEnabled,
            };
      }

      protected override void ReleaseData()
      {
         base.ReleaseData();

         _worksheet = null;
         _copiedDTData = null;
         _manager = null;
      }

      public DTPasteResult Paste(Excel.Range pastedArea)
      {
         InitializeData();

         // The clipboard is read up front but is only consulted by the CSV and text branches.
         IDataObject data = System.Windows.Forms.Clipboard.GetDataObject();
         IDTPasteDataProvider cliboardData = null;

         WorkbookStore store = _manager.WorkbookStore;
         WorkbookStore copiedStore = _copiedDTData.WorkbookStore;

         bool fullColumnSelected = false;

         // An in-Excel copy takes priority over whatever formats the clipboard holds.
         if (CopiedDTData.CopyInExcel && copiedStore != null)
         {
            Range copiedCells = _copiedDTData.CopiedCells;

            // Determine if we're working in the context of a full column selection
            fullColumnSelected =
               copiedCells.IsFullColumnSelected() || copiedStore.FirstDTRow == copiedCells.Row;

            // Rows are zero-based from the first condition row. For example, with
            // FirstConditionRow 5 and a copy of rows 7 to 9, startRow is 7 - 5 = 2 and endRow is 7
            // + 3 - 1 - 5 = 4. A full-column copy instead runs from 0 to DataSourceCount - 1.
            DTColumnDescriptor copiedCol = (DTColumnDescriptor)
               copiedStore.GetDescriptor(_copiedDTData.Worksheet,
               copiedStore.FirstDTRow, copiedCells.Column);

            // Copy from the beginning of the DT if the full column is selected
            int startRow = fullColumnSelected ? 0 : copiedCells.Row - copiedStore.FirstConditionRow;

            // Copy on the entire column is the full column is selected 
            int endRow = fullColumnSelected ? copiedStore.DTEdit.DataSourceCount - 1 : copiedCells.Row +
                                                                                       copiedCells.RowCount() - 1 -
                                                                                       copiedStore.FirstConditionRow;

            // A value of -1 means the copy starts or ends on a definition's own boundary, so no
            // sub-column offset is passed.
            int copiedSubStart = -1;
            int copiedSubEnd = -1;

            int startColIndex = copiedCol.ColumnIndex;
            // Action columns are numbered after all condition columns. With 3 conditions, for
            // example, action column 0 becomes index 3.
            if (copiedCol.ElementType == DTGridType.Action)
               startColIndex += copiedStore.DTEdit.ConditionCount;

            DTDefinition definition = copiedStore.DTEdit.GetDefinition(copiedCol);
            // The Excel range of the whole definition shows whether the copy starts part-way
            // through a definition that covers several Excel columns.
            Excel.Range copiedColRange = ExcelUtilities.GetExcelRange(_copiedDTData.Worksheet,
               copiedStore, definition, true);

            // If the start of the excel column doesn't match the 
            // start column of the copied area, we need to pass the 
            // sub index to allow pasting in huge columns spanning 
            // over multiple columns in excel
            if (copiedColRange.Column != copiedCells.Column)
            {
               // Checks the cell at each offset in the definition's last row. The counter also
               // advances by the width that cell reports, so offsets inside a wide cell are
               // skipped.
               for (int i = 0; i < copiedColRange.ColumnCount(); i++)
               {
                  Excel.Range subCol = (Excel.Range)copiedColRange.Cells[copiedColRange.RowCount(), i + 1];
                  if (subCol.Column == copiedCells.Column)
                  {
                     copiedSubStart = i;
                     break;
                  }
                  i += subCol.ColumnCount() - 1;
               }

               if (copiedSubStart < 0)
               {
                  // If no checked cell starts exactly at the copied column, the plain column
                  // distance from the definition's start is used.
                  copiedSubStart = copiedCells.Column - copiedColRange.Column;
               }
            }

            // The end column is clamped to the table's last column, so a selection that runs past
            // the table still resolves to a descriptor.
            int endCol = Math.Min(copiedCells.Column + copiedCells.ColumnCount() - 1,
               copiedStore.LastDTColumn);
            copiedCol = (DTColumnDescriptor)copiedStore.GetDescriptor(
               copiedCells.Worksheet, copiedStore.FirstDTRow, endCol);

            int endColIndex = copiedCol.ColumnIndex;
            if (copiedCol.ElementType == DTGridType.Action)
               endColIndex += copiedStore.DTEdit.ConditionCount;

            definition = copiedStore.DTEdit.GetDefinition(copiedCol);
            copiedColRange = ExcelUtilities.GetExcelRange(copiedCells.Worksheet,
               copiedStore, definition, true);
            // Unlike for the start column copied on the, we are operating under the 
            // assumption that we logically can't be copying on a column where the two columns 
            // are from separate grids, so we will always perform the task of finding the column 
            // offset whether they are in the same grid or not

            if ((startColIndex == endColIndex && copiedSubStart != -1) ||
                (copiedColRange.Column + copiedColRange.ColumnCount() - 1 != endCol))
            {
               // The end offset is searched when the copy starts and ends in the same definition
               // with a start offset, or when it stops before that definition's last Excel column.
               for (int i = 0; i < copiedColRange.ColumnCount(); i++)
               {
                  Excel.Range subCol = (Excel.Range)
                                       copiedColRange.Cells[copiedColRange.RowCount(), i + 1];
                  if (subCol.Column == endCol)
                  {
                     copiedSubEnd = i;
                     break;
                  }
                  i += subCol.ColumnCount() - 1;
               }

               if (copiedSubEnd < 0)
               {
                  copiedSubEnd = endCol - copiedColRange.Column;
               }
            }

            // These indexes are in the source store's terms. The clipboard data is then built
            // against the source document's environment.
            ExcelDTSelectionDescriptor descriptor =
               new ExcelDTSelectionDescriptor(copiedStore, copiedCells.Worksheet,
                  startRow, endRow, startColIndex, endColIndex,
                  copiedSubStart, copiedSubEnd) { IsFullColumnSelected = fullColumnSelected };

            DTClipboardData excelClipboardData =
               ExcelDTClipboardData.CreateClipboardData(descriptor);
            cliboardData = excelClipboardData.CreateDataProvider(
               copiedStore.DTEdit.Document.Environment);
         }
         else if (data != null && data.GetDataPresent(DataFormats.CommaSeparatedValue))
         {
            // CSV is decoded with the system default code page unless a byte order mark says
            // otherwise.
            StreamReader sr = new StreamReader(
               (Stream)data.GetData(DataFormats.CommaSeparatedValue), Encoding.Default, true);

            // Both text branches parse against the target store and pasted range, since there is
            // no source table.
            cliboardData = new DTCsvDataProvider(store, pastedArea, sr);
         }
         else if (data != null && data.GetDataPresent(DataFormats.Text, true))
         {
            string clipboardData = (string)data.GetData(DataFormats.Text, true);

            cliboardData = new DTCsvDataProvider(store, pastedArea,
               new StringReader(clipboardData));
         }

         DTPasteResult result = null;

         // When there is no usable source, the method returns null and nothing is pasted.
         if (cliboardData != null)
         {
            // The target row is relative to the first condition row, or 0 for a full-column copy.
            // For example, pasting at row 8 with FirstConditionRow 5 gives 3.
            int pastedStart = fullColumnSelected ? 0 : pastedArea.Row - store.FirstConditionRow;

            DTGridDescriptor pastedCol = store.GetDescriptor(_worksheet, store.FirstDTRow,
               pastedArea.Column);
            DTDefinition definition = store.DTEdit.GetDefinition(pastedCol);
            // The range is resolved with the target store, since copiedStore is null when the
            // data came from CSV or text.
            Excel.Range pastedColRange = ExcelUtilities.GetExcelRange(_worksheet,
               store, definition, true);

            // Defaults to 0 here, unlike the -1 used for the source. A paste at a definition's
            // first Excel column therefore gets offset 0.
            int copiedSubStart = 0;
            int index = definition.DefinitionIndex;
            if (pastedCol.ElementType == DTGridType.Action)
               index += store.DTEdit.ConditionCount;

            // If the start of the excel column doesn't match the 
            // start column of the copied area, we need to pass the 
            // sub index to allow pasting in huge columns spanning 
            // over multiple columns in excel
            for (int i = 0; i < pastedColRange.ColumnCount(); i++)
            {
               Excel.Range subCol = (Excel.Range)pastedColRange.Cells[
                  pastedColRange.RowCount(), i + 1];
               if (subCol.Column == pastedArea.Column)
               {
                  copiedSubStart = i;
                  break;
               }
               i += subCol.ColumnCount() - 1;
            }

            // Only the top-left target cell is described (start and end are the same row and
            // column), so the extent comes from the clipboard data.
            DTSelectionDescriptor descriptor = new ExcelDTSelectionDescriptor(store,
               _worksheet, pastedStart, pastedStart, index, index, copiedSubStart, copiedSubStart)
               { IsFullColumnSelected = fullColumnSelected };
            result = base.PasteCore(descriptor, cliboardData);
         }

         return result;
      }
   }
}
