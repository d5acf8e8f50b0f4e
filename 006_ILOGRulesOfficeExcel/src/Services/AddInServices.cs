using System;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.Office.Tools.Excel;
using ILOG.Rules.Dtx.Forms;
using ILOG.Rules.ComponentModel.Design;
using ILOG.Rules.Office.Excel.Utilities;
using ILOG.Rules.Office.Excel.Data;
using ILOG.Rules.Office.Excel.Forms;
using ILOG.Rules.Office.Excel.Forms.Design;
using System.ComponentModel;
using ILOG.Rules.Windows.Forms;

namespace ILOG.Rules.Office.Excel.Services
{
	using Excel = Microsoft.Office.Interop.Excel;

	#region Event Args
	//---------------------------------------------------------------------------
	
	/// <summary>
	/// Provides data for
	/// <see cref="SelectionService.SelectionChanged"/> event.
	/// </summary>
	public class WorkbookSelectionEventArgs : EventArgs
	{
		#region Fields
		
		private readonly Microsoft.Office.Interop.Excel.Range _target;
		private readonly Microsoft.Office.Interop.Excel.Worksheet _sheet;
		
		#endregion
		#region Constructor

		/// <summary>
		/// Initializes a new instance of
		///  <see cref="WorkbookSelectionEventArgs"/>.
		/// </summary>
		public WorkbookSelectionEventArgs(
			Microsoft.Office.Interop.Excel.Worksheet sheet,
			Microsoft.Office.Interop.Excel.Range target)
		{
			_sheet = sheet;
			_target = target;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets the selected range.
		/// </summary>
		public Microsoft.Office.Interop.Excel.Range Target 
		{
			get { return _target; }
		}

		/// <summary>
		/// Gets the sheet in which the selection occurs.
		/// </summary>
		public Microsoft.Office.Interop.Excel.Worksheet Worksheet 
		{ 
			get { return _sheet; } 
		}

		#endregion
	}
	
	//---------------------------------------------------------------------------
	#endregion
	#region Services
	//---------------------------------------------------------------------------

	/// <summary>
	/// Base class for services offered by
	/// the currrent <see cref="WorkbookManager"/>.
	/// </summary>
	public abstract class WorkbookServiceBase : Common.Services.IRsoService, IDisposable
	{
		#region Constructor

		/// <summary>
		/// Builds a new service for the specified workbook.
		/// </summary>
		/// <param name="workbookManager">
		/// The workbook manager monitoring the current workbook.
		/// </param>
		protected WorkbookServiceBase(WorkbookManager workbookManager)
		{
			WorkbookManager = workbookManager;
		}

		#endregion
		#region Properties

		/// <summary>
		/// Gets a refenrence to the workbook manager monitoring
		/// the current workbook.
		/// </summary>
		public WorkbookManager WorkbookManager { get; private set; }


		#endregion
		#region Common.IRsoService Members
		public void Dispose()
		{
			Dispose(true);
		}

		protected virtual TraceLevel TraceLevel { get { return TraceLevel.Info; } }

		protected TraceSwitch TraceSwitch
		{
			get
			{
				// The shared switch's level is overwritten on every read, so each service sees its
				// own level and the last reader's level stays in effect for any other user of the
				// switch.
				WorkbookManager.TraceSwitch.Level = TraceLevel;
				return WorkbookManager.TraceSwitch;
			}
		}

		protected abstract void Dispose(bool disposing);

		public abstract void Register();
		#endregion
	}

	/// <summary>
	/// Service to handle various selection events.
	/// </summary>
	internal class SelectionService : WorkbookServiceBase
	{
		#region Fields

		/// <summary>
		/// Fires when the workbook's selection changes.
		/// </summary>
		public event EventHandler<WorkbookSelectionEventArgs> SelectionChanged;

		private Excel.Range _cutCopyRange;

		#endregion
		#region Constructor

