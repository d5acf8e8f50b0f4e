/*
 * Connects Word's document, selection, save and close notifications to a list of
 * RuleDocumentManager objects, one per recognised rule document, and keeps that list in step with
 * Word's open documents. Handlers first prune managers whose documents are gone through
 * UpdateDocumentManagers. They then look up the manager for the affected or active document
 * through GetDocumentManager, which returns null whenever the add-in is disabled. Server documents
 * get extra steps: a draft save when added, and check-in, save or discard prompts when a
 * checked-out document closes. CheckIn and the close handler share the _inCheckIn flag, and the
 * ribbon is invalidated after pruning and after a document is added.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ILOG.Rules.Office.Common;
using ILOG.Rules.Office.Common.Data;
using ILOG.Rules.Office.Common.Forms;
using ILOG.Rules.Office.Common.Server;
using ILOG.Rules.Office.Word.Forms;
using ILOG.Rules.Office.Word.Services;
using ILOG.Rules.Office.Word.Utilities;
using ILOG.Rules.Windows;
using ILOG.Rules.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Tools;
using Application=Microsoft.Office.Interop.Word.Application;
using Window=Microsoft.Office.Interop.Word.Window;

namespace ILOG.Rules.Office.Word
{
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    partial class WordAddIn : ILOG.Rules.Office.Common.RsoAddIn, IDisposable
    {
        /// <summary>
        /// Raised by OnDocumentBeforeClose for an enabled managed document; a subscriber that sets
        /// Cancel stops the close before any server prompts run.
        /// </summary>
        public event EventHandler<RuleDocumentEventArgs> DocumentClosing;
        /// <summary>
        /// Raised at the end of OnDocumentChange with the active document and its manager, either
        /// of which may be null.
        /// </summary>
        public event EventHandler<RuleDocumentEventArgs> DocumentChanged;
        /// <summary>
        /// Raised by OnDocumentBeforeSave; the subscriber's Cancel value is copied back to Word's
        /// cancel flag.
        /// </summary>
        public event EventHandler<RuleDocumentEventArgs> DocumentSaving;

        readonly VstoAddIn _vstoAddIn;
        /// <summary>
        /// Holds one manager per recognised rule document; entries are added in OnDocumentAdded and
        /// removed and disposed in UpdateDocumentManagers once Word no longer holds the document.
        /// </summary>
        readonly List<RuleDocumentManager> _documentManagers;
        readonly WordAddInOptions _options;
        readonly RsoHelp _help;
        WindowsHook _keyboardHook;
        ArrayList _commandBarButtons;
        private readonly WordAutoFormatSettings _autoFormatSettings;

        /// <summary>
        /// True only while CheckIn runs, so a close that happens during a check-in skips the
        /// check-in prompts in OnDocumentBeforeClose.
        /// </summary>
        private bool _inCheckIn;

        static readonly object Missing = Type.Missing;

        /// <summary>
        /// Forwards subscriptions straight to the keyboard hook, so _keyboardHook must exist before
        /// anyone subscribes.
        /// </summary>
        internal event EventHandler<HookEventArgs> KeyboardHookInvoked
        {
            add { _keyboardHook.HookInvoked += value; }
            remove { _keyboardHook.HookInvoked -= value; }
        }

        /// <summary>
        /// Order matters here: the options object receives this add-in. The UI theme is chosen from
        /// Word's version string, where "14.0" selects Office 2010 and any other value falls back
        /// to Office 2007.
        /// </summary>
        internal WordAddIn(VstoAddIn vstoAddIn)
        {
            _vstoAddIn = vstoAddIn;
            Application application = _vstoAddIn.Application;
            _help = new RsoHelp(application.Assistance);
            _options = new WordAddInOptions(this);
            _autoFormatSettings = new WordAutoFormatSettings(application);
            _documentManagers = new List<RuleDocumentManager>();
            RsoOfficeVersion officeVersion = RsoOfficeVersion.Office2007;
            if (application.Version == "14.0")
            {
                officeVersion = RsoOfficeVersion.Office2010;
            }
            RsoUITheme.InitializeTheme(officeVersion);
        }

        /// <summary>
        /// The active document's manager handles the right-click first and may set cancel; the
        /// shared context-menu update runs only if it did not.
        /// </summary>
        void OnBeforeRightClick(Selection selection, ref bool cancel)
        {
            RuleDocumentManager documentManager = ActiveDocumentManager;
            if (documentManager != null)
            {
                documentManager.OnBeforeContextMenu(selection, ref cancel);
            }
            if (!cancel)
            {
                OnBeforeContextMenu(selection);
            }
        }

        /// <summary>
        /// When the Windows context-menu key is released (with the hook code check below) and the
        /// active managed document has a focused text area, this updates the context menu the same
        /// way a right-click does.
        /// </summary>
        void OnGlobalKeyboardMessage(object sender, HookEventArgs e)
        {
            if ((Win32.GetKey(e.WParam) == Win32.VirtualKeys.WindowsMenu) && (e.Code == 3) && Win32.IsKeyUp(e.LParam))
            {
                RuleDocumentManager docManager = ActiveDocumentManager;
                if (docManager != null)
                {
                    // A zero handle means no text area of this document has focus, so key releases
                    // elsewhere are ignored.
                    IntPtr hwnd = WordUtilities.GetFocusedTextAreaHwnd(docManager.Document);
                    if (hwnd != IntPtr.Zero)
                    {
                        OnBeforeContextMenu(Application.Selection);
                    }
                }
            }
        }

        /// <summary>
        /// Picks Word's "Table Text" command bar when the selection lies in at least one table and
        /// "Text" otherwise, then refreshes that bar's buttons for that context.
        /// </summary>
        void OnBeforeContextMenu(Selection selection)
        {
            bool inTable = (selection.Tables.Count > 0);
            string id = inTable ? "Table Text" : "Text";
            CommandBar commandBar = Application.CommandBars[id];
            if (commandBar != null)
            {
                UpdateCommandBar(commandBar, inTable);
            }
        }

        public WordRibbon Ribbon
        {
            get { return _vstoAddIn.Ribbon; }
        }

        public CustomTaskPaneCollection CustomTaskPanes
        {
            get { return _vstoAddIn.CustomTaskPanes; }
        }

        /// <summary>
        /// Returns null when the add-in is disabled or when the active document has no manager.
        /// </summary>
        public RuleDocumentManager ActiveDocumentManager
        {
            get
            {
                if (!Enabled)
                {
                    return null;
                }
                Document activeDocument = null;
                // With no open documents, or when reading ActiveDocument throws, activeDocument
                // stays null and the lookup below searches for a manager whose Document is null.
                if (Application.Documents.Count > 0)
                {
                    try
                    {
                        activeDocument = Application.ActiveDocument;
                    }
                    catch (COMException)
                    {
                        //this happens when a doc is being closed - global word ribbon shows and then
                        //ActiveDocument is getting in invalid state
                    }
                }
                return GetDocumentManager(activeDocument);
            }
        }

        /// <summary>
        /// Starts ruleflow editing only when the document is valid and the selected artifact is a
        /// ruleflow; any other selection is ignored.
        /// </summary>
        void OnEditRuleflow(CommandBarButton ctrl, ref bool cancelDefault)
        {
            RuleDocumentManager docManager = ActiveDocumentManager;
            if (!WordAddInCommands.IsValidRuleDoc(docManager))
            {
                return;
            }
            RuleDocumentArtifact artifact = docManager.SelectedRuleArtifact;
            if ((artifact != null) && artifact.IsA(ILOG.Rules.Model.RuleArtifactType.Ruleflow))
            {
                docManager.RuleflowEditor.StartEdit(artifact);
            }
        }

        /// <summary>
        /// Stores the selected artifact's formatting as the document default; nothing happens
        /// without a manager or a selected artifact.
        /// </summary>
        void OnSetDefaultRuleFormat(CommandBarButton ctrl, ref bool cancelDefault)
        {
            RuleDocumentManager documentManager = ActiveDocumentManager;
            if ((documentManager != null) && (documentManager.SelectedRuleArtifact != null))
            {
                documentManager.SetAsDefaultRuleFormat(documentManager.SelectedRuleArtifact);
            }
        }

        void OnApplyDefaultRuleFormat(CommandBarButton ctrl, ref bool cancelDefault)
        {
            RuleDocumentManager documentManager = ActiveDocumentManager;
            if (WordAddInCommands.IsValidRuleDoc(documentManager))
            {
                documentManager.ApplyDefaultRuleFormat();
            }
        }

        /// <summary>
        /// Sets the option to the opposite of the button's current pressed state, so a pressed
        /// button turns auto display off and a raised one turns it on.
        /// </summary>
        void OnToggleCompletionAutoDisplay(CommandBarButton ctrl, ref bool cancelDefault)
        {
            _options.AutoDisplayCompletion = !(ctrl.State == MsoButtonState.msoButtonDown);
        }

        /// <summary>
        /// Uses the same toggle rule as auto display: a pressed button disables template completion
        /// and a raised one enables it.
        /// </summary>
        void OnToggleTemplateCompletion(CommandBarButton ctrl, ref bool cancelDefault)
        {
            _options.TemplateCompletionEnabled = !(ctrl.State == MsoButtonState.msoButtonDown);
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion

        #region RsoAddIn Members

        /// <summary>
        /// COM wrapper for the Word Application.
        /// </summary>
        public Application Application
        {
            get { return _vstoAddIn.Application; }
        }

        public override object ApplicationObject
        {
            get { return _vstoAddIn.Application; }
        }

        /// <summary>
        /// Expects a Word Application object; any other type makes the cast throw
        /// InvalidCastException.
        /// </summary>
        public override IntPtr GetOwnerWindow(object application)
        {
            return WordUtilities.GetHwnd((Application)application);
        }

        public override RsoAddInOptions Options
        {
            get { return _options; }
        }

        public WordAddInOptions WordOptions
        {
            get { return _options; }
        }

        public override RsoHelp Help
        {
            get { return _help; }
        }

        internal EventLog EventLog
        {
            get { return _vstoAddIn.EventLog; }
        }

        internal WordAddInHandle AddInHandle
        {
            get { return _vstoAddIn.AddInHandle; }
        }

        /// <summary>
        /// Shows Word's wait cursor while a progress operation runs; OnProgressStopped restores the
        /// normal cursor.
        /// </summary>
        protected override void OnProgressStarted(object sender, EventArgs e)
        {
            Application.System.Cursor = WdCursorType.wdCursorWait;
        }

        protected override void OnProgressStopped(object sender, EventArgs e)
        {
            Application.System.Cursor = WdCursorType.wdCursorNormal;
        }

        #endregion

        internal WordAutoFormatSettings AutoFormatSettings
        {
            get { return _autoFormatSettings; }
        }

        /// <summary>
        /// Returns the first manager whose Document equals the given one, or null when disabled or
        /// nothing matches; == on these interface types compares references.
        /// </summary>
        RuleDocumentManager GetDocumentManager(Document document)
        {
            if (!Enabled)
            {
                return null;
            }
            return _documentManagers.Find(delegate(RuleDocumentManager manager) { return manager.Document == document; });
        }

        /// <summary>
        /// The control's Context is a Word Window for document ribbons; any other context, or a COM
        /// failure while reading it, gives null.
        /// </summary>
        public RuleDocumentManager GetDocumentManager(IRibbonControl control)
        {
            try
            {
                Window window = control.Context as Window;
                return window != null ? GetDocumentManager(window.Document) : null;
            }
            catch (COMException)
            {
                return null;
            }
        }

        /// <summary>
        /// Searches the managers in list order and returns the first artifact found with this guid,
        /// or null.
        /// </summary>
        internal RuleDocumentArtifact FindArtifact(Guid guid)
        {
            foreach (var documentManager in _documentManagers)
            {
                RuleDocumentArtifact artifact = documentManager.GetRuleArtifact(guid);
                if (artifact != null)
                {
                    return artifact;
                }
            }
            return null;
        }

        /// <summary>
        /// Handles three cases: an enabled active manager applies its own settings and a disabled
        /// one leaves Word's settings alone. With no manager, Word's auto-format settings are
        /// restored if they had been turned off.
        /// </summary>
        void ConfigureAutoFormatSettings()
        {
            RuleDocumentManager docMan = ActiveDocumentManager;
            if (docMan != null)
            {
                if (docMan.Enabled)
                {
                    docMan.ConfigureAutoFormatSettings();
                }
            }
            else if (_autoFormatSettings.Disabled)
            {
                _autoFormatSettings.Restore();
            }
        }

        /// <summary>
        /// Prunes stale managers first, then registers the opened document only if it is found
        /// among Word's open documents.
        /// </summary>
        void OnOpenDocument(Document openedDocument)
        {
            UpdateDocumentManagers();
            Documents documents = Application.Documents;
            foreach (Document document in documents)
            {
                if (openedDocument == document)
                {
                    OnDocumentAdded(openedDocument);
                }
            }
        }

        void OnNewDocument(Document document)
        {
            UpdateDocumentManagers();
            OnDocumentAdded(document);
        }

        /// <summary>
        /// Ignores documents without an enabled manager; if a DocumentSaving subscriber throws, the
        /// error is reported and Word's cancel flag keeps its incoming value.
        /// </summary>
        void OnDocumentBeforeSave(Document document, ref bool saveAsUI, ref bool cancel)
        {
            RuleDocumentManager docManager = GetDocumentManager(document);
            if ((docManager == null) || !docManager.Enabled)
            {
                return;
            }
            EventHandler<RuleDocumentEventArgs> handler = DocumentSaving;
            if (handler != null)
            {
                RuleDocumentEventArgs e = new RuleDocumentEventArgs(docManager);
                try
                {
                    handler(this, e);
                    cancel = e.Cancel;
                }
                catch (Exception ex)
                {
                    ReportException(ex);
                }
            }
        }

        /// <summary>
        /// Saves task pane settings and lets DocumentClosing subscribers veto the close. Then, for
        /// a server document this session checked out and not during CheckIn, it asks what to do
        /// with the checkout.
        /// </summary>
        void OnDocumentBeforeClose(Document document, ref bool cancel)
        {
            RuleDocumentManager documentManager = GetDocumentManager(document);
            if ((documentManager == null) || !documentManager.Enabled)
            {
                return;
            }
            documentManager.SaveTaskPaneSettings();
            EventHandler<RuleDocumentEventArgs> handler = DocumentClosing;
            if (handler != null)
            {
                RuleDocumentEventArgs e = new RuleDocumentEventArgs(documentManager);
                handler(this, e);
                if (e.Cancel)
                {
                    cancel = true;
                    return;
                }
            }

            if (documentManager.IsServerDoc
                && (documentManager.ServerController.PerformedRequest == RsoServerRequest.CheckOut)
                && !_inCheckIn)
            {
                // When the document is saved and has been saved since opening, this asks whether
                // to check in; Cancel aborts the close, and a failed check-in also keeps the
                // document open.
                if (document.Saved && documentManager.SavedSinceOpened)
                {
                    DialogResult result = PromptCheckIn();
                    if (result == DialogResult.Cancel)
                    {
                        cancel = true;
                    }
                    else if (result == DialogResult.Yes)
                    {
                        RsoServerRequestResult checkInResult = CheckIn(documentManager, false);
                        if (!checkInResult.Success)
                        {
                            cancel = true;
                        }
                    }
                }
                else if (!document.Saved && !document.Saved)
                {
                    // With unsaved changes, the user is asked to save first. Yes saves and then
                    // offers check-in as above, while No goes on to ask about discarding the
                    // checkout.
                    string docName = Path.GetFileNameWithoutExtension(document.Name);
                    DialogResult saveResult = PromptSave(docName, true);
                    if (saveResult == DialogResult.Cancel)
                    {
                        cancel = true;
                    }
                    else if (saveResult == DialogResult.Yes)
                    {
                        document.Save();
                        DialogResult result = PromptCheckIn();
                        if (result == DialogResult.Cancel)
                        {
                            cancel = true;
                        }
                        else if (result == DialogResult.Yes)
                        {
                            RsoServerRequestResult checkInResult = CheckIn(documentManager, false);
                            if (!checkInResult.Success)
                            {
                                cancel = true;
                            }
                        }
                    }
                    else if (saveResult == DialogResult.No)
                    {
                        DialogResult discardCheckoutResult = PromptDiscardCheckout();
                        if (discardCheckoutResult == DialogResult.Cancel)
                        {
                            //force do not save
                            document.Saved = false;
                            cancel = true;
                        }
                        else if (discardCheckoutResult == DialogResult.Yes)
                        {
                            //force not saving
                            document.Saved = true;
                            // Releases the server checkout after the changes are dropped; its
                            // result is not checked, so the close continues either way.
                            DiscardCheckOut(documentManager);
                        }
                        else if (discardCheckoutResult == DialogResult.No)
                        {
                            //force not saving
                            document.Saved = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Prunes stale managers and refreshes auto-format settings. It connects the ruleflow UI
        /// add-in only while the active enabled document is editing a ruleflow and disconnects it
        /// otherwise, then raises DocumentChanged.
        /// </summary>
        void OnDocumentChange()
        {
            UpdateDocumentManagers();
            ConfigureAutoFormatSettings();
            COMAddIn ruleflowUiAddIn = GetRuleflowUIAddIn();
            if (ruleflowUiAddIn != null)
            {
                RuleDocumentManager selectedDocMan = ActiveDocumentManager;
                if ((selectedDocMan != null) && selectedDocMan.Enabled && selectedDocMan.RuleflowEditor.IsEditing)
                {
                    // Connect is written only when it differs from the wanted state.
                    if (!ruleflowUiAddIn.Connect)
                    {
                        ruleflowUiAddIn.Connect = true;
                    }
                }
                else
                {
                    if (ruleflowUiAddIn.Connect)
                    {
                        ruleflowUiAddIn.Connect = false;
                    }
                }
            }
            EventHandler<RuleDocumentEventArgs> handler = DocumentChanged;
            if (handler != null)
            {
                // The event carries null for the document when none is open.
                Document activeDocument = (Application.Documents.Count > 0) ? Application.ActiveDocument : null;
                RuleDocumentEventArgs e = new RuleDocumentEventArgs(activeDocument, ActiveDocumentManager);
                handler(this, e);
            }
        }

        COMAddIn GetRuleflowUIAddIn()
        {
            // Returns null when no COM add-in has this ProgId.
            return Application.COMAddIns.Cast<COMAddIn>().FirstOrDefault(addIn => addIn.ProgId == "ILOG.Rules.Office.Word.RuleflowUI.AddIn");
        }

        /// <summary>
        /// Removes managers whose documents Word reports as invalid or whose Name can no longer be
        /// read. The list cannot change inside foreach, so each pass removes at most one stale
        /// manager and the scan restarts; three managers with two stale ones take three passes.
        /// Server documents that are not checked out also have their local file deleted, ignoring
        /// any failure.
        /// </summary>
        void UpdateDocumentManagers()
        {
            // With no managers the method returns early and the ribbon is not invalidated.
            if (_documentManagers.Count == 0)
            {
                return;
            }
            RuleDocumentManager documentManager;
            do
            {
                documentManager = null;
                foreach (RuleDocumentManager docManager in _documentManagers)
                {
                    if (!Application.get_IsObjectValid(docManager.Document))
                    {
                        documentManager = docManager;
                        break;
                    }
                    try
                    {
                        // Reading Name is only a probe: a closed document throws COMException
                        // here.
                        var name = docManager.Document.Name;
                    }
                    catch (COMException)
                    {
                        documentManager = docManager;
                        break;
                    }
                }
                if (documentManager != null)
                {
                    _documentManagers.Remove(documentManager);
                    if (documentManager.IsServerDoc
                        && (documentManager.ServerController.PerformedRequest != RsoServerRequest.CheckOut))
                    {
                        try
                        {
                            File.Delete(documentManager.DocumentFullName);
                        }
                        catch {}
                    }
                    documentManager.Dispose();
                }
            } while (documentManager != null);
            Ribbon.Invalidate();
        }

        /// <summary>
        /// Rule documents get a manager unless one already exists; server documents are saved as
        /// draft if not yet, and their first sorted artifact opens in the ruleflow editor when it
        /// is a ruleflow. Older rule documents only get a migration warning. Any error is reported,
        /// and a manager already added stays in the list.
        /// </summary>
        void OnDocumentAdded(Document document)
        {
            if (IsRuleDoc(document))
            {
                RuleDocumentManager documentManager = GetDocumentManager(document);
                if (documentManager != null)
                {
                    return; //already have this one in cache
                }
                try
                {
                    documentManager = new RuleDocumentManager(this, document);
                    _documentManagers.Add(documentManager);
                    if (documentManager.IsServerDoc)
                    {
                        if (!documentManager.ServerController.SavedAsDraft)
                        {
                            SaveAsDraft(documentManager, (object o) => ((RuleDocumentManager)o).DoSaveAsDraft());
                        }
                        if (documentManager.DocumentModel.SortedArtifacts.Count > 0)
                        {
                            // Make the first ruleflow be editable.
                            RuleDocumentArtifact artifact = documentManager.DocumentModel.SortedArtifacts[0];
                            if (artifact.IsA(ILOG.Rules.Model.RuleArtifactType.Ruleflow))
                            {
                                documentManager.RuleflowEditor.StartEdit(artifact);
                            }
                        }
                    }
                    documentManager.Stamp();
                }
                catch (Exception e)
                {
                    ReportException(e);
                }
            }
            else if (IsOldRuleDoc(document))
            {
                string message = RsoAddInMessages.GetString("RuleDocMigrationWarning.Message");
                // The help button opens the migration help topic through
                // OnRuleDocMigrationHelpRequested.
                using (RichMessageBox form = new RichMessageBox())
                {
                    form.ShowHelpButton = true;
                    IWin32Window owner = new Win32Window(WordUtilities.GetHwnd(Application));
                    string caption = RsoAddInMessages.GetString("RsoDialogCaption");
                    form.HelpRequested += OnRuleDocMigrationHelpRequested;
                    form.ShowMessage(owner, caption, message, null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            // The ribbon and auto-format settings are refreshed for every added document, whether
            // it is a rule document or not.
            if (Ribbon != null)
            {
                Ribbon.Invalidate();
            }
            ConfigureAutoFormatSettings();
        }

        void OnRuleDocMigrationHelpRequested(object sender, HelpEventArgs hlpevent)
        {
            this.Help.ShowHelp("ilog.rules.office.ruledocmigration");
        }

        /// <summary>
        /// A document counts as a rule document when it has a custom XML part in either of the two
        /// rule-data namespaces.
        /// </summary>
        static bool IsRuleDoc(Document document)
        {
            CustomXMLPart xmlPart = document.CustomXMLParts.SelectSinglePart("http://schemas.ilog.com/Rules/3.0/RuleDocumentData");
            if (xmlPart == null)
                xmlPart = document.CustomXMLParts.SelectSinglePart("http://schemas.ilog.com/Rules/7.0/RuleDocumentData");
            return (xmlPart != null);
        }

        /// <summary>
        /// Recognises earlier-format rule documents by the presence of any of four document
        /// variables; their values are not read.
        /// </summary>
        static bool IsOldRuleDoc(Document document)
        {
            Variable variable;
            return (WordUtilities.TryGetVariable(document, "ILOG.BOM", out variable)
                    || WordUtilities.TryGetVariable(document, "ILOG.Rules", out variable)
                    || WordUtilities.TryGetVariable(document, "ILOG.Ruleflows", out variable)
                    || WordUtilities.TryGetVariable(document, "ILOG.SynchronizationStatus", out variable));
        }

        /// <summary>
        /// Notifies the manager for the selection's document, if there is one, and always notifies
        /// the ribbon.
        /// </summary>
        void OnWindowSelectionChange(Selection selection)
        {
            RuleDocumentManager documentManager = GetDocumentManager(selection.Document);
            if (documentManager != null)
            {
                documentManager.OnDocumentSelectionChanged(selection);
            }
            Ribbon.OnDocumentSelectionChanged(selection);
        }

        void OnOptionsChanged(object sender, EventArgs e)
        {
            if (Ribbon != null)
            {
                Ribbon.InvalidateOptions();
            }
        }

        /// <summary>
        /// A missing or disabled manager is passed to the dialog as null.
        /// </summary>
        public void ShowAdvancedOptions()
        {
            RuleDocumentManager docManager = ActiveDocumentManager;
            if (!WordAddInCommands.IsValidRuleDoc(docManager))
            {
                docManager = null;
            }
            using (AdvancedOptionsDialog dialog = new AdvancedOptionsDialog(this, docManager))
            {
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Optionally saves unsaved changes, then checks in the document by its full name.
        /// Exceptions are reported and turned into a failed result that carries the message, and
        /// _inCheckIn is cleared in finally even then.
        /// </summary>
        internal RsoServerRequestResult CheckIn(RuleDocumentManager docManager, bool saveDoc)
        {
            RsoServerRequestResult result;
            try
            {
                _inCheckIn = true;
                if (saveDoc && !docManager.Document.Saved)
                {
                    docManager.Document.Save();
                }
                string docName = docManager.Document.FullName;
                result = docManager.ServerController.CheckIn(docName, true);
            }
            catch (Exception e)
            {
                ReportException(e);
                result = new RsoServerRequestResult(false, e.Message, null);
            }
            finally
            {
                _inCheckIn = false;
            }
            return result;
        }

        /// <summary>
        /// Uses the same error handling as CheckIn: exceptions are reported and become a failed
        /// result with the message.
        /// </summary>
        internal RsoServerRequestResult DiscardCheckOut(RuleDocumentManager docManager)
        {
            RsoServerRequestResult result;
            try
            {
                string docName = docManager.Document.FullName;
                result = docManager.ServerController.DiscardCheckOut(docName);
            }
            catch (Exception e)
            {
                ReportException(e);
                result = new RsoServerRequestResult(false, e.Message, null);
            }
            return result;
        }

        private bool _commandBarTextFirstInit = true;
        private bool _commandBarTableFirstInit = true;
    }
}
