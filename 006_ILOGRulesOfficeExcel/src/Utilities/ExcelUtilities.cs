/*
 * Helper layer between the add-in and the running Excel process. It locates Excel's main,
 * formula-bar and sheet child windows by window class and caches the main and formula-bar handles
 * in static fields. It also tracks whether a cell is being edited, refreshing the ribbon when that
 * state flips, and maps decision-table columns onto worksheet columns and ranges. The remaining
 * members convert sheet geometry from points to screen pixels and wrap file dialogs, resource
 * strings and name validation.
 */
using System;
using System.Diagnostics;
using System.Text;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools;
using ILOG.Rules;
using ILOG.Rules.Dtx;
using ILOG.Rules.Dtx.RuleTeamServer;
using ILOG.Rules.Office.Common;
using ILOG.Rules.Office.Excel.Data;
using ILOG.Rules.Utilities;
using ILOG.Rules.Windows.Forms;
using ILOG.Rules.Windows;

using Win32 = ILOG.Rules.Windows.Win32;

namespace ILOG.Rules.Office.Excel.Utilities
{
  public static class ExcelUtilities
  {

    #region Constants

    private const string ExcelClassName = "XLMAIN";

    private const string XLDeskClassName = "XLDESK";

    private const string SheetAreaWindowClassName = "EXCEL7";

    private const string EditionCellWindowClassName = "EXCEL6";

    private const string FormulaBarClassName = "Excel<";

    #endregion

    #region static members

    private static readonly object missing = Type.Missing;

    /// <summary>
    /// Last known cell-editing state; a ribbon refresh is triggered only when it changes.
    /// </summary>
    private static bool _editingCell = false;

    /// <summary>
    /// While true, the EditingCell setter stores the requested value without checking the edit
    /// window.
    /// </summary>
    private static bool _isForcingEdition = false;

    private static IntPtr _applicationHwnd = IntPtr.Zero;

    private static IntPtr _formulaBarHwnd = IntPtr.Zero;

    #endregion

    public static bool EditingCell
    {
      get
      {
        return _editingCell;
      }
      set
      {
        bool cell = value;
        // Outside forced mode, a request to mark editing is downgraded to false unless the in-cell
        // edit window is actually visible.
        if (!_isForcingEdition)
        {
          if (cell && !IsEditing())
          {
            cell = false;
          }
        }
        if (_editingCell != cell)
        {
          _editingCell = cell;
          //notify active ribbon
          ExcelRibbon.InvalidateRibbon();
        }
      }
    }

    public static void ForceEditingCell(bool editing)
    {
      // The previous flag is restored in finally rather than cleared, so a nested forced call does
      // not end an outer one early.
      bool oldValue = _isForcingEdition;
      _isForcingEdition = true;
      try
      {
        EditingCell = editing;
      }
      finally
      {
        _isForcingEdition = oldValue;
      }
    }

    /// <summary>
    /// Editing is detected by finding the in-cell edit child under the desktop window and testing
    /// its WS_VISIBLE style bit; any missing window or lookup failure counts as not editing.
    /// </summary>
    private static bool IsEditing()
    {
      IntPtr hWndExcel = ApplicationHwnd;
      IntPtr hWndXLDesk = Win32.FindWindowEx(hWndExcel, IntPtr.Zero, XLDeskClassName, String.Empty);
      if (hWndXLDesk != IntPtr.Zero)
      {
        try
        {
          IntPtr hWndEditionCell = Win32.FindWindowEx(hWndXLDesk, IntPtr.Zero, EditionCellWindowClassName, String.Empty);
          if (hWndEditionCell != IntPtr.Zero)
          {
            int style = (int)Win32.GetWindowLong(hWndEditionCell, (int)WindowLongOptions.GWL_STYLE);
            bool visible = ((style & Win32.WS_VISIBLE) == Win32.WS_VISIBLE);
            return visible;
          }
        }
        catch
        {
        }
      }
      return false;
    }

