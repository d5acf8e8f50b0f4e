/*
 * Links an Excel workbook to its rule model. It keeps a table from worksheets to rule workbook
 * elements, which model change events keep current, and passes Excel sheet events (activate,
 * change, rename, move or copy, scroll, resize) on to its own events. Editing actions such as
 * adding or deleting rows and columns, pasting, editing a column expression or inserting a
 * decision table first run a command on the decision-table editor held by WorkbookStore, then
 * reshape the Excel grid to match, then call UpdateAllData. During that work
 * IsInternalModification is set and ScreenUpdating is turned off, and both are restored in finally
 * blocks, so OnSheetChanged and OnApplicationAfterCalculate skip the add-in's own edits. Service
 * lookups go through GetService, and the class also handles save timestamps, draft save-as and
 * check-in state.
 */
using ILOG.Rules.Office.Common;
using ILOG.Rules.Office.Common.Data;
using ILOG.Rules.Office.Common.Server;
using ILOG.Rules.Office.Excel.Data;
using ILOG.Rules.Office.Excel.Forms;
using ILOG.Rules.Office.Excel.Utilities;

using ILOG.Rules.Model;
using ILOG.Rules.Dtx;
using ILOG.Rules.Dtx.Commands;
using ILOG.Rules.Dtx.Forms;
using ILOG.Rules.Dtx.Forms.Design;
using DTCellDescriptor = ILOG.Rules.Dtx.RuleTeamServer.DTCellDescriptor;
using DTColumnDescriptor = ILOG.Rules.Dtx.RuleTeamServer.DTColumnDescriptor;
using ILOG.Rules.Dtx.RuleTeamServer;
using ILOG.Rules.Dt.Model.Expression;
using ILOG.Rules.Utilities;
using ILOG.Rules.Vocabulary;
using ILOG.Rules.Vocabulary.Model;
using Microsoft.Office.Tools.Excel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Text;
using System.Xml;
using ILOG.Rules.Office.Excel.Services;
using ILOG.Rules.Office.Common.Services;
using ILOG.Rules.Office.Excel.Edit;
using System.Runtime.InteropServices;

namespace ILOG.Rules.Office.Excel
{
    using Excel = Microsoft.Office.Interop.Excel;

    /// <summary>
    /// Manages a RuleSheet.
    /// </summary>
    public partial class WorkbookManager : IDisposable, IVocabularyProviderService, IServiceProvider
    {
        /// <summary>
        /// Backing store for GetService; the SelectionService, Controller and Editor properties
        /// resolve through it with a direct cast, so a type that is not registered comes back as
        /// null.
        /// </summary>
        private readonly RsoServiceCollection _services = new RsoServiceCollection();

        /// <summary>
        /// Occurs when a worksheet is activated.
        /// </summary>
        public event EventHandler WorksheetActivated;
        /// <summary>
        /// Occurs when a worksheet is deactivated.
        /// </summary>
        public event EventHandler WorksheetDeActivated;
        /// <summary>
        /// Occurs when a worksheet cell is changed.
        /// </summary>
        public event Excel.WorkbookEvents_SheetChangeEventHandler WorksheetChanged;
        /// <summary>
        /// Occurs when the name of the worksheet is changed.
        /// </summary>
        public event EventHandler WorksheetNameChanging;
        /// <summary>
        /// Occurs after the worksheet name was changed.
        /// </summary>
        public event EventHandler WorksheetNameChanged;
		/// <summary>
        /// Occurs when a worksheet is copied.
        /// </summary>
        public event EventHandler WorksheetMovingOrCopying;
        /// <summary>
        /// Occurs when the worksheet index changed.
        /// </summary>
        public event EventHandler WorksheetIndexChanged;
        /// <summary>
        /// Occurs whenever the window on a document has been scrolled.
        /// </summary>
        public event EventHandler WorksheetScrolled;
        /// <summary>
        /// Occurs when the users resizes a row or column.
        /// </summary>
        public event EventHandler RowColumnResized;

        /// <summary>
        /// Last write time of the workbook file, recorded by Stamp (or the current time when the
        /// file cannot be read); SavedSinceOpened compares the file's present write time against
        /// it.
        /// </summary>
        private DateTime _docTimeStamp;
        /// <summary>
        /// Maps each Excel.Worksheet that holds a rule artifact to its RuleWorkbookElement.
        /// OnModelChanged rebuilds it on Refresh and patches it on add and remove, and
        /// GetRuleWorkbookElement, ContainsDT and the copy dialogs read it. A sheet missing from
        /// this table counts as having no decision table.
        /// </summary>
        private readonly Hashtable _dts;
        /// <summary>
        /// Element of the active sheet, cached by OnSheetActivated and cleared by
        /// OnSheetDeActivated; while it is null, OnSheetChanged drops change events, and the rename
        /// checks read its Guid.
        /// </summary>
        private RuleWorkbookElement _activeRuleWorkbookElement;
        /// <summary>
        /// True only while OnPropertiesChanged runs; OnApplicationAfterCalculate returns at once
        /// while it is set, so a recalculation raised during a property change is not processed as
        /// a user action.
        /// </summary>
        private bool _internalPropertiesChanges;
        /// <summary>
        /// Set to true by OnWorksheetNameChanging and back to false by OnWorksheetNameChanged; the
        /// SheetRenaming property exposes it.
        /// </summary>
        private bool _sheetRenaming;
        /// <summary>
        /// Pending move-or-copy record: the sheet being moved or copied and the sheet count when
        /// that began. OnWorksheetMovingOrCopying fills it, and OnApplicationAfterCalculate reads
        /// it and then clears it in its finally block, so each record is handled at most once.
        /// </summary>
        private SheetCopiedInformation _sheetCopiedInformation;

        /// <summary>
        /// The first header row selected (when selected using the row index) if it exists
        /// </summary>
        public int FirstRowHeaderSelected = -1;

        #region Workbook management and initialization

        /// <summary>
        /// Gets Excel Rule Work Book
        /// </summary>
        internal string WorkbookFullName
        {
            // Set from Workbook.FullName after DoSaveAsDraft, so after a draft save it holds the
            // draft file's path.
            get;
            private set;
        }

        /// <summary>
        /// Removes the edit-bar handler when this manager's workbook is the one deactivated.
        /// Together with OnWorkbookActivated, this sends text validated in the add-in's shared edit
        /// bar to the workbook that is currently active, and not to every open workbook.
        /// </summary>
        private void OnWorkbookDeActivated(object sender, EventArgs e)
        {
            Excel.Workbook wb = sender as Excel.Workbook;
            if (wb != null && wb == this.Workbook)
                this.AddIn.EditBarEditionValidated -= this.OnEditBarEditionValidated;
        }

        /// <summary>
        /// Subscribes to the add-in's edit-bar validation only when the activated workbook is this
        /// manager's own; the sender check filters out activations of other workbooks.
        /// </summary>
        private void OnWorkbookActivated(object sender, EventArgs e)
        {
            Excel.Workbook wb = sender as Excel.Workbook;
            if (wb != null && wb == this.Workbook)
                this.AddIn.EditBarEditionValidated += this.OnEditBarEditionValidated;
        }

        /// <summary>
        /// Creates the error styles used to mark decision-table cells. A failure is shown as an
        /// error dialog and is not rethrown, so the manager keeps working without those styles.
        /// </summary>
        private void InitializaExcelStyles()
        {
            try
            {
                ErrorStyles.InitializeDTExcelStyles(this.Workbook);
            }
            catch (Exception)
            {
                AddIn.ReportError(
                    RsoAddInMessages.GetString("RsoDialogCaption"),
                    RsoAddInMessages.GetString("ExcelStyles.CannotCreateErrorStyles"),
                    null);
            }
        }

        /// <summary>
        /// Disposes resource of the WorkbookManager.
        /// </summary>
        public void Dispose()
        {
            // Passes true to the Dispose(bool) overload, the path taken for an explicit dispose.
            Dispose(true);
        }

        /// <summary>
        /// Gets the service of the given type.
        /// </summary>
        public object GetService(Type serviceType)
        {
            // The manager implements IVocabularyProviderService itself, so that request returns
            // this without touching the collection; every other type goes to _services.
            if (serviceType == typeof(IVocabularyProviderService))
            {
                return this;
            }

            return _services.GetService(serviceType);
        }



        /// <summary>
        /// True if the managed Sheet is removed.
        /// </summary>
        internal bool WorkbookManagerDisposed { get; private set; }

        #endregion

        /// <summary>
        /// Gets The Managed Excel Workbook.
        /// </summary>
        public Excel.Workbook Workbook { get; private set; }

        /// <summary>
        /// Gets the rule model
        /// </summary>
        public WorkbookModel WorkbookModel
        {
            // Cast with as, so this is null whenever the store's rule model is not a
            // WorkbookModel.
            get { return this.WorkbookStore.RuleModel as WorkbookModel; }
        }

        /// <summary>
        /// Gets the workbook store.
        /// </summary>
        internal ILOG.Rules.Office.Excel.Data.WorkbookStore WorkbookStore { get; private set; }

        /// <summary>
        /// Gets the workbook vocabulary.
        /// </summary>
        public IlrVocabulary Vocabulary
        {
            get { return WorkbookStore.Vocabulary; }
        }


        /// <summary>
        /// Gets the Excel Application.
        /// </summary>
        public Excel.Application Application
        {
            // Comes from the add-in, so every workbook manager shares the same Excel Application
            // and its ActiveSheet and ActiveWindow.
            get { return AddIn.Application; }
        }

        internal AddIn AddIn { get; private set; }

        /// <summary>
        /// Returns true if the current selection cell is in the dt editing area.
        /// </summary>
        internal bool IsCurrentSelectionInDT
        {
            get
            {
                // Uses the active sheet of this workbook and the active window's selection; when
                // the active sheet is a chart, the cast gives null and that null is passed on to
                // the selection service.
                Excel.Worksheet sheet = Workbook.ActiveSheet as Excel.Worksheet;
                Excel.Range range = Application.ActiveWindow.RangeSelection;
                return SelectionService.IsCurrentSelectionInDT(sheet, range);
            }
        }

        /// <summary>
        /// Determines if a modification concerns the RuleAddIn
        /// or may be on behalf of the user.
        /// </summary>
        internal bool IsInternalModification
        {
            // Saved and restored around add-in edits, not simply cleared, so an operation nested
            // inside another keeps the outer value. For example, DeleteRows saves false, sets
            // true, and its finally block puts false back before it calls OnSheetChanged.
            get;
            set;
        }

        #region Services
        internal SelectionService SelectionService
        {
            get
            {
                // Resolved through GetService on each access, so it reflects whatever is
                // registered in _services at the time.
                return (SelectionService)GetService(typeof(SelectionService));
            }
        }

        internal WorkbookController Controller
        {
            get
            {
                return (WorkbookController)GetService(typeof(WorkbookController));
            }
        }


        internal CellValueEditor Editor
        {
            get
            {
                return (CellValueEditor)GetService(typeof(CellValueEditor));
            }
        }
        #endregion

