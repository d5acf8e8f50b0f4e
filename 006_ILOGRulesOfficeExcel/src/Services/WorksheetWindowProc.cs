/*
 * Replaces the window procedure of the focused sheet area while a worksheet that holds a decision
 * table is active, so that horizontal and vertical scrolling is reported to the WorkbookManager.
 * Register resets the state and subscribes to sheet activation and deactivation. Activating such a
 * sheet installs SheetWndProc through SetWindowLong, and deactivating restores the previous
 * procedure. SheetWndProc forwards every message to that saved procedure. NewWndProc acts as the
 * installed flag and keeps the delegate referenced, and Dispose unsubscribes and restores the
 * original procedure.
 */
using System;
using System.Runtime.InteropServices;

using Microsoft.Office.Interop.Excel;
using ILOG.Rules.Office.Excel.Utilities;

using ILOG.Rules.Windows;

namespace ILOG.Rules.Office.Excel.Services
{
   /// <summary>
   /// Encapsulates the handling of worksheet messages, such as scrolling
   /// events.
   /// </summary>
   internal class WorksheetWindowProc : WorkbookServiceBase
   {
      /// <summary>
      /// The delegate is marshalled to a native function pointer when passed to SetWindowLong, so
      /// its signature must match a window procedure.
      /// </summary>
      private delegate int Win32WndProc(IntPtr hWnd, int msg,
         int wParam, int lParam);

      internal WorksheetWindowProc(WorkbookManager wbMgr) :
         base(wbMgr)
      {
      }

      /// <summary>
      /// Called at intitialization time to perform registration.
      /// </summary>
      public override void Register()
      {
         NewWndProc = null;
         SheetHwnd = OldWndProc = IntPtr.Zero;
         WorkbookManager.WorksheetActivated += OnSheetActivated;
         WorkbookManager.WorksheetDeActivated += OnSheetDeActivated;
      }

      protected override void Dispose(bool disposing)
      {
         WorkbookManager.WorksheetActivated -= OnSheetActivated;
         WorkbookManager.WorksheetDeActivated -= OnSheetDeActivated;
         RemoveNewWindowProc();
      }

      /// <summary>
      /// Event arising from Excel on sheet activation.
      /// </summary>
      void OnSheetActivated(object sender, EventArgs e)
      {
         Worksheet sheet = (Worksheet)sender;
         
         // is a parseable DT
         if (WorkbookManager.ContainsDT(sheet))
         {
            SetNewWindowProc();
         }
      }

      private void OnSheetDeActivated(object sender, EventArgs e)
      {
         Worksheet sheet = (Worksheet)sender;

         // is a parseable DT
         if (WorkbookManager.ContainsDT(sheet))
         {
            RemoveNewWindowProc();
         }
      }

      private int SheetWndProc(IntPtr hWnd, int msg, int wParam, int lParam)
      {
         switch (msg)
         {
            // Scroll messages are only observed, not consumed; they still reach the previous
            // procedure.
            case (int)WindowMessages.WM_HSCROLL:
            case (int)WindowMessages.WM_VSCROLL:
               // Tells the sheet manager to notify the sheet behavior
               WorkbookManager.OnWorksheetScrolled();
               break;
         }

         // Forwarding keeps Excel's own handling of every message.
         return CallWindowProc(OldWndProc, hWnd, msg, wParam, lParam);
      }

      #region Window proc replacement

      /// <summary>
      /// This overload takes the delegate directly, and its return value is the procedure being
      /// replaced.
      /// </summary>
      [DllImport("user32", EntryPoint = "SetWindowLong")]
      private static extern IntPtr SetWindowLong(IntPtr hWnd,
          int nIndex, Win32WndProc newProc);

      [DllImport("user32", EntryPoint = "CallWindowProc")]
      private static extern int CallWindowProc(IntPtr lpPrevWndFunc,
          IntPtr hWnd, int msg, int wParam, int lParam);

      void SetNewWindowProc()
      {
         // Guards against a second install, which would save SheetWndProc itself as the previous
         // procedure.
         if (NewWndProc == null)
         {
            NewWndProc = SheetWndProc;
            // The handle is captured at install time, so removal restores the same window even
            // after focus moves.
            SheetHwnd = ExcelUtilities.GetFocusedSheetAreaHwnd(WorkbookManager.Application.ActiveWorkbook);
            OldWndProc = SetWindowLong(SheetHwnd, (int)WindowLongFlags.GWL_WNDPROC,
                NewWndProc);
         }
      }

      void RemoveNewWindowProc()
      {
         if (NewWndProc != null)
         {
            Win32.SetWindowLong(SheetHwnd,
                (int)WindowLongFlags.GWL_WNDPROC, OldWndProc);
            // Clearing NewWndProc lets a later activation install the procedure again.
            OldWndProc = SheetHwnd = IntPtr.Zero;
            NewWndProc = null;
         }
      }

      /// <summary>
      /// Holding the delegate in a property keeps it from being garbage-collected while the window
      /// still calls into it.
      /// </summary>
      private Win32WndProc NewWndProc { get; set; }

      private IntPtr OldWndProc { get; set; }

      private IntPtr SheetHwnd { get; set; }

      #endregion
   }
}