		public SelectionService(WorkbookManager workbookManager)
			: base(workbookManager)
		{ 
		}

		public override void Register()
		{
			WorkbookManager.Application.SheetSelectionChange += OnSheetSelectionChange;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				WorkbookManager.Application.SheetSelectionChange -= OnSheetSelectionChange;
		}
		#endregion

		/// <summary>
		/// The application raises selection changes for every workbook; only those of this
		/// service's workbook are handled.
		/// </summary>
		private void OnSheetSelectionChange(object sh, Excel.Range target)
		{
			Excel.Worksheet sheet = sh as Excel.Worksheet;
			if (sheet != null && sheet.Parent == WorkbookManager.Workbook)
				OnWorkbookSelectionChanged(sh, target);
		}

		#region Properties

		internal Excel.Range CutCopyRange{get{return _cutCopyRange;}}


		#endregion

		public void OnWorkbookSelectionChanged(object sh, Excel.Range target)
		{
			// Selection changes caused by the add-in's own edits are ignored entirely: no cut/copy
			// tracking, no event and no ribbon refresh.
			if (WorkbookManager.IsInternalModification) return;
			// The cut/copy range is captured only while no cut or copy is pending, so once the
			// user copies, the remembered source stays fixed until the marquee is cleared.
			if (WorkbookManager.Application.CutCopyMode != Excel.XlCutCopyMode.xlCopy
				&& WorkbookManager.Application.CutCopyMode != Excel.XlCutCopyMode.xlCut)
			{
				_cutCopyRange = WorkbookManager.Application.ActiveWindow.RangeSelection;
			}

			if (SelectionChanged != null)
			{
				Excel.Worksheet sheet = sh as Excel.Worksheet;
				// Chart sheets and other non-worksheet sheets raise no SelectionChanged, but the
				// add-in is still notified below.
				if (sheet != null)
				{
					WorkbookSelectionEventArgs sheetEventArgs =
									new WorkbookSelectionEventArgs(sheet, target);
					SelectionChanged(this, sheetEventArgs);
				}
			}

			// notify addIn
			WorkbookManager.AddIn.OnSheetSelectionChanged(sh);
			// Ribbon commands depend on the selection, so they are re-evaluated after every user
			// selection change.
			WorkbookManager.AddIn.XLRibbon.InvalidateExcelCommands();
		}

		public bool IsCurrentSelectionInDT(Excel.Worksheet worksheet, Excel.Range target)
		{
			bool isCurrentSelectionInDT = false;
			if (WorkbookManager.GetRuleWorkbookElement(worksheet) != null)
			{
				WorkbookStore workbookStore = WorkbookManager.WorkbookStore;
				// The check uses the store's selection, not the target argument, so the result
				// reflects whatever the store currently holds as selected.
				isCurrentSelectionInDT = workbookStore.GetCurrentDTArea().Intersects(workbookStore.Selection);
			}
			return isCurrentSelectionInDT;
		}

	}

	/// <summary>
	/// Service to handle cell value editor display in the workbook.
	/// The value editor displays tip with a value picker to edit BOM
	/// parameters value.
	/// </summary>
	internal class CellValueEditor : WorkbookServiceBase
	{
		#region Fields

		private readonly ValueEditorTip _valueEditorTip = new ValueEditorTip();
		#endregion

		#region Constructor
		/// <summary>
		/// Cell value editor constructor
		/// </summary>
		/// <param name="workbookManager"></param>
		public CellValueEditor(WorkbookManager workbookManager)
			: base(workbookManager)
		{
			// A minimum size keeps the tip from collapsing to nothing before it is positioned.
			_valueEditorTip.MinimumSize = new System.Drawing.Size(16,16);
		}