        /// <summary>
        /// Returns true if the sort operation is allowed.
        /// </summary>
        internal bool IsSortAllowed
        {
            get
            {
                // Sorting is refused whenever the selection is inside the decision-table area and
                // allowed everywhere else.
                return !IsCurrentSelectionInDT;
            }
        }

        /// <summary>
        /// Gets a value indicating that a worksheet is being renamed.
        /// </summary>
        internal bool SheetRenaming
        {
            // Reads the flag that the rename handlers maintain.
            get { return this._sheetRenaming; }
            set
            {
                // Setting this property in either direction raises the name-changed notification
                // for the active sheet; the flag is then set to the given value.
                OnWorksheetNameChanged(Application.ActiveSheet as Excel.Worksheet);
                _sheetRenaming = value;
            }
        }

        internal Excel.Worksheet CopiedWorksheet
        {
            get
            {
                // Non-null only between OnWorksheetMovingOrCopying and the next
                // OnApplicationAfterCalculate, which clears the record.
                if (_sheetCopiedInformation == null)
                    return null;
                return this._sheetCopiedInformation.SelectedSheet;
            }
        }

        internal string[] GetDTCategories(Excel.Worksheet sheet)
        {
            // Returns null for a sheet with no decision table, and also when the "Categories"
            // property is not a string array.
            RuleWorkbookElement dt = this.GetRuleWorkbookElement(sheet);
            if (dt == null)
            {
                return null;
            }
            return dt.Properties["Categories"] as string[];
        }

        internal string[] GetDTCategories(int sheetIndex)
        {
            // The index is resolved against Application.Worksheets, the active workbook's sheets,
            // using Excel's 1-based numbering; if the item is not a worksheet, the cast gives null
            // and so does the result.
            Excel.Worksheet sheet = this.Application.Worksheets[sheetIndex] as Excel.Worksheet;
            return this.GetDTCategories(sheet);
        }

        public bool IsServerDoc
        {
            // A document counts as a server document exactly when its store has a server
            // controller.
            get { return this.WorkbookStore.ServerController != null; }
        }

        internal RsoServerController ServerController
        {
            get { return this.WorkbookStore.ServerController; }
        }

        public bool SavedSinceOpened
        {
            get
            {
                // For example, if Stamp recorded 10:00 and the file was last written at 10:05, the
                // result is true. Any exception while reading the file info also gives true.
                try
                {
                    FileInfo fileInfo = new FileInfo(this.Workbook.FullName);
                    return fileInfo.LastWriteTime > this._docTimeStamp;
                }
                catch
                {
                    return true/*since sometimes the file is old and readonly...*/;
                }
            }
        }

        internal RsoLoadDataResult LoadingResult
        {
            get;
            private set;
        }

        #region Handling WorkbookStore events
        internal void OnDocumentBeforeSave(ref bool Cancel)
        {

            // Lets the store act before Excel writes the file.
            this.WorkbookStore.OnDocumentBeforeSave();

        }

        internal void OnDocumentAfterSave()
        {
            // Screen updating is turned off while the store does its post-save work, then restored
            // in finally. Setting Saved to true afterwards means cell changes made by the store
            // after saving do not leave the workbook marked as modified.
            bool screenUpdating = Application.ScreenUpdating;
            try
            {
                Application.ScreenUpdating = false;
                this.WorkbookStore.OnDocumentAfterSave();
                (Workbook as Excel._Workbook).Saved = true;
            }
            finally
            {
                Application.ScreenUpdating = screenUpdating;
            }
        }

        internal IlrDTExpressionText GetSelectedExpression()
        {
            // The selection can be a shape or chart and not a Range, in which case the cast gives
            // null. A Range outside the decision table also returns null, so only in-table
            // selections reach the store.
            Excel.Range selection = AddIn.Application.Selection as Excel.Range;
            if ((selection != null) && !SelectionService.IsCurrentSelectionInDT(selection.Worksheet, selection))
                return null;
            if (selection == null)
                return null;

            return this.WorkbookStore.GetSelectedExpression(selection);
        }

        internal void OnEditBarEditionValidated(object sender, EventArgs e)
        {
            // Ignores senders that are not an EditBarControl and calls made after the store is
            // gone. Otherwise it writes the edit-bar text into the current selection through the
            // store, then refreshes the add-in's error table for this workbook.
            EditBarControl edit = sender as EditBarControl;
            if ((edit == null) || (this.WorkbookStore == null))
                return;
            string formula = edit.Text;
            Excel.Range selection = AddIn.Application.Selection as Excel.Range;
            this.WorkbookStore.SetExpressionText(selection, formula);

            if ((AddIn != null) && (AddIn.RuleDocControl != null))
                AddIn.RuleDocControl.UpdateErrorTable(this);
        }


        /// <summary>
        /// Relays the store's expression change to the add-in.
        /// </summary>
        private void OnDocumentExpressionChanged(object sender, DTExpressionEventArgs e)
        {
            this.AddIn.OnDocumentExpressionChanged(e);
        }

        /// <exclude/>
        public void OnWorkbookSelectionChanged(object sender, WorkbookSelectionEventArgs e)
        {
            // Ribbon command states are refreshed on every selection change. Inside the decision
            // table, FirstRowHeaderSelected records the row of a whole-row selection or -1;
            // outside it, the field keeps its previous value.
            this.AddIn.XLRibbon.UpdateCommandStatus();

            if (this.SelectionService.IsCurrentSelectionInDT(e.Worksheet, e.Target))
            {
                // Check if full row is selected
                try
                {
                    Excel.Range range = e.Target;
                    // For example, selecting all of row 7 stores 7, and selecting only cell B7
                    // stores -1; any exception leaves the field unchanged.
                    this.FirstRowHeaderSelected = range.IsFullRowSelected() ? range.Row : -1;
                }
                catch
                {
                }
            }
        }
        #endregion


