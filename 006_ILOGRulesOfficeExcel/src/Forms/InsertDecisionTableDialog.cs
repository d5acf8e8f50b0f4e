/*
 * Lets the user pick a worksheet by name as the target for inserting a decision table, or for
 * copying one when built in copy mode, and choose whether values are copied. Initialize sets the
 * mode-specific title and label from resources and fills the sorted list; in copy mode it also
 * adds a new-sheet entry. Apply stays disabled until an item is selected, and a double-click
 * closes the dialog with OK. Callers then read SelectedItem and CopyValues.
 */
using System;
using System.Collections.Generic;
using System.Text;

using ILOG.Rules.Office.Common.Forms;
using System.Windows.Forms;

namespace ILOG.Rules.Office.Excel.Forms
{
   public class InsertDecisionTableDialog : RsoDialog
   {
      #region Initialization

      #region Construction / Destruction

      protected override void Dispose(bool disposing)
      {
         if (disposing && components != null)
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      #endregion Construction / Destruction

      #region Design-time generated code

      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InsertDecisionTableDialog));
         this._copyValuesCheckBox = new System.Windows.Forms.CheckBox();
         this._sheetListBox = new System.Windows.Forms.ListBox();
         this._label = new System.Windows.Forms.Label();
         this._centerPanel.SuspendLayout();
         this.SuspendLayout();
         // 
         // _centerPanel
         // 
         resources.ApplyResources(this._centerPanel, "_centerPanel");
         this._centerPanel.BackgroundImage = null;
         this._centerPanel.Controls.Add(this._label);
         this._centerPanel.Controls.Add(this._sheetListBox);
         this._centerPanel.Controls.Add(this._copyValuesCheckBox);
         this._centerPanel.Font = null;
         this._centerPanel.AccessibleDescription = null;
         this._centerPanel.AccessibleName = null;
         // 
         // _copyValuesCheckBox
         // 
         resources.ApplyResources(this._copyValuesCheckBox, "_copyValuesCheckBox");
         this._copyValuesCheckBox.BackgroundImage = null;
         this._copyValuesCheckBox.Checked = true;
         this._copyValuesCheckBox.CheckState = CheckState.Checked;
         this._copyValuesCheckBox.Font = null;
         this._copyValuesCheckBox.Name = "_copyValuesCheckBox";
         this._copyValuesCheckBox.UseVisualStyleBackColor = true;
         this._copyValuesCheckBox.AccessibleDescription = null;
         this._copyValuesCheckBox.AccessibleName = null;
         // 
         // _sheetListBox
         // 
         resources.ApplyResources(this._sheetListBox, "_sheetListBox");
         this._sheetListBox.BackgroundImage = null;
         this._sheetListBox.Font = null;
         this._sheetListBox.FormattingEnabled = true;
         this._sheetListBox.Name = "_sheetListBox";
         this._sheetListBox.Sorted = true;
         this._sheetListBox.AccessibleDescription = null;
         this._sheetListBox.AccessibleName = null;
         // 
         // _label
         // 
         resources.ApplyResources(this._label, "_label");
         this._label.AutoEllipsis = true;
         this._label.Font = null;
         this._label.Name = "_label";
         this._label.AccessibleDescription = null;
         this._label.AccessibleName = null;
         // 
         // InsertDecisionTableDialog
         // 
         resources.ApplyResources(this, "$this");
         this.BackgroundImage = null;
         this.Icon = null;
         this.Name = "InsertDecisionTableDialog";
         this.AccessibleDescription = null;
         this.AccessibleName = null;
         this._centerPanel.ResumeLayout(false);
         this.ResumeLayout(false);

      }

      private System.ComponentModel.IContainer components;

      private CheckBox _copyValuesCheckBox;

      private Label _label;

      private ListBox _sheetListBox;
      private bool _copyDTToWorksheetMode;

      #endregion Design-time generated code

      #endregion Initialization

      #region Construction / Destruction

      /// <summary>
      /// Defaults to insert mode.
      /// </summary>
      public InsertDecisionTableDialog() : this(false)
      {
      }

      public InsertDecisionTableDialog(bool copyToWorksheet)
      {
         // Set before InitializeComponent; Initialize reads it to choose resource keys.
         _copyDTToWorksheetMode = copyToWorksheet;
         InitializeComponent();
      }

      #endregion Construction / Destruction

      #region Implementation

      internal void Initialize(List<string> sheets)
      {
         string key = _copyDTToWorksheetMode ? "InsertDecisionTableDialog.Title.CopyDT" : 
            "InsertDecisionTableDialog.Title.InsertDT";
         Text = ExcelAddInResources.GetString(key);

         key = _copyDTToWorksheetMode ? "InsertDecisionTableDialog.Label.CopyDT" :
            "InsertDecisionTableDialog.Label.InsertDT";
         _label.Text = ExcelAddInResources.GetString(key);
         _sheetListBox.Items.Clear();
         foreach (string sheet in sheets)
         {
            _sheetListBox.Items.Add(sheet);
         }

         // The list is sorted, so the new-sheet entry takes its alphabetical place among the sheet
         // names rather than staying last.
         if (_copyDTToWorksheetMode)
         {
            key = "InsertDecisionTableDialog.NewSheetName";
            _sheetListBox.Items.Add(ExcelAddInResources.GetString(key));
         }
         // Nothing is selected at first, which keeps Apply disabled.
         _sheetListBox.ClearSelected();
      }

      protected override void OnLoad(EventArgs e)
      {
         base.OnLoad(e);
         _sheetListBox.SelectedIndexChanged += OnSelectedIndexChanged;
         _sheetListBox.DoubleClick += OnListBoxDoubleClick;
         // Apply is enabled only by OnSelectedIndexChanged once something is selected.
         Apply.Enabled = false;
         ShowHelpButton = false;
      }

      private void OnListBoxDoubleClick(object sender, EventArgs e)
      {
         // Setting DialogResult to OK ends a modal ShowDialog with that result. Hide only hides
         // the form, so SelectedItem and CopyValues stay readable.
         this.DialogResult = DialogResult.OK;
         Hide();
      }

      private void OnSelectedIndexChanged(object sender, EventArgs e)
      {
         Apply.Enabled = (_sheetListBox.SelectedItem != null);
      }

      protected override string HelpKeyword
      {
         get { return "ilog.rules.office.excel.insertdecisiontable"; }
      }

      internal string SelectedItem
      {
         get
         {
            if (_sheetListBox.SelectedItem == null)
            {
               // Returns an empty string rather than null when nothing is selected.
               return String.Empty;
            }
            return Convert.ToString(_sheetListBox.SelectedItem);
         }
      }

      internal bool CopyValues
      {
         get { return _copyValuesCheckBox.Checked; }
      }

      #endregion Implementation
   }
}