		public override void Register()
		{
			WorkbookManager.SelectionService.SelectionChanged +=
				new System.EventHandler<WorkbookSelectionEventArgs>(
			OnSelectionChanged);

			WorkbookManager.WorksheetDeActivated +=
				new EventHandler(OnWorksheetDeActivated);

			WorkbookManager.WorksheetScrolled +=
				new EventHandler(OnWorksheetScrolled);

			WorkbookManager.RowColumnResized +=
				new EventHandler(OnRowColumnResized);
		}

		private void OnWorksheetDeActivated(object sender, EventArgs e)
		{
			if (_valueEditorTip.Visible)
				_valueEditorTip.HideTip();
		}

		protected override void
Dispose(bool disposing)
		{
			if (disposing)
			{
				// Removing a freshly built delegate works because delegate equality compares
				// target and method, so these undo exactly the subscriptions made in Register.
				WorkbookManager.SelectionService.SelectionChanged -=
					new System.EventHandler<WorkbookSelectionEventArgs>(
					OnSelectionChanged);
				WorkbookManager.WorksheetDeActivated -=
				new EventHandler(OnWorksheetDeActivated);

				WorkbookManager.WorksheetScrolled -=
					new EventHandler(OnWorksheetScrolled);

				WorkbookManager.RowColumnResized -=
					new EventHandler(OnRowColumnResized);
			}

		}
		#endregion

		#region Properties
		/// <summary>
		/// Value editor tip visibility
		/// </summary>
		private bool ShowValueEditor
		{
			get;
			set;
		}
		#endregion

		#region Methods

		/// <summary>
		/// Occurs when the selection is changed.
		/// </summary>
		private void OnSelectionChanged(object sender, WorkbookSelectionEventArgs e)
		{
			// Reset first so scroll and resize handlers stop repositioning a tip that no longer
			// applies, even when the method returns early below.
			ShowValueEditor = false;

			// hide value editor control
			if (_valueEditorTip.Visible)
			{
				_valueEditorTip.HideTip();
			}

			// check that we are editing
			// a DT vocabulary parameter before display the value editor
			WorkbookStore workbookStore = WorkbookManager.WorkbookStore;
			Excel.Range selection = workbookStore.Selection;
			// The picker is offered only for a single-column selection inside the table body that
			// is not a whole column, not a header cell and not left of the table.
			if (selection.ColumnCount() == 1
				&& workbookStore.IsFirstCellInDTRange(selection)
				&& !selection.IsFullColumnSelected()
				&& !workbookStore.IsFirstColumnOutsideDTRange(selection)
				&& !workbookStore.IsHeaderCell(selection))
			{
				ILOG.Rules.Dtx.RuleTeamServer.DTColumnDescriptor colDesc =
				workbookStore.GetDescriptor(selection.Worksheet, workbookStore.FirstDTRow,
				selection.Column)
				as ILOG.Rules.Dtx.RuleTeamServer.DTColumnDescriptor;

				ILOG.Rules.Dtx.DTDefinition def = workbookStore.DTEdit.GetDefinition(colDesc);
				ILOG.Rules.Dtx.DTExpressionDefinition exprDef = def.ExpressionDefinition;

				ILOG.Rules.Dtx.RuleTeamServer.DTCellDescriptor cellDescriptor = workbookStore.GetCellDescriptor(selection);

				ILOG.Rules.Dtx.DTExpressionInstance exprInstance =
				workbookStore.DTEdit.GetExpressionInstance(cellDescriptor);
				int argindex = workbookStore.GetArgumentDescriptor(selection).ArgumentIndex;

				// No picker for columns without expression text or for an otherwise cell;
				// ShowValueEditor stays false in that case.
				if (exprDef == null || string.IsNullOrEmpty(exprDef.ExpressionText)
				   || (exprInstance != null && exprInstance.IsOtherwisePredicate))
				{
					return;
				}

				System.Drawing.Design.UITypeEditor uiTypeEditor =
					DTExpressionParameterEditor.GetUITypeEditor(exprDef, exprInstance, argindex);
				if (uiTypeEditor != null)
				{
					RuleWorkbookElement workbookElement =
						WorkbookManager.GetRuleWorkbookElement(selection.Worksheet);

					ILOG.Rules.Dtx.DTExpressionParameterInfo cellInfo =
						new ILOG.Rules.Dtx.DTExpressionParameterInfo(exprDef, exprInstance, argindex);
					System.ComponentModel.TypeConverter converter =
						new ILOG.Rules.Dtx.Forms.DTExpressionParameterConverter(cellInfo);

					// get the context of the value editor
					var owner = ExcelUtilities.GetOwner(AddIn.Application);
					var context = GenericEditorService.CreateDescriptorContext(workbookElement, null);

					CellContext valueEditorContext = new CellContext(
						owner,
						uiTypeEditor, converter, context, selection);

					// Set before showing so later scroll and resize events know to reposition the
					// tip.
					ShowValueEditor = true;

					// show value editor tip
					_valueEditorTip.ShowTip(valueEditorContext);

					// position the value editor display
					UpdatePosition();
				}
			}
		}


