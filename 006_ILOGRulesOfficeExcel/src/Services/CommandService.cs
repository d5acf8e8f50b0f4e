/*
 * Handles copy, paste, undo and keyboard shortcuts for decision-table sheets by watching global
 * keyboard and mouse hooks. Register installs both hooks, the two timers and text-change handlers,
 * and Dispose removes the same items. Key and mouse messages update the shared
 * ExcelUtilities.EditingCell flag, may cancel the event, and record copied ranges in one shared
 * CopiedDTData instance. Paste and ribbon refreshes are not done inside the hook handler. The
 * handler starts a 100 ms timer whose tick stops the timer and then does the work. Dragging the
 * mouse over the sheet is reported to the workbook manager as a row or column resize.
 */
using System;
using System.Text;
using System.Windows.Forms;


using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;

using Microsoft.Office.Interop.Excel;

using ILOG.Rules.Blx.Forms;
using ILOG.Rules.Dtx.RuleTeamServer;
using ILOG.Rules.Dtx.Commands;
using ILOG.Rules.Dtx.Forms;
using ILOG.Rules.Dtx;
using ILOG.Rules.Windows;
using Win32 = ILOG.Rules.Windows.Win32;
using ILOG.Rules.Office.Common.Services;
using ILOG.Rules.Office.Excel.Data;
using ILOG.Rules.Office.Excel.Edit;
using ILOG.Rules.Office.Excel.Forms;
using ILOG.Rules.Office.Excel.Utilities;


namespace ILOG.Rules.Office.Excel.Services
{
	/// <summary>
	/// the service to handle basic commands : copy, cut, paste, selection, ...
	/// </summary>
	class CommandService : IRsoService, IDisposable
	{
		/// <summary>
		/// Zero, compared with Application.CutCopyMode throughout to tell whether Excel currently
		/// holds a pending cut or copy.
		/// </summary>
		private const XlCutCopyMode CutCopyModeNone = 0;

		#region Constructors

		/// <summary>
		/// Only the add-in is kept here; hooks, timers and text-box handlers are created later by
		/// Register.
		/// </summary>
		public CommandService(AddIn addin)
		{
			AddIn = addin;
		}

		/// <summary>
		/// Undoes Register in reverse: it detaches each handler before uninstalling and disposing
		/// its hook, then drops the hook. It uses the hooks Register created, so Register must run
		/// first.
		/// </summary>
		protected void Dispose(bool disposing)
		{
			if (disposing)
			{
				KeyboardHook.HookInvoked -= new EventHandler<HookEventArgs>(OnGlobalKeyboardMessage);
				KeyboardHook.Uninstall();
				KeyboardHook.Dispose();
				KeyboardHook = null;
				MouseHook.HookInvoked -= new EventHandler<HookEventArgs>(OnGlobalMouseMessage);
				MouseHook.Uninstall();
				MouseHook.Dispose();
				MouseHook = null;
				_pasteTimer.Dispose();
				_updateRibbonTimer.Dispose();
				// Unsubscribing with a new delegate instance works because delegates compare equal
				// when the target and method match.
				foreach (RuleEditor re in AddIn.GetTextBoxes())
				{
					if (re != null) re.TextChanged -= new EventHandler(OnTextChanged);
				}
			}
		}

		public void Dispose()
		{
			Dispose(true);
		}
		#endregion

		#region Properties

		private AddIn AddIn { get; set; }

		/// <summary>
		/// These accessors return null when there is no add-in instead of throwing.
		/// </summary>
		private Microsoft.Office.Interop.Excel.Application Application
		{
			get
			{
				if (AddIn == null) return null;
				return AddIn.Application;
			}
		}

		 private ExcelRibbon XLRibbon
		{
			get
			{
				if (AddIn == null) return null;
				return AddIn.XLRibbon;
			}
		}

		private WorkbookManager ActiveWorkbookManager
		{
			get
			{
				if (AddIn == null) return null;
				return AddIn.ActiveWorkbookManager;
			}
		}

		#endregion

		#region Register and Dispose