        /// <summary>
        /// Handles the sheetActivate event of the managed Sheet.
        /// </summary>
        internal void OnSheetActivated(object sender, EventArgs e)
        {
            // A chart sheet or a sheet with no decision table leaves the cached element null,
            // which turns off change forwarding in OnSheetChanged.
            Excel.Worksheet sheet = sender as Excel.Worksheet;
            this._activeRuleWorkbookElement = (sheet != null) ? this.GetRuleWorkbookElement(sheet) : null;

            if (this.WorksheetActivated != null)
            {
                this.WorksheetActivated(sender, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Handles the sheetDeactivate event of the managed Sheet.
        /// </summary>
        internal void OnSheetDeActivated(object sender, EventArgs e)
        {
            // Clearing the cache first means events raised between deactivation and the next
            // activation are not treated as rule-sheet changes.
            this._activeRuleWorkbookElement = null;
            if (this.WorksheetDeActivated != null)
            {
                this.WorksheetDeActivated(sender, EventArgs.Empty);
            }
        }

        /// <summary>
        /// After Excel calculates a rule sheet, walks every cell of the decision-table area. For
        /// each merged block whose top-left cell holds a formula, it calls
        /// Controller.OnCellModified so the computed value reaches the model. Sheets that are not
        /// worksheets, or that have no rule element, are ignored. The loops treat X and Y as the
        /// first column and row, and Width and Height as exclusive upper bounds.
        /// </summary>
        private void OnSheetCalculate(object Sh)
        {
            Excel.Worksheet sheet = Sh as Excel.Worksheet;
            if (sheet == null) return;
            RuleWorkbookElement rboe = this.GetRuleWorkbookElement(sheet);
            // check
            if (rboe != null)
            {
                // pre
                bool initialIsInternal = IsInternalModification;
                // Marks the work as internal so sheet changes caused by OnCellModified are not
                // forwarded as user edits; the previous value is put back in finally.
                IsInternalModification = true;
                bool screenUpdating = Application.ScreenUpdating;
                Application.ScreenUpdating = false;
                // -1 means the store's current sheet has not been switched yet. It is switched on
                // the first formula cell found and restored in finally, so sheets with no formulas
                // leave CurrentSheetIndex untouched.
                int initialSheet = -1;
                try
                {
                    // body

                    Rectangle rect = WorkbookStore.GetDTSizes(sheet.Index);
                    for (int Col = rect.X; Col < rect.Width; Col++)
                    {
                        for (int Row = rect.Y; Row < rect.Height; Row++)
                        {
                            // Taking the merged area and requiring its first column to equal Col
                            // means a block merged across columns is handled once, from its
                            // leftmost column.
                            Excel.Range merged = sheet.GetMergedRange(Row, Col);
                            if (merged.Column == Col)
                            {
                                Excel.Range r = merged[1, 1] as Excel.Range;
                                // Only cells whose formula text starts with "=" are formulas;
                                // constants and blank cells are skipped.
                                if (r != null && r.Formula.ToString().StartsWith("="))
      		                    {
      		                        if (initialSheet == -1)
      		                        {
      		                            initialSheet = WorkbookStore.CurrentSheetIndex;
      		                            WorkbookStore.CurrentSheetIndex = sheet.Index;
      		                        }
      		                        Controller.OnCellModified(sheet, r);
  		                        }
	  		                }
                            // Jumps over the rest of a vertical merge. For a block covering rows 5
                            // to 7, Row becomes 7 here and the loop's increment moves on to 8.
                            Row += merged.RowCount() - 1;
                        }
                    }
                }
                finally
                {
                    if (initialSheet != -1)
                    {
                        WorkbookStore.CurrentSheetIndex = initialSheet;
                    }
                    // post
                    IsInternalModification = initialIsInternal;
                    Application.ScreenUpdating = screenUpdating;
                    // Errors that the controller gathered during the walk are reported in one
                    // dialog, joined with new lines, and then cleared so the next calculation does
                    // not report them again.
                    if (Controller.Errors.Count > 0)
                    {
                        string errors = Controller.Errors.StringConcat(Environment.NewLine, (ErrorMessage e) => e.MessageText, new StringBuilder()).ToString();
                        this.AddIn.ReportError(RsoAddInMessages.GetString("RsoDialogCaption"), errors, null);
                        Controller.Errors.Clear();
                    }
                 }
            }
        }

        /// <summary>
        /// Forwards a sheet change to WorksheetChanged subscribers only when the active sheet holds
        /// a decision table and the change is not an internal one. Exceptions from subscribers are
        /// reported, not thrown. The add-in's edit methods also call it with a null Target after
        /// restoring their flags, which lets subscribers react to the finished edit.
        /// </summary>
        private void OnSheetChanged(object Sh, Excel.Range Target)
        {
            if (_activeRuleWorkbookElement == null)
            {
                return;
            }

            if (IsInternalModification)
            {
                // ignore event
                return;
            }
            // ignore event because user is editing cell, but not performed edit yet
            ExcelUtilities.EditingCell = false;
            // Screen updating stays off while subscribers run and is restored in finally even if
            // one of them throws.
            bool screenUpdating = Application.ScreenUpdating;
            Application.ScreenUpdating = false;
            Excel.Worksheet sheet = Sh as Excel.Worksheet;
            try
            {
                if (sheet != null && WorksheetChanged != null)
                {
                    this.WorksheetChanged(sheet, Target);
                }
            }
            catch (Exception e)
            {
                this.OnException(e);
            }
            finally
            {
                Application.ScreenUpdating = screenUpdating;
            }
        }

        /// <summary>
        /// The renaming flag is set before subscribers run, so they see SheetRenaming as true.
        /// Invalidating the ribbon makes it query its control states again.
        /// </summary>
        private void OnWorksheetNameChanging(object sender, EventArgs e)
        {
            _sheetRenaming = true;
            Excel.Worksheet sheet = sender as Excel.Worksheet;
            if (sheet != null)
            {
                ExcelRibbon.InvalidateRibbon();
                if (this.WorksheetNameChanging != null)
                    this.WorksheetNameChanging(sheet, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Reached from the SheetRenaming setter, OnPropertiesChanged and
        /// OnApplicationAfterCalculate. It clears the renaming flag whether or not a sheet is
        /// given, but raises the event only for a real worksheet.
        /// </summary>
        private void OnWorksheetNameChanged(Excel.Worksheet sh)
        {
            _sheetRenaming = false;
            if (sh != null)
            {
                ExcelRibbon.InvalidateRibbon();
                if (this.WorksheetNameChanged != null)
                    this.WorksheetNameChanged(sh, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Records the source sheet and the sheet count of the active workbook. If a later
        /// OnApplicationAfterCalculate sees a different count, it treats the move or copy as a
        /// copy: for example, 3 sheets recorded and 4 afterwards makes it call CopyDT. A sender
        /// that is not a worksheet leaves no record.
        /// </summary>
        private void OnWorksheetMovingOrCopying(object sender, EventArgs e)
        {
            _sheetCopiedInformation = null;
            Excel.Worksheet sh = sender as Excel.Worksheet;
            if (sh != null)
            {
                _sheetCopiedInformation = new SheetCopiedInformation(sh, (sh.Application.ActiveWorkbook as Excel.Workbook).Sheets.Count);
                ExcelRibbon.InvalidateRibbon();
                if (this.WorksheetMovingOrCopying != null)
                    this.WorksheetMovingOrCopying(sh, System.EventArgs.Empty);
            }

        }

        /// <summary>
        /// Also raised for every new worksheet and after calculations that bring no pending copy.
        /// </summary>
        private void OnWorksheetIndexChanged(Excel.Worksheet sh)
        {
            if (this.WorksheetIndexChanged != null)
                this.WorksheetIndexChanged(sh, System.EventArgs.Empty);
        }

        /// <exclude/>
        private void OnPropertiesChanged(object sender, ILOG.Rules.ComponentModel.ExtPropertyChangedEventArgs e)
        {
            // On a change of the Name property, compares the active sheet's name with the name the
            // store holds for the active element, and raises the name-changed notification when
            // they differ. It reads the Guid of _activeRuleWorkbookElement, so it relies on a rule
            // sheet being active. The flag is reset in finally, including on the early return.
            _internalPropertiesChanges = true;
            try
            {
                if (e.PropertyName == ILOG.Rules.Xml.XmlConstants.NameProp)
                {
                    Excel.Worksheet activeSheet = Workbook.ActiveSheet as Excel.Worksheet;
                    if (activeSheet != null && !activeSheet.IsSheetNameEquals(this.WorkbookStore.GetSheetName(this._activeRuleWorkbookElement.Guid)))
                    {
                        this.OnWorksheetNameChanged(activeSheet);
                        return;
                    }
                }
            }
            finally
            {
                this._internalPropertiesChanges = false;
            }
        }
        /// <summary>
        /// Keeps _dts in step with the model. Refresh rebuilds the table, ElementAdded inserts or
        /// replaces the entry for the element's sheet, and ElementRemoved drops the entry whose
        /// value matches the removed element's name. Other actions, and senders that are not a
        /// WorkbookModel, change nothing.
        /// </summary>
        internal void OnModelChanged(RuleModel sender, RuleModelChangedEventArgs e)
        {
            // init
            WorkbookModel source = sender as WorkbookModel;
            if (source == null)
                return;

            switch (e.Action)
            {
                // clear all
                case RuleModelChangeAction.Refresh:
                    // Clearing first drops sheets whose elements left the model. Elements that are
                    // null or that resolve to a sheet which is not a worksheet are skipped, and
                    // Add expects each sheet to occur once, since Hashtable throws on a duplicate
                    // key.
                    this._dts.Clear();
                    foreach (RuleWorkbookElement rboe in source.AllArtifacts)
                    {
                        if (rboe != null)
                        {
                            Excel.Worksheet sheet = this.GetSheet(rboe);
                            if (sheet != null)
                            {
                                this._dts.Add(sheet, rboe);
                            }
                        }
                    }
                    break;

                // adding new ones
                case RuleModelChangeAction.ElementAdded:
                    {
                        RuleWorkbookElement rboe = e.Element as RuleWorkbookElement;
                        if (rboe != null)
                        {
                            Excel.Worksheet sheet = this.GetSheet(rboe);
                            // Using the indexer when the sheet is already present keeps one
                            // element per sheet, with the newest one winning.
                            if (this._dts.ContainsKey(sheet))
                            {
                                this._dts[sheet] = rboe;
                            }
                            else
                            {
                                this._dts.Add(sheet, rboe);
                            }
                        }
                    }
                    break;

                // removing old ones
                case RuleModelChangeAction.ElementRemoved:
                    {
                        RuleWorkbookElement rboe = e.Element as RuleWorkbookElement;
                        if (rboe != null)
                        {
                            // Searches the entries for the first value whose ToString equals the
                            // removed element's Name. The removal waits until the loop ends
                            // because changing a Hashtable during enumeration invalidates the
                            // enumerator.
                            IDictionaryEnumerator dictEnumerator = this._dts.GetEnumerator();
                            string name = rboe.Name;
                            Excel.Worksheet removedSheet = null;
                            while (dictEnumerator.MoveNext())
                            {
                                DictionaryEntry de = (DictionaryEntry)dictEnumerator.Current;

                                if ((de.Value != null) && name.Equals(de.Value.ToString()))
                                {
                                    removedSheet = de.Key as Excel.Worksheet;
                                    break;
                                }
                            }

                            if (removedSheet != null)
                            {
                                this._dts.Remove(removedSheet);
                            }
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// A new worksheet raises WorksheetIndexChanged, since the positions of the other sheets
        /// may have moved.
        /// </summary>
        private void OnWorkbookNewSheet(object Sh)
        {
            // we only deal with worksheet, not charts etc
            Excel.Worksheet sh = Sh as Excel.Worksheet;
            if (sh != null)
            {
                this.OnWorksheetIndexChanged(sh);
            }
        }

        /// <summary>
        /// Runs after each Excel recalculation, skipping internal work. It reports a rename that
        /// finished without the name-changed event, finishes a pending sheet copy with CopyDT or
        /// raises WorksheetIndexChanged, and updates ribbon commands when the store's sheet count
        /// changed. Exceptions are swallowed, and the pending copy record is cleared in finally.
        /// </summary>
        internal void OnApplicationAfterCalculate()
        {
            if (this._internalPropertiesChanges || this.IsInternalModification)
            {
                return;
            }
            try
            {
                Excel.Worksheet currentSheet = Application.ActiveSheet as Excel.Worksheet;
                if (currentSheet == null)
                {
                    return;
                }
                //#33614
                if (this._activeRuleWorkbookElement != null && !currentSheet.IsSheetNameEquals(this.WorkbookStore.GetSheetName(this._activeRuleWorkbookElement.Guid)) && currentSheet.Name.IsNameValid())
                {
                    // Reached when the active sheet's name no longer matches the name stored for
                    // its element and the new name passes IsNameValid, so a rename that was not
                    // reported through the name-changed event is reported here.
                    this.OnWorksheetNameChanged(currentSheet);
                }

                // Taken before CopyDT or the index-change event so that a change in the store's
                // sheet count made by them can be detected afterwards.
                int count = this.WorkbookStore.GetSheetsCount();
                // With no pending record the count is 0 and the copy branch is not taken. With a
                // record, a sheet count different from the recorded one means a new sheet
                // appeared.
                int initialCount = this._sheetCopiedInformation != null ? this._sheetCopiedInformation.WorksheetNb : 0;
                //We have to check that addition cells are not done in background when executing a code action.
                //This can happen when we excecute the "Update selection to all sheets" code action and the events Calculate and SheetChanged are fired
                //just after.
                if (this._sheetCopiedInformation != null && initialCount != (Application.ActiveWorkbook as Excel.Workbook).Sheets.Count)
                {
                    // Copies the source sheet's decision table into the sheet that is now active,
                    // which after a copy is the new sheet.
                    this.CopyDT(this._sheetCopiedInformation.SelectedSheet);
                }
                else
                {
                    this.OnWorksheetIndexChanged(currentSheet);
                }
                if (count != this.WorkbookStore.GetSheetsCount())
                {
                    this.AddIn.XLRibbon.UpdateCommandStatus();
                }
            }
            catch (Exception)
            {
                //Ignores the exception
            }
            finally
            {
                this._sheetCopiedInformation = null;
            }
        }

        /// <summary>
        /// Single place where handler exceptions go to the add-in's reporter.
        /// </summary>
        private void OnException(Exception e)
        {
            this.AddIn.ReportException(e);
        }

        /// <summary>
        /// The sender passed to subscribers is the application's active sheet, not a sheet taken
        /// from the scroll event.
        /// </summary>
        internal void OnWorksheetScrolled()
        {
            if (this.WorksheetScrolled != null)
            {
                this.WorksheetScrolled(Application.ActiveSheet, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Like the scroll event, this reports Application.ActiveSheet as the sender.
        /// </summary>
        internal void OnRowColumnResized()
        {
            if (this.RowColumnResized != null)
            {
                this.RowColumnResized(Application.ActiveSheet, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Retrieve the RuleWorkbookElement object from its guid
        /// </summary>
        /// <param name="guid">Rule artifact guid</param>
        /// <returns>The RuleWorkbookElement</returns>
        public RuleWorkbookElement GetRuleArtifact(Guid guid)
        {
            // Direct cast, so an artifact that is not a RuleWorkbookElement throws
            // InvalidCastException.
            return (RuleWorkbookElement)this.WorkbookModel.AllArtifacts[guid];
        }

        /// <summary>
        /// Undoes last command
        /// </summary>
        internal void Undo()
        {
            // Marks the undo as internal so the changes Excel replays are not forwarded to
            // WorksheetChanged subscribers as user edits; the previous flag value is restored even
            // if Undo throws.
            bool initialIsInternal = IsInternalModification;
            IsInternalModification = true;
            try
            {
                Application.Undo();
            }
            finally
            {
                IsInternalModification = initialIsInternal;
            }
        }


        #region adding and removing lines and columns.
        /// <summary>
        /// Picks how whole columns are inserted at the selection. The Excel-insert command with the
        /// selection starting at the table's first column shifts right. A selection inside the
        /// table, or overlapping it while starting to the right of its first column, inserts with
        /// xlToRight for InsertColumnBefore and xlToLeft otherwise. Anything else shifts right.
        /// </summary>
        internal void InsertColumns(Excel.Range sel, ExcelRibbon.ControlId controlId)
        {
            Excel.Range dtRange = WorkbookStore.DTRange;
            if (controlId == ExcelRibbon.ControlId.ExcelInsertSheetColumns && dtRange.Column == sel.Column)
                sel.EntireColumn.Insert(Excel.XlInsertShiftDirection.xlShiftToRight, missing);
            else if ((dtRange.Contains(sel)) || ((dtRange.Intersects(sel)) && (dtRange.Column < sel.Column)))
            {
                bool selfirstColumn = controlId == ExcelRibbon.ControlId.InsertColumnBefore;
                sel.EntireColumn.Insert(selfirstColumn ? Excel.XlDirection.xlToRight : Excel.XlDirection.xlToLeft, missing);
            }
            else
            {
                sel.EntireColumn.Insert(Excel.XlInsertShiftDirection.xlShiftToRight, missing);
            }
        }

        /// <summary>
        /// Inserts rows before current selection.
        /// </summary>
        internal void InsertRows(Excel.Range sel, ExcelRibbon.ControlId controlId)
        {
            // Inserts whole rows at the selection, shifting the existing rows down and taking
            // their format from the row above.
            Excel.Range dtRange = WorkbookStore.DTRange;
            if (controlId == ExcelRibbon.ControlId.ExcelInsertSheetRows && dtRange.Row == sel.Row)
                sel.EntireRow.Insert(Excel.XlInsertShiftDirection.xlShiftDown, Excel.XlInsertFormatOrigin.xlFormatFromLeftOrAbove);
            else
                sel.EntireRow.Insert(Excel.XlInsertShiftDirection.xlShiftDown, Excel.XlInsertFormatOrigin.xlFormatFromLeftOrAbove);
        }

        /// <summary>
        /// Factory signature for CreateRows and CreateColumns, so one method serves every row or
        /// column command; the static factories below match it.
        /// </summary>
        private delegate Command CreateCommand(DTCellDescriptor cell);

        private static Command CreateAddRowAfterCommand(DTCellDescriptor desc)
        {
            return new AddRowAfterCommand(desc);
        }

        private static Command CreateAddRowBeforeCommand(DTCellDescriptor desc)
        {
            return new AddRowBeforeCommand(desc);
        }

        private static Command CreateAddRowElseCommand(DTCellDescriptor desc)
        {
            return new AddRowElseCommand(desc);
        }

        private static Command CreateAddColumnAfterCommand(DTCellDescriptor desc)
        {
            return new AddColumnAfterCommand(desc);
        }

        private static Command CreateAddColumnBeforeCommand(DTCellDescriptor desc)
        {
            return new AddColumnBeforeCommand(desc);
        }

        /// <summary>
        /// Adds empty rows before selected ones.
        /// </summary>
        internal void AddRowBefore()
        {
            // The selection's top-left cell is the reference, so a multi-cell selection adds
            // relative to its first cell.
            Excel.Range sel = Application.ActiveWindow.RangeSelection;
            Excel.Range refCell = sel.Cells[1, 1] as Excel.Range;
            CreateRows(refCell, CreateAddRowBeforeCommand, false);
        }

        /// <summary>
        /// CR 780519: Adds empty rows before selected ones.
        /// This command allow to insert directly normal Excel rows outside the DT range.
        /// </summary>
        internal void AddExcelRowBefore()
        {
            // Uses the store's selection and the Excel-insert control id, so plain sheet rows are
            // inserted and no decision-table command runs.
            InsertRows(WorkbookStore.Selection, ExcelRibbon.ControlId.ExcelInsertSheetRows);
        }

        /// <summary>
        /// Adds empty rows after selected ones.
        /// </summary>
        internal void AddRowAfter()
        {
            Excel.Range sel = Application.ActiveWindow.RangeSelection;
            Excel.Range refCell = sel.Cells[1, 1] as Excel.Range;
            CreateRows(refCell, CreateAddRowAfterCommand, true);
        }

        internal void AddOtherwiseRow()
        {
            // Builds an else row. CreateRows moves the reference cell to where that row must
            // appear in the grid before the Excel row is inserted.
            Excel.Range sel = Application.ActiveWindow.RangeSelection;
            Excel.Range refCell = sel.Cells[1, 1] as Excel.Range;
            CreateRows(refCell, CreateAddRowElseCommand, true);
        }

        /// <summary>
        /// Adds a line in the Excel grid (not DT line)
        /// </summary>
        private void AddExcelRow(Excel.Range refCell, bool isAfter)
        {
            // Works from the merged area so that, with isAfter, the new row lands below the whole
            // block: a reference in rows 10 to 12 inserts at row 13. Before the first condition
            // row, the insert moves down one row. After the insert the referenced range shifts
            // down, so its Row minus 1 is the new blank row, whose styles are then removed from
            // the reference column onward.
            Excel.Range merged = refCell.GetMergeArea();
            Excel.Range refCell2 = merged.Cells[1, 1] as Excel.Range;
            if (refCell2 == null) return;
            refCell2 = refCell2.EntireRow;
            int rowCount = merged.RowCount();
            if (isAfter)
                refCell2 = refCell2.get_Offset(rowCount, 0);
            else if (refCell.Row == this.WorkbookStore.FirstConditionRow)
                refCell2 = refCell2.get_Offset(1, 0);
            refCell2.Insert(Excel.XlInsertShiftDirection.xlShiftDown, missing);
            int index = refCell2.Row - 1;
            this.WorkbookStore.RemoveRowCellsStyle(refCell2.Worksheet, index, index, refCell.Column);
        }

        /// <summary>
        /// Adds a column before currently selected one.
        /// </summary>
        internal void AddColumnBefore()
        {
            // Like AddRowBefore, this takes the selection's first cell as the reference.
            Excel.Range sel = Application.ActiveWindow.RangeSelection;
            Excel.Range refCell = sel.Cells[1, 1] as Excel.Range;
            CreateColumns(refCell, CreateAddColumnBeforeCommand, false);
        }

        /// <summary>
        /// Adds a column after the currently selected one.
        /// </summary>
        internal void AddColumnAfter()
        {
            Excel.Range sel = Application.ActiveWindow.RangeSelection;
            Excel.Range refCell = sel.Cells[1, 1] as Excel.Range;
            CreateColumns(refCell, CreateAddColumnAfterCommand, true);
        }

        /// <summary>
        /// CR 780519: Adds column before the currently selected one.
        /// This command allow to insert directly normal Excel columns outside the DT range.
        /// </summary>
        internal void AddExcelColumnBefore()
        {
            // Plain Excel columns are inserted at the store's selection; the decision table's
            // commands are not involved.
            InsertColumns(WorkbookStore.Selection, ExcelRibbon.ControlId.ExcelInsertSheetColumns);
        }

        /// <summary>
        /// Adds a column in the Excel grid
        /// </summary>
        private void AddExcelColumnInternal(Excel.Range refCell, bool isAfter)
        {
            // condition or action ?
            Excel.Range cellCondition = refCell.Worksheet.GetRange(this.WorkbookStore.FirstConditionRow, this.WorkbookStore.FirstConditionRow, refCell.Column, refCell.Column);
            // The cell in the first condition row of the same column tells a condition column from
            // an action column, and that flag decides which formatting RemoveColumnCellsFormat
            // strips from the new column.
            bool condition = this.WorkbookStore.IsAConditionCell(cellCondition);

            AddExcelColumn(refCell, isAfter, condition);
        }


        /// <summary>
        /// CR 780519: Adds a column in the Excel grid
        /// </summary>
        internal void AddExcelColumn(Excel.Range refCell, bool isAfter, bool condition)
        {
            // With isAfter, the insert point moves past the column span of the matrix cell (1 if
            // there is no cell): a header at E spanning two columns inserts at G. The format
            // source switches to the right-hand neighbour when inserting before the first table
            // column or the first action column, or after a reference that runs from the first to
            // the last table column. After the insert the reference range has shifted right, so
            // offset -1 is the new column.
            Excel.Range refColumn = refCell.EntireColumn;
            Excel.XlInsertFormatOrigin format = Excel.XlInsertFormatOrigin.xlFormatFromLeftOrAbove;
            if (isAfter)
            {
                DTCellDescriptor cellDesc = WorkbookStore.GetCellDescriptor(refCell);
                DTMatrix.Cell cell = WorkbookStore.DTEdit.Matrix.GetCell(cellDesc);
                int ColumnSpan = cell != null ? cell.ColumnSpan : 1;
                refColumn = refColumn.get_Offset(0, ColumnSpan);
                if (refCell.Column + refCell.ColumnCount() - 1 != WorkbookStore.LastDTColumn)
                {
                    format = Excel.XlInsertFormatOrigin.xlFormatFromLeftOrAbove;
                }
                else if (refCell.Column == WorkbookStore.FirstDTColumn)
                {
                    format = Excel.XlInsertFormatOrigin.xlFormatFromRightOrBelow;
                }
            }
            else
            {
                if (refCell.Column == WorkbookStore.FirstDTColumn)
                    format = Excel.XlInsertFormatOrigin.xlFormatFromRightOrBelow;
                if (refCell.Column == WorkbookStore.FirstActionColumn)
                    format = Excel.XlInsertFormatOrigin.xlFormatFromRightOrBelow;
            }
            refColumn.Insert(Excel.XlInsertShiftDirection.xlShiftToRight, format);
            refColumn = refColumn.get_Offset(0, -1);
            WorkbookStore.RemoveColumnCellsFormat(refColumn, condition);
        }

        /// <summary>
        /// Deletes current selected rows.
        /// </summary>
        internal void DeleteRows()
        {
            // Acts only when the selected rows lie in the table body. It records the selected
            // column for partial selections, deletes the rows from the matrix while the grid still
            // matches it, then deletes the Excel rows and rewrites the sheet. Exceptions are
            // reported, and OnSheetChanged runs in every case after the flags are restored.
            try
            {
                bool initialIsInternal = IsInternalModification;
                IsInternalModification = true;
                bool screenUpdating = Application.ScreenUpdating;
                Application.ScreenUpdating = false;
                try
                {
                    Excel.Range sel = Application.ActiveWindow.RangeSelection;
                    if (this.WorkbookStore.AreRowsInDTBodyRange(sel))
                    {
                        this.WorkbookStore.SelectedColumn = sel.Column;

                        Excel.Range range = sel.EntireRow;

                        DeleteRowInMatrix(sel);

                        range.Delete(Excel.XlDirection.xlDown);
                        this.WorkbookStore.UpdateAllData();
                    }
                }
                finally
                {
                    IsInternalModification = initialIsInternal;
                    Application.ScreenUpdating = screenUpdating;
                }
            }
            catch (Exception e)
            {
                OnException(e);
            }
            Excel.Worksheet sheet = Application.ActiveWorkbook.ActiveSheet as Excel.Worksheet;
            OnSheetChanged(sheet, null);
        }

        /// <summary>
        /// Sends one DeleteRowCommand per matrix row, stepping over rows covered by a spanned cell.
        /// Full-row selections read the first table column, and others read the stored selected
        /// column. For example, three rows starting at row 8 with a cell spanning rows 8 and 9 give
        /// commands for rows 8 and 10.
        /// </summary>
        internal void DeleteRowInMatrix(Excel.Range rows)
        {
            int rowCount = rows.RowCount();
            DTMatrix.Cell cell;
            WorkbookStore store = this.WorkbookStore;
            int columnIndex = rows.IsFullRowSelected() ? store.FirstDTColumn : store.SelectedColumn;
            for (int i = 0; i < rowCount; i++)
            {
                DTCellDescriptor cellDesc = store.GetCellDescriptor(rows.Row + i, columnIndex);
                cell = store.DTEdit.Matrix.GetCell(cellDesc);
                if (cell != null)
                {
                    i += cell.RowSpan - 1;
                }
                Command command = new DeleteRowCommand(cellDesc);
                store.DTEdit.Execute(command);
            }
        }

        /// <summary>
        /// Column version of DeleteRowInMatrix: cells in the table's first row are read, and their
        /// ColumnSpan lets the loop skip the columns a spanned header covers.
        /// </summary>
        internal void DeleteColumnsInMatrix(Excel.Range columns)
        {
            DTMatrix.Cell cell;
            int columnCount = columns.ColumnCount();
            WorkbookStore store = this.WorkbookStore;

            for (int i = 0; i < columnCount; i++)
            {
                DTCellDescriptor cellDesc = store.GetCellDescriptor(store.FirstDTRow, columns.Column + i);
                cell = store.DTEdit.Matrix.GetCell(cellDesc);
                if (cell != null)
                {
                    i += cell.ColumnSpan - 1;
                }
                Command command = new DeleteColumnCommand(cellDesc);
                store.DTEdit.Execute(command);
            }
        }

        /// <summary>
        /// Deletes current selected columns.
        /// </summary>
        internal void DeleteColumns()
        {
            // Acts only when the selection's column is in the table. A selection below the header
            // row is replaced by the merged header cell in that column, so a header merged over
            // C:D with D5 selected deletes both columns. Matrix deletion comes before the Excel
            // deletion, then the sheet is rewritten, and OnSheetChanged follows after the flags
            // are restored.
            try
            {
                bool initialIsInternal = IsInternalModification;
                IsInternalModification = true;
                bool screenUpdating = Application.ScreenUpdating;
                Application.ScreenUpdating = false;
                WorkbookStore store = this.WorkbookStore;
                try
                {
                    Excel.Range sel = Application.ActiveWindow.RangeSelection;
                    if (store.IsColumnInDTRange(sel.Column))
                    {
                        if (sel.Row != store.FirstDTRow)
                        {
                            Excel.Range cell = sel.Worksheet.GetMergedRange(store.FirstDTRow, sel.Column);
                            sel = cell;
                        }

                        Excel.Range column = sel.EntireColumn;

                        DeleteColumnsInMatrix(column);

                        column.Delete(Excel.XlDirection.xlToRight);
                        this.WorkbookStore.UpdateAllData();
                    }
                }
                finally
                {
                    IsInternalModification = initialIsInternal;
                    Application.ScreenUpdating = screenUpdating;
                }
            }
            catch (Exception e)
            {
                OnException(e);
            }
            Excel.Worksheet sheet = Application.ActiveWorkbook.ActiveSheet as Excel.Worksheet;
            OnSheetChanged(sheet, null);
        }
        #endregion

        /// <summary>
        /// Reads CheckGap only when the active sheet holds a decision table and returns false
        /// otherwise. Setting it writes to the store's document whatever sheet is active, and only
        /// when the value actually changes.
        /// </summary>
        internal bool CheckContiguity
        {
            get
            {
                if (WorkbookStore != null && ContainsDT(Application.ActiveSheet as Excel.Worksheet))
                {
                    DTDocument doc = WorkbookStore.DTEdit.Document;
                    if (doc != null)
                        return doc.CheckGap;
                }
                return false;
            }
            set
            {
                if (WorkbookStore != null)
                {
                    DTDocument doc = WorkbookStore.DTEdit.Document;
                    if (doc != null && doc.CheckGap != value)
                        doc.CheckGap = value;
                }
            }
        }

        /// <summary>
        /// Same read and write rules as CheckContiguity, applied to the document's CheckOverlap
        /// flag.
        /// </summary>
        internal bool CheckOverlapping
        {
            get
            {
                if (WorkbookStore != null && ContainsDT(Application.ActiveSheet as Excel.Worksheet))
                {
                    DTDocument doc = WorkbookStore.DTEdit.Document;
                    if (doc != null)
                        return doc.CheckOverlap;
                }
                return false;
            }
            set
            {
                if (WorkbookStore != null)
                {
                    DTDocument doc = WorkbookStore.DTEdit.Document;
                    if (doc != null && doc.CheckOverlap != value)
                        doc.CheckOverlap = value;
                }
            }
        }

        #region EditColumnExpression
        /// <summary>
        /// Opens the column expression editor and apply changes if user presses Ok.
        /// </summary>
        internal void EditColumnExpression()
        {
            // Opens an expression editor for the leftmost selected column's header cell in the
            // first table row. Condition columns get the predicate editor and other columns the
            // statement editor. On OK, a DTSetDefinitionExpressionCommand applies the text to the
            // definition found before the dialog opened. A cell with no column descriptor gives an
            // error dialog. Screen updating is restored only after OnSheetChanged has run.
            bool initialInternal = this.IsInternalModification;
            bool screenUpdating = this.Application.ScreenUpdating;
            WorkbookStore workbookStore = this.WorkbookStore;
            try
            {
                //adding #32280: if we open multiple columns, take the leftmost one.
                Excel.Range range = this.Application.ActiveWindow.RangeSelection;
                int column = ((Excel.Range)range.Cells[1, 1]).Column;
                Excel.Range cell = range.Worksheet.GetRange(this.WorkbookStore.FirstDTRow, this.WorkbookStore.FirstDTRow, column, column);
                DTColumnDescriptor descriptor = this.WorkbookStore.GetDescriptor(cell) as DTColumnDescriptor;
                DTColumnExpressionEditorForm editorForm;
                if (descriptor != null)
                {
                    DTDefinition definition = this.WorkbookStore.DTEdit.GetDefinition(descriptor);
                    DTColumnExpressionDescriptor exprDesc;
                    //fix for CR 767045
                    if (descriptor.ElementType == DTGridType.Condition)
                    {
                        ExcelPredicateDescriptor predicateDescriptor = new ExcelPredicateDescriptor(new ExcelDTColumn(workbookStore, workbookStore.DTEdit, descriptor));
                        editorForm = new DTColumnPredicateEditorForm(predicateDescriptor);
                        exprDesc = predicateDescriptor;
                    }
                    else
                    {
                        ExcelStatementDescriptor statementDescriptor = new ExcelStatementDescriptor(new ExcelDTColumn(workbookStore, workbookStore.DTEdit, descriptor));
                        editorForm = new DTColumnStatementEditorForm(statementDescriptor);
                        exprDesc = statementDescriptor;
                    }
                    // Help requests from the form go to a handler built on the descriptor, which
                    // supplies the HelpKeyword overridden below.
                    editorForm.HelpRequested += new HelpEventHandler(new ILOG.Rules.ComponentModel.Design.EditorHelpHandler(exprDesc).OnHelpRequested);
                    editorForm.Font = (System.Drawing.Font)exprDesc.GetEditorResource("Font");
                    if (editorForm.ShowDialog() == DialogResult.OK)
                    {
                        // The flags change only after OK, so cancelling leaves
                        // IsInternalModification and screen updating as they were.
                        this.IsInternalModification = true;
                        this.Application.ScreenUpdating = false;
                        DTSetDefinitionExpressionCommand command = new DTSetDefinitionExpressionCommand(workbookStore, definition, editorForm.ExpressionText, null);
                        command.Execute();
                        // The sheet is rewritten from the table, its header showing the new expression.
                        workbookStore.UpdateAllData();
                    }
                }
                else
                {
                    // Reported when the first table row above the selection has no column
                    // descriptor.
                    AddIn.ReportError(null, ExcelAddInResources.GetString("CannotFindColumnHeader"), null);
                }
            }
            catch (Exception e)
            {
                OnException(e);
            }
            finally
            {
                IsInternalModification = initialInternal;
            }

            try
            {
                Excel.Worksheet sheet = this.Application.ActiveWorkbook.ActiveSheet as Excel.Worksheet;
                OnSheetChanged(sheet, null);
            }
            finally
            {
                this.Application.ScreenUpdating = screenUpdating;
            }

        }

        /// <summary>
        /// Passes the event's keyword to the add-in's help system.
        /// </summary>
        private void ColumnExpressionHelpRequested(object sender, HelpRequestedEventArgs e)
        {
            this.AddIn.HelpRequested(e.HelpKeyword);
        }
        /// <summary>
        /// Predicate descriptor whose only change is its help keyword; the statement descriptor
        /// below returns the same keyword, so both editors open the same help topic.
        /// </summary>
        private class ExcelPredicateDescriptor : DTColumnPredicateDescriptor
        {
            public ExcelPredicateDescriptor(IDTColumn column) : base(column) { }

            public override string HelpKeyword
            {
                get { return "ilog.rules.office.excel.editcolumnexpression "; }
            }
        }

        private class ExcelStatementDescriptor : DTColumnStatementDescriptor
        {
            public ExcelStatementDescriptor(IDTColumn column) : base(column) { }

            public override string HelpKeyword
            {
                get { return "ilog.rules.office.excel.editcolumnexpression "; }
            }
        }

        /// <exclude/>
        public class HelpRequestedEventArgs : EventArgs
        {
            /// <exclude/>
            public HelpRequestedEventArgs(string helpKeyword)
            {
                // The keyword is set once here and is read-only afterwards.
                this.HelpKeyword = helpKeyword;
            }

            /// <exclude/>
            public string HelpKeyword
            {
                get;
                private set;
            }
        }
        #endregion

        #region InsertDecisionTable
        /// <summary>
        /// Creates rows in the decision table and in the ActiveSheet.
        /// </summary>
        private void CreateRows(Excel.Range refCell, CreateCommand Create, bool isAfter)
        {
            // Without a current decision-table sheet (index below 0), or when the store's body-row
            // check on the reference cell fails, a plain Excel insert is done at the selection and
            // no command runs. Otherwise the matrix command runs first, the Excel row is added
            // next, and UpdateAllData then rewrites the sheet from the updated table.
            if ((this.AddIn.CurrentDTSheetIndex < 0) || !this.WorkbookStore.IsFirstRowInDTBodyRange(refCell))
            {
                Application.ActiveWindow.RangeSelection.Insert(Excel.XlInsertShiftDirection.xlShiftDown, missing);
                return;
            }

            bool screenUpdating = Application.ScreenUpdating;
            Application.ScreenUpdating = false;
            bool initialIsInternal = IsInternalModification;
            try
            {
                IsInternalModification = true;

                // Adds a command

                if (refCell.Column < WorkbookStore.FirstDTColumn)
                {
                    // If a command is applied in an edition zone outside of the table,
                    // we call it with the first cell in the table: see bug #37252
                    refCell = refCell.Worksheet.GetRange(refCell.Row, WorkbookStore.FirstDTColumn);
                }


                // The descriptor is taken after the reference is moved into the table, so the
                // command always targets a table cell.
                DTCellDescriptor desc = WorkbookStore.GetCellDescriptor(refCell);
                Command command = Create(desc);
                // For an else row, the grid position differs from the clicked cell. On column
                // index 0, the reference moves to the table's last row: first row 3 with a 10-row
                // range gives row 12. Otherwise the column left of the header block gives the
                // condition whose last action set locates the row: action set index 4 with first
                // condition row 6 gives row 10.
                if (command is AddRowElseCommand)
                {
                    WorkbookStore p = WorkbookStore;
                    if (desc.ColumnIndex == 0) // If we are on the action.
                    {
                        int myRow = p.FirstDTRow + p.DTRange.RowCount() - 1;
                        refCell = refCell.Worksheet.GetRange(myRow, myRow, p.FirstDTColumn, p.FirstDTColumn);
                    }
                    else
                    {
                        int lastActionColumn = refCell.Worksheet.GetDTHeaderRange(p.FirstDTRow, refCell.Column).Column - 1;
                        DTGridDescriptor descLastAction = p.GetCellDescriptor(refCell.Worksheet, refCell.Row, lastActionColumn);
                        DTCondition actions = p.DTEdit.GetCondition(descLastAction);
                        DTActionSet lastActionSet = actions != null ? DTUtilities.GetLastActionSet(actions) : null;
                        if (lastActionSet != null)
                        {
                            int index = DTUtilities.GetIndexOfActionSet(lastActionSet) + p.FirstConditionRow;
                            refCell = refCell.Worksheet.GetRange(index, index, refCell.Column, refCell.Column);
                        }
                    }
                }
                // Runs on the descriptor computed before the reference cell was moved; the moved
                // cell is used only for the grid insert.
                WorkbookStore.DTEdit.Execute(command);

                // Then the Excel row is added
                AddExcelRow(refCell, isAfter);
                WorkbookStore.UpdateAllData();
            }
            finally
            {
                IsInternalModification = initialIsInternal;
                Application.ScreenUpdating = screenUpdating;
            }

            // Called after the flags are restored, so subscribers are notified of the finished
            // edit.
            Excel.Worksheet sheet = Application.ActiveWorkbook.ActiveSheet as Excel.Worksheet;
            OnSheetChanged(sheet, null);
        }

        /// <summary>
        /// Creates columns in the decision table and in the ActiveSheet.
        /// </summary>
        private void CreateColumns(Excel.Range refCell, CreateCommand Create, bool isAfter)
        {
            // Snaps the reference to the header block in the table's first row and then to its
            // top-left cell, so a command from any body cell acts on its column header, and a
            // spanned header acts on its first column. A cell outside the table gets a plain Excel
            // insert shifting right.
            refCell = refCell.Worksheet.GetDTHeaderRange(WorkbookStore.FirstDTRow, refCell.Column);

            refCell = refCell.Cells[1, 1] as Excel.Range;
            // If we select a cell outside of the DT region... insert an empty column
            if (WorkbookStore.IsFirstColumnOutsideDTRange(refCell))
            {
                Application.ActiveWindow.RangeSelection.Insert(Excel.XlInsertShiftDirection.xlShiftToRight, missing);
                return;
            }

            bool screenUpdating = Application.ScreenUpdating;
            Application.ScreenUpdating = false;
            bool initialIsInternal = IsInternalModification;
            try
            {
                IsInternalModification = true;

                // RTC #124408
                DTCellDescriptor desc = WorkbookStore.GetCellDescriptor(refCell);
                // As with rows, the matrix command runs before the Excel column is inserted and
                // the sheet is rewritten.
                Command command = Create(desc);
                WorkbookStore.DTEdit.Execute(command);

                // Then the Excel column is added
                AddExcelColumnInternal(refCell, isAfter);
                WorkbookStore.UpdateAllData();
            }
            finally
            {
                IsInternalModification = initialIsInternal;
                Application.ScreenUpdating = screenUpdating;
            }

            Excel.Worksheet sheet = Application.ActiveWorkbook.ActiveSheet as Excel.Worksheet;
            OnSheetChanged(sheet, null);
        }

        /// <summary>
        /// Copies the DT of the passed sheat in the current Sheet.
        /// </summary>
        /// <param name="worksheet">The worksheet containing the source DT.</param>
        private void CopyDT(Excel.Worksheet worksheet)
        {
            // The source's artifact type is used, falling back to DecisionTable. Values are copied
            // into the active sheet.
            Excel.Worksheet activeSheet = Application.ActiveSheet as Excel.Worksheet;
            RuleWorkbookElement dt = this.GetRuleWorkbookElement(worksheet);
            RuleArtifactType type = dt != null ? dt.ArtifactType : RuleArtifactType.DecisionTable;
            this.InsertDecisionTable(type, activeSheet, worksheet.Index, true, false/*we do not want to update all data for the copy*/);
        }

        /// <summary>
        /// Add a new Decision Table after the DTReferenceSheet or after last DT if not present
        /// </summary>
        internal void InsertDecisionTableFromTemplate(RuleArtifactTemplate template)
        {
            // Builds the table in the active sheet from the template, makes that sheet the store's
            // current one, applies the default styles and data validation, and rewrites the sheet,
            // all with screen updating off and the internal flag set. The add-in's
            // sheet-activation handling runs after the flags are restored.
            Excel.Worksheet sheet = Application.ActiveSheet as Excel.Worksheet;
            WorkbookStore store = this.WorkbookStore;
            bool screenUpdating = Application.ScreenUpdating;
            bool initialIsInternal = IsInternalModification;
            try
            {
                Application.ScreenUpdating = false;
                IsInternalModification = true;
                store.CreateNewDecisionTable(template, sheet);
                store.CurrentSheetIndex = sheet.Index;
                SetInitialDTStyles(sheet);
                store.UpdateDataValidation(sheet.Index, false);
                store.UpdateAllData();
            }
            finally
            {
                IsInternalModification = initialIsInternal;
                Application.ScreenUpdating = screenUpdating;
            }
            this.AddIn.OnSheetActivate(sheet);
        }

        internal void InsertDecisionTable(DTCreationInfo dTCreationInfo, bool selectWorksheet)
        {
            // Only the creation info's artifact type is used; -1 means no source table, so nothing
            // is copied.
            this.InsertDecisionTable(dTCreationInfo.ArtifactType, -1 /*no values to copy*/, false);
        }

        /// <summary>
        /// Creates a new Decision Table inside the current sheet.
        /// </summary>
        internal void InsertDecisionTable()
        {
            this.InsertDecisionTable(RuleArtifactType.DecisionTable, -1 /*no values to copy*/, false);
        }

        /// <summary>
        /// Targets the active sheet and asks for a full rewrite after creation.
        /// </summary>
        private void InsertDecisionTable(RuleArtifactType type, int copiedDtIndex, bool copyValues)
        {
            Excel.Worksheet sheet = Application.ActiveSheet as Excel.Worksheet;
            this.InsertDecisionTable(type, sheet, copiedDtIndex, copyValues, true/*we want to update all data*/);
        }

        /// <summary>
        /// Creates the table, makes the sheet current, styles it, adds data validation for a
        /// positive index, and optionally rewrites all data. With a positive source index, each of
        /// the source's Width columns gets its width copied to the same offset in the destination,
        /// rounded by Convert.ToInt32 to the nearest whole number with ties to even: 8.43 becomes 8
        /// and 10.5 becomes 10. Errors while copying widths are ignored.
        /// </summary>
        private void InsertDecisionTable(RuleArtifactType type, Excel.Worksheet sheetWithoutDT, int copiedDtIndex, bool copyValues, bool updateAllData)
        {
            WorkbookStore store = this.WorkbookStore;
            bool screenUpdating = Application.ScreenUpdating;
            bool initialIsInternal = IsInternalModification;
            try
            {
                Application.ScreenUpdating = false;
                IsInternalModification = true;
                store.CreateNewDecisionTable(type, sheetWithoutDT, copiedDtIndex, copyValues);
                store.CurrentSheetIndex = sheetWithoutDT.Index;
                this.SetInitialDTStyles(sheetWithoutDT);
                if (sheetWithoutDT.Index > 0)
                {
                    store.UpdateDataValidation(sheetWithoutDT.Index, false);
                }
                if (updateAllData)
                {
                    store.UpdateAllData();
                }

                //copy the column size from the source
                if (copiedDtIndex > 0)
                {
                    try
                    {
                        Excel.Worksheet sheetSource = Application.Sheets[copiedDtIndex] as Excel.Worksheet;
                        Rectangle sizeSource = store.GetDTSizes(copiedDtIndex);
                        Rectangle sizeDest = store.GetDTSizes(sheetWithoutDT.Index);
                        for (int i = 0; i < sizeSource.Width; i++)
                        {
                            Excel.Range sourceCell = sheetSource.GetRange(1, sizeSource.Y + i);
                            int oldWidth = System.Convert.ToInt32(sourceCell.ColumnWidth);//convert a double to an int
                            Excel.Range destCell = sheetWithoutDT.GetRange(1, sizeDest.Y + i);
                            destCell.ColumnWidth = oldWidth;
                        }
                    }
                    catch (Exception)
                    {
                        // ignore any error
                    }
                }
            }
            finally
            {
                IsInternalModification = initialIsInternal;
                Application.ScreenUpdating = screenUpdating;
            }
            this.AddIn.OnSheetActivate(sheetWithoutDT);
        }





        /// <summary>
        /// Creates a new Decision Table inside the ActiveSheet to copy anohter one.
        /// </summary>
        internal void CopyDecisionTableToWorksheet()
        {
            // The dialog lists the sheets with no decision table as targets. The source is the
            // sheet active when OK is pressed. Choosing the new-sheet entry, which is matched
            // against its resource text, adds a sheet; otherwise the named sheet is selected.
            // Insertion errors are reported with the target name, and the target is selected at
            // the end.
            InsertDecisionTableDialog form = new InsertDecisionTableDialog(true);
            List<string> dtNames = new List<string>();
            foreach (Excel.Worksheet sheet in Workbook.Sheets)
            {
                if (!this._dts.ContainsKey(sheet))
                {
                    dtNames.Add(sheet.Name);
                }
            }
            form.Initialize(dtNames);

            if (form.ShowDialog(Application.GetOwner()) == DialogResult.OK)
            {
                bool screenUpdating = Application.ScreenUpdating;
                try
                {
                    Application.ScreenUpdating = false;
                    Excel.Worksheet currentSheet = Application.ActiveSheet as Excel.Worksheet;
                    string selectedItem = form.SelectedItem;
                    Excel.Worksheet sheet;
                    if (selectedItem.Equals(ExcelAddInResources.GetString("InsertDecisionTableDialog.NewSheetName")))
                    {
                        sheet = Workbook.Sheets.Add(missing, missing, missing, missing) as Excel.Worksheet;
                        selectedItem = sheet.Name;
                    }
                    else
                    {
                        sheet = this.GetSheet(selectedItem);
                        if (sheet != null) sheet.Select(missing);
                    }

                    try
                    {
                        RuleWorkbookElement currentDT = this.GetRuleWorkbookElement(currentSheet);
                        RuleArtifactType currentDTType = currentDT != null ? currentDT.ArtifactType : RuleArtifactType.DecisionTable;
                        this.InsertDecisionTable(currentDTType, sheet, currentSheet.Index, form.CopyValues, true/*we want to update all data*/);
                    }
                    catch (Exception e)
                    {
                        RsoAddIn.ReportError(ExcelUtilities.ApplicationHwnd, RsoAddInMessages.GetString("RsoDialogCaption"), ExcelAddInResources.GetString("CouldNotRetrieveSheetIndex", selectedItem), e.Message);
                    }
                    if (sheet != null) sheet.Select(missing);
                }
                finally
                {
                    Application.ScreenUpdating = screenUpdating;
                }
            }
        }

        /// <summary>
        /// Creates a new Decision Table inside the current sheet from another one.
        /// </summary>
        internal void InsertCopiedDecisionTable()
        {
            // Lists the sheets that hold a decision table as sources and builds a copy in the
            // active sheet. An unknown name gives index -1 and a null element, so a plain
            // DecisionTable is created with no copied values or widths.
            InsertDecisionTableDialog form = new InsertDecisionTableDialog();
            List<string> dtNames = new List<string>();
            foreach (Excel.Worksheet sheet in _dts.Keys)
            {
                dtNames.Add(sheet.Name);
            }

            form.Initialize(dtNames);

            if (form.ShowDialog(Application.GetOwner()) == DialogResult.OK)
            {
                string selectedItem = form.SelectedItem;
                try
                {
                    Excel.Worksheet sheet = this.GetSheet(selectedItem);
                    int index = sheet!=null?sheet.Index:-1;
                    RuleWorkbookElement dt = this.GetRuleWorkbookElement(sheet);
                    RuleArtifactType type = dt != null ? dt.ArtifactType : RuleArtifactType.DecisionTable;
                    InsertDecisionTable(type, index, form.CopyValues);
                }
                catch (Exception er)
                {
                    RsoAddIn.ReportError(ExcelUtilities.ApplicationHwnd, RsoAddInMessages.GetString("RsoDialogCaption"), ExcelAddInResources.GetString("CouldNotRetrieveSheetIndex", selectedItem), er.Message);
                }
            }
        }

        /// <summary>
        /// Styles the four quadrants of a new table. Rows from the first table row to the row
        /// before the first condition row form the top band, and the condition rows through the
        /// last row form the body. Columns split at the first action column. For example, first row
        /// 2, first condition row 4, first column 1 and first action column 3 make the top-left
        /// block rows 2–3 by columns 1–2. The first flag is true for the left block and the second
        /// for the top band.
        /// </summary>
        private void SetInitialDTStyles(Excel.Worksheet sheet)
        {
            WorkbookStore store = this.WorkbookStore;
            int firstDTRow = store.FirstDTRow;
            int firstConditionRow = store.FirstConditionRow;
            int lastDTRow = store.LastDTRow;
            int firstDTColumn = store.FirstDTColumn;
            int firstActionColumn = store.FirstActionColumn;
            int lastDTColumn = store.LastDTColumn;

            // Row header region (1rst step)
            Excel.Range cellRange = sheet.GetRange(firstDTRow, firstConditionRow - 1, firstDTColumn, firstActionColumn - 1);
            store.SetDefaultDTStyle(cellRange, true, true);

            // Row header region (2nd step)
            cellRange = sheet.GetRange(firstConditionRow, lastDTRow, firstDTColumn, firstActionColumn - 1);
            store.SetDefaultDTStyle(cellRange, true, false);

            // Column header region (1rst step)
            cellRange = sheet.GetRange(firstDTRow, firstConditionRow - 1, firstActionColumn, lastDTColumn);
            store.SetDefaultDTStyle(cellRange, false, true);

            // Column header region (2nd step)
            cellRange = sheet.GetRange(firstConditionRow, lastDTRow, firstActionColumn, lastDTColumn);
            store.SetDefaultDTStyle(cellRange, false, false);
        }

        #endregion InsertDecisionTable

        #region copy and paste

        /// <exclude/>
        public event EventHandler<BeforeContextMenuArgs> BeforeContextMenu;

        /// <exclude/>
        public void OnBeforeContextMenu(Excel.Range selection, ref bool cancel)
        {
            // With no subscribers, cancel is left as it was. Otherwise every handler shares one
            // argument object, so the value of Cancel after the last handler runs is what Excel
            // receives.
            if (this.BeforeContextMenu != null)
            {
                BeforeContextMenuArgs e = new WorkbookManager.BeforeContextMenuArgs(selection);
                this.BeforeContextMenu(this, e);
                cancel = e.Cancel;
            }
        }

        /// <exclude/>
        public class BeforeContextMenuArgs : EventArgs
        {
            /// <exclude/>
            public BeforeContextMenuArgs(Excel.Range selection)
            {
                // The range is fixed when the arguments are built; handlers can change only
                // Cancel.
                this.Selection = selection;
            }

            /// <exclude/>
            public Excel.Range Selection
            {
                get;
                private set;
            }

            /// <exclude/>
            public bool Cancel
            {
                get;
                set;
            }


        }

        #endregion

        #region utilities

        /// <summary>
        /// Passed for optional COM parameters so Excel uses their defaults.
        /// </summary>
        private static readonly object missing = Type.Missing;

        private Excel.Worksheet GetSheet(RuleWorkbookElement dt)
        {

            // The store gives the sheet's index by guid; an item at that index that is not a
            // worksheet gives null.
            int genIndex = this.WorkbookStore.GetSheetIndex(dt.Guid);
            Excel.Worksheet sheet = this.Workbook.Sheets[genIndex] as Excel.Worksheet;
            return sheet;
        }

        private Excel.Worksheet GetSheet(string sheetName)
        {
            // Returns the first worksheet whose name matches with String.Equals, an ordinal,
            // case-sensitive comparison; no match gives null.
            foreach (Excel.Worksheet sheet in this.Workbook.Sheets)
            {
                if (sheet.Name.Equals(sheetName))
                {
                    return sheet;
                }
            }
            return null;
        }

        #endregion utilities

        // information about a worksheet being moved or copied
        private class SheetCopiedInformation
        {

            /// <summary>
            /// worksheetNb is the sheet count when the move or copy began;
            /// OnApplicationAfterCalculate compares it with the count afterwards to tell a copy
            /// from a move.
            /// </summary>
            public SheetCopiedInformation(Excel.Worksheet/*from*/selectedSheet, int worksheetNb)
            {
                this.SelectedSheet = selectedSheet;
                this.WorksheetNb = worksheetNb;
            }

            /// <exclude/>
            public Excel.Worksheet SelectedSheet
            {
                get;
                private set;
            }

            /// <exclude/>
            public int WorksheetNb
            {
                get;
                private set;
            }
        }

        /// <summary>
        /// Returns true if sheet is managed by this (workbook manager)
        /// </summary>
        /// <param name="sheet">a sheet</param>
        /// <returns>true if containing a DT</returns>
        internal bool ContainsDT(Excel.Worksheet sheet)
        {
            // True exactly when _dts holds an element for the sheet.
            return this.GetRuleWorkbookElement(sheet) != null;
        }

        /// <summary>
        /// Returns the RuleSetWorksheet associated with sheet.
        /// </summary>
        /// <param name="sheet">a sheet</param>
        /// <returns>the associated dt, null if none</returns>
        internal RuleWorkbookElement GetRuleWorkbookElement(Excel.Worksheet sheet)
        {
            // A null sheet or a sheet missing from the table gives null without touching the
            // Hashtable indexer.
            if ((sheet == null) || (!this._dts.ContainsKey(sheet)))
            {
                return null;
            }
            return this._dts[sheet] as RuleWorkbookElement;
        }

        private static TraceSwitch _traceSwitch;
        /// <summary>
        /// Created on first access at Info level and then shared through the static field by every
        /// manager.
        /// </summary>
        internal static TraceSwitch TraceSwitch
        {
            get
            {

                if (_traceSwitch == null)
                {
                    _traceSwitch = new TraceSwitch("Workbook Trace", "Workbook Trace");
                    _traceSwitch.Level = TraceLevel.Info;
                }
                return _traceSwitch;
            }
        }

        #region identifiers

        /// <summary>
        /// Regenerates the identifier of all the DT in the Workbook.
        /// </summary>
        /// <returns>True if the operation is successful.</returns>
        internal bool RegenerateArtifactIdentifiers()
        {
            // Collects the elements first, so AllArtifacts, which is indexed by guid, is not
            // enumerated while ChangeGuid alters the guids. An exception stops the loop, is
            // reported, and makes the result false; artifacts already processed keep their new
            // identifiers.
            bool operationStatus = true;
            try
            {
                List<RuleWorkbookElement> rboes = new List<RuleWorkbookElement>();
                foreach (RuleArtifact artifact in this.WorkbookModel.AllArtifacts)
                {
                    if (artifact is RuleWorkbookElement)
                    {
                        rboes.Add(artifact as RuleWorkbookElement);
                    }
                }

                foreach (RuleWorkbookElement artifact in rboes)
                {
                    RegenerateArtifactIdentifier(artifact);
                }
            }
            catch (Exception e)
            {
                this.AddIn.ReportException(e);
                operationStatus = false;
            }

            return operationStatus;
        }

        /// <summary>
        /// Regenerates an artifact identifier.
        /// </summary>
        /// <param name="artifact">The artifact.</param>
        internal void RegenerateArtifactIdentifier(RuleWorkbookElement artifact)
        {
            // Gives the artifact a fresh guid, writes it to its Uuid property node and to the
            // sheet's guid node in lowercase hyphenated form, and resets the author and date
            // properties to the Excel user name and the current time. The old guid is kept because
            // the store looks up the sheet index by it after the element has changed.
            Microsoft.Office.Core.CustomXMLNode uuidNode = WorkbookStore.GetPropertyNode(artifact, "Uuid", "http://schemas.ilog.com/Rules/1.1/Properties");

            Guid genId = artifact.Guid;
            Guid newId = Guid.NewGuid();

            // The artifact takes the new guid first: the node's change handler finds it by the guid written.
            artifact.ChangeGuid(newId);

            // Updates xml property
            uuidNode.Text = System.Xml.XmlConvert.ToString(newId);

            // Updates DT CustomXML GeneratedIdentifier
            int sheetIndex = this.WorkbookStore.GetSheetIndex(genId);
            // Looked up with the sheet index found from the old guid; the new guid would not be
            // found there yet.
            Microsoft.Office.Core.CustomXMLNode node = this.WorkbookStore.GetGuidNode(sheetIndex);
            node.Text = newId.ToString("D").ToLowerInvariant();

            // Updates artifact properties
            DateTime now = DateTime.Now;

            artifact.Properties["Author"] = this.Application.UserName;
            artifact.Properties["LastModificationAuthor"] = this.Application.UserName;
            artifact.Properties["CreationDate"] = now;
            artifact.Properties["LastModificationDate"] = now;

        }
        #endregion

        #region rule lattice

        /// <summary>
        /// Pastes the content from the clipboard.
        /// </summary>
        internal void Paste()
        {
            // Pastes in the mode that resets validity; failures are reported, not thrown.
            try
            {
                PasteCore(DTPasteMode.PasteResetValidity);
            }
            catch (Exception e)
            {
                this.AddIn.ReportException(e);
            }
        }

        /// <summary>
        /// Pastes the content from the clipboard but keeping the original rows and columns spans.
        /// </summary>
        internal void PasteValues()
        {
            // Same as Paste but in PasteValues mode.
            try
            {
                PasteCore(DTPasteMode.PasteValues);
            }
            catch (Exception e)
            {
                this.AddIn.ReportException(e);
            }
        }

        internal void InsertCopiedCells()
        {
            // Inserts blank Excel rows at the destination, one per merged row block of the
            // source's last column, then pastes in repeat mode. For a 4-row source whose first two
            // rows are merged, 3 rows are inserted. The stored copy range is put back and
            // re-copied in finally whatever happens.
            bool orgScreenUpadating = Application.ScreenUpdating;
            bool orgIsInternalModification = this.IsInternalModification;
            // Gets the cells from the last copy action.
            Excel.Range sourceArea = null;
            if ((this.AddIn.CommandService.CopiedData != null) && (this.AddIn.CommandService.CopiedData.CopiedCells != null))
            {
                sourceArea = this.AddIn.CommandService.CopiedData.CopiedCells;
            }
            if (sourceArea == null) return;

            // Get the destination coordinates.
            Excel.Range destArea = Application.ActiveWindow.RangeSelection;
            Excel.Range refCell = destArea.Cells[1, 1] as Excel.Range;
            Excel.Worksheet sheet = destArea.Worksheet;


            // if the destination is not below the source, then source offsets may have changed.

            DTPasteResult result = null;
            try
            {
                Application.ScreenUpdating = false;
                this.IsInternalModification = true;
                // With the destination at or above the source, the stored copy range is moved up
                // by the number of inserted rows for the paste; finally restores the original
                // range.
                bool offsetChange = refCell != null && refCell.Row <= sourceArea.Row;
                int xStart = destArea.Column, xEnd = xStart + destArea.ColumnCount() - 1, yStart = destArea.Row, yEnd = yStart + destArea.RowCount() - 1;
                destArea.ClearOutline();

                int nbrows = sourceArea.RowCount();
                int nbows = 0;
                for (int i = 0; i < nbrows; i += 1)
                {
                    AddExcelRow(refCell, false);
                    Excel.Range row = sourceArea.Cells[i + 1, sourceArea.ColumnCount()] as Excel.Range;
                    row = row.GetMergeArea();
                    i += row.RowCount() - 1;
                    nbows++;
                }
                sourceArea.Copy(missing);
                if (offsetChange)
                {
                    this.AddIn.CommandService.CopiedData.CopiedCells = sourceArea.get_Offset(-nbows, 0);
                }
                result = PasteCore(DTPasteMode.PasteRepeat);
                // Re-selects the original destination coordinates, grown to whole merged areas.
                destArea = sheet.GetMergedRange(yStart, yEnd, xStart, xEnd);
                destArea.Select();

            }
            catch (Exception e)
            {
                this.AddIn.ReportException(e);
            }
            finally
            {
                this.IsInternalModification = orgIsInternalModification;
                if (result != null)
                {
                    this.AddIn.RuleDocControl.UpdateErrorTable(this);
                }
                // Puts the original range back as the copy source, undoing the offset applied for
                // the paste.
                this.AddIn.CommandService.CopiedData.CopiedCells = sourceArea;
                sourceArea.Copy(missing);//to avoid anoying message box "cell is outside copyrng" for next insert.
                Application.ScreenUpdating = orgScreenUpadating;
            }
        }

        /// <summary>
        /// Hands the paste to ExcelDTCopyManager for the selection. For full-column pastes, each
        /// condition and action definition from the start to the end of the pasted span is
        /// re-validated through OnExpressionChanged, with the internal flag off while that runs. If
        /// the matrix gained rows (10 before and 13 after gives 3), that many Excel rows are
        /// inserted at the destination's first cell, then the sheet is rewritten.
        /// </summary>
        private DTPasteResult PasteCore(DTPasteMode pasteMode)
        {
            bool saveIsInternalModification = this.IsInternalModification;
            bool orgScreenUpadating = Application.ScreenUpdating;
            // Gets the cells from the last copy or cut action.
            Excel.Range sourceArea = null;
            if ((this.AddIn.CommandService.CopiedData != null) && (this.AddIn.CommandService.CopiedData.CopiedCells != null))
            {
                sourceArea = this.AddIn.CommandService.CopiedData.CopiedCells;
            }
            DTPasteResult result = null;
            try
            {
                this.IsInternalModification = true;
                WorkbookStore store = this.WorkbookStore;
                int initialRowCount = store.DTEdit.Matrix.RowCount;

                Excel.Worksheet sheet = this.Application.ActiveSheet as Excel.Worksheet;
                Excel.Range destArea = Application.ActiveWindow.RangeSelection;
                ExcelDTCopyManager copyManager = new ExcelDTCopyManager(this, sheet, this.AddIn.CommandService.CopiedData, pasteMode);

                result = copyManager.Paste(destArea);
                if (result != null)
                {
                    //full width selection>> reset validity
                    this.Application.ScreenUpdating = false;
                    if (result.IsFullColumnSelected)
                    {
                        try
                        {
                            this.IsInternalModification = false;
                            destArea.ClearOutline();
                            DTDefinition first = result.StartCondition != null ? result.StartCondition.Definition : null;
                            if (first != null)
                            {
                                // Then change all the columns between and re-validate them
                                DTDocument doc = first.OwnerDTDocument;
                                int firstCol = first.DefinitionIndex;
                                int lastCol = ((DTDefinition)result.EndCondition.Definition).DefinitionIndex;
                                for (int i = firstCol; i <= lastCol; i++)
                                    store.OnExpressionChanged(new DTExpressionEventArgs(doc.ConditionDefinitions[i]));
                            }
                            first = result.StartAction != null ? result.StartAction.Definition : null;
                            if (first != null)
                            {
                                // Then change all the columns between and re-validate them
                                DTDocument doc = first.OwnerDTDocument;
                                int firstCol = first.DefinitionIndex;
                                int lastCol = ((DTDefinition)result.EndAction.Definition).DefinitionIndex;
                                for (int i = firstCol; i <= lastCol; i++)
                                    store.OnExpressionChanged(new DTExpressionEventArgs(doc.ActionDefinitions[i]));
                            }
                            destArea.Select();
                        }
                        finally
                        {
                            // Sets the flag back to true for the rest of the paste; the outer
                            // finally then restores the caller's value.
                            this.IsInternalModification = true;
                        }
                    }
                    // (CR #679237)
                    DTMetrics metrics = new DTMetrics(store.DTEdit.Document);
                    int rowCountDiff = metrics.rowCount - initialRowCount;
                    if (rowCountDiff != 0)
                    {
                        destArea.ClearOutline();
                        for (int i = 0; i < rowCountDiff; i++)
                        {
                            InsertRows((Excel.Range)destArea.Cells[1, 1], ExcelRibbon.ControlId.InsertRowAfter);
                        }
                        destArea.Select();
                    }
                    store.UpdateAllData();
                }
            }
            finally
            {
                this.IsInternalModification = saveIsInternalModification;
                if (result != null)
                {
                    this.AddIn.RuleDocControl.UpdateErrorTable(this);
                }
                // The source is re-copied only when the restored flag is false, that is when the
                // paste was not nested in an internal operation; InsertCopiedCells runs with it
                // true and does its own re-copy.
                if ((!this.IsInternalModification) && (sourceArea != null))
                {
                    sourceArea.Copy(missing);//to avoid anoying message box "cell is outside copyrng" for next insert.
                }
                Application.ScreenUpdating = orgScreenUpadating;
            }
            return result;
        }

        /// <summary>
        /// Update after any command.
        /// </summary>
        /// <param name="icommand">The command.</param>
        internal void CommandExecuted(ILOG.Rules.Commands.ICommand icommand)
        {
            // Only DTSetDefinitionExpressionCommand gets work here: the store is told its
            // definition's expression changed. Other commands pass through, with the flag and
            // screen updating restored either way.
            bool saveIsInternalModification = this.IsInternalModification;
            bool screenUpdating = Application.ScreenUpdating;

            try
            {
                this.IsInternalModification = true;
                Application.ScreenUpdating = false;

                if (icommand is DTSetDefinitionExpressionCommand)
                {
                    DTSetDefinitionExpressionCommand command = icommand as DTSetDefinitionExpressionCommand;
                    this.WorkbookStore.OnExpressionChanged(new DTExpressionEventArgs(command.Definition));
                }
            }
            finally
            {
                this.IsInternalModification = saveIsInternalModification;
                Application.ScreenUpdating = screenUpdating;
            }
        }

        #endregion

        #region IVocabularyProviderService members

        /// <summary>
        /// Every element gets the workbook's single vocabulary; the element argument is not
        /// consulted.
        /// </summary>
        IlrVocabulary IVocabularyProviderService.GetVocabulary(RuleModelElement element)
        {
            return this.Vocabulary;
        }
        #endregion

        /// <summary>
        /// Records the write time that SavedSinceOpened compares against; if the file cannot be
        /// read, the current time is used.
        /// </summary>
        internal void Stamp()
        {
            try
            {
                FileInfo fileInfo = new FileInfo(this.Workbook.FullName);
                this._docTimeStamp = fileInfo.LastWriteTime;
            }
            catch
            {
                _docTimeStamp = DateTime.Now;
            }
        }

        /// <summary>
        /// Saves the workbook under a generated .xlsx draft name with AddToMru set to true.
        /// SavedAsDraft is set before the attempt. A COMException leads to one retry with a name
        /// built for a new workspace, and a failure of that retry propagates. WorkbookFullName then
        /// takes the new path.
        /// </summary>
        internal void DoSaveAsDraft()
        {
            object checkedOutFileName = RsoServerController.GenerateDraftDocumentName(
                this.Workbook.Name, ".xlsx", false/*don't force a new workspace*/);
            this.ServerController.SavedAsDraft = true;
            try
            {
                this.Workbook.SaveAs(checkedOutFileName, missing, missing, missing, missing, missing, Excel.XlSaveAsAccessMode.xlNoChange, missing, true, missing, missing, missing);
            }
            catch (COMException)
            {
                checkedOutFileName = RsoServerController.GenerateDraftDocumentName(
                    this.Workbook.Name, ".xlsx", true/*force a new workspace*/);
                this.Workbook.SaveAs(checkedOutFileName, missing, missing, missing, missing, missing, Excel.XlSaveAsAccessMode.xlNoChange, missing, true, missing, missing, missing);
            }
            this.WorkbookFullName = this.Workbook.FullName;
        }

        internal bool CanCheckIn
        {
            get
            {
                // Requires both a server controller and a checked-out document.
                return this.ServerController != null && this.ServerController.CheckedOut;
            }
        }
    }
}
