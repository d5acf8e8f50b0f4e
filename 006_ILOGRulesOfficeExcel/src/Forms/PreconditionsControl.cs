/*
 * A task pane control that shows the preconditions of the active workbook's decision table in a
 * rule editor and lets the user edit and commit them. Activating a sheet reloads the text from the
 * workbook store's DTEdit and leaves the editor read-only. The Edit link unlocks it, Enter runs a
 * DTSetPreconditionsCommand and marks the sheet's rule element modified, and Cancel reloads. The
 * editor requests parser input, parser configuration and prediction configuration through events
 * that are answered from the document's expression manager; these handlers are attached on each
 * load and detached before it. Workbook activation subscribes to rename events, which disable the
 * pane while a worksheet is being renamed.
 */
using System.Drawing;
using System.Windows.Forms;
using ILOG.Rules.Blx.Forms;
using ILOG.Rules.Brl;
using ILOG.Rules.Brl.Parsing;
using ILOG.Rules.Commands;
using ILOG.Rules.Dt;
using ILOG.Rules.Dtx;
using ILOG.Rules.Dtx.Commands;
using ILOG.Rules.Dtx.Forms;
using Microsoft.Office.Interop.Excel;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using System.ComponentModel;
using System;
using System.Linq;
using ILOG.Rules.Office.Common;
using ILOG.Rules.Office.Common.Forms;
using ILOG.Rules.Office.Excel.Data;
using ILOG.Rules.Office.Excel.Utilities;
using ILOG.Rules.Office.Excel.Edit;
using ILOG.Rules.Dtx.RuleTeamServer;

namespace ILOG.Rules.Office.Excel.Forms
{
    /// <summary>
    /// Implements the <see cref="PreconditionsControl"/> class.
    /// This control edits the preconditions of the decision table in the active workbook.
    /// </summary>
    internal class PreconditionsControl : UserControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel _preconditionsToolbarPanel;
        private System.Windows.Forms.LinkLabel _cancelLinkLabel;
        private System.Windows.Forms.LinkLabel _enterLinkLabel;
        private System.Windows.Forms.LinkLabel _editLinkLabel;

        private readonly AddIn _addIn;

        /// <summary>
        /// Created once with the control; on each reload its handlers, model and parser are
        /// replaced instead of creating a new editor.
        /// </summary>
        private readonly ExcelRuleEditor _preconditionsEditor = new ExcelRuleEditor();
        /// <summary>
        /// Refreshed by UpdatePreconditions; null when there is no workbook manager or store, which
        /// turns the Enter link and the three query handlers into no-ops.
        /// </summary>
        private DTEdit _dtEdit;