		/// <summary>
		/// Registers the service by initilizing hooks for keybourd and mouse
		/// </summary>
		public virtual void Register()
		{
			// Cached here because the mouse and keyboard handlers use EditBarControl directly.
			if (AddIn != null) EditBarControl = AddIn.EditBarControl;
			KeyboardHook = new WindowsHook(WindowsHookType.KeyboardDll);
			KeyboardHook.Install();
			KeyboardHook.HookInvoked += new EventHandler<HookEventArgs>(OnGlobalKeyboardMessage);
			MouseHook = new WindowsHook(WindowsHookType.MouseDll);
			MouseHook.Install();
			MouseHook.HookInvoked += new EventHandler<HookEventArgs>(OnGlobalMouseMessage);

			// Each tick handler stops its own timer, so a Start call acts as a single delayed
			// action about 100 ms later.
			_pasteTimer.Interval = 100;
			_pasteTimer.Tick += new EventHandler(PasteTimerTick);

			_updateRibbonTimer.Interval = 100;
			_updateRibbonTimer.Tick += new EventHandler(UpdateRibbonTimerTick);

			if (AddIn != null)
			{
				// Every edit in a rule editor then refreshes the ribbon's command state.
				foreach (RuleEditor re in AddIn.GetTextBoxes())
				{
					if (re != null) re.TextChanged += new EventHandler(OnTextChanged);
				}
			}
		}

		#endregion

		#region Undo/Redo Management

		/// <summary>
		/// Test if Undo is possible. Returns true if the focused control is a read-write RuleEditor and not in
		/// DT execution mode.
		/// </summary>
		internal bool CanUndo
		{
			get 
			{
				// With no manager, or a sheet index of 0 or less, this returns true and leaves
				// undo to Excel. Otherwise a focused, writable text box is required. Ctrl+Z is
				// cancelled when this is false.
				if (AddIn.ActiveWorkbookManager != null && AddIn.ActiveWorkbookManager.WorkbookStore.CurrentSheetIndex > 0)
				{
					TextBoxBase tb = AddIn.GetFocusedTextBox();
					if (tb == null) return false;
					return !tb.ReadOnly;
				}
				return true;
			}
		}

		/// <summary>
		/// Perform the Undo action. Works only if the focused control is a read-write RuleEditor and not in DT execution mode.
		/// </summary>
		internal void Undo()
		{
			RuleEditor re = AddIn.GetFocusedTextBox() as RuleEditor;
			if (re != null)
			{
				re.Undo();
			}
		}

		/// <summary>
		/// Test if Redo is possible. Returns true if the focused control is a read-write RuleEditor and not in
		/// DT execution mode.
		/// </summary>
		internal bool CanRedo
		{
			get 
			{
				// Unlike CanUndo, this returns the editor's CanRedo, and read-only
				// state is not checked.
				if (AddIn.ActiveWorkbookManager != null && AddIn.ActiveWorkbookManager.WorkbookStore.CurrentSheetIndex > 0)
				{
					// Only a focused RuleEditor can redo; other focused controls give false.
					RuleEditor re = AddIn.GetFocusedTextBox() as RuleEditor;
					if (re == null) return false;
					return re.CanRedo;					
				}
				return true;
			}
		}

		/// <summary>
		/// Perform the Redo action. Works only if the focused control is a read-write RuleEditor and not in DT execution mode.
		/// </summary>
		internal void Redo()
		{
			RuleEditor re = AddIn.GetFocusedTextBox() as RuleEditor;
			if (re != null)
			{
				re.Redo();
			}
		}
		#endregion

		#region Event handlers
		/// <summary>
		/// Called when the text changes in an RTE.
		/// </summary>
		private void OnTextChanged(object sender, EventArgs e)
		{
			AddIn.XLRibbon.UpdateCommandStatus();
			AddIn.XLRibbon.InvalidateExcelCommands();			
		}

