using System;
using System.Collections.Generic;
using ILOG.Rules.Office.Common;
using ILOG.Rules.Office.Common.Forms;
using ILOG.Rules.Office.Excel.Forms;
using ILOG.Rules.Office.Excel.Utilities;
using ILOG.Rules.Vocabulary.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools;

namespace ILOG.Rules.Office.Excel
{
	/// <summary>
	/// Creation and teardown of the add-in: options, help, task panes, context menu items and the
	/// Excel application's events.
	/// </summary>
	internal partial class AddIn
	{
		#region Constructor / Destructor

		internal AddIn()
		{
			_help = new RsoHelp(Application.Assistance);
			_options = new AddInOptions(this);
			_workbookManagers = new List<WorkbookManager>();
			_commandBarButtons = new System.Collections.ArrayList();
			_onInsert = new _CommandBarButtonEvents_ClickEventHandler(OnInsert);
			// Any Excel version other than "14.0" uses the Office 2007 theme.
			RsoUITheme.InitializeTheme(Application.Version == "14.0" ? RsoOfficeVersion.Office2010 : RsoOfficeVersion.Office2007);
		}

		/// <summary>
		/// Checks the licence, then, only when the add-in is enabled, creates its services and
		/// panes, listens to Excel and takes up the workbooks already open.
		/// </summary>
		public override void Initialize()
		{
			try
			{
				base.Initialize();
				if (!Enabled)
					return;
				// The panes first: the command service takes up their edit bar and text boxes.
				CreateTaskPanes();
				CreateServices();
				Options.OptionsChanged += OnOptionsChanged;
				Options.OptionsReset += OnOptionsReset;

				Application.WorkbookOpen += OnWorkbookOpen;
				Application.WorkbookActivate += OnWorkbookActivate;
				Application.WorkbookDeactivate += OnWorkbookDeactivate;
				Application.WorkbookBeforeSave += OnWorkbookBeforeSave;
				Application.WorkbookBeforeClose += OnWorkbookBeforeClose;
				Application.SheetBeforeRightClick += OnBeforeRightClick;
				Application.AfterCalculate += OnApplicationAfterCalculate;

				foreach (Workbook workbook in Application.Workbooks)
				{
					OnWorkbookOpen(workbook);
				}
				if (Application.ActiveWorkbook != null)
				{
					OnWorkbookActivate(Application.ActiveWorkbook);
				}
			}
			catch
			{
				// A start that fails, the licence check's own included, leaves the add-in
				// disabled; VstoAddIn reports the error.
				Enabled = false;
				throw;
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!disposing || RuleDocPane == null)
				return;
			Application.WorkbookOpen -= OnWorkbookOpen;
			Application.WorkbookActivate -= OnWorkbookActivate;
			Application.WorkbookDeactivate -= OnWorkbookDeactivate;
			Application.WorkbookBeforeSave -= OnWorkbookBeforeSave;
			Application.WorkbookBeforeClose -= OnWorkbookBeforeClose;
			Application.SheetBeforeRightClick -= OnBeforeRightClick;
			Application.AfterCalculate -= OnApplicationAfterCalculate;
			Options.OptionsChanged -= OnOptionsChanged;
			Options.OptionsReset -= OnOptionsReset;
			Options.Save();
			foreach (WorkbookManager manager in _workbookManagers)
			{
				manager.Dispose();
			}
			_workbookManagers.Clear();
			foreach (CommandBarButton button in _commandBarButtons)
			{
				button.Click -= _onInsert;
				button.Click -= OnDelete;
			}
			_commandBarButtons.Clear();
			UnregisterServices();
		}

		#endregion

		#region Workbooks

		/// <summary>
		/// Gives a rule workbook its manager, which loads the workbook's rule data; a server
		/// workbook is then saved once as a draft. An old (version 2) rule workbook is not handled:
		/// the user is told to migrate it.
		/// </summary>
		private void OnWorkbookAdded(Workbook wb)
		{
			if (GetWorkbookManager(wb) != null)
				return;
			if (IsVersion2RuleDoc(wb))
			{
				PrintMigrationMessage();
				return;
			}
			if (!IsILOGDTDocument(wb))
				return;
			WorkbookManager manager = new WorkbookManager(this, wb);
			_workbookManagers.Add(manager);
			manager.Initialize();
			// As a server document in Word: saved once as a draft unless already done, then stamped
			// again, so that the draft does not count as a save since opening.
			if (manager.IsServerDoc && !manager.ServerController.SavedAsDraft)
			{
				SaveAsDraft(manager, (object o) => ((WorkbookManager)o).DoSaveAsDraft());
				manager.Stamp();
			}
		}