		/// <summary>
		/// Occurs when the worksheet is scrolled.
		/// </summary>
		private void OnWorksheetScrolled(object sender, EventArgs e)
		{
			if (ShowValueEditor)
			{
				if (_valueEditorTip.Visible)
				{
					// The tip is hidden during scrolling and shown again by the timer once things
					// settle, instead of chasing every intermediate position.
					_valueEditorTip.Hide();
				}
				// Restarting a running Windows Forms timer resets its interval, so a burst of
				// scroll events yields one update 100 ms after the last one.
				UpdatePositionTimer.Start();
			}
		}

		/// <summary>
		/// Occurs when the worksheet colums or rows are resizerd.
		/// </summary>
		private void OnRowColumnResized(object sender, EventArgs e)
		{
			if (ShowValueEditor)
			{
				if (_valueEditorTip.Visible)
				{
					_valueEditorTip.Hide();
				}
				UpdatePositionTimer.Start();
			}
		}


		internal void UpdatePosition()
		{
			Excel.Range visibleRange = WorkbookManager.Application.ActiveWindow.VisibleRange;

			bool displayValueEditor;
			// With only one visible row or column the shrunk range below would be empty, so the
			// tip is not shown.
			if (visibleRange.RowCount() == 1 || visibleRange.ColumnCount() == 1)
			{
				displayValueEditor = false;
			}
			else
			{
				// The last visible row and column are dropped because they may be only partly on
				// screen; e.g. visible rows 1..30 become 1..29.
				visibleRange = visibleRange.Worksheet.GetRange(
								visibleRange.Row, visibleRange.Row + visibleRange.RowCount() - 1 - 1,
								visibleRange.Column, visibleRange.Column + visibleRange.ColumnCount() - 1 - 1);

				Excel.Range selection = WorkbookManager.WorkbookStore.Selection;
				// Contains compares end positions as first + count, one past the last cell, so a
				// selection fits when it lies wholly inside the shrunk range.
				displayValueEditor = visibleRange.Contains(selection);
			}

			if (displayValueEditor)
			{
				_valueEditorTip.UpdateTipBounds();
				_valueEditorTip.Show();
			}
			else
			{
				_valueEditorTip.Hide();
			}
		}

		private Timer _updatePositionTimer;

		private Timer UpdatePositionTimer
		{
			get
			{
				if (_updatePositionTimer == null)
				{
					_updatePositionTimer = new Timer
											{
												Interval = 100
											};
					_updatePositionTimer.Tick += OnTimerTick;
				}
				return _updatePositionTimer;
			}
		}

		private void OnTimerTick(object sender, System.EventArgs e)
		{
			// Stopped first so each burst of events produces a single update rather than one every
			// 100 ms.
			_updatePositionTimer.Stop();
			UpdatePosition();
		}


		#endregion
	}
	//---------------------------------------------------------------------------

	#endregion
}