		/// <summary>
		/// Manages the resizing of row and columns
		/// </summary>
		/// <param name="e"></param>
		private void ManageRowColumnResizing(HookEventArgs e)
		{
			// The hook's WParam carries the mouse message id.
			IntPtr mouseState = e.WParam;
			IntPtr focusedControl = Win32.GetFocus();
			// Check if the focus is on the Excel sheet
			if (focusedControl != ExcelUtilities.GetFocusedSheetAreaHwnd(Application.ActiveWorkbook)) return;

			// Button down, then a move, then button up calls OnRowColumnResized once. Down then up
			// with no move calls nothing. Any drag on the sheet is reported this way, not just a
			// border drag.
			if (mouseState == (IntPtr)Win32.WM_LBUTTONDOWN)
			{
				_mouseDown = true;
			}

			if (mouseState == (IntPtr)Win32.WM_LBUTTONUP)
			{
				if (_mouseDragged)
				{
					WorkbookManager manager = ActiveWorkbookManager;
					if (manager != null)
					{
						manager.OnRowColumnResized();
					}
				}
				// Both flags are reset on every button up, so the next drag starts clean.
				_mouseDown = _mouseDragged = false;
			}

			if (mouseState == (IntPtr)Win32.WM_MOUSEMOVE && _mouseDown)
			{
				_mouseDragged = true;
			}
		}

		/// <summary>
		/// Manage mouve move, resizing of rows and columns and invokes the prediction list.
		/// </summary>
		/// <param name="e"></param>
		private void OnGlobalMouseMessage( object sender, HookEventArgs e )
		{
			IntPtr mouseState = e.WParam;

			// Resize tracking sees every mouse message before the cell-edit and edit-bar checks.
			ManageRowColumnResizing(e);

			// Test focus.
			// In formula bar, that address is  2 hWnd (between 2 child and myFormula bars share the same structure (1 textbox, 2 buttons)
			// when entering cell editing the focus appears on a MDIClient hWnd and the new formula bar appears.

			// to manage cell editing = editing inside cell
			if (mouseState == (IntPtr)Win32.WM_LBUTTONUP )
			{
				// A button release while the formula bar has focus marks the cell as being edited.
				IntPtr focusedControl = Win32.GetFocus();
				IntPtr formulaBar = ExcelUtilities.FormulaBarHwnd;
				if (focusedControl != IntPtr.Zero && formulaBar != IntPtr.Zero && formulaBar == focusedControl)
                {
                    // Start editing the cell.
                    ExcelUtilities.EditingCell = true;
                }
            }

			// Open the prediction area when a MouseDown occurs while structural editing.
			if (e.Code == 3 && mouseState == (IntPtr)Win32.WM_LBUTTONDOWN && AddIn.EditBarControl.IsEditing)
			{
				// A click counts as inside when it lands within the edit bar or within the rule
				// completion menu.
				System.Drawing.Rectangle editBarControlScreenBounds = EditBarControl.RectangleToScreen( EditBarControl.Bounds );
				System.Drawing.Point mousePosition = Control.MousePosition;
				bool inHost = editBarControlScreenBounds.Contains( mousePosition.X, mousePosition.Y );
				// allow interaction with completion menu
				if ( ! inHost )
				{
					Control comp = EditBarControl.RuleEditor.PredictionsViewHost.RuleCompletionMenu.CompletionControl;
					if ( comp.RectangleToScreen( comp.Bounds ).Contains( mousePosition.X, mousePosition.Y ) )
					{
						inHost = true;
					}
				}
				// If the expression cannot be validated, a click outside the bar while its editor
				// has focus shows an error, cancels the event and restores focus. If the
				// expression is valid, an outside click commits it. An invalid expression with
				// focus elsewhere does nothing.
				if ( ! EditBarControl.CanValidateEdition() )
				{
					IntPtr r = Win32.GetFocus();
					if (r != IntPtr.Zero && r == EditBarControl.RuleEditor.Handle && ! inHost )
					{
						MessageBox.Show( ExcelUtilities.GetOwner( Application ),
							ExcelUtilities.GetString( typeof( DTEditBar ), "DTEditBar.ExpressionNotValid" ),
							ExcelUtilities.GetString( typeof( DTEditBar ), "DTEditorErrorDialog.Caption" ),
							MessageBoxButtons.OK );
						e.Cancel = true;
						EditBarControl.RuleEditor.Focus();
						return;
					}
				}
				else if ( ! inHost )
				{
					EditBarControl.ValidateEdition();
				}
			}
		}