		/// <summary>
		/// Makes the workbook the current one: its sheet events are followed until it is
		/// deactivated, and its active sheet is shown as activated.
		/// </summary>
		private void OnWorkbookActivate(Workbook wb)
		{
			try
			{
				_workbookActivated = true;
				if (_currentWorkbook == wb)
					return;
				if (_currentWorkbook != null)
					OnWorkbookDeactivate(_currentWorkbook);
				_currentWorkbook = wb;
				_sheetActivateEvent = new WorkbookEvents_SheetActivateEventHandler(OnSheetActivate);
				_sheetDeactivateEvent = new WorkbookEvents_SheetDeactivateEventHandler(OnSheetDeactivate);
				_currentWorkbook.SheetActivate += _sheetActivateEvent;
				_currentWorkbook.SheetDeactivate += _sheetDeactivateEvent;
				if (VocabularyControl != null)
				{
					VocabularyControl.Vocabulary = ActiveWorkbookManager != null ? ActiveWorkbookManager.Vocabulary : null;
				}
				if (WorkbookActivated != null)
				{
					WorkbookActivated(wb, EventArgs.Empty);
				}
				OnSheetActivate(wb.ActiveSheet);
			}
			catch (Exception e)
			{
				OnException(e);
			}
		}

		#endregion

		#region Task panes

		private void CreateTaskPanes()
		{
			RuleDocControl = new RuleDocControl(this);
			RuleDocPane = CreateTaskPane(RuleDocControl, RsoRibbonMessages.GetResource("Rso.Excel.RuleDocTaskPane", "Label"));
			RuleDocPane.DockPositionChanged += OnRuleDocPaneDockPositionChanged;

			PreconditionsControl = new PreconditionsControl(this);
			PreconditionsPane = CreateTaskPane(PreconditionsControl, RsoRibbonMessages.GetResource("Rso.Excel.PreconditionsTaskPane", "Label"));

			ShowRulesControl = new RulesControl(this);
			ShowRulesPane = CreateTaskPane(ShowRulesControl, RsoRibbonMessages.GetResource("Rso.Excel.ShowRulesTaskPane", "Label"));

			EditBarControl = new EditBarControl();
			EditBarControl.EditionValidated += OnEditBarEditionValidated;
			EditBarControl.ExpandButtonClick += OnExpandButtonClick;
			// The pane is sized from its control's height, so the caption height is what the pane
			// adds around the control.
			TaskPaneCaptionHeight = System.Windows.Forms.SystemInformation.CaptionHeight;
			EditBarPane = CreateTaskPane(EditBarControl, RsoRibbonMessages.GetResource("Rso.Excel.ShowEditBarPane", "Label"));

			VocabularyControl = new VocabularyBrowserControl();
			VocabularyPane = CreateTaskPane(VocabularyControl, RsoRibbonMessages.GetResource("Rso.View.ShowVocabularyPane", "Label"));
			// The options are read once each pane is stored: a pane finds its settings under its
			// own name, and the rules pane's panels take their sizes once its dock has set their
			// orientation.
			OnOptionsReset(this, EventArgs.Empty);
		}

		/// <summary>
		/// Adds a pane for the control, hidden until a rule workbook is active.
		/// </summary>
		private CustomTaskPane CreateTaskPane(System.Windows.Forms.UserControl control, string title)
		{
			control.HelpRequested += OnTaskPaneHelpRequested;
			CustomTaskPane pane = CustomTaskPanes.Add(control, title);
			pane.Visible = false;
			pane.VisibleChanged += OnTaskPaneVisibleChanged;
			return pane;
		}