    // Gets the absolute excel column index of the DT column specified
    internal static int GetExcelColumnIndex(Worksheet sheet, int firstExcelDTColumnIndex, ILOG.Rules.Dtx.RuleTeamServer.DTEdit matrix, int columnIndex)
    {
      Debug.Assert(columnIndex >= 0 && columnIndex < matrix.ColumnCount);
      // Column 0 maps straight to the first table column; for any later column the matrix count
      // for the preceding index is added, e.g. a first column of 3 and a count of 4 give 7.
      int excelColumnIndex = firstExcelDTColumnIndex;
      if (columnIndex != 0)
      {
        excelColumnIndex += matrix.GetColumnsCount(columnIndex - 1);
      }
      return excelColumnIndex;
    }

    internal static int GetExcelColumnIndex(Worksheet sheet, int firstExcelDTColumnIndex, ILOG.Rules.Dtx.RuleTeamServer.DTEdit matrix, DTDefinition definition)
    {
      int columnIndex = definition.DefinitionIndex;
      // Action indexes are numbered separately from condition indexes, so they are shifted past
      // all conditions before the lookup.
      if (definition is DTActionDefinition)
      {
        columnIndex += matrix.ConditionCount;
      }
      return GetExcelColumnIndex(sheet, firstExcelDTColumnIndex, matrix, columnIndex);
    }

    internal static Range GetExcelRange(Worksheet sheet, WorkbookStore store, DTDefinition definition, bool withSubHeaders)
    {
      DTEdit matrix = store.DTEdit;
      int excelColumnIndex = GetExcelColumnIndex(sheet, store.FirstDTColumn, matrix, definition);
      Range columnRange = sheet.GetRange(store.FirstDTRow, store.FirstDTRow, excelColumnIndex, excelColumnIndex);
      // Widened to the merged area of the top header cell, so a header spanning several sheet
      // columns is returned whole.
      columnRange = columnRange.GetMergeArea();
      if (withSubHeaders)
      {
        // With sub-headers the range runs down to the last header row, keeping the merged width
        // found above.
        int lastRow = store.FirstDTRow + matrix.HeaderRowSpan - 1;
        columnRange = sheet.GetRange(columnRange.Row, lastRow, columnRange.Column, columnRange.Column + columnRange.ColumnCount() - 1);
      }
      return columnRange;
    }

    internal static int GetColumnArgumentCount(Range columnRange)
    {
      // A single-row header has no sub-header row and counts as one argument.
      if (columnRange.RowCount() == 1)
      {
        return 1;
      }
      int row = columnRange.Row + columnRange.RowCount() - 1;
      columnRange = columnRange.Cells[1, 1] as Range;
      columnRange = columnRange.GetMergeArea();
      int count = 0;
      Range range = columnRange.Worksheet.GetRange(row, row, columnRange.Column, columnRange.Column + columnRange.ColumnCount() - 1);
      // Counts merged blocks in the last header row: the loop index jumps past each block's width.
      // For three columns where the first two are merged, i=1 spans 2 and moves to 2, then i=3
      // spans 1, giving 2.
      for (int i = 1; i <= columnRange.ColumnCount(); ++i)
      {
        Range cell = range.Cells[1, i] as Range;
        cell = cell.GetMergeArea();
        i += cell.ColumnCount() - 1;
        ++count;
      }
      return count;
    }

    internal static bool IsSheetNameEquals(this Worksheet sheet, string name)
    {
      if (sheet == null || String.IsNullOrEmpty(name))
      {
        return false;
      }
      // Case-sensitive comparison; a null sheet or empty name never matches.
      return sheet.Name.Equals(name);
    }

    internal static bool IsNameValid(this string name)
    {
      string message;
      bool result = ILOG.Rules.Model.RuleArtifact.IsArtifactNameValid(name, out message);
      if (!result)
      {
        // An invalid name is reported to the user here, so callers only need to check the returned
        // flag.
        RsoAddIn.ReportError(ApplicationHwnd, RsoAddInMessages.GetString("RsoDialogCaption"), ExcelAddInResources.GetString("Worksheet.InvalidName"), message);
      }
      return result;
    }

    internal static int GetRuleDocVersion(Workbook workbook)
    {
      // The newer schema is checked first, and a version counts only when exactly one matching
      // part exists; 0 means neither was found.
      CustomXMLParts parts = workbook.CustomXMLParts.SelectByNamespace("http://schemas.ilog.com/Rules/7.0/RuleDocumentData");
      if (parts != null && parts.Count == 1)
      {
        return 7;
      }
      parts = workbook.CustomXMLParts.SelectByNamespace("http://schemas.ilog.com/Rules/3.0/RuleDocumentData");
      if (parts != null && parts.Count == 1)
      {
        return 3;
      }
      return 0;
    }

