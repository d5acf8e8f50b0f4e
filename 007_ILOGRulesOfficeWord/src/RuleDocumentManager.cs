/*
 * Ties one Word document to the rule tooling for as long as it is open. The constructor loads the
 * stored rule data and checks that the document's content controls match the rule model, running a
 * repair wizard when they differ. If that succeeds, it builds a service collection, two custom
 * task panes and window-procedure hooks, then scans the document. The other members wrap those
 * services. They build rule and ruleflow fragments in WordprocessingML from a default rule format
 * and insert them with InsertXML. Bulk reformatting runs under the shared progress dialog with
 * screen updating suspended. Dispose undoes the setup, and only its first call does anything.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using System.IO;
using System.Text;
using System.Reflection;


using System.Windows.Forms;

using ILOG.Rules.Brl.Converter;

using ILOG.Rules.Brl.SyntaxTree;

using ILOG.Rules.BusinessModel.Value;
using ILOG.Rules.Model;

using ILOG.Rules.Blx.Office;
using ILOG.Rules.Office.Common;
using ILOG.Rules.Office.Common.Data;
using ILOG.Rules.Office.Common.Forms;
using ILOG.Rules.Office.Common.Server;
using ILOG.Rules.Office.Common.Services;
using ILOG.Rules.Office.Word.Data;
using ILOG.Rules.Office.Word.Forms;
using ILOG.Rules.Office.Word.Services;
using ILOG.Rules.Office.Word.Utilities;

using ILOG.Rules.Parser;

using ILOG.Rules.Utilities;

using ILOG.Rules.Vocabulary;
using ILOG.Rules.Vocabulary.Model;
using ILOG.Rules.Vocabulary.Forms;

using ILOG.Rules.Windows;
using ILOG.Rules.Windows.Forms;
using ILOG.Rules.Windows.Forms.Wizards;

using ILOG.Rules.Xml;

using Microsoft.Office.Core;
using Microsoft.Office.Tools;

namespace ILOG.Rules.Office.Word
{
    using Word = Microsoft.Office.Interop.Word;

    /// <summary>
    /// Manages ILOG rule documents.
    /// </summary>
    public partial class RuleDocumentManager:
        IDisposable,
        IVocabularyProviderService,
        IServiceProvider
    {
        #region TraceSwitch

        /// <summary>
        /// Backing field for TraceSwitch. It is static, so every manager shares the one switch,
        /// which is created on first access.
        /// </summary>
        private static System.Diagnostics.TraceSwitch _traceSwitch;
        internal static System.Diagnostics.TraceSwitch TraceSwitch
        {
            get
            {
                // The switch is created only on the first read. Later reads return the same
                // instance.
                if (_traceSwitch == null)
                {
                    _traceSwitch = new System.Diagnostics.TraceSwitch(
                        "Rule Document Trace",
                        "Rule Document Trace");
                    // Setting Level after construction replaces any level the application
                    // configuration gave this switch, so the effective level is always Info.
                    _traceSwitch.Level = System.Diagnostics.TraceLevel.Info;
                }
                return _traceSwitch;
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// The owning add-in, which supplies the Word Application, the task pane collection,
        /// options, messages, the progress dialog and server calls.
        /// </summary>
        private readonly WordAddIn _addIn;
        private readonly Word.Document _document;

        /// <summary>
        /// Created in the constructor before anything else reads the model. DocumentModel,
        /// Vocabulary and HighlightSyntax all read through it.
        /// </summary>
        private readonly RuleDocumentStore _documentStore;

        /// <summary>
        /// Filled by Initialize. It stays null when loading fails, when the consistency check
        /// breaks, or when an exception is thrown before Initialize assigns it. GetService returns
        /// null for every typed service while it is null.
        /// </summary>
        private RsoServiceCollection _ruleDocServices;

        /// <summary>
        /// Host control placed in the rule document pane. The pane control is docked inside it, and
        /// its orientation follows the pane's dock position.
        /// </summary>
        private RuleDocPaneHost _ruleDocPaneHost;
        private RuleDocPaneControl _ruleDocPaneControl;
        /// <summary>
        /// Custom task pane created from the host above. SaveTaskPaneState and LoadTaskPaneSettings
        /// tell the two panes apart by comparing a pane against this field.
        /// </summary>
        private CustomTaskPane _ruleDocPane;

        private CustomTaskPane _vocabularyPane;
        private VocabularyBrowserControl _vocabularyBrowser;

        /// <summary>
        /// Set by the first effective Dispose call so that later calls do nothing. DocumentDisposed
        /// also reads it.
        /// </summary>
        private bool _documentDisposed;

        /// <summary>
        /// Result of RuleDocumentStore.Load. Its Succeded flag gates enabling. Its
        /// MigrationPerformed flag triggers rule and XPath migration, the migration message, and
        /// leaving the document marked unsaved.
        /// </summary>
        private readonly RsoLoadDataResult _loadDataResult;

        /// <summary>
        /// Ends up true only when the load succeeded, the consistency check did not return Broken,
        /// and nothing in the initialization block threw.
        /// </summary>
        private readonly bool _enabled;

        /// <summary>
        /// Outcome of CheckDocumentConsistency. A Repaired result keeps the document marked as
        /// modified after scanning, so the user is asked to save the repair.
        /// </summary>
        private readonly RuleDocConsistency _consistency;

        /// <summary>
        /// One hook per text-area window of the document's active window. UpdateTextAreaHooks
        /// replaces the whole array when the set of window handles changes.
        /// </summary>
        private WndProcHook[] _textAreaWndProcHooks;
        private EventHandler<WndProcHookEventArgs> _textAreaHookInvoked;
        /// <summary>
        /// Created the first time a hooked window loses focus or is destroyed. It then reruns
        /// UpdateTextAreaHooks 100 ms later.
        /// </summary>
        private DelayedAction _updateTextAreaHooksAction;

        /// <summary>
        /// Temporary slot. It is filled by OnDocumentModelChanged only while InsertNewRuleArtifact
        /// is subscribed, and is always reset to null in that method's finally block.
        /// </summary>
        private RuleDocumentArtifact _newArtifact;

        /// <summary>
        /// Type.Missing, passed by reference for optional COM parameters of InsertXML and SaveAs.
        /// </summary>
        private static object missing = Type.Missing;

        /// <summary>
        /// Event occurring when a Window Procedure hook is invoked.
        /// </summary>
        public event EventHandler<WndProcHookEventArgs> TextAreaHookInvoked
        {
            // Subscriptions go to a private delegate, which OnTextAreaHookInvoked raises after its
            // own handling.
            add { _textAreaHookInvoked += value; }
            remove { _textAreaHookInvoked -= value; }
        }

        /// <summary>
        /// Last-write time of the file, recorded by Stamp and compared in SavedSinceOpened. It
        /// stays DateTime.MinValue until Stamp runs.
        /// </summary>
        private DateTime _docTimeStamp;

        #endregion

        #region Construction

        /// <summary>
        /// Does all its setup in the constructor, so a failure leaves a disabled manager instead of
        /// throwing. The load, the consistency check and Initialize must run in that order. The
        /// checks read the model the load produced, and Initialize only runs on a consistent
        /// document.
        /// </summary>
        internal RuleDocumentManager(WordAddIn addIn, Word.Document ruleDocument)
        {
            _addIn = addIn;
            _document = ruleDocument;

            // Captured once here. Only DoSaveAsDraft changes it afterwards, so it can differ from
            // the live Document.FullName after other renames.
            DocumentFullName = _document.FullName;

            RuleCreationInfo = RuleCreationInfo.Default;
            RuleflowCreationInfo = RuleCreationInfo.DefaultRuleflow;

            _documentStore = new RuleDocumentStore(this);

            // Must run before any DocumentModel access, because that property casts the store's
            // RuleModel, which Load fills.
            _loadDataResult = _documentStore.Load();
            _enabled = _loadDataResult.Succeded;
            if (_enabled)
            {
                // The model is told its data is loaded only when loading succeeded.
                DocumentModel.OnDocumentDataLoaded();

                try
                {
                    // This may open the repair wizard. Cancelling it returns Broken and disables
                    // the document.
                    _consistency = CheckDocumentConsistency();
                    _enabled = (_consistency != RuleDocConsistency.Broken);
                    if (_enabled)
                    {
                        // If an error happens during static initialization of a standard 
                        // value extension, the exception will be captured by the adapter
                        // and provided in the message log. Since the new model restores
                        // all value extensions on document loading, force the instanciation
                        // of all static to catch and report initialization errors.
                        using (ValueExtensionErrorLog errorLog = new ValueExtensionErrorLog())
                        {
                            Initialize();

                            // Messages are joined with Environment.NewLine, and only between
                            // entries: errors "A" and "B" become "A", newline, "B". All of them go
                            // into a single error report.
                            if (errorLog.Errors.Count > 0)
                            {
                                StringBuilder builder = new StringBuilder();
                                foreach (ErrorMessage error in errorLog.Errors)
                                {
                                    if (builder.Length != 0)
                                    {
                                        builder.Append(Environment.NewLine);
                                    }
                                    builder.Append(error.MessageText);
                                }
                                addIn.ReportError(null, RsoAddInMessages.GetString("DynamicDomains.TypeConverterNotFound"), builder.ToString());
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                    addIn.ReportError(null,
                        WordAddInMessages.GetString("RuleDocInitializationFailed.Message"),
                        exception.Message);
                    _enabled = false;
                }
            }

            // Reached on every failure path, including a failed load, so the user always learns
            // that the rule features are off for this document.
            if (!_enabled)
            {
                string message = WordAddInMessages.GetString("RuleDocDisabled.Message");
                AddIn.ShowMessageIf(null, message, null,
                    MessageBoxButtons.OK, MessageBoxIcon.Information,
                    "ReportRuleDocDisabled", DialogResult.OK);
            }
        }

        /// <summary>
        /// Builds everything that exists only for enabled documents. Service instances are added
        /// first, because the pane control and later steps look them up through GetService.
        /// RegisterAll runs after both panes exist. Hooks, the document scan and the pane setup
        /// follow. Selection tracking starts last, after everything it would update is in place.
        /// </summary>
        private void Initialize()
        {
            _ruleDocServices = new RsoServiceCollection();
            _ruleDocServices.Add(new RuleSelectionService(this));
            _ruleDocServices.Add(new RuleDocumentParser(this));
            _ruleDocServices.Add(new RuleDocumentEditor(this));
            _ruleDocServices.Add(new RuleDocumentController(this));
            _ruleDocServices.Add(new RuleDocumentValidator(this));
            _ruleDocServices.Add(new RuleflowEditorService(this));
            _ruleDocServices.Add(new RuleDocumentCommands(this));

            // Force document switch if initializing from its Opening event.
            try {
                // Activation may fail with a COMException, for example while the document is still
                // opening. Initialization continues without it.
                _document.Activate();
            } catch (COMException) {}

            _ruleDocPaneHost = new RuleDocPaneHost();
            // The pane is created with an empty host. The host's content control is assigned just
            // below.
            _ruleDocPane = _addIn.CustomTaskPanes.Add(_ruleDocPaneHost, WordAddInMessages.GetString("RuleDocPane.Caption"));

            _ruleDocPaneControl = new RuleDocPaneControl(this);
            _ruleDocPaneControl.Dock = DockStyle.Fill;
            _ruleDocPaneControl.AutoScroll = false;
            _ruleDocPaneControl.HelpRequested += OnTaskPaneHelpRequested;
            _ruleDocPaneHost.Control = _ruleDocPaneControl;

            _vocabularyBrowser = new VocabularyBrowserControl();
            // The browser uses the same font as the rule pane control, so the two panes look
            // alike.
            _vocabularyBrowser.Font = _ruleDocPaneControl.Font;
            ToolStripProfessionalRenderer renderer = new ToolStripProfessionalRenderer(
                new RsoToolStripColors());
            _vocabularyBrowser.ToolStrip.Renderer = renderer;
            _vocabularyBrowser.HelpRequested += OnTaskPaneHelpRequested;
            _vocabularyPane = _addIn.CustomTaskPanes.Add(_vocabularyBrowser, RsoAddInMessages.GetString("VocabularyPane.Caption"));

            // Registration happens only after every service and both panes exist.
            _ruleDocServices.RegisterAll();

            // Installs window hooks on the active window's text areas before the scan starts.
            UpdateTextAreaHooks();

            ScanDocument();

            SetupTaskPanes();

            SelectionService.RuleSelectionChanged += OnSelectionChanged;

            // Resetting the add-in options reapplies the stored pane layout through
            // OnOptionsReset.
            AddIn.WordOptions.OptionsReset += OnOptionsReset;

            if (SelectionService != null)
            {
                // Starts selection tracking, which begins raising RuleSelectionChanged into
                // OnSelectionChanged.
                SelectionService.TrackSelection();
            }
        }

        /// <summary>
        /// Reloads the layout of both panes and the rule pane control's own settings after the
        /// options were reset.
        /// </summary>
        private void OnOptionsReset(object sender, EventArgs e)
        {
            LoadTaskPaneSettings(_ruleDocPane);
            _ruleDocPaneControl.LoadSettings();

            LoadTaskPaneSettings(_vocabularyPane);
        }

        /// <summary>
        /// Runs DoScanDocument as the work of the progress dialog, on a 0 to 100 scale, while the
        /// status bar shows the scanning message. Start failures are reported, and the status bar
        /// is always reset to null. Only after that does it tell the user that the stored data was
        /// migrated, when it was.
        /// </summary>
        private void ScanDocument()
        {
            try
            {
                _addIn.Application.StatusBar = RsoAddInMessages.GetString("ScanningRuleDocument.StatusBarMessage");
                ProgressDialog progressDialog = AddIn.ProgressDialog;
                progressDialog.Message = RsoAddInMessages.GetString("ScanningRuleDocument.StatusBarMessage");
                progressDialog.Start(
                    _addIn.Application.GetHwnd(),
                    0, 100, 0,
                    delegate { DoScanDocument(); });
            }
            catch (Exception e)
            {
                AddIn.ReportException(e);
            }
            finally
            {
                // Assigning null hands the status bar back to Word's default text.
                _addIn.Application.StatusBar = null;
            }

            if (_loadDataResult.MigrationPerformed)
            {
                string message = RsoAddInMessages.GetString("RuleDocMigrated.Message");
                AddIn.ShowMessageIf(null, message, null,
                    MessageBoxButtons.OK, MessageBoxIcon.Information,
                    "ReportRuleDocMigrated", DialogResult.OK);
            }
        }

        /// <summary>
        /// Brings the document in line with its stored data. It refreshes property controls (20 of
        /// the 100 progress units), migrates rule bodies when migration happened, validates, and
        /// redraws stale ruleflow diagrams. Screen updating is off during the work and restored
        /// afterwards. Exceptions are held until the dialog has stopped and the screen is restored,
        /// and are reported at the end.
        /// </summary>
        private void DoScanDocument()
        {
            bool screenUpdating = Application.ScreenUpdating;
            Application.ScreenUpdating = false;
            ProgressDialog progressDialog = AddIn.ProgressDialog;
            Exception exception = null;
            try
            {
                UpdatePropertyControls();

                if (progressDialog.InProgress)
                {
                    // Adds 20 units on the 0 to 100 scale that ScanDocument set up.
                    progressDialog.IncrementProgress(20, null);
                }

                if (_loadDataResult.MigrationPerformed)
                {
                    MigrateRules();
                }

                Validator.ValidateDocument();

                UpdateRuleflowDiagrams();
            }
            catch (Exception e)
            {
                exception = e;
            }
            finally
            {
                progressDialog.Stop(true);

                Application.ScreenUpdating = screenUpdating;
                if (screenUpdating)
                {
                    Application.ScreenRefresh();
                }

                // Clears the undo stack, so the scan's edits cannot be undone one by one.
                Document.UndoClear();
                // The scan's edits count as unsaved only when the document was repaired or
                // migrated. In every other case Word is told the document is unchanged, so closing
                // does not prompt for a save.
                if (_consistency != RuleDocConsistency.Repaired
                    && !_loadDataResult.MigrationPerformed)
                {
                    Document.Saved = true;
                }
            }

            if (exception != null)
            {
                AddIn.ReportException(exception);
            }
        }

        /// <summary>
        /// Redraws the diagram of each ruleflow that has a stored definition and either no diagram
        /// control or a diagram tag without a revision id. Ruleflows whose diagram already carries
        /// a revision id are left alone.
        /// </summary>
        private void UpdateRuleflowDiagrams()
        {
            RuleflowEditorService editor = RuleflowEditor;
            IEnumerable<RuleArtifact> artifacts =
                DocumentModel.SelectArtifacts(RuleArtifactType.Ruleflow, true);
            foreach (RuleDocumentArtifact artifact in artifacts)
            {
                if (DocumentStore.ContainsRuleflowDefinition(artifact))
                {
                    Word.ContentControl diagramCtrl = artifact.DiagramControl;
                    if (diagramCtrl == null
                        || String.IsNullOrEmpty(diagramCtrl.Tag.GetRuleflowDiagramRevisionId()))
                    {
                        editor.UpdateRuleflowDiagram(artifact);
                    }
                }
            }
        }

        /// <summary>
        /// Converts each BAL rule body to BRL text. Each body is parsed with the BAL 6.0
        /// definition, and the syntax tree is converted with a converter built from the parser's
        /// BRL definition. Rules whose syntax is invalid are skipped. Conversion exceptions are
        /// swallowed, so one failing rule keeps its old text and the loop continues.
        /// </summary>
        private void MigrateRules()
        {
            RuleParser ruleParser = RuleParser.Create(Vocabulary,
                DocumentModel, "ILOG/Rules/Brl/Bal60/bal", true);

            IlrBRLConverter brlConverter = new IlrBRLConverter(
                Vocabulary, ruleParser.BrlParser.GetDefinition());

            IEnumerable<RuleArtifact> artifacts =
                DocumentModel.SelectArtifacts(RuleArtifactType.BalRule, true);
            foreach (RuleDocumentArtifact artifact in artifacts)
            {
                SimpleParserInput parserInput = new SimpleParserInput(artifact.RuleText, true);
                ruleParser.Parse(parserInput, true);
                if (parserInput.IsSyntaxValid)
                {
                    try
                    {
                        string brlText = brlConverter.Convert(parserInput.SyntaxTree);
                        // Replaces the whole body control text with the converted BRL.
                        artifact.BodyControl.Range.Text = brlText;
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Walks every content control. For each rule property control it migrates the XPath when
        /// needed, attaches a RulePropertyBinding to the owning artifact, and brings plain-text
        /// controls up to date. Property controls with no owning artifact are skipped.
        /// </summary>
        private void UpdatePropertyControls()
        {
            foreach (Word.ContentControl contentControl in _document.ContentControls)
            {
                if (contentControl.IsRulePropertyControl())
                {
                    if (_loadDataResult.MigrationPerformed)
                    {
                        MigratePropertyBinding(contentControl);
                    }

                    RuleDocumentArtifact ownerArtifact = WordAddInUtilities.GetOwnerRuleArtifact(this, contentControl);
                    if (ownerArtifact != null)
                    {
                        RulePropertyBinding propertyBinding = new RulePropertyBinding(ownerArtifact, contentControl);
                        ownerArtifact.PropertyBindings.Add(propertyBinding);

                        if (contentControl.Type == Word.WdContentControlType.wdContentControlText)
                        {
                            PropertyDescriptor descriptor = propertyBinding.PropertyDescriptor;
                            if (descriptor != null)
                            {
                                try
                                {
                                    // The value is formatted with the property's type converter in
                                    // the artifact's culture. A conversion error leaves the
                                    // control text as it was.
                                    string text = descriptor.Converter.ConvertToString(
                                        null, ownerArtifact.Culture,
                                        descriptor.GetValue(ownerArtifact));
                                    // Writes only when the text differs, so an up-to-date control
                                    // is not touched.
                                    if (text != contentControl.Range.Text)
                                    {
                                        // Locked controls are unlocked just for the write and
                                        // locked again afterwards. Controls that were not locked
                                        // stay unlocked.
                                        bool wasLocked = contentControl.LockContents;
                                        if (wasLocked)
                                        {
                                            contentControl.LockContents = false;
                                        }

                                        contentControl.Range.Text = text;
                                        if (wasLocked)
                                        {
                                            contentControl.LockContents = true;
                                        }
                                    }
                                }
                                catch {}
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites one property control's XML mapping for the migrated data. The migration tool
        /// maps the XPath and may update the prefix mappings through the ref parameter. The control
        /// is then rebound to the store's document data part. Controls with a null XPath are left
        /// alone.
        /// </summary>
        private void MigratePropertyBinding(Word.ContentControl control)
        {
            Word.XMLMapping mapping = control.XMLMapping;
            string xpath = mapping.XPath;
            if (xpath != null)
            {
                string prefixMappings = mapping.PrefixMappings;
                xpath = RuleDocMigrationTool.MigrateXPath(DocumentModel, xpath, ref prefixMappings);
                mapping.SetMapping(xpath, prefixMappings, DocumentStore.DocumentDataPart);
            }
        }

        /// <summary>
        /// Compares top-level rule content controls with the model. An orphan is a control whose
        /// GUID has no artifact, or a ruleflow artifact with no stored definition. A missing entry
        /// is an owned artifact with no control. With no discrepancy it returns NoError. Otherwise
        /// the repair wizard receives this manager and both maps: finishing gives Repaired, and any
        /// other result gives Broken.
        /// </summary>
        private RuleDocConsistency CheckDocumentConsistency()
        {
            RuleDocumentModel model = DocumentModel;
            Dictionary<Guid, Word.ContentControl> ruleIdControlMap = _document.GetTopLevelRuleArtifactControls();

            Dictionary<Guid, Word.ContentControl> orphanControlMap = new Dictionary<Guid, Word.ContentControl>();
            Dictionary<Guid, RuleDocumentArtifact> missingControlMap = new Dictionary<Guid, RuleDocumentArtifact>();

            foreach (KeyValuePair<Guid, Word.ContentControl> controlEntry in ruleIdControlMap)
            {
                // The null test below relies on the AllArtifacts indexer returning null for a GUID
                // that is not in the model.
                RuleDocumentArtifact ruleArtifact = (RuleDocumentArtifact)model.AllArtifacts[controlEntry.Key];
                if (ruleArtifact == null)
                {
                    orphanControlMap.Add(controlEntry.Key, controlEntry.Value);
                }
                else if (ruleArtifact.IsA(RuleArtifactType.Ruleflow) &&
                    !DocumentStore.ContainsRuleflowDefinition(ruleArtifact))
                {
                    orphanControlMap.Add(controlEntry.Key, controlEntry.Value);
                }
            }

            // This second pass goes in the other direction: owned artifacts that no top-level
            // control refers to.
            foreach (RuleDocumentArtifact ruleArtifact in model.SelectOwnedArtifacts())
            {
                if (!ruleIdControlMap.ContainsKey(ruleArtifact.Guid))
                {
                    missingControlMap.Add(ruleArtifact.Guid, ruleArtifact);
                }
            }

            if ((orphanControlMap.Count > 0) || (missingControlMap.Count > 0))
            {
                object[] args = new object[] { this, orphanControlMap, missingControlMap };
                // Passed by reference, as the wizard's Execute method requires.
                IWin32Window dialogOwner = null;

                RuleDocumentRepairWizard wizard = new RuleDocumentRepairWizard();
                WizardResult validationResult = wizard.Execute(
                    _document.ActiveWindow.GetHwnd(),
                    ref args, ref dialogOwner);
                // Any result other than FINISH, such as cancelling, makes the document Broken, and
                // the constructor then disables it.
                if (validationResult != WizardResult.FINISH)
                {
                    return RuleDocConsistency.Broken;
                }

                return RuleDocConsistency.Repaired;
            }

            return RuleDocConsistency.NoError;
        }

        #endregion

        #region Public methods

        public CustomTaskPane RuleDocPane
        {
            get { return _ruleDocPane; }
        }

        /// <summary>
        /// Adds the visibility and dock handlers to the panes, then applies the saved layouts. The
        /// vocabulary browser receives the vocabulary only after the parser's variable provider has
        /// been attached to that vocabulary.
        /// </summary>
        private void SetupTaskPanes()
        {
            _ruleDocPane.Control.AutoScroll = false;
            _ruleDocPane.VisibleChanged += OnTaskPaneVisibleChanged;
            _ruleDocPane.DockPositionChanged += OnRuleDocPaneDockPositionChanged;

            LoadTaskPaneSettings(_ruleDocPane);
            _ruleDocPaneControl.LoadSettings();

            _vocabularyPane.VisibleChanged += OnTaskPaneVisibleChanged;
            LoadTaskPaneSettings(_vocabularyPane);

            VocabularyTreeBuilder.SetVariableProvider(
                Vocabulary, Parser.VariableProvider);
            _vocabularyBrowser.Vocabulary = Vocabulary;
        }

        /// <summary>
        /// Saves the visibility, dock position and size of both panes, plus the rule pane control's
        /// own settings, to the add-in options.
        /// </summary>
        internal void SaveTaskPaneSettings()
        {
            SaveTaskPaneState(_ruleDocPane);
            _ruleDocPaneControl.SaveSettings();
            SaveTaskPaneState(_vocabularyPane);
        }

        /// <summary>
        /// Writes one pane's state under a key prefix. The prefix is "RuleDocPane" for the rule
        /// pane and "VocabularyPane" for any other pane. It stores Visible and DockPosition. A
        /// floating pane also gets the bounds of its command bar. A docked pane gets its Width when
        /// docked left or right, and its Height when docked top or bottom, stored as ".Size".
        /// </summary>
        private void SaveTaskPaneState(CustomTaskPane pane)
        {
            if (pane != null)
            {
                WordAddInOptions options = AddIn.WordOptions;
                string optionsName = (pane == _ruleDocPane ? "RuleDocPane" : "VocabularyPane");
                options[optionsName + ".Visible"] = pane.Visible;
                options[optionsName + ".DockPosition"] = pane.DockPosition;
                if (pane.DockPosition == MsoCTPDockPosition.msoCTPDockPositionFloating)
                {
                    // The bounds of a floating pane are read from the Word command bar whose name
                    // is the pane title.
                    CommandBar docadTaskPaneCommandBar = _addIn.Application.CommandBars[pane.Title];
                    if (pane.DockPosition == MsoCTPDockPosition.msoCTPDockPositionFloating)
                    {
                        AddIn.WordOptions[optionsName + ".FloatingPosition"] = new Rectangle(docadTaskPaneCommandBar.Left, docadTaskPaneCommandBar.Top, docadTaskPaneCommandBar.Width, docadTaskPaneCommandBar.Height);
                    }
                    else
                    {
                        AddIn.WordOptions.RemoveOption(optionsName + ".FloatingPosition");
                    }
                }
                else
                {
                    bool docked =
                        pane.DockPosition == MsoCTPDockPosition.msoCTPDockPositionLeft
                        || pane.DockPosition == MsoCTPDockPosition.msoCTPDockPositionRight;
                    options[optionsName + ".Size"] = docked ? pane.Width : pane.Height;
                }
            }
        }

        /// <summary>
        /// Applies the saved state of a pane (see SaveTaskPaneState): visibility, dock position,
        /// and the floating bounds or the docked size.
        /// </summary>
        private void LoadTaskPaneSettings(CustomTaskPane pane)
        {
            if (pane != null)
            {
                WordAddInOptions options = AddIn.WordOptions;
                string optionsName = (pane == _ruleDocPane ? "RuleDocPane" : "VocabularyPane");
                // The dock position is applied first, because the size branch below depends on it.
                // With no saved value the pane docks on the right.
                pane.DockPosition = (MsoCTPDockPosition)options.GetOption(optionsName + ".DockPosition",
                    typeof(MsoCTPDockPosition), MsoCTPDockPosition.msoCTPDockPositionRight);
                if (pane.DockPosition == MsoCTPDockPosition.msoCTPDockPositionFloating)
                {
                    object bounds = options.GetOption(optionsName + ".FloatingPosition", typeof(Rectangle), null);
                    if (bounds != null)
                    {
                        Rectangle rect = (Rectangle)bounds;
                        // Restores the saved floating bounds onto the command bar named after the
                        // pane title. Without saved bounds, Word's current placement is kept.
                        CommandBar paneCommandBar = _addIn.Application.CommandBars[pane.Title];
                        paneCommandBar.Left = rect.Left;
                        paneCommandBar.Top = rect.Top;
                        paneCommandBar.Width = rect.Width;
                        paneCommandBar.Height = rect.Height;
                    }
                }
                else
                {
                    bool docked =
                        pane.DockPosition == MsoCTPDockPosition.msoCTPDockPositionLeft
                        || pane.DockPosition == MsoCTPDockPosition.msoCTPDockPositionRight;
                    // When no size is saved, the default is the pane's current width or height, so
                    // the pane keeps its size.
                    int size = Convert.ToInt32(options.GetOption(optionsName + ".Size", typeof(int), docked ? pane.Width : pane.Height));
                    if (docked)
                        pane.Width = size;
                    else
                        pane.Height = size;
                }
                // Visibility is applied last. By default the rule pane is shown and the vocabulary
                // pane is hidden.
                pane.Visible = (bool)options.GetOption(optionsName + ".Visible", typeof(bool), pane == _ruleDocPane);
            }
        }

        /// <summary>
        /// Uses a horizontal layout in the host when the rule pane is docked at the top or bottom.
        /// Left, right and floating positions use a vertical layout.
        /// </summary>
        private void OnRuleDocPaneDockPositionChanged(object sender, EventArgs e)
        {
            Orientation orientation = (_ruleDocPane.DockPosition == MsoCTPDockPosition.msoCTPDockPositionBottom ||
                _ruleDocPane.DockPosition == MsoCTPDockPosition.msoCTPDockPositionTop)
                ? Orientation.Horizontal : Orientation.Vertical;
            _ruleDocPaneHost.SetOrientation(orientation);
        }

        /// <summary>
        /// Invalidates the ribbon so its pane toggles follow the new visibility. While a ruleflow
        /// is being edited, it also invalidates the ruleflow editor's ribbon state.
        /// </summary>
        private void OnTaskPaneVisibleChanged(object sender, EventArgs e)
        {
            if (AddIn.Ribbon != null)
            {
                AddIn.Ribbon.InvalidateTaskPanesVisibility();
            }

            if (RuleflowEditor != null && RuleflowEditor.IsEditing)
            {
                RuleflowEditor.InvalidateRibbon(null);
            }
        }

        /// <summary>
        /// Shows the help topic for the pane control that raised the request, and marks the event
        /// handled so it does not bubble further.
        /// </summary>
        private void OnTaskPaneHelpRequested(object sender, HelpEventArgs hlpevent)
        {
            string helpId = (sender == _ruleDocPaneControl ? "ilog.rules.office.word.ruledocpane" : "ilog.rules.office.word.vocabularypane");
            AddIn.Help.ShowHelp(helpId);
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Switches Word's AutoFormat settings with the selection. When no rule part is selected,
        /// the current settings are stored and then disabled, but only if they were enabled and
        /// storing succeeded. When a rule part is selected, any disabled settings are restored.
        /// Read-only documents are skipped, and COM errors are ignored.
        /// </summary>
        internal void ConfigureAutoFormatSettings()
        {
            try
            {
                if (!Document.ReadOnly)
                {
                    if (SelectionService.SelectedPart == RuleSelectionPart.None)
                    {
                        if (!AddIn.AutoFormatSettings.Disabled)
                        {
                            if (AddIn.AutoFormatSettings.Store())
                            {
                                AddIn.AutoFormatSettings.Disable();
                            }
                        }
                    }
                    else
                    {
                        if (AddIn.AutoFormatSettings.Disabled)
                        {
                            AddIn.AutoFormatSettings.Restore();
                        }
                    }
                }
            }
            catch (COMException) {}
        }

        /// <summary>
        /// Each rule selection change reapplies the AutoFormat settings and invalidates the whole
        /// ribbon.
        /// </summary>
        private void OnSelectionChanged(
            object sender, RuleSelectionEventArgs e)
        {
            ConfigureAutoFormatSettings();

            _addIn.Ribbon.Invalidate();
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Only the first call with disposing set to true does anything. It unsubscribes from
        /// option resets, disposes and clears the services, disposes the hooks, hides and removes
        /// both panes, and restores AutoFormat if it is disabled. Exceptions while removing the
        /// panes are swallowed so the remaining cleanup still runs.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && !_documentDisposed)
            {
                _documentDisposed = true;

                AddIn.WordOptions.OptionsReset -= OnOptionsReset;

                if (_ruleDocServices != null)
                {
                    // Services are disposed before the collection is cleared, so later GetService
                    // calls find nothing.
                    _ruleDocServices.DisposeAll();
                    _ruleDocServices.Clear();
                }

                if (_textAreaWndProcHooks != null)
                {
                    foreach (WndProcHook hook in _textAreaWndProcHooks)
                    {
                        hook.Dispose();
                    }
                }

                if (_ruleDocPane != null)
                {
                    try
                    {
                        _ruleDocPane.Visible = false;
                        _addIn.CustomTaskPanes.Remove(_ruleDocPane);
                    }
                    catch {}
                }
                if (_vocabularyPane != null)
                {
                    try
                    {
                        _vocabularyPane.Visible = false;
                        _addIn.CustomTaskPanes.Remove(_vocabularyPane);
                    }
                    catch {}
                }

                if (AddIn.AutoFormatSettings.Disabled)
                {
                    AddIn.AutoFormatSettings.Restore();
                }
            }
        }

        #endregion

        #region IServiceProvider Members

        /// <summary>
        /// Returns this manager for IVocabularyProviderService even when the document is disabled.
        /// Any other type is looked up in the service collection. The lookup gives null before
        /// Initialize has run, and on a disabled document it may give null as well.
        /// </summary>
        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IVocabularyProviderService))
            {
                return this;
            }

            if (_ruleDocServices == null)
            {
                return null;
            }

            return _ruleDocServices.GetService(serviceType);
        }

        #endregion

        #region Properties

        public Word.Document Document
        {
            get { return _document; }
        }

        public bool Enabled
        {
            get { return _enabled; }
        }

        public string DocumentFullName
        {
            get; private set;
        }

        internal bool DocumentDisposed
        {
            // Also true when Word reports that the COM document object is no longer valid, for
            // example after the document was closed.
            get { return (_documentDisposed || !_addIn.Application.get_IsObjectValid(_document)); }
        }

        public RuleDocumentModel DocumentModel
        {
            // The store's model is always treated as a RuleDocumentModel. Any other model type
            // makes this cast throw.
            get { return (RuleDocumentModel)_documentStore.RuleModel; }
        }

        public Word.Application Application
        {
            get { return _addIn.Application; }
        }

        internal WordAddIn AddIn
        {
            get { return _addIn; }
        }

        /// <summary>
        /// True when the current rule selection lies in a rule body.
        /// </summary>
        internal bool IsIxbeLixBody
        {
            get { return SelectionService.SelectedPart == RuleSelectionPart.RuleBody; }
        }

        internal RuleSelectionService SelectionService
        {
            // This and the typed service properties below cast GetService results. They return
            // null whenever the service collection has no such service.
            get { return (RuleSelectionService)GetService(typeof(RuleSelectionService)); }
        }

        internal RuleDocumentParser Parser
        {
            get { return (RuleDocumentParser)GetService(typeof(RuleDocumentParser)); }
        }

        internal RuleDocumentEditor Editor
        {
            get { return (RuleDocumentEditor)GetService(typeof(RuleDocumentEditor)); }
        }

        internal RuleflowEditorService RuleflowEditor
        {
            get { return (RuleflowEditorService)GetService(typeof(RuleflowEditorService)); }
        }

        internal RuleDocumentController Controller
        {
            get { return (RuleDocumentController)GetService(typeof(RuleDocumentController)); }
        }

        internal RuleDocumentValidator Validator
        {
            get { return (RuleDocumentValidator)GetService(typeof(RuleDocumentValidator)); }
        }

        internal RuleDocumentCommands Commands
        {
            get { return (RuleDocumentCommands)GetService(typeof(RuleDocumentCommands)); }
        }

        internal RuleDocumentStore DocumentStore
        {
            get { return _documentStore; }
        }

        public RuleDocumentArtifact SelectedRuleArtifact
        {
            get { return SelectionService.SelectedArtifact; }
        }

        public IlrVocabulary Vocabulary
        {
            get { return _documentStore.Vocabulary; }
        }

        public IlrVocabulary RuleflowSelectVocabulary
        {
            get { return _documentStore.RuleflowSelectVocabulary; }
        }

        public bool RuleDocPaneVisible
        {
            get { return _ruleDocPane.Visible; }
            set { _ruleDocPane.Visible = value; }
        }

        public bool VocabularyPaneVisible
        {
            get { return _vocabularyPane.Visible; }
            set { _vocabularyPane.Visible = value; }
        }

        public VocabularyBrowserControl VocabularyBrowser
        {
            get { return _vocabularyBrowser; }
        }

        public RuleDocPaneHost RuleDocPaneHost
        {
            get { return _ruleDocPaneHost; }
        }

        public RuleCreationInfo RuleCreationInfo
        {
            get; private set;
        }

        public RuleCreationInfo RuleflowCreationInfo
        {
            get; private set;
        }

        public bool IsServerDoc
        {
            // A document counts as a server document exactly when the store has a server
            // controller.
            get { return (DocumentStore.ServerController != null); }
        }

        internal RsoServerController ServerController
        {
            get { return DocumentStore.ServerController; }
        }

        /// <summary>
        /// True when the file's last-write time is later than the time recorded by Stamp. Any
        /// failure reading the file information counts as saved.
        /// </summary>
        public bool SavedSinceOpened
        {
            get
            {
                try
                {
                    FileInfo fileInfo = new FileInfo(_document.FullName);
                    return (fileInfo.LastWriteTime > _docTimeStamp);
                }
                catch
                {
                    return true;
                }
            }
        }

        public bool IsActiveDocument
        {
            // Compares this document with Word's active document.
            get { return _document == _addIn.Application.ActiveDocument; }
        }

        #endregion

        #region DocumentSelectionChanged

        /// <summary>
        /// Event fired when the document selection changed.
        /// </summary>
        public event EventHandler<DocumentSelectionEventArgs> DocumentSelectionChanged;

        /// <summary>
        /// Raises DocumentSelectionChanged with the Word selection, when there are subscribers.
        /// </summary>
        internal void OnDocumentSelectionChanged(Word.Selection selection)
        {
            if (DocumentSelectionChanged != null)
            {
                DocumentSelectionChanged(this, new DocumentSelectionEventArgs(selection));
            }
        }

        #endregion

        #region Rules & Ruleflows

        /// <summary>
        /// Shared empty result, returned when a range contains no rule.
        /// </summary>
        private static readonly RuleDocumentArtifact[] NoRule = new RuleDocumentArtifact[0];

        /// <summary>
        /// Gets the rule artifact with the given GUID.
        /// </summary>
        /// <param name="guid">The Rule Artifact GUID.</param>
        /// <returns>The Rule Artifact, or null of it is not found in the model.</returns>
        public RuleDocumentArtifact GetRuleArtifact(Guid guid)
        {
            // The indexer's result is cast. An unknown GUID yields null, as the summary says.
            return (RuleDocumentArtifact)DocumentModel.AllArtifacts[guid];
        }

        /// <summary>
        /// Gets the list of rule artifacts included in the given range in the document.
        /// </summary>
        /// <param name="range">The Word range.</param>
        /// <returns>The list of Rule Artifact found in this range.</returns>
        public RuleDocumentArtifact[] GetRuleArtifactsInRange(Word.Range range)
        {
            // The binary searches rely on SortedArtifacts being ordered by position.
            // RulePositionComparer treats a position inside a rule's [Start, End] as equal to that
            // rule. A miss returns the bitwise complement of the index of the first rule that
            // starts after the position.
            RuleDocumentArtifact[] rules = DocumentModel.SortedArtifacts.ToArray();
            int startIndex = Array.BinarySearch(rules, range.Start, RulePositionComparer.Instance);
            int endIndex = Array.BinarySearch(rules, range.End, RulePositionComparer.Instance);
            // None or one rule at most.
            if (startIndex == endIndex)
            {
                // Both ends in the same rule return that single rule. Both ends in the same gap
                // give equal negative values and return NoRule. Example: rules at 10-20, 30-40 and
                // 50-60 with a range of 22 to 28 both give ~1.
                return (startIndex < 0) ? NoRule : new RuleDocumentArtifact[] { rules[startIndex] };
            }

            if (startIndex < 0)
            {
                // Start fell in a gap, so the result begins at the first rule after it.
                startIndex = ~startIndex;
            }
            if (endIndex < 0)
            {
                // End fell in a gap, so the result stops at the last rule before it. Example: for
                // a range of 25 to 45 with the rules above, start gives ~1 and becomes 1, end
                // gives ~2 and becomes 1, so only the rule at 30-40 is returned.
                endIndex = ~endIndex - 1;
            }
            RuleDocumentArtifact[] results = new RuleDocumentArtifact[endIndex - startIndex + 1];
            for (int i = 0; i < results.Length; i++)
            {
                results[i] = rules[startIndex];
                ++startIndex;
            }

            return results;
        }

        /// <summary>
        /// Finds the first rule which starts before <paramref name="end"/>.
        /// If <paramref name="end"/> is less than 0, ignore it and find the
        /// first rule after <paramref name="start"/>.
        /// </summary>
        /// <param name="start">The start position.</param>
        /// <param name="end">The end position.</param>
        /// <returns>The first rule, or null if not found.</returns>
        public RuleDocumentArtifact FindFirstRule(int start, int end)
        {
            RuleDocumentArtifact[] rules = DocumentModel.SortedArtifacts.ToArray();
            int index = Array.BinarySearch(rules, start, RulePositionComparer.Instance);
            if (index >= 0)
            {
                return rules[index];
            }

            index = ~index;
            if (index < rules.Length)
            {
                if (end < 0 || rules[index].Range.Start <= end)
                {
                    return rules[index];
                }
            }

            return null;
        }

        /// <summary>
        /// Saves a rule as a building block in a template that the user picks. Only COMException is
        /// caught and reported, so the InvalidOperationException thrown for a rule without a body
        /// control reaches the caller.
        /// </summary>
        public void SaveIxbeLixGallery(RuleDocumentArtifact rule)
        {
            try
            {
                if (rule.BodyControl == null)
                {
                    throw new InvalidOperationException();
                }

                using (SaveIxbeLixGalleryDialog dialog = new SaveIxbeLixGalleryDialog(AddIn))
                {
                    dialog.Rule = rule;

                    // The dialog is owned by the document's active Word window.
                    IWin32Window owner = new Win32Window(_document.ActiveWindow.GetHwnd());
                    if (dialog.ShowDialog(owner) == DialogResult.OK)
                    {
                        Word.Template template = dialog.Template;
                        if (template != null)
                        {
                            string entryName = dialog.EntryName;
                            // Passed by reference as an object, as the BuildingBlockEntries.Add
                            // interop signature requires.
                            object description = dialog.EntryDescription;

                            Word.Range range = rule.BodyRange;
                            // Widening the body range by one character on each side takes in the
                            // body content control's own boundaries, so the whole control is
                            // stored.
                            range.Start -= 1;
                            range.End += 1;

                            // Stored as a Custom1 building block under the add-in's rule gallery
                            // category. It is inserted as its own paragraph.
                            template.BuildingBlockEntries.Add(entryName,
                                Word.WdBuildingBlockTypes.wdTypeCustom1,
                                WordAddInMessages.GetString("RuleGallery.CategoryName"), range, ref description,
                                Word.WdDocPartInsertOptions.wdInsertParagraph);
                        }
                    }
                }
            }
            catch (COMException e)
            {
                AddIn.ReportError(null,
                    WordAddInMessages.GetString("RuleGallery.SaveFailed.Message"),
                    e.Message);
            }
        }

        /// <summary>
        /// Makes a rule's formatting the document's default rule format. After confirmation, the
        /// rule's flat WordprocessingML package is loaded. Its control is retargeted to a fresh
        /// GUID as a BRL rule in the rule culture. Latent styles, revision ids, rule document
        /// settings and rule document data are stripped. The result is stored in the document
        /// store. The user can then reformat every rule with it.
        /// </summary>
        public void SetAsDefaultRuleFormat(RuleDocumentArtifact srcRule)
        {
            string caption = WordAddInMessages.GetString("ContextMenu.SetAsDefaultRuleFormat.Text");
            string message = WordAddInMessages.GetString("SetAsDefaultRuleFormat.ConfirmationDialog.Message");
            DialogResult result = AddIn.ShowMessageIf(caption, message, null,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                "PromptSetAsDefaultRuleFormat", DialogResult.Yes);
            if (result == DialogResult.No)
            {
                return;
            }

            Word.Range ruleRange = srcRule.ControlRange;
            string wordMLString = ruleRange.WordOpenXML;

            XmlDocument doc = new XmlDocument();
            // With no resolver set, loading the package never fetches external resources.
            doc.XmlResolver = null;
            doc.LoadXml(wordMLString);

            XmlElement ruleControlElt = doc.GetRuleControlElement();
            if (ruleControlElt != null)
            {
                ruleControlElt.ChangeArtifactControl(Guid.NewGuid(),
                    RuleArtifactType.BrlRule, DocumentStore.RuleCulture);
            }

            XmlNamespaceManager nsMgr = new XmlNamespaceManager(doc.NameTable);
            // The pkg namespace addresses parts inside the flat package returned by WordOpenXML.
            // The w namespace addresses WordprocessingML content inside those parts.
            nsMgr.AddNamespace("pkg", "http://schemas.microsoft.com/office/2006/xmlPackage");
            nsMgr.AddNamespace("w", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

            // Reset latent styles.
            TrimNodes(doc.DocumentElement,
                "pkg:part[@pkg:name='/word/styles.xml']/pkg:xmlData/w:styles/w:latentStyles",
                nsMgr);
            TrimNodes(doc.DocumentElement,
                "pkg:part[@pkg:name='/word/glossary/styles.xml']/pkg:xmlData/w:styles/w:latentStyles",
                nsMgr);

            // Reset RSIDs
            TrimNodes(doc.DocumentElement,
                "pkg:part[@pkg:name='/word/settings.xml']/pkg:xmlData/w:settings/w:rsids",
                nsMgr);

            nsMgr.AddNamespace("rdsettings", "http://schemas.ilog.com/Rules/3.0/RuleDocumentSettings");
            nsMgr.AddNamespace("rddata", "http://schemas.ilog.com/Rules/7.0/RuleDocumentData");

            // Clean up RuleDocumentSettings
            XmlElement docSettingsElt = doc.DocumentElement.SelectSingleNode(
                "pkg:part/pkg:xmlData/rdsettings:RuleDocumentSettings", nsMgr) as XmlElement;
            if (docSettingsElt != null)
            {
                // RemoveAll drops both the children and the attributes, so the stored format
                // carries no copied settings. The element itself stays.
                docSettingsElt.RemoveAll();
            }

            // Clean up RuleDocumentData
            XmlElement docDataElt = doc.DocumentElement.SelectSingleNode(
                "pkg:part/pkg:xmlData/rddata:RuleDocumentData", nsMgr) as XmlElement;
            if (docDataElt != null)
            {
                docDataElt.RemoveAll();
            }

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.CloseOutput = true;
            // The builder starts with room for 32768 characters.
            StringBuilder builder = new StringBuilder(32768);
            XmlWriter writer = XmlWriter.Create(builder, settings);
            doc.Save(writer);
            writer.Close();
            _documentStore.DefaultRuleFormat = builder.ToString();

            message = WordAddInMessages.GetString("SetAsDefaultRuleFormat.ApplyDialog.Message");
            result = AddIn.ShowMessageIf(caption, message, null,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                "PromptApplyDefaultRuleFormatDialog", DialogResult.Yes);
            if (result == DialogResult.Yes)
            {
                // This uses every artifact in the model, not only the current selection.
                ApplyDefaultRuleFormat(DocumentModel.SortedArtifacts.ToArray());
            }
        }

        /// <summary>
        /// Removes every node that matches the XPath from its parent. Paths with no match change
        /// nothing.
        /// </summary>
        private static void TrimNodes(XmlElement rootElt, string xpath, XmlNamespaceManager nsMgr)
        {
            foreach (XmlNode node in rootElt.SelectNodes(xpath, nsMgr))
            {
                node.ParentNode.RemoveChild(node);
            }
        }

        /// <summary>
        /// Gets the current default rule text depending on the current
        /// preferences.
        /// </summary>
        /// <param name="artifactType">The artifact type.</param>
        /// <returns>A string.</returns>
        public string GetDefaultRuleText(RuleArtifactType artifactType)
        {
            string defaultRuleText = DocumentStore.DefaultRuleText;
            if (defaultRuleText == null)
            {
                if (Parser == null)
                {
                    return String.Empty;
                }
                defaultRuleText = Parser.GetEmptyRuleText(artifactType);
            }
            return defaultRuleText;
        }

        /// <summary>
        /// Lets the user edit the default text, starting from the BAL rule text. If the edited text
        /// equals the parser's empty template with CRLF turned into LF, null is stored. The default
        /// then keeps following the parser's template. Example: a template of "if\r\nthen" matches
        /// an edit of "if\nthen".
        /// </summary>
        public void SetDefaultRuleText()
        {
            using (SetDefaultRuleTextDialog dialog = new SetDefaultRuleTextDialog(this))
            {
                dialog.DefaultRuleText = GetDefaultRuleText(RuleArtifactType.BalRule);

                IWin32Window owner = new Win32Window(_document.ActiveWindow.GetHwnd());
                if (dialog.ShowDialog(owner) == DialogResult.OK)
                {
                    string text = dialog.DefaultRuleText;
                    string emptyRuleText = Parser.GetEmptyRuleText(RuleArtifactType.BalRule);
                    if (emptyRuleText != null &&
                            text == emptyRuleText.Replace("\r\n", "\n"))
                    {
                        text = null;
                    }
                    DocumentStore.DefaultRuleText = text;
                }
            }
        }

        /// <summary>
        /// Builds the XML of a ruleflow control from the stored or culture default format. The
        /// control is retargeted to the GUID as a Ruleflow. With source XML, the source diagram
        /// replaces the rule body and gets the localized title and a fresh revision id, and its
        /// picture is copied as well. Without source XML, the body is removed. It returns the
        /// serialized package.
        /// </summary>
        private string CreateNewRuleflowFragment(string srcRuleflowXml,
            Guid guid, bool insertNewLine)
        {
            // The culture default is used when the document has no stored format. IsJavaRuleDoc
            // selects the variant.
            string wordDoc = _documentStore.DefaultRuleFormat ??
                _documentStore.RuleCulture.GetDefaultRuleFormat(_documentStore.IsJavaRuleDoc);

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(wordDoc);

            XmlElement ruleControlElt = doc.GetRuleControlElement();
            ruleControlElt.ChangeArtifactControl(guid,
                RuleArtifactType.Ruleflow, DocumentStore.RuleCulture);

            XmlElement ruleBody = ruleControlElt.SelectRuleBody();
            if (ruleBody != null)
            {
                if (srcRuleflowXml != null)
                {
                    XmlDocument srcDoc = new XmlDocument();
                    srcDoc.XmlResolver = null;
                    srcDoc.LoadXml(srcRuleflowXml);

                    XmlElement srcRuleControlElt = srcDoc.GetRuleControlElement();
                    if (srcRuleControlElt != null)
                    {
                        // Get diagram
                        XmlElement diagramElt = srcRuleControlElt.SelectRuleflowDiagram();
                        if (diagramElt != null)
                        {
                            // Import diagram into doc
                            diagramElt = (XmlElement)doc.ImportNode(diagramElt, true);
                            string title = DocumentStore.RuleCulture.GetRuleflowDiagramTitle();
                            diagramElt.SetRuleflowDiagramTitle(title);
                            ruleBody.ParentNode.ReplaceChild(diagramElt, ruleBody);

                            // Each copied diagram gets a new revision id. UpdateRuleflowDiagrams
                            // redraws only diagrams whose revision id is empty.
                            string revisionId = XmlConvert.ToString(Guid.NewGuid());
                            diagramElt.SetRuleflowDiagramRevisionId(revisionId);

                            // Get picture
                            string pictureRelId = diagramElt.GetPictureRelId();
                            // The picture is found through the source package's document
                            // relationships. When there is no relationship id or no matching
                            // relationship, the diagram is kept without a picture.
                            XmlElement relationship = (pictureRelId != null)
                                ? WordAddInUtilities.GetRelationship(srcDoc.GetPart("/word/_rels/document.xml.rels"), pictureRelId)
                                : null;
                            if (relationship != null)
                            {
                                // Resolve relationship.
                                string relTarget = relationship.GetAttribute("Target");
                                XmlElement picturePart = srcDoc.GetPart("/word/" + relTarget);
                                if (picturePart != null)
                                {
                                    // Import picture into doc
                                    picturePart = (XmlElement)doc.ImportNode(picturePart, true);

                                    XmlElement docRelationships = WordAddInUtilities.GetRelationships(doc.GetPart("/word/_rels/document.xml.rels"));
                                    // Check that a picture with the same name doesn't already exist.
                                    bool conflict = false;
                                    foreach (XmlElement rel in docRelationships.ChildNodes)
                                    {
                                        if (rel.GetAttribute("Target") == relTarget)
                                        {
                                            // A target already used in the destination gets
                                            // "10000" appended. Example: "media/image1.png"
                                            // becomes "media/image1.png10000". The copied part is
                                            // renamed to match.
                                            relTarget = relTarget + "10000";
                                            conflict = true;
                                            break;
                                        }
                                    }

                                    relationship = (XmlElement)doc.ImportNode(relationship, true);
                                    // The copied relationship always receives the id "rId10000",
                                    // and the diagram's picture reference is set to the same id.
                                    relationship.SetAttribute("Id", "rId10000");
                                    if (conflict)
                                    {
                                        relationship.SetAttribute("Target", relTarget);
                                        picturePart.SetAttribute("name", picturePart.NamespaceURI,
                                            "/word/" + relTarget);
                                    }
                                    docRelationships.AppendChild(relationship);
                                    diagramElt.SetPictureRelId("rId10000");

                                    // Add picture part.
                                    doc.DocumentElement.AppendChild(picturePart);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // No source ruleflow diagram, create empty.

                    // Remove ops diagram, if any.
                    ruleBody.ParentNode.RemoveChild(ruleBody);
                }

                // The two empty paragraphs after the control give a line end and then a blank
                // line.
                if (insertNewLine)
                {
                    // Insert space: end of line then empty line.
                    ((XmlElement)ruleControlElt.ParentNode).AppendElement("p");
                    ((XmlElement)ruleControlElt.ParentNode).AppendElement("p");
                }
            }

            return doc.XmlToString(true);
        }

        /// <summary>
        /// Builds the XML of a rule control from the stored or culture default format. The control
        /// is retargeted to the GUID and type, and its body is filled from ruleText by
        /// RuleWordMLBuilder, using LF as the line separator and the current highlight setting.
        /// When the format has no rule control, an error is reported and null is returned, and
        /// callers then insert nothing.
        /// </summary>
        private string CreateNewRuleFragment(RuleArtifactType artifactType,
            string ruleText, Guid ruleGuid, bool insertNewLine)
        {
            string wordDoc = _documentStore.DefaultRuleFormat ??
                _documentStore.RuleCulture.GetDefaultRuleFormat(_documentStore.IsJavaRuleDoc);

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(wordDoc);

            XmlElement ruleControlElt = doc.GetRuleControlElement();
            if (ruleControlElt != null)
            {
                ruleControlElt.ChangeArtifactControl(ruleGuid,
                    artifactType, DocumentStore.RuleCulture);

                RuleParser ruleParser = null;
                if (Parser != null)
                {
                    // Without a parser service, the builder gets a null parser.
                    ruleParser = Parser.GetRuleParser(artifactType);
                }

                RuleWordMLBuilder ruleWMLBuilder =
                    new RuleWordMLBuilder(ruleParser)
                        {
                            NewLineDelimiter = '\n',
                            HighlightSyntax = HighlightSyntax
                        };
                ruleWMLBuilder.UpdateRuleBody(ruleControlElt, ruleText, null);

                if (insertNewLine)
                {
                    // Insert space: end of line then empty line.
                    ((XmlElement)ruleControlElt.ParentNode).AppendElement("p");
                    ((XmlElement)ruleControlElt.ParentNode).AppendElement("p");
                }

                return doc.XmlToString(true);
            }

            AddIn.ReportError(null,
                WordAddInMessages.GetString("CreateNewRule.MissingRuleControl.Error"),
                null);

            return null;
        }

        /// <summary>
        /// Inserts at the current selection with a fresh GUID.
        /// </summary>
        public RuleDocumentArtifact InsertNewRuleArtifact(RuleCreationInfo creationInfo,
            bool selectRule)
        {
            return InsertNewRuleArtifact(creationInfo, null, Guid.NewGuid(), selectRule);
        }

        /// <summary>
        /// Inserts a rule or ruleflow at range, or at the selection when range is null. It returns
        /// the artifact that the model reports as added during the insertion, or null. It also
        /// remembers creationInfo in RuleCreationInfo.
        /// </summary>
        internal RuleDocumentArtifact InsertNewRuleArtifact(RuleCreationInfo creationInfo,
            Word.Range range, Guid ruleGuid, bool selectArtifact)
        {
            if (range == null)
            {
                range = _addIn.Application.Selection.Range;
            }

            RuleCreationInfo = creationInfo;

            RuleDocumentArtifact newArtifact;

            try
            {
                int savedStart = range.Start;
                int savedEnd = range.End;

                // Insert paragraph after if necessary
                bool insertParagraphAfter = false;
                // Applies only when the range ends before the last paragraph of the document. A
                // table starting right after the range gets a paragraph inserted first, and the
                // range is reset to its saved bounds. The new fragment is then kept apart from
                // that table.
                if (savedEnd < Document.Paragraphs.Last.Range.End - 1)
                {
                    try
                    {
                        insertParagraphAfter = (Document.CreateRange(savedEnd + 1, savedEnd + 1).Tables.Count > 0);
                    }
                    catch (COMException) {}

                    if (insertParagraphAfter)
                    {
                        range.InsertParagraphAfter();
                        range.SetRange(savedStart, savedEnd);
                    }
                }

                // Subscribed only for the duration of the insertion. The model's ElementAdded
                // notification raised by InsertXML lands in _newArtifact. If several elements are
                // added, the last one wins.
                DocumentModel.ModelChanged += OnDocumentModelChanged;

                RuleArtifactType artifactType = creationInfo.ArtifactType;
                string newRuleFragment = null;
                if (artifactType.IsA(RuleArtifactType.BrlRule))
                {
                    // A template's Definition is used as the rule text. Without a template, the
                    // default text for the type is used.
                    string ruleText = (creationInfo.Template != null)
                        ? (string)creationInfo.Template.Definition
                        : GetDefaultRuleText(artifactType);

                    newRuleFragment = CreateNewRuleFragment(
                        artifactType, ruleText, ruleGuid, true /* newline */);
                }
                else if (artifactType.IsA(RuleArtifactType.Ruleflow))
                {
                    // A new ruleflow takes its diagram and picture from the add-in's built-in
                    // fragment resource.
                    newRuleFragment = CreateNewRuleflowFragment(
                        Properties.Resources.NewRuleflowFragment,
                        ruleGuid, true /* newline */);
                }

                // Types outside the BRL rule and ruleflow families produce no fragment, so nothing
                // is inserted.
                if (newRuleFragment != null)
                {
                    range.InsertXML(newRuleFragment, ref missing);
                }
            }
            finally
            {
                DocumentModel.ModelChanged -= OnDocumentModelChanged;

                // Read before the finally below clears the field.
                newArtifact = _newArtifact;
                if (_newArtifact != null)
                {
                    try
                    {
                        if (selectArtifact)
                        {
                            // Only BRL rules are selected after insertion. Ruleflows leave the
                            // selection where the insertion left it.
                            if (_newArtifact.IsA(RuleArtifactType.BrlRule))
                            {
                                // Try template completion.
                                bool moveToEndOfRule = true;
                                if (AddIn.WordOptions.TemplateCompletionEnabled)
                                {
                                    // When the editor finds a placeholder from offset 0 it selects
                                    // it. Otherwise the whole body is selected.
                                    moveToEndOfRule = !Editor.SelectNextPlaceHolder(_newArtifact, 0);
                                }

                                if (moveToEndOfRule)
                                {
                                    _newArtifact.BodyRange.Select();
                                }

                                _document.ActiveWindow.SetFocus();
                            }
                        }
                    }
                    finally
                    {
                        _newArtifact = null;
                    }
                }
            }

            return newArtifact;
        }

        /// <summary>
        /// Records elements added while InsertNewRuleArtifact is subscribed. Elements that are not
        /// RuleDocumentArtifact instances record null.
        /// </summary>
        private void OnDocumentModelChanged(RuleModel sender,
            RuleModelChangedEventArgs e)
        {
            if (e.Action == RuleModelChangeAction.ElementAdded)
            {
                _newArtifact = e.Element as RuleDocumentArtifact;
            }
        }

        /// <summary>
        /// Gives every artifact a new GUID and authoring metadata. The first exception stops the
        /// loop, is reported, and makes the result false. In every case an empty
        /// BeginUpdate/EndUpdate pair is run on the model and the undo stack is cleared.
        /// </summary>
        public bool RegenerateArtifactIdentifiers()
        {
            bool success = true;
            try
            {
                foreach (RuleDocumentArtifact artifact in DocumentModel.SortedArtifacts)
                {
                    RegenerateArtifactIdentifier(artifact);
                }
            }
            catch (Exception e)
            {
                AddIn.ReportException(e);
                success = false;
            }
            finally
            {
                DocumentModel.BeginUpdate();
                DocumentModel.EndUpdate();

                Document.UndoClear();
            }

            return success;
        }

        /// <summary>
        /// The control is captured before the GUID changes. With the controller disabled, the Uuid
        /// property node and the artifact take the new GUID. The control tag, every property
        /// binding's XPath and any ruleflow id element are then updated. Finally the artifact is
        /// invalidated and its author and date properties are reset.
        /// </summary>
        private void RegenerateArtifactIdentifier(RuleDocumentArtifact artifact)
        {
            // Renew control tag
            Word.ContentControl control = artifact.Control;

            CustomXMLNode guidNode = DocumentStore.GetPropertyNode(artifact,
                "Uuid", "http://schemas.ilog.com/Rules/1.1/Properties");

            Guid newGuid = Guid.NewGuid();
            try
            {
                // The controller is switched off while the data node and the artifact's GUID
                // change. The finally block switches it back on even when a step throws.
                Controller.Enabled = false;

                // Renew content control mapping
                guidNode.Text = XmlConvert.ToString(newGuid);

                // This will change the artifact Guid.
                artifact.ChangeGuid(newGuid);
            }
            finally
            {
                Controller.Enabled = true;
            }

            // The tag is rebuilt from the new GUID and the artifact type.
            control.Tag = newGuid.CreateRuleArtifactTag(artifact.ArtifactType);

            foreach (RulePropertyBinding propertyBinding in artifact.PropertyBindings)
            {
                Word.ContentControl propertyControl = propertyBinding.PropertyControl;
                if (propertyControl != null)
                {
                    Word.XMLMapping mapping = propertyControl.XMLMapping;
                    string xpath = mapping.XPath;
                    if (xpath != null)
                    {
                        // Each property control is rebound to the same data part with the new GUID
                        // placed in its XPath. Controls with no XPath are left alone.
                        xpath = xpath.ReplaceUuidInXPath(newGuid);
                        mapping.SetMapping(xpath, mapping.PrefixMappings, DocumentStore.DocumentDataPart);
                    }
                }
            }

            if (artifact.IsA(RuleArtifactType.Ruleflow))
            {
                XmlDocument ruleflowXml = RuleDocumentStore.GetRuleflowDefinition(artifact);
                if (ruleflowXml != null)
                {
                    XmlElement idElt = RuleDocumentStore.GetRuleflowIdElement(ruleflowXml);
                    if (idElt != null)
                    {
                        // A stored ruleflow definition carries the artifact id too. It is
                        // rewritten and stored back. Definitions without an id element are stored
                        // back unchanged.
                        idElt.InnerText = XmlConvert.ToString(newGuid);
                    }
                    RuleDocumentStore.SetRuleflowDefinition(artifact, ruleflowXml, false);
                }
            }

            // This change the content control tags.
            artifact.Invalidate();

            // One timestamp is used for both the creation and the modification date. Both author
            // fields become Word's current user name.
            DateTime t = DateTime.Now;
            artifact.Properties["Author"] = _addIn.Application.UserName;
            artifact.Properties["LastModificationAuthor"] = _addIn.Application.UserName;
            artifact.Properties["CreationDate"] = t;
            artifact.Properties["LastModificationDate"] = t;
        }

        /// <summary>
        /// Calls formatAction on each rule, with screen updating and pagination off, and restores
        /// both afterwards. An empty sequence does nothing. While the progress dialog runs, each
        /// rule adds 20 to a local value. The dialog advances in steps of Maximum/20 while it lags
        /// by more than one step. Example: a maximum of 200 gives steps of 10. After the first rule
        /// the local value is 20, the dialog moves to 10 and stops.
        /// </summary>
        private void FormatRules(IEnumerable<RuleDocumentArtifact> rules, Action<RuleDocumentArtifact> formatAction)
        {
            if (rules.Any())
            {
                bool screenUpdating = _addIn.Application.ScreenUpdating;
                bool pagination = _addIn.Application.Options.Pagination;

                try
                {
                    _addIn.Application.ScreenUpdating = false;
                    _addIn.Application.Options.Pagination = false;

                    ProgressDialog progressDialog = AddIn.ProgressDialog;
                    float progressValue = 0;
                    // The increment stays 0 when no dialog is running, so the loop then never
                    // advances progress.
                    float progressIncrement = 0;
                    if (progressDialog.InProgress)
                    {
                        progressValue = progressDialog.ProgressValue;
                        progressIncrement = 20;
                    }

                    foreach (RuleDocumentArtifact rule in rules)
                    {
                        formatAction(rule);
                        if (progressDialog.InProgress)
                        {
                            progressValue += progressIncrement;
                            while ((progressValue - progressDialog.ProgressValue) >
                                (progressDialog.ProgressMaximum / 20))
                            {
                                progressDialog.IncrementProgress(progressDialog.ProgressMaximum / 20, null);
                            }
                        }
                    }
                }
                finally
                {
                    _addIn.Application.ScreenUpdating = screenUpdating;
                    _addIn.Application.Options.Pagination = pagination;
                    if (screenUpdating)
                    {
                        _addIn.Application.ScreenRefresh();
                    }
                }
            }
        }

        /// <summary>
        /// Clears and reparses the syntax styles of every rule in the current selection.
        /// </summary>
        public void ClearSyntaxStyle()
        {
            RuleDocumentArtifact[] rules = GetRuleArtifactsInRange(Application.Selection.Range);

            FormatRules(rules, ClearSyntaxStyle);
        }

        private void ClearSyntaxStyle(RuleDocumentArtifact rule)
        {
            // Styles are removed first. The rule is then parsed again with both flags set.
            Parser.ClearSyntaxStyles(rule);
            Parser.ParseRule(rule, true, true);
        }

        /// <summary>
        /// Reapplies the body styles of every rule in the current selection.
        /// </summary>
        public void ApplySyntaxStyle()
        {
            RuleDocumentArtifact[] rules = GetRuleArtifactsInRange(Application.Selection.Range);

            FormatRules(rules, ApplySyntaxStyle);
        }

        private void ApplySyntaxStyle(RuleDocumentArtifact rule)
        {
            Parser.ApplyBodyStyles(rule, true);
        }

        public bool HighlightSyntax
        {
            get { return _documentStore.HighlightSyntax; }
            // Only a real change is stored and reformats the document.
            set
            {
                if (_documentStore.HighlightSyntax != value)
                {
                    _documentStore.HighlightSyntax = value;
                    OnHighlightSyntaxChanged();
                }
            }
        }

        /// <summary>
        /// Reformats the document under the progress dialog, with a maximum of 20 units per
        /// artifact in the model, to match the 20 per rule that FormatRules adds.
        /// </summary>
        public void OnHighlightSyntaxChanged()
        {
            ProgressDialog progressDialog = AddIn.ProgressDialog;
            progressDialog.Message = WordAddInMessages.GetString("ProgessDialog.UpdateSyntaxHilight.Message");
            int totalRuleCount = DocumentModel.SortedArtifacts.Count;
            int totalRange = totalRuleCount * 20;
            progressDialog.Start(Application.GetHwnd(), 0, totalRange, 0, OnUpdateSyntaxHighlight);
        }

        private void OnUpdateSyntaxHighlight(object sender, EventArgs e)
        {
            DoUpdateSyntaxHighlight();
        }

        /// <summary>
        /// First moves the selection off any locked content control. The selection is collapsed to
        /// its start, and if a locked control is still there, the caret goes one character before
        /// that control. COM errors here are ignored. BRL rules are then reformatted for the
        /// current HighlightSyntax value, and the dialog stops even if formatting throws.
        /// </summary>
        private void DoUpdateSyntaxHighlight()
        {
            try
            {
                Word.Range range = _document.ActiveWindow.Selection.Range;
                Word.ContentControl lockedControl = range.GetFirstLockedControl();
                if (lockedControl != null)
                {
                    // Avoid selecting locked content control.
                    range.End = range.Start;
                    lockedControl = range.GetFirstLockedControl();
                    if (lockedControl != null)
                    {
                        range.Start = range.End = (lockedControl.Range.Start - 1);
                    }
                    range.Select();
                }
            }
            catch (COMException) { }

            try
            {
                // Filter out non updating rules
                IEnumerable<RuleDocumentArtifact> rules =
                    DocumentModel.SortedArtifacts.Where(artifact =>
                        artifact.IsA(RuleArtifactType.BrlRule));

                FormatRules(rules, UpdateHighlightSyntax);
            }
            finally
            {
                AddIn.ProgressDialog.Stop(true);
            }
        }

        /// <summary>
        /// With highlighting on, the body styles are applied with true. With it off, syntax styles
        /// are cleared and body styles are applied with false.
        /// </summary>
        private void UpdateHighlightSyntax(RuleDocumentArtifact rule)
        {
            if (HighlightSyntax)
            {
                Parser.ApplyBodyStyles(rule, true);
            }
            else
            {
                Parser.ClearSyntaxStyles(rule);
                Parser.ApplyBodyStyles(rule, false);
            }
        }

        /// <summary>
        /// Reformats the rules in the current selection with the default rule format.
        /// </summary>
        public void ApplyDefaultRuleFormat()
        {
            RuleDocumentArtifact[] rules = GetRuleArtifactsInRange(
                Application.Selection.Range);

            ApplyDefaultRuleFormat(rules);
        }

        /// <summary>
        /// Carries the artifacts from the call that starts the progress dialog to the dialog's
        /// callback. Start sizes the dialog at 20 units per artifact, and the callback calls
        /// DoApplyDefaultRuleFormat.
        /// </summary>
        private sealed class ApplyRuleFormatHandler
        {
            private readonly RuleDocumentManager _documentManager;
            private readonly RuleDocumentArtifact[] _artifacts;

            public ApplyRuleFormatHandler(RuleDocumentManager documentManager, RuleDocumentArtifact[] artifacts)
            {
                _documentManager = documentManager;

                // Copy array because the ProgressDialog is called asynchronously
                // and the user can possibly modify the selection in the mean time.
                _artifacts = new RuleDocumentArtifact[artifacts.Length];
                Array.Copy(artifacts, _artifacts, artifacts.Length);
            }

            public void Start(Word.Application application, ProgressDialog progressDialog)
            {
                int rulesCount = _artifacts.Length;
                progressDialog.Start(application.GetHwnd(), 0, rulesCount * 20, 0, OnApplyDefaultRuleFormat);
            }

            private void OnApplyDefaultRuleFormat(object sender, EventArgs e)
            {
                _documentManager.DoApplyDefaultRuleFormat(_artifacts);
            }
        }

        /// <summary>
        /// Starts the asynchronous reformatting through a handler that holds its own copy of the
        /// artifacts.
        /// </summary>
        private void ApplyDefaultRuleFormat(RuleDocumentArtifact[] artifacts)
        {
            ProgressDialog progressDialog = AddIn.ProgressDialog;
            progressDialog.Message = WordAddInMessages.GetString("ProgessDialog.ApplyDefaultRuleFormat.Message");
            ApplyRuleFormatHandler handler = new ApplyRuleFormatHandler(this, artifacts);
            handler.Start(Application, progressDialog);
        }

        /// <summary>
        /// Any exception is reported, and the dialog stops in every case.
        /// </summary>
        private void DoApplyDefaultRuleFormat(RuleDocumentArtifact[] artifacts)
        {
            try
            {
                FormatRules(artifacts, ApplyDefaultRuleFormat);
            }
            catch (Exception e)
            {
                AddIn.ReportException(e);
            }
            finally
            {
                AddIn.ProgressDialog.Stop(true);
            }
        }

        /// <summary>
        /// Rebuilds one artifact with the default format, keeping its GUID. The new fragment is
        /// inserted over the control range. Ruleflows reuse their current diagram XML. Rules reuse
        /// their body text, or the default text when there is none. No trailing paragraphs are
        /// added.
        /// </summary>
        public void ApplyDefaultRuleFormat(RuleDocumentArtifact artifact)
        {
            RuleDocumentModel model = DocumentModel;
            int index = model.GetArtifactPosition(artifact);
            // The last artifact has no neighbour to check.
            if (index >= 0 && index < model.SortedArtifacts.Count - 1)
            {
                RuleDocumentArtifact nextArtifact = model.SortedArtifacts[index + 1];
                // When the next control starts right after this one, a paragraph is inserted
                // first, so the inserted fragment stays apart from the following control.
                if (artifact.ControlRange.End == nextArtifact.ControlRange.Start - 1)
                {
                    artifact.ControlRange.InsertParagraphAfter();
                }
            }

            string docFragment;
            if (artifact.IsA(RuleArtifactType.Ruleflow))
            {
                string srcXml = null;
                // A ruleflow without a diagram control gets a fragment with no source, which has
                // no diagram.
                if (artifact.DiagramControl != null)
                {
                    srcXml = artifact.ControlRange.WordOpenXML;
                }
                docFragment = CreateNewRuleflowFragment(srcXml, artifact.Guid, false);
            }
            else
            {
                string ruleText = artifact.BodyText;

                // computed body text is terminated by \r.
                // Saving it as the default body text becomes slow as it is a
                // resource of the add-in dll. Call string.Replace() before to
                // avoid that.
                ruleText = ((ruleText != null) ? ruleText.Replace('\r', '\n') :
                    GetDefaultRuleText(artifact.ArtifactType));

                docFragment = CreateNewRuleFragment(
                    artifact.ArtifactType, ruleText, artifact.Guid, false);
            }
            if (docFragment != null)
            {
                artifact.ControlRange.InsertXML(docFragment, ref missing);
            }
        }

        /// <summary>
        /// Wraps the text of an existing body control in a new BAL rule fragment with a fresh GUID.
        /// CR characters become LF. The range is widened by one character on each side, so the
        /// insertion replaces the body control including its boundaries. A null fragment changes
        /// nothing.
        /// </summary>
        internal void CreateRuleFromBody(Word.ContentControl bodyControl)
        {
            Word.Range range = bodyControl.Range;
            string bodyText = range.Text;
            if (bodyText != null)
            {
                bodyText = bodyText.Replace('\r', '\n');
            }
            string ruleFragment = CreateNewRuleFragment(RuleArtifactType.BalRule,
                bodyText, Guid.NewGuid(), false);
            if (ruleFragment != null)
            {
                range.Start -= 1;
                range.End += 1;
                range.InsertXML(ruleFragment, ref missing);
            }
        }

        #endregion

        #region Window Procedure Hooks

        /// <summary>
        /// Standard Win32 message sent when a window is being destroyed.
        /// </summary>
        private const int WM_DESTROY = 0x0002;

        /// <summary>
        /// Hooks every text-area window of the document's active window. The hooks are rebuilt when
        /// none exist yet, when the number of windows differs, or when any hooked handle is no
        /// longer among the windows. Old hooks are disposed first. The same handles in another
        /// order cause no rebuild. A null handle list, or a COMException, leaves the current hooks
        /// in place.
        /// </summary>
        private void UpdateTextAreaHooks()
        {
            try
            {
                IntPtr[] textAreaHwnds =
                    _document.ActiveWindow.GetHwnd().GetTextAreasHwnd();
                if (textAreaHwnds != null)
                {
                    bool updateHooks = false;
                    if (_textAreaWndProcHooks != null)
                    {
                        if (_textAreaWndProcHooks.Length == textAreaHwnds.Length)
                        {
                            foreach (WndProcHook hook in _textAreaWndProcHooks)
                            {
                                bool found = false;
                                foreach (IntPtr hwnd in textAreaHwnds)
                                {
                                    if (hwnd == hook.Handle)
                                    {
                                        found = true;
                                        break;
                                    }
                                }
                                if (!found)
                                {
                                    updateHooks = true;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            updateHooks = true;
                        }

                        if (updateHooks)
                        {
                            foreach (WndProcHook hook in _textAreaWndProcHooks)
                            {
                                hook.Dispose();
                            }
                        }
                    }
                    else
                    {
                        updateHooks = true;
                    }

                    if (updateHooks)
                    {
                        _textAreaWndProcHooks = new WndProcHook[textAreaHwnds.Length];
                        for (int i = 0; i < textAreaHwnds.Length; i++)
                        {
                            _textAreaWndProcHooks[i] = new WndProcHook();
                            _textAreaWndProcHooks[i].Install(textAreaHwnds[i]);
                            _textAreaWndProcHooks[i].HookInvoked += OnTextAreaHookInvoked;
                        }
                    }
                }

            } catch (COMException) {}
        }

        /// <summary>
        /// When a hooked window loses focus or is destroyed, a rehook is scheduled 100 ms later
        /// through one shared DelayedAction that is created once and reused. Every message,
        /// including those two, is then passed on to TextAreaHookInvoked subscribers.
        /// </summary>
        private void OnTextAreaHookInvoked(object sender, WndProcHookEventArgs e)
        {
            Message message = e.Message;
            if (message.Msg == Win32.WM_KILLFOCUS || message.Msg == WM_DESTROY)
            {
                if (_updateTextAreaHooksAction == null)
                {
                    _updateTextAreaHooksAction = new DelayedAction(100, OnUpdateTextAreaHooks, null);
                }
                _updateTextAreaHooksAction.Execute();
            }

            if (_textAreaHookInvoked != null)
            {
                _textAreaHookInvoked(sender, e);
            }
        }

        private void OnUpdateTextAreaHooks(object sender, EventArgs e)
        {
            UpdateTextAreaHooks();
        }

        /// <summary>
        /// The focused window's handle when it is one of the hooked text areas. Otherwise,
        /// including when there are no hooks, IntPtr.Zero.
        /// </summary>
        internal IntPtr ActiveTextAreaHwnd
        {
            get
            {
                if (_textAreaWndProcHooks != null)
                {
                    IntPtr hwndFocus = Win32.GetFocus();
                    foreach (WndProcHook hook in _textAreaWndProcHooks)
                    {
                        if (hook.Handle == hwndFocus) {
                            return hwndFocus;
                        }
                    }
                }
                return System.IntPtr.Zero;
            }
        }

        /// <summary>
        /// The focused text area if there is one, otherwise the handle of the first hook. It is
        /// IntPtr.Zero when there are no hooks or the hook array is empty.
        /// </summary>
        internal IntPtr FirstTextAreaHwnd
        {
            get
            {
                if (_textAreaWndProcHooks != null)
                {
                    IntPtr hwnd = ActiveTextAreaHwnd;
                    if (hwnd == System.IntPtr.Zero)
                    {
                        WndProcHook hook = _textAreaWndProcHooks.FirstOrDefault();
                        hwnd = (hook != null) ? hook.Handle : System.IntPtr.Zero;
                    }
                    return hwnd;
                }
                return System.IntPtr.Zero;
            }
        }

        #endregion

        #region BeforeContextMenu

        public event EventHandler<BeforeContextMenuArgs> BeforeContextMenu;

        /// <summary>
        /// All handlers share one argument object, so the last value any of them leaves in Cancel
        /// is returned. With no subscribers, cancel keeps the caller's value.
        /// </summary>
        public void OnBeforeContextMenu(Word.Selection selection, ref bool cancel)
        {
            if (BeforeContextMenu != null)
            {
                BeforeContextMenuArgs args = new BeforeContextMenuArgs(selection);
                BeforeContextMenu(this, args);
                cancel = args.Cancel;
            }
        }

        #endregion

        #region IVocabularyProviderService Members

        /// <summary>
        /// Every element gets the document's single vocabulary, and the element argument is
        /// ignored.
        /// </summary>
        IlrVocabulary IVocabularyProviderService.GetVocabulary(RuleModelElement element)
        {
            return Vocabulary;
        }

        #endregion

        #region Document Check In Check Out

        /// <summary>
        /// Records the file's last-write time for SavedSinceOpened. If reading the file information
        /// fails, the current time is recorded instead.
        /// </summary>
        internal void Stamp()
        {
            try
            {
                FileInfo fileInfo = new FileInfo(_document.FullName);
                _docTimeStamp = fileInfo.LastWriteTime;
            }
            catch
            {
                _docTimeStamp = DateTime.Now;
            }
        }

        /// <summary>
        /// Saves the document under a draft name generated from the first artifact's name with a
        /// ".docx" extension. It then clears the undo stack and updates DocumentFullName. The model
        /// must hold at least one artifact, because item 0 is read. The server controller is marked
        /// as saved-as-draft before SaveAs runs.
        /// </summary>
        internal void DoSaveAsDraft()
        {
            RuleDocumentArtifact rule = DocumentModel.SortedArtifacts[0];
            object draftName = RsoServerController.GenerateDraftDocumentName(rule.Name, ".docx", false);
            object saveAsDraft = true;
            ServerController.SavedAsDraft = true;
            // The value named saveAsDraft is passed in SaveAs's fifth position, which Word defines
            // as AddToRecentFiles. All other optional parameters get Type.Missing.
            _document.SaveAs(ref draftName, ref missing, ref missing,
                ref missing, ref saveAsDraft, ref missing, ref missing,
                ref missing, ref missing, ref missing, ref missing,
                ref missing, ref missing, ref missing, ref missing,
                ref missing);
            _document.UndoClear();
            DocumentFullName = (string)draftName;
        }

        internal bool CanCheckIn
        {
            get { return ((ServerController != null) && ServerController.CheckedOut); }
        }

        /// <summary>
        /// Asks the add-in to check the document in. Only on success is the document closed,
        /// without saving.
        /// </summary>
        internal void CheckIn()
        {
            RsoServerRequestResult result = AddIn.CheckIn(this, true);
            if (result.Success)
            {
                WordUtilities.CloseDocument(Document, false);
            }
        }

        /// <summary>
        /// Asks for confirmation, then discards the check-out through the add-in. On success the
        /// document is closed without saving. Cancelling the prompt changes nothing.
        /// </summary>
        internal void DiscardCheckOut()
        {
            string confirm = RsoAddInMessages.GetString("DiscardCheckOut.Confirm");
            DialogResult confirmResult = AddIn.ShowMessage(null, confirm, null,
                MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
            if (confirmResult != DialogResult.OK)
            {
                return;
            }

            RsoServerRequestResult result = AddIn.DiscardCheckOut(this);
            if (result.Success)
            {
                WordUtilities.CloseDocument(Document, false);
            }
        }

        #endregion

        #region RulePositionComparer private class

        /// <summary>
        /// Comparer for Array.BinarySearch between a rule artifact and an int position, in either
        /// argument order. A position inside the rule's [Start, End], ends included, compares
        /// equal. A rule that starts after the position is greater. A rule that ends before it is
        /// less. Two artifacts, or two ints, compare as 0.
        /// </summary>
        private sealed class RulePositionComparer: IComparer
        {
            public static readonly RulePositionComparer Instance = new RulePositionComparer();

            public int Compare(object x, object y)
            {
                if (x is int)
                {
                    // When the position comes first, the result is negated, so the sign still
                    // describes the first argument relative to the second.
                    return -ComparePosition((RuleDocumentArtifact)y, (int)x);
                }
                else if (y is int)
                {
                    return ComparePosition((RuleDocumentArtifact)x, (int)y);
                }
                return 0;
            }

            private static int ComparePosition(RuleDocumentArtifact rule, int position)
            {
                Word.Range range = rule.Range;
                if (range.Start > position)
                {
                    return 1;
                }
                else if (range.End < position)
                {
                    return -1;
                }
                return 0;
            }
        }

        #endregion

        #region Helper nested class ValueExtensionErrorLog

        /// <summary>
        /// Collects error-severity messages from value extensions for as long as it is alive. The
        /// constructor installs a fresh ErrorMessageLog on the static BomValueExtensionManager and
        /// subscribes to it. Messages of lower severity are ignored. Dispose sets the static log to
        /// null, so the constructor wraps it around Initialize in a using block.
        /// </summary>
        private class ValueExtensionErrorLog: IDisposable
        {
            private readonly List<ErrorMessage> _errors;

            public ValueExtensionErrorLog()
            {
                _errors = new List<ErrorMessage>();
                BomValueExtensionManager.MessageLog = new ErrorMessageLog();
                BomValueExtensionManager.MessageLog.MessageEvent += OnBomValueExtensionMessage;
            }

            private void OnBomValueExtensionMessage(object sender, ErrorMessageEventArgs args)
            {
                if (args.Message.Severity == ErrorMessageSeverity.Error)
                {
                    _errors.Add(args.Message);
                }
            }

            public ICollection<ErrorMessage> Errors
            {
                get { return _errors; }
            }

            #region IDisposable Members

            public void Dispose()
            {
                // Removes the static log, so later value-extension messages are no longer
                // collected into this instance.
                BomValueExtensionManager.MessageLog = null;
            }

            #endregion Dispose
        }

        #endregion
    }
}