		/// <summary>
		/// Applies the saved dock position and size of a pane (see SaveTaskPaneState); the edit
		/// bar and preconditions panes may not dock vertically.
		/// </summary>
		private void LoadTaskPaneSettings(CustomTaskPane pane)
		{
			if (pane == null)
				return;
			string name = GetOptionsTaskPaneName(pane);
			MsoCTPDockPosition defaultPosition = GetDefaultTaskPaneDockingPosition(pane);
			MsoCTPDockPosition position = (MsoCTPDockPosition)Options.GetOption(name + ".DockPosition", typeof(MsoCTPDockPosition), defaultPosition);
			pane.DockPosition = position;
			MsoCTPDockPositionRestrict restriction = pane == EditBarPane || pane == PreconditionsPane
				? MsoCTPDockPositionRestrict.msoCTPDockPositionRestrictNoVertical
				: MsoCTPDockPositionRestrict.msoCTPDockPositionRestrictNone;
			SetDockPositionRestrict(pane, restriction, defaultPosition);
			if (pane.DockPosition == MsoCTPDockPosition.msoCTPDockPositionFloating)
			{
				object bounds = Options.GetOption(name + ".FloatingPosition", typeof(System.Drawing.Rectangle), null);
				if (bounds != null)
				{
					System.Drawing.Rectangle rect = (System.Drawing.Rectangle)bounds;
					ExcelUtilities.SetWindowPos(Application, pane, rect.X, rect.Y, rect.Width, rect.Height);
				}
				return;
			}
			int size = Convert.ToInt32(Options.GetOption(name + ".Size", typeof(int), GetDefaultSize(pane)));
			if (pane.DockPosition == MsoCTPDockPosition.msoCTPDockPositionLeft || pane.DockPosition == MsoCTPDockPosition.msoCTPDockPositionRight)
				pane.Width = size;
			else
				pane.Height = size;
		}

		#endregion

		#region Context menus

		/// <summary>
		/// Adds the add-in's items to the cell and row context menus, once: the insert and delete
		/// popups and the insert-copied-cells item of the cell menu, the row insert item of the row
		/// menu. Their tags are the ribbon's control tags; OnInsert and OnDelete dispatch on them.
		/// </summary>
		private void InitializeCommandBars()
		{
			if (_commandBarsInitialized)
				return;
			_commandBarsInitialized = true;

			CommandBar cellCommandBar = Application.CommandBars[_cellCommandBarName];
			CommandBarPopup insertPopup = AddPopup(cellCommandBar.Controls, ExcelRibbon.ControlId.InsertPopup);
			AddButton(insertPopup.Controls, ExcelRibbon.ControlId.ExcelInsertSheetRows, _onInsert);
			AddButton(insertPopup.Controls, ExcelRibbon.ControlId.ExcelInsertSheetColumns, _onInsert);
			AddButton(insertPopup.Controls, ExcelRibbon.ControlId.InsertRowBefore, _onInsert);
			AddButton(insertPopup.Controls, ExcelRibbon.ControlId.InsertRowAfter, _onInsert);
			AddButton(insertPopup.Controls, ExcelRibbon.ControlId.InsertRowOtherwise, _onInsert);
			AddButton(insertPopup.Controls, ExcelRibbon.ControlId.InsertColumnBefore, _onInsert);
			AddButton(insertPopup.Controls, ExcelRibbon.ControlId.InsertColumnAfter, _onInsert);
			AddButton(cellCommandBar.Controls, ExcelRibbon.ControlId.InsertCopiedCells, _onInsert);

			CommandBarPopup deletePopup = AddPopup(cellCommandBar.Controls, ExcelRibbon.ControlId.DeletePopup);
			AddButton(deletePopup.Controls, ExcelRibbon.ControlId.DeleteRows, OnDelete);
			AddButton(deletePopup.Controls, ExcelRibbon.ControlId.DeleteColumns, OnDelete);

			CommandBar rowCommandBar = Application.CommandBars[_rowCommandBarName];
			CommandBarButton insertRow = AddButton(rowCommandBar.Controls, ExcelRibbon.ControlId.InsertRowContextMenu, _onInsert);
			insertRow.Visible = false;

			SearchExcelMenuItems();
		}

		private CommandBarPopup AddPopup(CommandBarControls controls, ExcelRibbon.ControlId id)
		{
			CommandBarPopup popup = (CommandBarPopup)controls.Add(Type: MsoControlType.msoControlPopup, Temporary: true);
			popup.Tag = GetControlTag(id);
			popup.Caption = RsoRibbonMessages.GetResource(popup.Tag, "Label");
			popup.Visible = false;
			return popup;
		}

		private CommandBarButton AddButton(CommandBarControls controls, ExcelRibbon.ControlId id, _CommandBarButtonEvents_ClickEventHandler onClick)
		{
			CommandBarButton button = (CommandBarButton)controls.Add(Type: MsoControlType.msoControlButton, Temporary: true);
			button.Tag = GetControlTag(id);
			button.Caption = RsoRibbonMessages.GetResource(button.Tag, "Label");
			SetControlPicture(button, id);
			button.Click += onClick;
			// The button is kept so that its click handler lives as long as the add-in.
			_commandBarButtons.Add(button);
			return button;
		}

		#endregion
	}
}
