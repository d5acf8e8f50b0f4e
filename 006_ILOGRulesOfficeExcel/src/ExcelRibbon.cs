/*
 * Acts as the COM callback object for the add-in's Excel ribbon. Office gets the ribbon XML from
 * GetCustomUI, passes the IRibbonUI to OnLoad, and then calls the public Get* and On* methods as
 * ribbon callbacks. Enabled states are precomputed: UpdateCommandStatus rebuilds a
 * ControlId-to-bool table from the active workbook's store and the current selection, and
 * IsEnabled and GetEnabled read it back. InvalidateRibbonUI refreshes that table before Office
 * re-queries the controls. Control id strings map to ControlId through _menuKeys in both
 * directions. OnCommandAction and GetCommandEnabled take over or restrict Excel's own commands
 * inside decision tables, and the server callbacks check in or discard checkouts of server
 * documents.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ILOG.Rules.Office.Common;
using ILOG.Rules.Office.Common.Data;
using ILOG.Rules.Office.Common.Server;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using ILOG.Rules.Office.Excel.Data;
using ILOG.Rules.Office.Excel.Utilities;
using ILOG.Rules.Model;

namespace ILOG.Rules.Office.Excel
{
    /// <summary>
    /// Office reaches this object through COM, so the class and its public callback methods must be
    /// COM-visible; IRibbonExtensibility is the interface Office queries for the custom UI.
    /// </summary>
    [ComVisible(true)]
    public class ExcelRibbon :IRibbonExtensibility
    {
        /// <summary>
        /// Logical identifiers for the add-in's ribbon and menu commands. Every member except None
        /// has an id string in _menuKeys.
        /// </summary>
        internal enum ControlId
        {
            /// <summary>
            /// Returned by GetControlId for unknown or empty ids. It has no entry in _menuKeys or
            /// _commandStatus, so IsEnabled(None) is true whenever the add-in is enabled, and
            /// GetControlTag(None) throws.
            /// </summary>
            None, 
            InsertPopup,
            InsertRowBefore,
            InsertRowAfter,
            InsertRowOtherwise,
            InsertColumnBefore,
            InsertColumnAfter,
            DeletePopup,
            DeleteRows,
            DeleteColumns,
            DeleteCells,
            ChangeOperator,
            InsertDecisionTable,
            InsertDecisionTableTabInsert,
            InsertDecisionTableFromTemplate,
            InsertDecisionTableFromTemplateTabInsert,
            CopyDTTo,
            CopyDTToTabInsert,
            TableGallery,
            SaveIxbeLixGallery,
            RuleDocTaskPane,
            PreconditionsTaskPane,
            ShowRulesTaskPane,
            ShowEditBarPane,
            VocabularyPane,
            ExcelInsertCopiedCells,    // ##78
            ExcelInsertSheetRows,
            ExcelInsertSheetColumns,
            ExcelDeleteRows,
            ExcelDeleteColumns,        // ##80
            InsertRowContextMenu,      // ##103
            CheckContiguity,           // #5856
            CheckOverlap,              // #5856
            EditColumnExpression,	   // #1957
			InsertCopiedCells,
            InsertCopiedCellsSeparator
        }

        /// <summary>
        /// Stays null until Office calls OnLoad; the invalidate methods depend on it.
        /// </summary>
        IRibbonUI _ribbonUI;
        /// <summary>
        /// Source of the AddIn property, which is read afresh on every access and may be null.
        /// </summary>
        readonly VstoAddIn _vstoAddIn;
        /// <summary>
        /// Built in OnLoad by splitting one bitmap strip into equal-width images. GetImage reads
        /// positions 2, 3 and 4 from it, so those positions depend on the order of icons in the
        /// strip.
        /// </summary>
        ImageList _iconList;
        /// <summary>
        /// Maps each command to the control id string used in the ribbon. GetControlTag reads it
        /// forward, and GetControlId scans it in reverse.
        /// </summary>
        readonly Dictionary<ControlId, string> _menuKeys;
        /// <summary>
        /// Holds the enabled state for each command. It is created on the first
        /// InitializeCommandStatus call and always holds a key for every _menuKeys entry.
        /// </summary>
        Dictionary<ControlId, bool> _commandStatus;

        /// <summary>
        /// The id table must be filled before UpdateCommandStatus runs, because
        /// InitializeCommandStatus builds the status table from its keys.
        /// </summary>
        internal ExcelRibbon(VstoAddIn vstoAddIn)
 	    {
            _vstoAddIn = vstoAddIn;

            _menuKeys = new Dictionary<ControlId, string>
                {
                 {ControlId.DeleteCells, "Rso.Excel.DeleteCells"},
                 {ControlId.DeleteColumns, "Rso.Excel.DeleteColumns"},
                 {ControlId.DeletePopup, "Rso.Excel.Delete"},
                 {ControlId.DeleteRows,"Rso.Excel.DeleteRows"},
                 {ControlId.InsertColumnAfter,"Rso.Excel.InsertColumnAfter"},
                 {ControlId.InsertColumnBefore,"Rso.Excel.InsertColumnBefore"},
                 {ControlId.InsertPopup,"Rso.Excel.Insert"},
                 {ControlId.InsertRowAfter,"Rso.Excel.InsertRowAfter"},
                 {ControlId.InsertRowBefore,"Rso.Excel.InsertRowBefore"},
                 {ControlId.InsertCopiedCells,"Rso.Excel.InsertCopiedCells"},
                 {ControlId.InsertCopiedCellsSeparator,"Rso.Excel.InsertCopiedCellsSeparator"},
                 {ControlId.InsertDecisionTable,"Rso.Excel.InsertDecisionTable"},
                 {ControlId.InsertDecisionTableTabInsert,"TabInsert.Rules.InsertDecisionTable"},
                 {ControlId.InsertDecisionTableFromTemplate,"Rso.Excel.InsertDecisionTable.Menu.FromTemplate"},
                 {ControlId.InsertDecisionTableFromTemplateTabInsert,"TabInsert.Rules.InsertDecisionTable.Menu.FromTemplate"},
                 {ControlId.CopyDTTo,"Rso.Excel.InsertDecisionTable.CopyDTTo"},
                 {ControlId.CopyDTToTabInsert,"TabInsert.Rules.InsertDecisionTable.CopyDTTo"},
                 {ControlId.InsertRowOtherwise,"Rso.Excel.InsertOtherwise"},
                 {ControlId.ChangeOperator,"Rso.Excel.ChangeOperator"},
                 {ControlId.SaveIxbeLixGallery,"Rso.Excel.SaveInGallery"},
                 {ControlId.TableGallery,"Rso.Excel.TableGallery"},
                 {ControlId.RuleDocTaskPane,"Rso.Excel.RuleDocTaskPane"},
                 {ControlId.PreconditionsTaskPane,"Rso.Excel.PreconditionsTaskPane"},
                 {ControlId.ShowRulesTaskPane,"Rso.Excel.ShowRulesTaskPane"},
                 {ControlId.ShowEditBarPane,"Rso.Excel.ShowEditBarPane"},
                 {ControlId.VocabularyPane,"Rso.View.ShowVocabularyPane"},
                 {ControlId.ExcelInsertCopiedCells,"Rso.Excel.ExcelInsertCopiedCells"},     // ##78
                 {ControlId.ExcelInsertSheetColumns,"Rso.Excel.ExcelInsertSheetColumns"},
                 {ControlId.ExcelInsertSheetRows,"Rso.Excel.ExcelInsertSheetRows"},
                 {ControlId.ExcelDeleteRows,"Rso.Excel.ExcelDeleteRows"},
                 {ControlId.ExcelDeleteColumns,"Rso.Excel.ExcelDeleteColumns"},
                 {ControlId.InsertRowContextMenu,"Rso.Excel.InsertRowContextMenu"},  // ##103
                 {ControlId.CheckContiguity, "Rso.Excel.Review.CheckContiguity"},    // #5856
                 {ControlId.CheckOverlap, "Rso.Excel.Review.CheckOverlap"},           // #5856                
				 {ControlId.EditColumnExpression, "Rso.Excel.EditColumnExpression"}
                };
			// Calling it here creates _commandStatus, so IsEnabled never reads a null dictionary,
			// even before Office loads the ribbon.
			UpdateCommandStatus();

        }

        AddIn AddIn { get { return _vstoAddIn.AddIn; } }

        /// <summary>
        /// False when there is no AddIn, so callbacks that test this first never dereference a null
        /// AddIn.
        /// </summary>
        bool AddInEnabled { get { return AddIn!=null && AddIn.Enabled;} }
        #region Implementation of IRibbonExtensibility

        /// <summary>
        /// The ribbonID argument is ignored, so the same XML resource is returned for every ribbon
        /// type Office asks about.
        /// </summary>
        public string GetCustomUI(string ribbonID)
        {
            return ExcelAddInResources.GetString("ExcelRibbon");
        }

        #endregion

        #region Ribbon callbacks

        /// <summary>
        /// Office calls this once after loading the XML. From then on, invalidation works and the
        /// icon list is available to GetImage.
        /// </summary>
        public void OnLoad(IRibbonUI ribbonUI)
        {
            _ribbonUI = ribbonUI;
            _iconList= new ImageList();
            _iconList.Images.AddStrip(ExcelAddInResources.GetBitmap("RulesAddinIcons"));
            // Pixels of this color in the strip are treated as transparent when the images are
            // drawn.
            _iconList.TransparentColor = Color.FromArgb(0, 254, 0);
        }

        internal string GetControlTag(ControlId id)
        {
            return _menuKeys[id];
        }
        /// <summary>
        /// Searches the table linearly by value. A null or empty id returns None, and so does an id
        /// that is not in the table, such as a group id. For example, "Rso.Excel.DeleteRows"
        /// returns DeleteRows.
        /// </summary>
        internal ControlId GetControlId(string controlTag)
        {
            if (!string.IsNullOrEmpty(controlTag))
            {
                foreach (var key in _menuKeys.Keys)
                {
                    if (controlTag.Equals(_menuKeys[key]))
                        return key;
                }
            }
            return ControlId.None;
        }

        /// <summary>
        /// Compares the id first against the add-in's own ids, then against a few fixed ids.
        /// Anything else returns null, so Office shows no custom image. The first three cases need
        /// OnLoad to have filled _iconList.
        /// </summary>
        stdole.IPictureDisp GetImage(string controlTag)
        {
            if (controlTag.Equals(_menuKeys[ControlId.InsertRowBefore]))
                return RsoUtil.ImageToPictureDisp(_iconList.Images[2]);
            if (controlTag.Equals(_menuKeys[ControlId.InsertRowAfter]))
                return RsoUtil.ImageToPictureDisp(_iconList.Images[3]);
            if (controlTag.Equals(_menuKeys[ControlId.InsertPopup]))
                return RsoUtil.ImageToPictureDisp(_iconList.Images[4]);
            if (controlTag.Equals(_menuKeys[ControlId.CheckContiguity]))
                return RsoUtil.ImageToPictureDisp(ExcelAddInResources.GetBitmap("CheckContiguity"));
            if (controlTag.Equals(_menuKeys[ControlId.CheckOverlap]))
                return RsoUtil.ImageToPictureDisp(ExcelAddInResources.GetBitmap("CheckOverlap"));
            if (controlTag.Equals(_menuKeys[ControlId.PreconditionsTaskPane]))
                return RsoUtil.ImageToPictureDisp(ExcelAddInResources.GetBitmap("PreconditionPane"));
            if (controlTag.Equals(_menuKeys[ControlId.RuleDocTaskPane]))
                return RsoUtil.ImageToPictureDisp(ExcelAddInResources.GetBitmap("RuleDocPane"));
            if (controlTag.Equals(_menuKeys[ControlId.ShowRulesTaskPane]))
                return RsoUtil.ImageToPictureDisp(ExcelAddInResources.GetBitmap("RulesPane"));
            // The vocabulary icon comes from the AddIn object rather than from this assembly's
            // resources.
            if (controlTag.Equals(_menuKeys[ControlId.VocabularyPane]))
                return RsoUtil.ImageToPictureDisp(AddIn.VocabularyPaneIcon);
            // These ids have no ControlId, so they are matched as literal strings.
            switch (controlTag)
            {
                case "Rso.Customize.Options":
                case "Rso.Customize.AdvancedOptions":
                    return RsoUtil.ImageToPictureDisp(ExcelAddInResources.GetBitmap("OptionsIcon"));
                case "Rso.Server.Menu":
                    return RsoUtil.ImageToPictureDisp(RsoUtil.RTSIcon32);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns a numeric built-in icon id for some commands, and -1 when there is none, so
        /// callers must test for -1. InsertCopiedCells and ExcelInsertSheetRows share the same
        /// value.
        /// </summary>
        internal static int GetImageMsoId(ControlId id) {
            switch (id)
            {
                case ControlId.InsertRowBefore :
                    return 7373;
                case ControlId.InsertRowAfter :
                    return 12197;
                case ControlId.InsertColumnBefore :
                   return 7568;
                case ControlId.InsertColumnAfter :
                   return 12196;
                case ControlId.InsertCopiedCells:
                    return 15612;
                case ControlId.DeleteRows:
                    return 7374;
                case ControlId.DeleteColumns:
                    return 7569;
                case ControlId.ChangeOperator:
                    return 12213;
                case ControlId.ExcelInsertSheetColumns:
                    return 15613;   // ##78
                case ControlId.ExcelInsertSheetRows:
                    return 15612;   // ##78
            }

            return -1;
        }

        /// <summary>
        /// Goes through GetControlTag, so the id must have a _menuKeys entry; None throws
        /// KeyNotFoundException.
        /// </summary>
        internal stdole.IPictureDisp GetImage(ControlId id)
        {
            return GetImage(GetControlTag(id));
        }

        /// <summary>
        /// Looks up the label in this add-in's resources by control id and property name. The three
        /// callbacks below do the same for the screentip, supertip and key tip.
        /// </summary>
        public string GetLabel(IRibbonControl control)
        {
            return ExcelAddInResources.GetRibbonResource(control.Id, "Label");
        }

        public string GetScreentip(IRibbonControl control)
        {
            return ExcelAddInResources.GetRibbonResource(control.Id, "Screentip");
        }

        public string GetSupertip(IRibbonControl control)
        {
            return ExcelAddInResources.GetRibbonResource(control.Id, "Supertip");
        }

        public string GetKeyTip(IRibbonControl control)
        {
            return ExcelAddInResources.GetRibbonResource(control.Id, "KeyTip");
        }

        /// <summary>
        /// Uses the ribbon control's id directly as the tag for the string overload.
        /// </summary>
        public stdole.IPictureDisp GetImage(IRibbonControl control)
        {
            return GetImage(control.Id);
        }


        /// <summary>
        /// Everything is hidden while the add-in is disabled. The two group ids are shown unless
        /// the active document is a server document. The insert-copied-cells item and its separator
        /// are shown only under three conditions: cells are on the clipboard, the active sheet
        /// holds a decision table, and the selection lies within the table's bounds. All other
        /// controls are visible.
        /// </summary>
        public bool GetVisible(IRibbonControl control)
        {
            if (!AddInEnabled)
                return false;
            var addIn  = AddIn;
            var manager = addIn.ActiveWorkbookManager;
            var controlId = GetControlId(control.Id);
            // A null manager counts as "not a server document", so the groups stay visible when no
            // workbook is managed.
            if (control.Id == "Rso.Excel.Group.Manage" || control.Id == "TabInsert.Rules.Group")  // ##103
                return manager == null || !manager.IsServerDoc;
            bool result = true;
            if (controlId == ControlId.InsertCopiedCells || controlId == ControlId.InsertCopiedCellsSeparator)
            {
                var worksheet = AddIn.Application.ActiveSheet as Worksheet;
                // A CutCopyMode of 0 means Excel has no cut or copy pending.
                result = AddIn.Application.CutCopyMode != 0
                    && manager != null && manager.ContainsDT(worksheet);
                if(result)
                {
                    var store = manager.WorkbookStore;
                    Range cell = AddIn.Application.Selection as Range;
                    // Selection is null here when it is not a cell range. The test uses the
                    // range's first row and column. For example, with LastDTRow 20 and
                    // LastDTColumn 6, a selection starting at row 5, column 3 shows the items, and
                    // one starting at column 7 hides them.
                    result = cell != null && cell.Row <= store.LastDTRow && !(cell.Column > store.LastDTColumn);
                }
            }
            return result;
        }
        
        /// <summary>
        /// Ids that GetControlId cannot map become None, which IsEnabled reports as enabled while
        /// the add-in is on.
        /// </summary>
        public bool GetEnabled(IRibbonControl control)
        {
            return IsEnabled(GetControlId(control.Id));
        }

        /// <summary>
        ///  called when user clik on some menu items
        /// </summary>
        /// <param name="control"></param>
        /// <param name="cancelDefault"></param>
        public void OnCommandAction(IRibbonControl control, ref bool cancelDefault)
        {
            // This is the repurposing callback for built-in Excel commands. Setting cancelDefault
            // to true stops Excel's own command, and leaving it false lets Excel's command run
            // after this code. When the add-in is disabled, the method returns without touching
            // cancelDefault.
            if (!AddInEnabled)
                return;
            // Reset first, so any command not matched below, or matched but not handled, keeps
            // Excel's normal behavior.
            cancelDefault = false;
            var manager = AddIn.ActiveWorkbookManager;
            switch (control.Id)
            {
                case "Copy":
                    // Excel still performs its own copy, because cancelDefault stays false. The
                    // command service only records that a copy happened.
                    AddIn.CommandService.RegisterDTCopiedData(true);
                    break;
                case "Paste":
                case "PasteValues":
                    // Only pastes into a decision table are replaced by the command service's
                    // paste. Pastes anywhere else go through Excel.
                    if (manager != null && (manager.IsCurrentSelectionInDT))
                    {
                        cancelDefault = true;
                        if (control.Id.Equals("Paste"))
                            AddIn.CommandService.Paste();
                        else
                            AddIn.CommandService.PasteValues();
                    }
                    break;
                case "FileSave":
                    // Any managed workbook is saved through the add-in instead of Excel.
                    if (manager != null)
                    {
                        cancelDefault = true;
                        AddIn.Save();
                    }
                    break;
                case "Undo":
                    // The add-in's undo stack takes priority. When it has nothing to undo, Excel's
                    // own undo runs.
                    if (AddIn.CommandService.CanUndo)
                    {
                        AddIn.CommandService.Undo();
                        cancelDefault = true;
                    }
                    break;
                case "Redo":
                    if (AddIn.CommandService.CanRedo)
                    {
                        AddIn.CommandService.Redo();
                        cancelDefault = true;
                    }
                    break;
                case "FileSaveAs":
                case "FileSaveAsExcelXlsx":
                    if (manager != null)
                    {
                        cancelDefault = true;
                        AddIn.SaveAs();
                    }
                    break;
                case "SheetRowsInsert":
                    // Always cancelled, even when the selection is not a range; in that case
                    // nothing is inserted.
                    cancelDefault = true;
                    var range = AddIn.Application.Selection as Range;
                    if (range!=null)
                    {
                        // Inserts whole rows at the selection and takes their formatting from the
                        // rows below.
                        range.EntireRow.Insert(XlDirection.xlDown, XlInsertFormatOrigin.xlFormatFromRightOrBelow);
                    }
                    break;
                case "SheetRename":
                    // Only notifies the add-in; Excel's rename still runs because cancelDefault
                    // stays false. The same holds for move or copy.
                    AddIn.OnWorksheetNameChanging(AddIn.Application.ActiveSheet as Worksheet);
                    break;
                case "SheetMoveOrCopy":
                    AddIn.OnWorksheetMovingOrCopying(AddIn.Application.ActiveSheet as Worksheet);
                    break;
                case "ColumnWidth":
                case "RowHeight":
                    // The dialog is shown here instead of by Excel, so the code knows whether the
                    // user confirmed it.
                    cancelDefault = true;
                    var builtInDialogType = control.Id.Equals("ColumnWidth") ? XlBuiltInDialog.xlDialogColumnWidth : XlBuiltInDialog.xlDialogRowHeight;
                    var dialog = AddIn.Application.Dialogs[builtInDialogType];
                    // Dialog.Show takes 30 optional arguments, and each must be passed explicitly
                    // as Missing.Value through COM interop.
                    object missing = Missing.Value;
                    var isOK = dialog.Show(missing, missing, missing, missing, missing, missing, missing,
                        missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing,
                        missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
                    // OnRowColumnResized runs only when the dialog returns true and a workbook
                    // manager exists.
                    if (isOK && manager!=null)
                    {
                        manager.OnRowColumnResized();
                    }
                    break;

            }
        }

        /// <summary>
        /// Answers Office's enabled query for built-in Excel commands. Everything stays enabled
        /// when the add-in is disabled or no workbook is managed, so unrelated workbooks behave
        /// normally. isAllowed is true only when the active sheet is a decision-table sheet and the
        /// selection is inside a table.
        /// </summary>
        public bool GetCommandEnabled(IRibbonControl control)
        {
            if (!AddInEnabled)
                return true;
            var manager = AddIn.ActiveWorkbookManager;
            if (manager == null)
                return true;
            // A negative sheet index is read as "not on a decision-table sheet".
            bool isDTSheet = manager.AddIn.CurrentDTSheetIndex >= 0;
            bool isAllowed = isDTSheet && manager.IsCurrentSelectionInDT;
            switch (control.Id)
            {
                case "Cut":
                    // Cut is disabled inside a table.
                    return !isAllowed;
                case "PasteSpecialDialog":
                case "PasteFormulas":
                case "PasteNoBorders":
                case "PasteTranspose":
                case "PasteLink":
                case "PasteAsHyperlink":
                    // The paste variants need something on the clipboard and a selection outside
                    // the table.
                    return (AddIn.Application.CutCopyMode != 0 && !isAllowed);
                case "SortFilterMenu":
                case "SortAscendingExcel":
                case "SortDescendingExcel":
                case "SortDialog":
                case "Filter":
                case "SortClear":
                case "FilterReapply":
                case "AdvancedFilterDialog":
                    // Sort and filter commands follow the manager's IsSortAllowed, whether or not
                    // the selection is inside a table.
                    return manager.IsSortAllowed ;
                case "CellsInsertDialog":
                    // With cells on the clipboard, Excel's insert dialog follows
                    // ExcelInsertCopiedCells, which is true only when the target is outside the
                    // table.
                    if (AddIn.Application.CutCopyMode != 0)
                        return IsEnabled(ControlId.ExcelInsertCopiedCells);
                    return !isAllowed;
                case "SheetRowsInsert":    //for ## 78, for ## 80
                case "SheetColumnsInsert":
                case "CellsDelete":
                case "SheetRowsDelete":
                case "SheetColumnsDelete":
                    // Built-in row, column and cell insert and delete are disabled inside a table.
                    return !isAllowed;
            }
            return true;
        }

        /// <summary>
        /// Static entry point for code that has no ribbon reference. It does nothing when no ribbon
        /// instance exists.
        /// </summary>
        internal static void InvalidateRibbon()
        {
            ExcelRibbon ribbon = AddIn.VstoAddIn.XLRibbon;
            if (ribbon != null)       
                ribbon.InvalidateRibbonUI();
        }
        /// <summary>
        /// The status table is recomputed before Invalidate, so the GetEnabled calls Office makes
        /// afterward read fresh values. Before OnLoad, neither step runs.
        /// </summary>
        internal void InvalidateRibbonUI()
        {
            if (_ribbonUI != null)
            {
                UpdateCommandStatus();
                _ribbonUI.Invalidate();
            }
        }

        /// <summary>
        /// Invalidates without recomputing _commandStatus. It suits changes that only affect
        /// callbacks that compute their result live, such as GetCommandEnabled and GetVisible.
        /// </summary>
        internal void InvalidateExcelCommands()
        {
            if (_ribbonUI != null)
            {
                _ribbonUI.Invalidate();
            }
        }

        /// <summary>
        /// Refreshes a single control by id. _ribbonUI is not null-checked here, so OnLoad must
        /// have run first.
        /// </summary>
        public void InvalidateOptions(string commandName)
        {
            _ribbonUI.InvalidateControl(commandName);
        }

        /// <summary>
        /// Reports toggle state for the pane and review buttons by reading it back from AddIn,
        /// which the matching On* callbacks set. Unknown ids, and all ids while the add-in is
        /// disabled, return false.
        /// </summary>
        public bool GetPressed(IRibbonControl control)
        {
            if (!AddInEnabled)
                return false;
            switch (control.Id)
            {
                case "Rso.Excel.RuleDocTaskPane":
                    if (AddIn != null)
                        return AddIn.RuleDocPaneVisible;
                    break;
                case "Rso.Excel.PreconditionsTaskPane":
                    if (AddIn != null) return AddIn.PreconditionsPaneVisible;
                    break;
                case "Rso.Excel.ShowRulesTaskPane":
                    if (AddIn != null) return AddIn.ShowRulesPaneVisible;
                    break ;
                case "Rso.View.ShowVocabularyPane":
                    if (AddIn != null) return AddIn.VocabularyPaneVisible;
                    break;
                case "Rso.Excel.ShowEditBarPane":
                    if (AddIn != null) return AddIn.EditBarPaneVisible;
                    break;
                case "Rso.Excel.Review.CheckContiguity":
                    if (AddIn != null) return AddIn.CheckContiguity;
                    break;
                case "Rso.Excel.Review.CheckOverlap":
                    if (AddIn != null) return AddIn.CheckOverlapping;
                    break;                
            }
            return false;
        }

        /// <summary>
        /// selectedIndex indexes DTTypes directly, in the same order that GetItemLabel and
        /// GetItemID use, so the menu item the user sees at position i is the type inserted.
        /// selectedId is not used.
        /// </summary>
        public void OnInsertDecisionTable(IRibbonControl control, string selectedId, int selectedIndex)
        {
            var manager = AddIn.ActiveWorkbookManager;
            if (manager != null)
            {
                var rat = manager.WorkbookModel.DTTypes[selectedIndex];
                manager.InsertDecisionTable(new DTCreationInfo() { ArtifactType = rat },true);
            }
        }

        /// <summary>
        /// The index is resolved through GetTemplateAt, the same name-sorted order used by
        /// GetItemLabel, so the chosen label and the template inserted agree.
        /// </summary>
        public void OnInsertDecisionTableFromTemplate(IRibbonControl control, string selectedId, int selectedIndex)
        {
            var manager = AddIn.ActiveWorkbookManager;
            if (manager != null)
            {
                RuleArtifactTemplate template = GetTemplateAt(manager, selectedIndex);
                manager.InsertDecisionTableFromTemplate(template);
            }
        }

        /// <summary>
        /// Returns the number of items in the two dynamic menus, each with a ribbon-tab and an
        /// Insert-tab variant. No manager, a null collection or any other id gives 0.
        /// </summary>
        public int GetItemCount(IRibbonControl control)
        {
            var manager = AddIn.ActiveWorkbookManager;
            if (manager == null)
            {
                return 0;
            }
            switch (control.Id)
            {
                case "Rso.Excel.InsertDecisionTable.Menu.Default":
                case "TabInsert.Rules.InsertDecisionTable.Menu.Default":
                    if (manager.WorkbookModel.DTTypes == null)
                    {
                        return 0;
                    }
                    return manager.WorkbookModel.DTTypes.Length;
                case "Rso.Excel.InsertDecisionTable.Menu.FromTemplate":
                case "TabInsert.Rules.InsertDecisionTable.Menu.FromTemplate":
                    if (manager.WorkbookStore.Templates == null)
                    {
                        return 0;
                    }
                    return manager.WorkbookStore.Templates.Count;
            }
            return 0;
        }

        public string GetItemLabel(IRibbonControl control, int index)
        {
            var manager = AddIn.ActiveWorkbookManager;
            if (manager == null)
            {
                return string.Empty;
            }
            switch (control.Id)
            {
                case "Rso.Excel.InsertDecisionTable.Menu.Default":
                case "TabInsert.Rules.InsertDecisionTable.Menu.Default":
                    if (manager.WorkbookModel.DTTypes == null)
                    {
                        return string.Empty;
                    }
                    // Assumes index is below DTTypes.Length, which holds while Office asks only
                    // for the count that GetItemCount returned.
                    return manager.WorkbookModel.DTTypes[index].DisplayName;
                case "Rso.Excel.InsertDecisionTable.Menu.FromTemplate":
                case "TabInsert.Rules.InsertDecisionTable.Menu.FromTemplate":
                    var template = GetTemplateAt(manager, index);
                    return template != null ? template.Name : string.Empty;
            }
            return string.Empty;
        }

        /// <summary>
        /// Sorts the templates by Name on every call, so indices are stable across calls while the
        /// collection is unchanged. For example, templates "Zeta" and "Alpha" give "Alpha" at index
        /// 0. An index at or beyond the count throws from ElementAt, and a null collection returns
        /// null.
        /// </summary>
        static RuleArtifactTemplate GetTemplateAt(WorkbookManager workbookManager, int index)
        {
            RuleArtifactTemplateCollection templates = workbookManager.WorkbookStore.Templates;
            if (templates == null)
            {
                return null;
            }
            return templates.OrderBy(template => template.Name).ElementAt(index);
        }

        /// <summary>
        /// Item ids are the decision table types' Namespace values. The template menus get empty
        /// ids because OnInsertDecisionTableFromTemplate selects by index only.
        /// </summary>
        public string GetItemID(IRibbonControl control, int index)
        {
            var manager = AddIn.ActiveWorkbookManager;
            switch (control.Id)
            {
                case "Rso.Excel.InsertDecisionTable.Menu.Default":
                case "TabInsert.Rules.InsertDecisionTable.Menu.Default":
                    if (manager != null)
                    {
                        if (manager.WorkbookModel.DTTypes == null)
                        {
                            return string.Empty;
                        }
                        return manager.WorkbookModel.DTTypes[index].Namespace;
                    }
                    return string.Empty;
            }
            return string.Empty;
        }

        /// <summary>
        /// Dynamic menu items carry no images.
        /// </summary>
        public stdole.IPictureDisp GetItemImage(IRibbonControl control, int index)
        {
            return null;
        }
        #endregion

        #region call from command service and menus

        /// <summary>
        /// Returns false whenever the add-in is disabled. Ids absent from the table, such as None,
        /// are enabled; all others return their stored flag.
        /// </summary>
        internal bool IsEnabled(ControlId controlId)
        {
            if (!AddInEnabled) return false;
            return !_commandStatus.ContainsKey(controlId) || _commandStatus[controlId];
        }

        /// <summary>
        /// Puts every command into its default state: add-in commands off, and Excel's
        /// insert-copied-cells and row and column delete on. When UpdateCommandStatus returns
        /// early, for example on a workbook without decision tables, these defaults are what the
        /// ribbon shows.
        /// </summary>
        private void InitializeCommandStatus()
        {
            if (_commandStatus == null)
            {
                _commandStatus = new Dictionary<ControlId, bool>();
                foreach(var controlId in _menuKeys.Keys)
                {
                    _commandStatus.Add(controlId, false);
                }
            }
            else
            {
                foreach (var controlId in _menuKeys.Keys)
                {
                    _commandStatus[controlId]= false;
                }
            }
            _commandStatus[ControlId.ExcelInsertCopiedCells]= true;
            _commandStatus[ControlId.ExcelDeleteRows]= true;
            _commandStatus[ControlId.ExcelDeleteColumns]= true;
        }

        /// <summary>
        /// Rebuilds the table in stages and returns as soon as a stage has nothing more to decide.
        /// Pane and review commands depend on being on a data sheet. Insertion commands depend on
        /// the store and its templates. Row and column commands are evaluated only when the
        /// selection is inside a table and no cell is being edited. An exception is passed to
        /// AddIn.OnException; entries set before it keep their new values, and the rest stay at
        /// their defaults.
        /// </summary>
        internal void UpdateCommandStatus()
        {
            InitializeCommandStatus();
            try
            {
                if (AddIn == null || AddIn.Application == null || !AddInEnabled) return;
                Microsoft.Office.Interop.Excel.Application app = AddIn.Application;
                if (!AddIn.IsILOGDTDocument(app.ActiveWorkbook))
                {
                    return ;
                }
                var workbookManager = AddIn.ActiveWorkbookManager;
                // While a sheet is being renamed, the table keeps its defaults.
                if (workbookManager != null && workbookManager.SheetRenaming)
                    return;

                var workbookStore = workbookManager != null ? workbookManager.WorkbookStore : null;
                // Only a sheet index above 0 counts as a data sheet. dataSheet also implies that
                // the store is not null.
                bool dataSheet = workbookStore != null && workbookStore.CurrentSheetIndex > 0;
                _commandStatus[ControlId.RuleDocTaskPane] = dataSheet;
                _commandStatus[ControlId.PreconditionsTaskPane] = dataSheet;
                _commandStatus[ControlId.ShowRulesTaskPane] = dataSheet;
                _commandStatus[ControlId.ShowEditBarPane] = dataSheet;
                _commandStatus[ControlId.VocabularyPane] = dataSheet;
                _commandStatus[ControlId.CheckContiguity] = dataSheet;
                _commandStatus[ControlId.CheckOverlap] = dataSheet;

                //commands management
                _commandStatus[ControlId.InsertDecisionTable] = workbookStore != null && !dataSheet;
                _commandStatus[ControlId.InsertDecisionTableTabInsert] = _commandStatus[ControlId.InsertDecisionTable];
                int templateCount = (workbookStore != null && workbookStore.Templates != null) ? workbookStore.Templates.Count : 0;
                _commandStatus[ControlId.InsertDecisionTableFromTemplate] = templateCount > 0;
                _commandStatus[ControlId.InsertDecisionTableFromTemplateTabInsert] = templateCount > 0;
                // Equivalent to dataSheet, since dataSheet is already false when there is no
                // store.
                _commandStatus[ControlId.CopyDTTo] = workbookStore == null? false : dataSheet;
                _commandStatus[ControlId.CopyDTToTabInsert] = _commandStatus[ControlId.CopyDTTo];

                if (workbookStore == null) 
                    return;
                int lastRow = workbookStore.LastDTRow;
                int lastColumn = workbookStore.LastDTColumn;
                var selection = AddIn.Application.ActiveWindow.RangeSelection;
                // Distinguishes a pending cut from a copy. Most of the row and column commands
                // below are disabled while a cut is pending.
                var isCut = AddIn.Application.CutCopyMode == XlCutCopyMode.xlCut;

                // Cells[1, 1] is the top-left cell of the selection. Pasting copied or cut cells
                // through Excel is allowed only when that cell lies below the last table row or
                // right of the last table column, so such cells never land inside the table.
                var cell = selection.Cells[1, 1] as Range;
                // For example, with LastDTRow 20 and LastDTColumn 6, a top-left cell at row 21,
                // column 2 or at row 5, column 7 enables Excel's paste-insert, while row 5, column
                // 3 disables it.
                _commandStatus[ControlId.ExcelInsertCopiedCells] = cell!=null &&
                    ( cell.Row > lastRow || cell.Column> lastColumn);

                // Past this point, only selections inside a table are evaluated. Otherwise
                // ExcelDeleteRows and ExcelDeleteColumns keep their initial true, and the table's
                // row and column commands stay off.
                if (!workbookManager.IsCurrentSelectionInDT || ExcelUtilities.EditingCell)
                    return;


                var canDeleteRow = workbookStore.CanDeleteRow(selection);
                _commandStatus[ControlId.ExcelDeleteRows] = canDeleteRow;
                var canDeleteColumn = workbookStore.CanDeleteColumn(selection);
                _commandStatus[ControlId.ExcelDeleteColumns] = canDeleteColumn;

                // Whether rows can be added is judged from the top-left cell of the selection.
                var canAddRow = workbookStore.CanAddRow(cell);

                cell = selection.Cells[1, 1] as Range;

                // Inserting cut cells needs four things: rows can be added, a cut is pending, the
                // top-left cell is in the table body, and it is a condition cell. Copied data that
                // includes a column header then turns the command off.
                bool isActiveRange = canAddRow &&
                                     isCut &&
                                     workbookStore.AreRowsInDTBodyRange(cell) &&
                                     workbookStore.IsAConditionCell(cell);
                if (isActiveRange && AddIn.CommandService != null &&
                    AddIn.CommandService.CopiedData != null)
                {
                    isActiveRange = !AddIn.CommandService.CopiedData.ColumnHeaderCopied;
                }
                _commandStatus[ControlId.InsertCopiedCells] = isActiveRange;
                cell = selection.Cells[1, 1] as Range;
                _commandStatus[ControlId.InsertRowBefore] = canAddRow && !isCut && workbookStore.AreRowsInDTBodyRange(cell);
                // Cells is 1-based relative to the selection, so this index reaches the first cell
                // of the selection's last row. For example, a selection over rows 5 to 8 checks
                // row 8, so Insert Row After is tested where the new row would go.
                var lastSelectedRow = selection.RowCount();
                cell = selection.Cells[lastSelectedRow, 1] as Range;
                _commandStatus[ControlId.InsertRowAfter] = canAddRow && !isCut && workbookStore.AreRowsInDTBodyRange(cell);
                
                // An otherwise row also needs the store to allow an else condition.
                var canAddElseCondition = canAddRow && workbookStore.CanAddElseCondition && !isCut;
                _commandStatus[ControlId.InsertRowOtherwise] = canAddElseCondition;



                _commandStatus[ControlId.DeleteRows] = canDeleteRow && !isCut;
                _commandStatus[ControlId.DeleteColumns] = canDeleteColumn && !isCut;
                _commandStatus[ControlId.InsertColumnAfter] = workbookStore.CanAddColumn(selection, true) && !isCut;
                _commandStatus[ControlId.InsertColumnBefore] = workbookStore.CanAddColumn(selection, false) && !isCut;
                // The ribbon's Insert and Delete menus are enabled while one of their items is.
                _commandStatus[ControlId.InsertPopup] = new[] { ControlId.InsertRowBefore, ControlId.InsertRowAfter, ControlId.InsertRowOtherwise, ControlId.InsertColumnBefore, ControlId.InsertColumnAfter, ControlId.InsertCopiedCells }.Any(id => _commandStatus[id]);
                _commandStatus[ControlId.DeletePopup] = _commandStatus[ControlId.DeleteRows] || _commandStatus[ControlId.DeleteColumns];
                // Change Operator is always disabled, whatever the selection.
                _commandStatus[ControlId.ChangeOperator] = false;

                // Column definitions are locked only when the document applies locking and the
                // selected column's definition is locked. Editing the expression also needs
                // exactly one table column in the selection.
                bool lockDefinitionEdition = workbookStore.Document.ApplyLocking && workbookStore.GetColumnDefinition(selection).LockDefinitionEdition;
                _commandStatus[ControlId.EditColumnExpression] =  !lockDefinitionEdition && workbookStore.GetDTColumnCount(selection) == 1 && !isCut;
            }
            catch (Exception exception){
                AddIn.OnException(exception);
            }

        }

        /// <summary>
        /// Guard shared by the action callbacks. While Excel is in cell-edit mode, it reports an
        /// error and returns true so the caller skips its command.
        /// </summary>
        bool EditingCell()
        {
            bool result = false;
            if (ExcelUtilities.EditingCell)
            {
                AddIn.ReportError(null, ExcelAddInResources.GetString("ExcelRibbon.CannotExecuteCommand"), null);
                result = true;
            }
            return result;
        }

        public void OnInsertCopiedCells(IRibbonControl control)
        {
            if(!EditingCell())
                AddIn.CommandService.InsertCopiedCells();
        }

        public void OnAddRowBefore(IRibbonControl control)
        {
            if (!EditingCell())
                AddIn.AddRowBefore();
        }

        public void OnAddRowAfter(IRibbonControl control)
        {
            if (!EditingCell())
                AddIn.AddRowAfter();
        }

        public void OnAddOtherwise(IRibbonControl control)
        {
            if (!EditingCell())
                AddIn.AddOtherwiseRow();
        }

        public void OnAddColumnBefore(IRibbonControl control)
        {
            if (!EditingCell())
                AddIn.AddColumnBefore();
        }

        public void OnAddColumnAfter(IRibbonControl control)
        {
            if (!EditingCell())
                AddIn.AddColumnAfter();
        }

        /// <summary>
        /// After deleting, the ribbon is refreshed at once because the table's shape and the
        /// selection have changed. Column deletion below does the same.
        /// </summary>
        public void OnDeleteRows(IRibbonControl control)
        {
            if (!EditingCell())
            {
                AddIn.DeleteRows();
                InvalidateRibbonUI();
            }
        }

        /// <summary>
        /// used to delete a Column
        /// </summary>
        /// <param name="control"></param>
        public void OnDeleteColumns(IRibbonControl control)
        {
            if (!EditingCell())
            {
               AddIn.DeleteColumns();
                InvalidateRibbonUI();
            }
        }

        public void OnEditColumnExpression(IRibbonControl control)
        {
            if (!EditingCell())
                AddIn.EditColumnExpression();
        }

        /// <summary>
        /// Handles the two review check buttons by writing the pressed state to AddIn, which
        /// GetPressed reads back. Other ids are ignored.
        /// </summary>
        public void OnCheck(IRibbonControl control, bool isPressed)
        {
            if (AddIn != null) 
            {
                if(GetControlId(control.Id) == ControlId.CheckContiguity) { 
                    AddIn.CheckContiguity = isPressed;
                    return; 
                } else if (GetControlId(control.Id) == ControlId.CheckOverlap) { 
                    AddIn.CheckOverlapping = isPressed;  
                    return; 
                }
            }
        }

        /// <summary>
        /// Shows or hides the rule documentation pane to match the toggle. The four handlers below
        /// do the same for their own panes.
        /// </summary>
        public void OnShowRuleDocPane(IRibbonControl control, bool isPressed)
        {
            if(AddIn !=null)
            {
                AddIn.RuleDocPaneVisible = isPressed;
            }
        }

        public void OnShowPreconditionsPane(IRibbonControl control, bool isPressed)
        {
            if (AddIn != null)
            {
                AddIn.PreconditionsPaneVisible = isPressed;
            }
        }

        public void OnShowShowRulesPane(IRibbonControl control, bool isPressed)
        {
            if (AddIn != null)
            {
                AddIn.ShowRulesPaneVisible = isPressed;
            }
        }

        public void OnShowEditBarPane(IRibbonControl control, bool isPressed)
        {
            if (AddIn != null)
            {
                AddIn.EditBarPaneVisible = isPressed;
            }
        }

        public void OnShowVocabularyPane(IRibbonControl control, bool isPressed)
        {
            if (AddIn != null)
            {
                AddIn.VocabularyPaneVisible = isPressed;
            }
        }

        /// <summary>
        /// Unlike most action callbacks, this does not check for cell-edit mode.
        /// </summary>
        public void OnShowAdvancedOptions(IRibbonControl control)
        {
            if (AddIn != null)
            {
                AddIn.ShowAdvancedOptions();
            }
        }

        public void OnInsertDefaultDecisionTable(IRibbonControl control)
        {
            if (!EditingCell())
            {
                AddIn.InsertDecisionTable();
            }
        }

        public void OnInsertCopiedDecisionTable(IRibbonControl control)
        {
            if (!EditingCell())
            {
                AddIn.InsertCopiedDecisionTable();
            }
        }

        public void OnCopyDecisionTableToWorksheet(IRibbonControl control)
        {
            if (!EditingCell())
            {
                AddIn.CopyDecisionTableToWorksheet();
            }
        }

        public void OnShowAboutBox(IRibbonControl control)
        {
            if (!EditingCell())
            {
                AddIn.ShowAboutBox();
            }
        }
        #endregion

        #region Server customizations
        /// <summary>
        /// Server-side controls read their text from RsoRibbonMessages instead of this add-in's
        /// resources.
        /// </summary>
        public string GetLabelRso(IRibbonControl control)
        {
            return RsoRibbonMessages.GetResource(control.Id, "Label");
        }

        public string GetScreentipRso(IRibbonControl control)
        {
            // When no screentip resource exists, the label is used instead.
            return RsoRibbonMessages.GetResource(control.Id, "Screentip") ?? GetLabelRso(control);
        }

        public string GetSupertipRso(IRibbonControl control)
        {
            return RsoRibbonMessages.GetResource(control.Id, "Supertip");
        }

        public string GetDescriptionRso(IRibbonControl control)
        {
            return RsoRibbonMessages.GetResource(control.Id, "Description");
        }

        /// <summary>
        /// Server controls are shown only when the add-in is enabled and the active workbook is a
        /// server document. The check-in items are further limited by CanCheckIn.
        /// </summary>
        public bool GetVisibleServer(IRibbonControl control)
        {
            var isEnabled = AddIn != null ? AddIn.Enabled : false;
            var manager = (AddIn != null ? AddIn.ActiveWorkbookManager : null);
            if (manager == null || !isEnabled || !manager.IsServerDoc)
                return false;
            switch (control.Id)
            {
                case "Rso.Server.CheckIn":
                case "Rso.Server.CheckIn.OfficeMenu":
                    return manager.CanCheckIn;
            }
            return true;
        }

        /// <summary>
        /// Throws NotSupportedException carrying the control id when the active workbook is not a
        /// server document. On success, both actions close the workbook without saving.
        /// </summary>
        public void OnServerAction(IRibbonControl control)
        {
            var manager = (AddIn != null ? AddIn.ActiveWorkbookManager : null);
            if (manager == null || !manager.IsServerDoc)
                throw new NotSupportedException(control.Id);
            switch (control.Id)
            {
                case "Rso.Server.CheckIn":
                case "Rso.Server.CheckIn.OfficeMenu":
                    // Unsaved edits are saved first, so the check-in includes them.
                    if (!manager.Workbook.Saved)
                        manager.Workbook.Save();
                    var result = manager.AddIn.CheckIn(manager, false);
                    if (result.Success)
                        manager.Workbook.Close(false, Missing.Value, Missing.Value);
                    break;

                case "Rso.Server.DiscardCheckOut":
                case "Rso.Server.DiscardCheckOut.OfficeMenu":
                    // #1416 - need to ask user before discarding checkout
                    string message = RsoAddInMessages.GetString("DiscardCheckOut.Confirm");
                    DialogResult messageResult = manager.AddIn.ShowMessage(null, message, null, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                    // Cancelling the confirmation leaves the checkout and the workbook untouched.
                    if (messageResult != DialogResult.OK)
                        break;
                    var resultDiscardCheckOut = manager.AddIn.DiscardCheckOut(manager);
                    if (resultDiscardCheckOut.Success)
                        manager.Workbook.Close(false, Missing.Value, Missing.Value);
                    break;
             }
        }

        /// <summary>
        /// Returns the text of the first embedded resource whose full name ends with resourceName
        /// and whose stream opens, or null if none does. The match is a plain suffix test, so
        /// "Ribbon.xml" would also match a resource named "X.ExcelRibbon.xml".
        /// </summary>
        public static string GetResourceText(string resourceName)
        {
            Assembly asm = Assembly.GetExecutingAssembly();
            if (asm == (Assembly)null)
                return null;
            string[] names = asm.GetManifestResourceNames();
            foreach (string name in names)
            {
                if (name.EndsWith(resourceName))
                {
                    var stream = asm.GetManifestResourceStream(name);
                    if (stream != null)
                    {
                        System.IO.StreamReader reader = new System.IO.StreamReader(stream);
                        string result = reader.ReadToEnd();
                        return result;
                    }
                }
            }
            return null;
        }
        #endregion
    }
}