    internal static bool IsColumnRange(string address)
    {
      // The address is treated as a column range when it contains no localized row letter.
      return address.IndexOf(International.RowLetter) == -1;
    }

    internal static bool IsRowRange(string address)
    {
      // The address is treated as a row range when it contains no localized column letter.
      return address.IndexOf(International.ColumnLetter) == -1;
    }

    internal static string GetColumnName(int column)
    {
      // seek the name of the column
      return ILOG.Rules.Dtx.Office2007.Worksheet.GetColumnName(column);
    }

    public static System.Windows.Forms.IWin32Window GetOwner(this Application application)
    {
      return new Win32Window(ApplicationHwnd);
    }

    public static IntPtr ApplicationHwnd
    {
      get
      {
        // Cached after the first lookup; a failed lookup leaves zero, so the search is repeated on
        // the next call.
        if (_applicationHwnd == IntPtr.Zero)
        {
          IntPtr hWnd = IntPtr.Zero;
          if (AddIn.Application != null)
          {
            // get the HWND from the caption (between the lib and XLMAIN)
            string caption = AddIn.Application.Caption;

            if (!String.IsNullOrEmpty(caption))
            {
              // Found by matching the main window class together with the application's current
              // caption.
              hWnd = Win32.FindWindow(ExcelUtilities.ExcelClassName, caption);
            }
          }
          _applicationHwnd = hWnd;
        }
        return _applicationHwnd;
      }
    }
    public static IntPtr FormulaBarHwnd
    {
      get
      {
        // Cached like ApplicationHwnd; a failed search leaves zero and is retried on the next
        // call.
        if (_formulaBarHwnd == IntPtr.Zero)
        {
          IntPtr hWndExcel = ApplicationHwnd;
          IntPtr hWndForm = IntPtr.Zero;
          if (hWndExcel != IntPtr.Zero)
          {
            try
            {
              hWndForm = Win32.FindWindowEx(hWndExcel, IntPtr.Zero, ExcelUtilities.FormulaBarClassName, String.Empty);
            }
            catch
            {
            }
          }
          _formulaBarHwnd = hWndForm;
        }
        return _formulaBarHwnd;
      }
    }

    public static IntPtr GetHwnd(Window window)
    {
      // Any non-null window maps to the main application handle, not to a handle for that window.
      if (window == null)
      {
        return IntPtr.Zero;
      }
      return ApplicationHwnd;
    }

    internal static void SetFocusToExcelActiveWindow(Application application)
    {
      SetFocusToExcelActiveWindow(application, null);
    }
    internal static void SetFocusToExcelActiveWindow(Application application, AddIn addIn)
    {
      // don't call win32.SetFocus because it send focus to MainMenu but with a sheet, 
      // character keyboards will be directed to excel and spoil actualized vocabulary and wording. 
      // So press Alt twice, it seem to work in every cases !
      try
      {
        System.Windows.Forms.SendKeys.Send("%");
        System.Windows.Forms.SendKeys.Send("%");
      }
      catch
      {
      }
    }

    /// <summary>
    /// Get the focused child win32 window in excel main window. This window can be the EXCEL7 worksheet, or one cell EXCEL6, or vb scripting editor area.
    /// </summary>
    public static IntPtr GetFocusedSheetAreaHwnd(Workbook workbook)
    {
      IntPtr hWndExcel = ApplicationHwnd;
      if (hWndExcel == IntPtr.Zero)
      {
        return IntPtr.Zero;
      }

      // The filter stops enumeration at the first match, so the first element is the focused sheet
      // area.
      IntPtr[] hWndEditors = Win32.CollectChildWindows(hWndExcel, new Win32.WindowFilter(IsSheetAreaWindowFocused));
      if (hWndEditors == null)
      {
        return IntPtr.Zero;
      }

      return hWndEditors[0];
    }
    private static bool IsSheetAreaWindowFocused(IntPtr hWnd, IntPtr lParam, out bool processMore)
    {
      StringBuilder buffer = new StringBuilder(128);
      Win32.GetClassName(hWnd, buffer, 128);
      // Matches only a sheet-area child that also holds keyboard focus right now.
      if (buffer.ToString().Equals(SheetAreaWindowClassName) && Win32.GetFocus() == hWnd)
      {
        processMore = false;
        return true;
      }
      processMore = true;
      return false;
    }