		/// <summary>
		/// Manage Keyboard expect if Ctrl-C.
		/// </summary>
		/// <param name="e"></param>
		private void OnGlobalKeyboardMessage( object sender, HookEventArgs e )
		{
			// Test for Ctrl-C and Ctrl-V
			bool keyUp = Win32.IsKeyUp( e.LParam );
			// Key-up state comes from LParam and the virtual key from WParam.
			Win32.VirtualKeys key = Win32.GetKey( e.WParam );
			if (e.Code == 3)
			{
				// Only the C key and Excel's copy mode are tested, not the Ctrl modifier.
				// Registration is forced because a non-forced call returns early while a copy is
				// pending.
				if (key == Win32.VirtualKeys.C)
				{
					if (keyUp)
					{
						if (Application.CutCopyMode != CutCopyModeNone)
						{
							RegisterDTCopiedData(true);
							_updateRibbonTimer.Start();
						}
					}
				}

				// This runs before the decision-table check, so Ctrl+Space opens predictions in
				// any writable rule editor.
				if ( (Keys.Control == Control.ModifierKeys) && (key == Win32.VirtualKeys.Space) )
				{
					RuleEditor rteFocused = AddIn.GetFocusedTextBox() as RuleEditor;
					if ( (rteFocused != null) && !rteFocused.ReadOnly )
					{
						e.Cancel = true;
						rteFocused.ShowPredictionsView();
						return;
					}
				}
			}

			WorkbookManager wbMgr = AddIn.ActiveWorkbookManager;

			// Test if active cell is in a DT
			if ((wbMgr == null) || (AddIn.CurrentDTSheetIndex < 0))
			{
				if ( (e.Code == 3) && (wbMgr != null) )
				{
					if ( (key == Win32.VirtualKeys.Return) || (key == Win32.VirtualKeys.Escape) )
					{
						if ( wbMgr.SheetRenaming ) wbMgr.SheetRenaming = false;
					}
				}
				return;
			}

			if (e.Code == 3)
			{
				if (key == Win32.VirtualKeys.Apps)
				{
					if (!keyUp) AddIn.OnBeforeContextMenu(null);
				}
				else if (IsFuntionKey(key))
				{
					if (key == Win32.VirtualKeys.F2)
					{
						if (keyUp) ExcelUtilities.EditingCell = true;
					}
					else if (key == Win32.VirtualKeys.F4)
					{
						// F4 is cancelled unless the modifier state is exactly Ctrl or exactly
						// Alt.
						if (!Control.ModifierKeys.Equals(Keys.Control)
							&& !Control.ModifierKeys.Equals(Keys.ControlKey)
							&& !Control.ModifierKeys.Equals(Keys.Alt))
							e.Cancel = true;
					}
					else if (key == Win32.VirtualKeys.F12)
					{
						// F12 is cancelled on both key down and key up, and Save As runs only on
						// key up.
						e.Cancel = true;
						if (keyUp) AddIn.SaveAs();
					}
				}
				else if (   key == Win32.VirtualKeys.Back
					|| key == Win32.VirtualKeys.Delete
					|| key == Win32.VirtualKeys.Enter
					|| key == Win32.VirtualKeys.Tab
					|| key == Win32.VirtualKeys.Shift
					|| key == Win32.VirtualKeys.Menu
					|| key == Win32.VirtualKeys.LeftMenu
					|| key == Win32.VirtualKeys.Control
					|| key == Win32.VirtualKeys.Left
					|| key == Win32.VirtualKeys.Up
					|| key == Win32.VirtualKeys.Right
					|| key == Win32.VirtualKeys.Down
					|| key == Win32.VirtualKeys.Home
					|| key == Win32.VirtualKeys.End
					|| key == Win32.VirtualKeys.PageUp
					|| key == Win32.VirtualKeys.PageDown
					|| key == Win32.VirtualKeys.Clear
					|| key == Win32.VirtualKeys.Insert
					|| key == Win32.VirtualKeys.Select
					|| key == Win32.VirtualKeys.Execute
					|| key == Win32.VirtualKeys.Snapshot
					|| key == Win32.VirtualKeys.Help
                    || key == Win32.VirtualKeys.Capital
                    || key == Win32.VirtualKeys.NumLock
                    || key == Win32.VirtualKeys.Scroll
					|| key == Win32.VirtualKeys.LeftShift
					|| key == Win32.VirtualKeys.RightShift
					|| key == Win32.VirtualKeys.LeftControl
					|| key == Win32.VirtualKeys.RightControl
					|| key == Win32.VirtualKeys.LeftWindows
					|| key == Win32.VirtualKeys.RightWindows
					)
				{
					// Navigation and modifier keys clear EditingCell on key down; Enter on key up
					// also ends sheet renaming.
					if (!keyUp)
					{
						ExcelUtilities.EditingCell = false;
					}
					else
					{
						if (key == Win32.VirtualKeys.Enter)
						{
							if (wbMgr.SheetRenaming)
								wbMgr.SheetRenaming = false;
						}
					}
				}
				else if (key == Win32.VirtualKeys.Escape)
				{
					if (keyUp)
					{
						if (wbMgr.SheetRenaming) wbMgr.SheetRenaming = false;
						ExcelUtilities.EditingCell = false;
						// The ribbon is refreshed after the timer delay only if InsertRowAfter is
						// currently disabled.
						if (!XLRibbon.IsEnabled(ExcelRibbon.ControlId.InsertRowAfter))
						{
							_updateRibbonTimer.Start();
						}
					}
				}
				else if (   (!Control.ModifierKeys.Equals(Keys.Control))
					&& (!Control.ModifierKeys.Equals(Keys.ControlKey))
					&& (!Control.ModifierKeys.Equals(Keys.Alt))
					&& (Application.CutCopyMode == CutCopyModeNone))
				{
					ExcelUtilities.EditingCell = true;
				}

				// Equals(Keys.Control) matches Ctrl alone; Ctrl+Shift does not match.
				if (Control.ModifierKeys.Equals(Keys.Control))
				{
					if (key == Win32.VirtualKeys.S)
					{
						e.Cancel = true;
						if (keyUp) AddIn.Save();
					}
					else if (key == Win32.VirtualKeys.Y)
					{
						// Ctrl+Y and Ctrl+Z are cancelled exactly when redo or undo is not
						// possible.
						e.Cancel = !CanRedo;
					}
					else if (key == Win32.VirtualKeys.Z)
					{
						e.Cancel = !CanUndo;
					}
					else if (key == Win32.VirtualKeys.X)
					{
						if (ActiveWorkbookManager != null && ActiveWorkbookManager.WorkbookStore.CurrentSheetIndex > 0 && ActiveWorkbookManager.IsCurrentSelectionInDT)
						{
							e.Cancel = true;
						}
					}
					else if (key == Win32.VirtualKeys.Space)
					{
						if (ActiveWorkbookManager != null && ActiveWorkbookManager.WorkbookStore.CurrentSheetIndex > 0
							&& ActiveWorkbookManager.IsCurrentSelectionInDT && EditBarControl.IsEditing)
						{
							e.Cancel = true;
							EditBarControl.ShowPredictionView();
						}
					}
				}

				// The outer test lets V through whenever a copy is pending, even without Ctrl. The
				// paste key is cancelled on both down and up when the selection is in a table and
				// no cell is being edited. The timer starts on key up, so Paste runs on its first
				// tick.
				if ((Application.CutCopyMode != CutCopyModeNone) || Control.ModifierKeys.Equals(Keys.Control))
				{
					if (key == Win32.VirtualKeys.V)
					{
						if ((Application.CutCopyMode != CutCopyModeNone)
							&& wbMgr.IsCurrentSelectionInDT
							&& !ExcelUtilities.EditingCell)
						{
							e.Cancel = true;
							if (keyUp)
							{
								_pasteTimer.Start();
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// True only for F1 through F24.
		/// </summary>
		private static bool IsFuntionKey(ILOG.Rules.Windows.Win32.VirtualKeys key)
		{
			if (key == Win32.VirtualKeys.F1 
				|| key == Win32.VirtualKeys.F2
				|| key == Win32.VirtualKeys.F3
				|| key == Win32.VirtualKeys.F4
				|| key == Win32.VirtualKeys.F5
				|| key == Win32.VirtualKeys.F6
				|| key == Win32.VirtualKeys.F7
				|| key == Win32.VirtualKeys.F8
				|| key == Win32.VirtualKeys.F9
				|| key == Win32.VirtualKeys.F10
				|| key == Win32.VirtualKeys.F11
				|| key == Win32.VirtualKeys.F12
				|| key == Win32.VirtualKeys.F13
				|| key == Win32.VirtualKeys.F14
				|| key == Win32.VirtualKeys.F15
				|| key == Win32.VirtualKeys.F16
				|| key == Win32.VirtualKeys.F17
				|| key == Win32.VirtualKeys.F18
				|| key == Win32.VirtualKeys.F19
				|| key == Win32.VirtualKeys.F20
				|| key == Win32.VirtualKeys.F21
				|| key == Win32.VirtualKeys.F22
				|| key == Win32.VirtualKeys.F23
				|| key == Win32.VirtualKeys.F24)
				return true;
			return false;
		}
		#endregion

		#region /* Copy & Cut Related methods and classes */
		/// <summary>
		/// The same instance is returned for every copy; each registration overwrites its fields.
		/// </summary>
		internal CopiedDTData CopiedData
		{
			get
			{
				return _dtCopiedData;
			}
		}

		/// <summary>
		/// Registers copied excel range in the copied data field
		/// </summary>
		internal void RegisterDTCopiedData()
		{
			RegisterDTCopiedData(false);
		}


		/// <summary>
		/// Registers copied excel range in the copied data field
		/// </summary>
		internal void RegisterDTCopiedData(bool forceRegistering)
		{
			// A non-forced call does nothing while Excel has a copy pending.
			if (!forceRegistering && Application.CutCopyMode != CutCopyModeNone)
				return;
			if (Application.ActiveWindow == null || Application.ActiveWorkbook == null) return;
			// The selection is always stored, but the manager is set only when the sheet holds a
			// table whose area intersects it. For example, copying A1:B2 outside the table leaves
			// WorkbookManager null.
			_dtCopiedData.CopiedCells = Application.ActiveWindow.RangeSelection;
			_dtCopiedData.WorkbookManager = null;
			Workbook workbook = Application.ActiveWorkbook;
			if (!AddIn.IsILOGDTDocument(workbook))
				return;
			Worksheet worksheet = Application.ActiveSheet as Worksheet;
			WorkbookManager workbookManager = ActiveWorkbookManager;
			if (workbookManager == null || !workbookManager.ContainsDT(worksheet))
				return;
			if (workbookManager.WorkbookStore.GetDTArea(worksheet).Intersects(_dtCopiedData.CopiedCells))
			{
				_dtCopiedData.WorkbookManager = workbookManager;
			}
		}

		/// <summary>
		/// Store the copied data for pasting.
		/// </summary>
		internal class CopiedDTData : IDisposable
		{

			internal static bool CopyInExcel
			{
				get
				{
					return (Globals.VstoAddIn.Application.CutCopyMode != CutCopyModeNone);
				}
			}


			internal CopiedDTData(Range copiedCells)
			{
				CopiedCells = copiedCells;
			}

			public WorkbookStore WorkbookStore
			{
				get
				{
					if (WorkbookManager == null) return null;
					return WorkbookManager.WorkbookStore;
				}
			}

			/// <summary>
			/// The WorkbookManager which contains the DT from where the copied range came from.
			/// </summary>
			internal WorkbookManager WorkbookManager { get; set; }

			/// <summary>
			/// The copied Range.
			/// </summary>
			internal Range CopiedCells { get; set; }

			internal bool ColumnHeaderCopied
			{
				get
				{
					// A full-column selection returns true before any table check, even for a copy
					// that did not come from a table.
					if ( CopiedCells == null || Worksheet == null ) return false;
					if (CopiedCells.IsFullColumnSelected()) return true;
					if (WorkbookStore == null) return false;
					Range rngDT = WorkbookStore.GetDTArea(Worksheet);
					ILOG.Rules.Dtx.RuleTeamServer.DTEdit m = WorkbookStore.GetMatrix(Worksheet.Index);
					int row = rngDT.Row;
					// The header band runs from the table area's first row through HeaderRowSpan
					// rows, across the copied columns. Example: the area starts at row 5 with a
					// span of 2. C7:D9 misses rows 5–6 and gives false, while C6:D9 gives true.
					Range rngCols = Worksheet.GetRange(row, row + m.HeaderRowSpan - 1, CopiedCells.Column, CopiedCells.Column + CopiedCells.ColumnCount() - 1);
					return rngCols.Intersects(CopiedCells);
				}
			}

			internal Worksheet Worksheet
			{
				get
				{
					if (CopiedCells == null) return null;
					return CopiedCells.Worksheet;
				}
			}

			#region IDisposable Members
			/// <summary>
			/// Dispose method
			/// </summary>
			public void Dispose()
			{
				Dispose(true);
			}

			/// <summary>
			/// Dispose method
			/// </summary>
			/// <param name="disposing">disposing</param>
			private void Dispose(bool disposing)
			{
				if (disposing)
				{
					try
					{
						CopiedCells = null;
						WorkbookManager = null;
					}
					catch { }
				}
			}
			#endregion
		}

		#endregion /* Copy & Cut Related methods and classes */


		private readonly System.Windows.Forms.Timer _pasteTimer = new System.Windows.Forms.Timer();

		void PasteTimerTick(object sender, EventArgs e)
		{
			// Stopped before pasting so that one key release causes one paste.
			System.Windows.Forms.Timer timer = (System.Windows.Forms.Timer)sender;
			timer.Stop();
			Paste();
		}

		private readonly System.Windows.Forms.Timer _updateRibbonTimer = new System.Windows.Forms.Timer();

		void UpdateRibbonTimerTick(object sender, EventArgs e)
		{
			System.Windows.Forms.Timer timer = (System.Windows.Forms.Timer)sender;
			timer.Stop();
			XLRibbon.InvalidateRibbonUI();
		}


		/// <summary>
		/// Created once with no range and filled in by RegisterDTCopiedData.
		/// </summary>
		private readonly CopiedDTData _dtCopiedData = new CopiedDTData(null);

		#region Paste Methods

		/// <summary>
		/// Performs the Paste command.
		/// </summary>
		internal void Paste()
		{
			// Delegates to the active manager when there is one; the ribbon is refreshed either
			// way.
			WorkbookManager manager = ActiveWorkbookManager;
			if ( manager != null ) manager.Paste();
			XLRibbon.InvalidateRibbonUI();
		}

		/// <summary>
		/// Performs the Paste Values command.
		/// </summary>
		internal void PasteValues()
		{
			WorkbookManager manager = ActiveWorkbookManager;
			if ( manager != null ) manager.PasteValues();
			XLRibbon.InvalidateRibbonUI();
		}

		/// <summary>
		/// Performs the Copy Insert command.
		/// </summary>
		internal void InsertCopiedCells()
		{
			WorkbookManager manager = ActiveWorkbookManager;
			if ( manager != null ) manager.InsertCopiedCells();
			XLRibbon.InvalidateRibbonUI();
		}

		#endregion

		/// <summary>
		/// Drag state for ManageRowColumnResizing; both flags are cleared on each button up over
		/// the sheet.
		/// </summary>
		private bool _mouseDown;
		private bool _mouseDragged;
		private WindowsHook KeyboardHook { get; set; }
		private WindowsHook MouseHook { get; set; }
		private EditBarControl EditBarControl { get; set; }
	}
}
