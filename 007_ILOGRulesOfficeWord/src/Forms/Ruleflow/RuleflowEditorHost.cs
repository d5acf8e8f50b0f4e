/*
 * Hosts the ruleflow editor control inside a panel and wires it to the Word add-in. The
 * constructor registers the add-in's editor service, the ruleflow theme, a UI service with dialog
 * fonts and colours, and the host itself as the editor's IDiagrammerEditorService. It then applies
 * the add-in options and a syntax style sheet. Option changes reach the editor through
 * OnOptionsChanged until Dispose unsubscribes, and editor UI updates go back to the editor service
 * to track the selection and refresh the ribbon.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using ILOG.Diagrammer;
using ILOG.Diagrammer.Design;
using ILOG.Rules.Rfx.Forms;
using ILOG.Rules.Office.Common.Forms;
using ILOG.Rules.Office.Common.Forms.Design;
using ILOG.Rules.Office.Word.Services;

namespace ILOG.Rules.Office.Word.Forms.Ruleflow {
    /// <summary>Control that hosts the Ruleflow editor.</summary>
    public class RuleflowEditorHost : System.Windows.Forms.Panel, IDiagrammerEditorService {
        readonly RuleflowEditorService _editorService;
        readonly RsoRuleflowEditor _editor;
        IContainer components;

        // Needed for the Windows Forms designer.
        public RuleflowEditorHost()
            : this(null) {
        }

        // We need an overload that takes the editor service
        // since it is created by the addin before the control.
        internal RuleflowEditorHost(RuleflowEditorService editorService) {
            _editorService = editorService;

            InitializeComponent();

            _editor = new RsoRuleflowEditor();

            _editor.ServiceContainer.AddService(typeof(IRsoRuleflowEditorService), editorService);
            _editor.ServiceContainer.AddService(typeof(IRuleflowThemeService), editorService.DocumentManager.DocumentStore.RuleflowTheme);

            // Style entries are keyed by name. The title bar colour is the dialog background
            // darkened by 0.1, and the border and separator colours are the same background
            // darkened by 0.2.
            System.Windows.Forms.Design.IUIService uiService = new RsoUIService(_editorService.DocumentManager.AddIn);
            uiService.Styles["DialogFont"] = RsoUITheme.DialogFont;
            uiService.Styles["VsColorPanelGradientLight"] = RsoUITheme.DialogBackground;
            uiService.Styles["VsColorPanelTitleBar"] = ColorUtil.Darker(RsoUITheme.DialogBackground, 0.1f);
            uiService.Styles["VsColorPanelHyperLink"] = Color.Blue;
            uiService.Styles["VsColorPanelHyperLinkPressed"] = Color.Purple;
            uiService.Styles["VsColorPanelBorder"] = ColorUtil.Darker(RsoUITheme.DialogBackground, 0.2f);
            uiService.Styles["VsColorPanelSeparator"] = ColorUtil.Darker(RsoUITheme.DialogBackground, 0.2f);
            _editor.ServiceContainer.AddService(typeof(System.Windows.Forms.Design.IUIService), uiService);
            // Registering the host itself routes the editor's status bar, context menu and UI
            // update requests to the members implemented below.
            _editor.ServiceContainer.AddService(typeof(IDiagrammerEditorService), this);

            WordAddInOptions options = _editorService.DocumentManager.AddIn.WordOptions;
            options.OptionsChanged += OnOptionsChanged;
            // Calling the handler once with the current options gives the editor its initial
            // settings; later changes arrive through the event.
            OnOptionsChanged(options, EventArgs.Empty);

            _editor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Controls.Add(_editor);
            _editor.StyleSheet = _editorService.DocumentManager.Parser.ComputeSyntaxStyleSheet(false);
        }

        void OnOptionsChanged(object sender, EventArgs e) {
            WordAddInOptions options = (WordAddInOptions)sender;
            // Each option is copied straight onto the matching editor property, then the ribbon is
            // invalidated through the editor service.
            _editor.TemplateCompletion = options.TemplateCompletionEnabled;
            _editor.AutoCompletion = options.AutoDisplayCompletion;
            _editor.IncrementalLayout = options.IncrementalLayout;
            _editor.AutoLinkLayout = options.AutoLinkLayout;
            _editorService.InvalidateRibbon(null);
        }

        /// <summary>Gets the diagrammer designer.</summary>
        public RsoRuleflowEditor Editor {
            get { return _editor; }
        }

        #region IDiagrammerEditorService implementation

        IDesignerHost IDiagrammerEditorService.ActiveHost {
            get { return _editor.DesignerHost; }
        }

        bool IDiagrammerEditorService.AreCommandsEnabled {
            get {
                // From this host's side, commands are always enabled and the editor is never
                // read-only.
                return true;
            }
        }

        bool IDiagrammerEditorService.IsReadOnly {
            get { return false; }
        }

        void IDiagrammerEditorService.SetStatusBarText(string text) {
            // A null status text is turned into an empty string before it is written to the Word
            // status bar.
            if (text == null) text = string.Empty;
            _editorService.DocumentManager.Application.StatusBar = text;
        }

        /// <summary>
        /// Context menu requests are ignored, so no menu is shown.
        /// </summary>
        void IDiagrammerEditorService.ShowContextMenu(CommandID command, int x, int y) {
        }

        void IDiagrammerEditorService.UpdateUI() {
            ((IRsoRuleflowEditorService)_editorService).TrackSelection();
            _editorService.InvalidateRibbon(null);
            _editor.BeginValidate();
        }

        #endregion

        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
                if (_editorService != null) {
                    // The handler is removed because the options object holds a reference to this
                    // host through the event subscription.
                    _editorService.DocumentManager.AddIn.WordOptions.OptionsChanged -= OnOptionsChanged;
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // RuleflowEditorHost
            // 
            this.ResumeLayout(false);
        }
        #endregion
    }
}