		public PreconditionsControl( AddIn addIn )
        {
	        _addIn = addIn;
            CreateRuleEditorControl();
            InitializeComponent();
            // The pane follows the add-in's active sheet and workbook.
            _addIn.SheetActivated += OnSheetActivated;
            _addIn.WorkbookActivated += OnWorkbookActivated;
            // This event comes from the Excel application itself rather than the add-in, so it
            // fires for every workbook; the handler therefore checks which workbook it is.
            AddIn.Application.WorkbookDeactivate += OnWorkbookDeactivated;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Text, sizes and positions come from the control's resource file through ApplyResources;
        /// the three link click handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PreconditionsControl));
            this._preconditionsToolbarPanel = new System.Windows.Forms.Panel();
            this._cancelLinkLabel = new System.Windows.Forms.LinkLabel();
            this._enterLinkLabel = new System.Windows.Forms.LinkLabel();
            this._editLinkLabel = new System.Windows.Forms.LinkLabel();
            this._preconditionsToolbarPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _preconditionsToolbarPanel
            // 
            this._preconditionsToolbarPanel.AccessibleDescription = null;
            this._preconditionsToolbarPanel.AccessibleName = null;
            resources.ApplyResources(this._preconditionsToolbarPanel, "_preconditionsToolbarPanel");
            this._preconditionsToolbarPanel.BackgroundImage = null;
            this._preconditionsToolbarPanel.Controls.Add(this._cancelLinkLabel);
            this._preconditionsToolbarPanel.Controls.Add(this._enterLinkLabel);
            this._preconditionsToolbarPanel.Controls.Add(this._editLinkLabel);
            this._preconditionsToolbarPanel.Font = null;
            this._preconditionsToolbarPanel.Name = "_preconditionsToolbarPanel";
            // 
            // _cancelLinkLabel
            // 
            this._cancelLinkLabel.AccessibleDescription = null;
            this._cancelLinkLabel.AccessibleName = null;
            resources.ApplyResources(this._cancelLinkLabel, "_cancelLinkLabel");
            this._cancelLinkLabel.Font = null;
            this._cancelLinkLabel.Name = "_cancelLinkLabel";
            this._cancelLinkLabel.TabStop = true;
            this._cancelLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this._cancelLinkLabel_LinkClicked);
            // 
            // _enterLinkLabel
            // 
            this._enterLinkLabel.AccessibleDescription = null;
            this._enterLinkLabel.AccessibleName = null;
            resources.ApplyResources(this._enterLinkLabel, "_enterLinkLabel");
            this._enterLinkLabel.Font = null;
            this._enterLinkLabel.Name = "_enterLinkLabel";
            this._enterLinkLabel.TabStop = true;
            this._enterLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this._enterLinkLabel_LinkClicked);
            // 
            // _editLinkLabel
            // 
            this._editLinkLabel.AccessibleDescription = null;
            this._editLinkLabel.AccessibleName = null;
            resources.ApplyResources(this._editLinkLabel, "_editLinkLabel");
            this._editLinkLabel.Font = null;
            this._editLinkLabel.Name = "_editLinkLabel";
            this._editLinkLabel.TabStop = true;
            this._editLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this._editLinkLabel_LinkClicked);
            // 
            // PreconditionsControl
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this._preconditionsToolbarPanel);
            this.Name = "PreconditionsControl";
            this._preconditionsToolbarPanel.ResumeLayout(false);
            this._preconditionsToolbarPanel.PerformLayout();
            this.ResumeLayout(false);
        }

		private void CreateRuleEditorControl ()
		{
			SuspendLayout ();

			// 
			// _preconditionRuleEditor
			// 
			this._preconditionsEditor.BackColor = System.Drawing.Color.White;
			this._preconditionsEditor.ForeColor = System.Drawing.Color.Black;
			this._preconditionsEditor.AcceptsTab = true;
			this._preconditionsEditor.Text = "";
			this._preconditionsEditor.Visible = true;
			// A maximum size of 0 by 0 means no upper limit, and Fill docking lets the editor take
			// the space the other docked controls leave.
			this._preconditionsEditor.MaximumSize = new System.Drawing.Size (0, 0);
			this._preconditionsEditor.Dock = System.Windows.Forms.DockStyle.Fill;
			this._preconditionsEditor.CompactWmPaintEvents = false;
			this.Controls.Add (this._preconditionsEditor);

			ResumeLayout ();

		}

        #region ActiveWorkbookManager events

        // Called when a worksheet is activated.
        private void OnSheetActivated(Object sender, EventArgs e)
        {
            // Make sure that the precondition editor only becomes editable when
            // the precondition label is pressed.
            SetPreconditionsEditable(false);
            // The second call is the one that counts: it recomputes locking from the newly loaded
            // document, so the Edit link follows the new table's LockPreconditions flag.
            UpdatePreconditions();
            SetPreconditionsEditable(false);
        }

        // Called when the Workbook is activated.
        private void OnWorkbookActivated(object sender, EventArgs e)
        {
            // Null when no workbook is managed, in which case nothing is subscribed.
            WorkbookManager manager = this._addIn.ActiveWorkbookManager;

            if (manager != null)
            {
                manager.WorksheetNameChanging += new EventHandler(this.OnWorksheetNameChanging);
                manager.WorksheetNameChanged += new EventHandler(this.OnWorksheetNameChanged);
            }
            
        }

        // Called when the Workbook is deactivated.
        private void OnWorkbookDeactivated(Workbook Wb)
        {
            WorkbookManager manager = this._addIn.ActiveWorkbookManager;

            // Generic protection in case the caller didn't. Since the taskpane is a view for
            // the AddIn, we should try to handle detaching from the model here too.
            if (manager != null && ! Equals(manager.Workbook, Wb))
            {
                // A workbook other than the managed one is closing, so the rename subscriptions
                // are kept.
                return;
            }

            if (manager != null)
            {
                // Removing a new delegate for the same method and target removes the one added in
                // OnWorkbookActivated.
                manager.WorksheetNameChanging -= new EventHandler(this.OnWorksheetNameChanging);
                manager.WorksheetNameChanged -= new EventHandler(this.OnWorksheetNameChanged);
            }

        }

        private void OnWorksheetNameChanging(object sender, EventArgs e)
        {
            // Stays disabled from the start of a worksheet rename until OnWorksheetNameChanged.
            Enabled = false;
        }

        private void OnWorksheetNameChanged(object sender, EventArgs e)
        {
            Enabled = true;
        }

        #endregion

        // Update the text field based on the current active workbook.
        private void UpdatePreconditions()
        {
            var store = this._addIn.ActiveWorkbookManager != null ? this._addIn.ActiveWorkbookManager.WorkbookStore : null;
            this._dtEdit = store != null ? store.DTEdit : null;

            // InitializePreconditionsEditor adds its handlers with += on every call, so the earlier
            // ones are released first.
            ReleasePreconditionsEditor();
            if ( this._dtEdit != null )
            {
				// Handlers go on before Initialize, so the editor can query them from the start.
				InitializePreconditionsEditor();
				DTPreconditions dtPreconditions = _dtEdit.Document.Preconditions;
				// A document without preconditions shows empty text.
				_preconditionsEditor.SetTextCore( (dtPreconditions != null) ? dtPreconditions.ExpressionText : string.Empty );
            }
            else
            {
				// With no decision table the editor is cleared and, after the release above, has
				// no handlers, model or parser.
				_preconditionsEditor.SetTextCore( string.Empty );
            }
        }

        #region Nested class DTExpressionEventArgs

        /// <summary>
        /// Implements the <see cref="DTExpressionEventArgs"/>.
        /// Carries a decision table element with an event.
        /// </summary>
        public class DTExpressionEventArgs : EventArgs
        {
            public DTExpressionEventArgs( DTElement element )
            {
                this.Element = element;
            }

            public DTElement Element { get; private set; }
        }
        #endregion
        #region Nested type: DTExpressionEventHandler

        public delegate void DTExpressionEventHandler(object sender, DTExpressionEventArgs e);
        #endregion

        #region Event handlers



        private void _enterLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (_dtEdit != null)
            {
                // The command is built from the editor's current text and executed immediately.
                var command = new DTSetPreconditionsCommand( _dtEdit.Document,
                                                      _preconditionsEditor.Text );
                command.Execute();
                // Mark the workbook dirty so we know we need to save when changes have been made.
                var worksheet = AddIn.Application.ActiveSheet as Worksheet;
                // The modified flag goes on the rule element of the sheet that is active when
                // Enter is clicked.
                var wre = this._addIn.ActiveWorkbookManager.GetRuleWorkbookElement( worksheet);
                wre.IsModified = true;

                SetPreconditionsEditable(false);
            }
        }

        private void _cancelLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            SetPreconditionsEditable(false);
            // Edits are discarded by reloading the text from the document, which also re-attaches
            // the editor handlers.
            UpdatePreconditions();
        }

        private void _editLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Locking can still force the editor to read-only in SetPreconditionsEditable.
            SetPreconditionsEditable(true);
        }
        #endregion

        private void SetPreconditionsEditable( bool editable )
        {
            bool readOnly = false;
            if ( _dtEdit != null )
            {
                // Read-only only when the document both applies locking and locks preconditions;
                // with no decision table it is never read-only.
                readOnly = _dtEdit.Document.ApplyLocking && _dtEdit.Document.LockPreconditions;
            }
            if ( readOnly ) 
                editable = false;
			DTRuleEditorConfiguration.SetRuleEditorBackColor (_preconditionsEditor, editable ? Color.White : RsoUITheme.PaneBackground);
            _preconditionsEditor.ReadOnly = !editable;
            // Example: a locked document forces editable to false and disables all three links; an
            // unlocked one with editable false enables only Edit; with editable true, Enter and
            // Cancel are enabled and Edit is disabled.
            _editLinkLabel.Enabled = !readOnly && !editable;
            _enterLinkLabel.Enabled = editable;
            _cancelLinkLabel.Enabled = editable;
        }

        internal RuleEditor PreconditionEditor
        {
            get { return _preconditionsEditor; }
        }

		private void InitializePreconditionsEditor()
		{
			DTDocument dtDocument = _dtEdit != null ? _dtEdit.Document : null;
			_preconditionsEditor.QueryBRLParserInput += HandleQueryBRLParserInput;
			_preconditionsEditor.QueryParserConfiguration += HandleQueryParserConfiguration;
			_preconditionsEditor.QueryPredictionConfiguration += HandleQueryPredictionConfiguration;
			// Each load gets a new CommandManager and PredictionsViewHost; model and parser are
			// null when there is no document.
			_preconditionsEditor.Initialize( dtDocument != null ? dtDocument.Environment.RuleModel : null,
				dtDocument != null ? dtDocument.Environment.GetRuleParser( dtDocument.Culture ) : null, new CommandManager(), new PredictionsViewHost(), null );
		}

		private void ReleasePreconditionsEditor()
		{
			// Removing handlers that were never added has no effect, so this can run before the
			// first Initialize.
			_preconditionsEditor.QueryBRLParserInput -= HandleQueryBRLParserInput;
			_preconditionsEditor.QueryParserConfiguration -= HandleQueryParserConfiguration;
			_preconditionsEditor.QueryPredictionConfiguration -= HandleQueryPredictionConfiguration;
			_preconditionsEditor.RuleModel = null;
			_preconditionsEditor.Parser = null;
		}

		/// <summary>
		/// Supplies the prediction configuration for the preconditions editor.
		/// </summary>
		private void HandleQueryPredictionConfiguration( object sender, QueryPredictionConfigurationEventArgs e )
		{
			if ( _dtEdit != null )
			{
				RuleEditor ruleEditor = ( RuleEditor )sender;
				IlrDTExpressionManager dtExpressionManager = _dtEdit.Document.ExpressionManager;
				// The prediction configuration depends on the editor's current prediction offset.
				e.PredictionConfiguration = ( IlrBRLPredictionConfigurationDef )dtExpressionManager.InitExpressionPredictionConfiguration( ruleEditor.PredictionOffset, null );
			}
		}

		/// <summary>
		/// Supplies the parser configuration for the preconditions editor.
		/// </summary>
		private void HandleQueryParserConfiguration( object sender, QueryParserConfigurationEventArgs e )
		{
			// When _dtEdit is null the event args are left unchanged.
			if ( _dtEdit != null )
			{
				IlrDTExpressionManager dtExpressionManager = _dtEdit.Document.ExpressionManager;
				e.ParserConfiguration = ( IlrBRLParserConfigurationDef )dtExpressionManager.InitPreconditionParserConfiguration( null );
			}
		}

		/// <summary>
		/// Supplies the parser input for the preconditions editor.
		/// </summary>
		private void HandleQueryBRLParserInput( object sender, QueryBRLParserInputEventArgs e )
		{
			if ( _dtEdit != null )
			{
				RuleEditor ruleEditor = ( RuleEditor )sender;
				IlrDTExpressionManager expressionManager = _dtEdit.Document.ExpressionManager;
				// The parser input is built from the editor's current text.
				IlrBRLDefaultParserInput brlParserInput = expressionManager.InitPreconditionParserInput( ruleEditor.Text, null );

				string[] dtElemCategories = this._addIn.GetRuleElementCategories ();

				// Limits parsing to the rule element categories reported by the add-in, using the
				// parser set during Initialize.
				brlParserInput.SetCategoryFilter( ruleEditor.Parser.CreateCategorySet( dtElemCategories ) );

				e.BRLParserInput = brlParserInput;
			}
		}
	}
}