    public static bool SetWindowPos(Application appli, CustomTaskPane pane, int x, int y, int w, int h)
    {
      bool updateState = appli.ScreenUpdating;
      try
      {
        // Screen updating is turned off so the pane's brief show and hide is not drawn; the
        // original setting is restored in finally.
        appli.ScreenUpdating = false;
        pane.Visible = true;
        // The pane is made visible first so that its command-bar window can be found by its title.
        IntPtr hWnd = Win32.FindWindow("MsoCommandBar", pane.Title);
        bool result = Win32.MoveWindow(hWnd, x, y, w, h, true);
        pane.Width = w;
        pane.Height = h;
        pane.Visible = false;
        return result;
      }
      catch (Exception)
      {
        return false;
      }
      finally
      {
        appli.ScreenUpdating = updateState;
      }
    }

    #region Save/Open file box général

    internal static FileDialog ShowFileDialogBox(MsoFileDialogType dialogType, string title)
    {
      FileDialog fd = AddIn.Application.get_FileDialog(dialogType);
      // Single selection only; the caller reads the result from the returned dialog after Show
      // returns.
      fd.AllowMultiSelect = false;
      if (!String.IsNullOrEmpty(title))
      {
        fd.Title = title;
      }
      fd.Show();
      return fd;
    }

    internal static FileDialog ShowFileDialogBox(MsoFileDialogType dialogType)
    {
      return ShowFileDialogBox(dialogType, null);
    }

    #endregion

    #region Error/Info Dialogs
    internal static string GetString(Type t, string msgKey)
    {
      string message = String.Empty;



      try
      {
        // Locking on the Type serializes resource loading for callers passing the same type.
        lock (t)
        {
          // Resources are read from a table named after the type's namespace plus .Resources in
          // the type's assembly; any failure returns an empty string.
          ResourceProvider resourceVar = new ResourceProvider(t.Namespace + ".Resources", t.Assembly);
          message = resourceVar.GetString(msgKey);
        }
      }
      catch (Exception)
      {
      }
      return message;
    }
    #endregion
    internal static System.Drawing.Rectangle RangeToRectangle(Microsoft.Office.Interop.Excel.Window window, Microsoft.Office.Interop.Excel.Range cellRange)
    {
      // Points are converted with x * 4 * zoom / 300, i.e. 4/3 pixels per point scaled by zoom
      // percent: 48 points at zoom 100 gives 64 pixels.
      int zoom = Convert.ToInt32(window.Zoom);
      int x = 0;
      // The left edge is the sum of widths of all columns before the range, converted to screen
      // coordinates by the window.
      for (int i = 1; i < cellRange.Column; i++)
      {
        x += GetPixels(Convert.ToDouble(((Range)cellRange.Worksheet.Cells[1, i]).Width), zoom);
      }
      int left = window.PointsToScreenPixelsX(x);

      int y = 0;
      // Same conversion as GetPixels, applied inline to the row heights above the range.
      for (int i = 1; i < cellRange.Row; i++)
        y += Convert.ToInt32(Math.Round((double)((Range)cellRange.Worksheet.Cells[i, 1]).Height * 4 * zoom / 300d, MidpointRounding.AwayFromZero));
      int top = window.PointsToScreenPixelsY(y);

      // One point is taken off the height before conversion.
      int height =  GetPixels(((double)cellRange.Height - 1), zoom);
      int width =  GetPixels((double)cellRange.Width, zoom);
      // Negative origins are clamped to zero; width and height are left unclamped.
      return new System.Drawing.Rectangle(Math.Max(left, 0), Math.Max(top, 0), width, height);
    }

    private static int GetPixels(double x, int zoom) {
      return Convert.ToInt32(Math.Round(x * 4 * zoom / 300d, MidpointRounding.AwayFromZero));
    }

  }
}
