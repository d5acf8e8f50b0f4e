/*
 * Two modal dialogs built on RsoDialog. SaveIxbeLixGalleryDialog shows a rule's name, a shortened
 * description and a list of document templates, then hands the user's choices back through
 * EntryName, EntryDescription and Template. Its Apply button closes the dialog only after
 * CheckDuplicatedEntry has looked for an existing building block with the same name and the user
 * has confirmed any overwrite. SetDefaultRuleTextDialog edits a rule text, converting its line
 * endings between "\n" and the "\r\n" the text box needs, and can reset it to the parser's empty
 * BAL rule text.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ILOG.Rules.Office.Common.Data;
using ILOG.Rules.Office.Common.Forms;
using ILOG.Rules.Office.Word.Utilities;

namespace ILOG.Rules.Office.Word.Forms
{
   using Word = Microsoft.Office.Interop.Word;

   /// <summary>
   /// The SaveIxbeLixGalleryDialog class.
   /// </summary>
   internal class SaveIxbeLixGalleryDialog : RsoDialog
   {
      /// <summary>
      /// Combo box entry that pairs a Word template with its label; ToString supplies the text the
      /// combo box shows.
      /// </summary>
      private class SaveLocation
      {
         public SaveLocation(string displayText, Word.Template template)
         {
            DisplayText = displayText;
            Template = template;
         }

         public override string ToString()
         {
            return DisplayText;
         }

         public string DisplayText;
         public Word.Template Template;
      }

      /// <summary>
      /// Rule set through the Rule property; CheckDuplicatedEntry skips its lookup while this is
      /// null.
      /// </summary>
      private RuleDocumentArtifact _rule;

      /// <summary> 
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components;
      private System.Windows.Forms.TextBox _descriptionTextBox;
      private System.Windows.Forms.TextBox _nameTextBox;
      private System.Windows.Forms.Label _header;
      private System.Windows.Forms.Label _descriptionLabel;
      private System.Windows.Forms.Label _nameLabel;
      private System.Windows.Forms.Label label1;
      private System.Windows.Forms.ComboBox _saveInComboBox;

      /// <summary>
      /// With a null addIn the combo box stays empty, so Template returns null and
      /// CheckDuplicatedEntry falls back to the normal template.
      /// </summary>
      public SaveIxbeLixGalleryDialog(WordAddIn addIn)
        : base(addIn, false)
      {
         InitializeComponent();
         if (addIn != null)
         {
            // Retrieve available document templates
            _saveInComboBox.BeginUpdate();
            // Stays -1 if no normal template is listed, which leaves the combo box with no
            // selection. If several are listed, the last one is selected.
            int index = -1;
            foreach (Word.Template template in WordUtilities.GetAvailableTemplates(addIn.Application.ActiveDocument))
            {
               if (template.Type == Word.WdTemplateType.wdNormalTemplate)
               {
                  // Remember normal template index for default selection
                  index = _saveInComboBox.Items.Count;
               }
               _saveInComboBox.Items.Add(new SaveLocation(template.Name, template));
            }
            // Select normal template by default
            _saveInComboBox.SelectedIndex = index;
            _saveInComboBox.EndUpdate();
         }
      }


      /// <summary>
      /// Gets or sets the rule to save.
      /// </summary>
      /// <value>The rule to save.</value>
      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public RuleDocumentArtifact Rule
      {
         get
         {
            return _rule;
         }
         // Rejects null, then fills both text boxes. The name is cut to 32 characters. In the
         // description each "\r" becomes Environment.NewLine and each tab becomes two spaces. A
         // result over 255 characters keeps its first 251 and gets " ..." appended, so a
         // 300-character text shows as exactly 255.
         set
         {
            if (value == null)
               throw new ArgumentNullException();
            _rule = value;
            string name = _rule.Name;
            // Truncate name
            if (name != null && name.Length > 32)
               name = name.Substring(0, 32);
            _nameTextBox.Text = name;
            // Truncate description
            string description = value.RuleText;
            if (description != null)
            {
               // Ensure tabs are displayed correctly
               description = description.Replace("\r", Environment.NewLine).Replace("\t", "  ");
               if (description.Length > 255)
               {
                  // Add explicit "..."
                  description = description.Substring(0, 251) + " ...";
               }
            }
            _descriptionTextBox.Text = description;
         }
      }

      public string EntryName
      {
         get
         {
            return _nameTextBox.Text;
         }
      }

      public string EntryDescription
      {
         get
         {
            return _descriptionTextBox.Text;
         }
      }

      protected override string HelpKeyword
      {
         get { return "ilog.rules.office.word.saveinrulegallery"; }
      }

      public Word.Template Template
      {
         get
         {
            // Null when nothing is selected, for example when no normal template was found to
            // preselect.
            SaveLocation item = _saveInComboBox.SelectedItem as SaveLocation;
            if (item == null)
               return null;
            return item.Template;
         }
      }

      protected override void UpdateButtons()
      {
         base.UpdateButtons();
         // Clearing the Apply button's DialogResult stops it from closing the dialog by itself, so
         // OnApply decides whether to close.
         Apply.DialogResult = DialogResult.None;
      }

      /// <summary>
      /// Returns false only when an entry with this name exists in the target template and the user
      /// presses Cancel. Any COMException raised during the lookup is ignored and the check passes.
      /// </summary>
      private bool CheckDuplicatedEntry()
      {
         if (_rule != null)
         {
            try
            {
               // Check duplicated rule gallery entry
               Word.Template template = Template ?? WordUtilities.GetNormalTemplate(((WordAddIn)AddIn).Application);
               object entryName = EntryName;
               Word.BuildingBlock entry = template.BuildingBlockEntries.Item(ref entryName);
               if (entry != null)
               {
                  string message = WordAddInMessages.GetString("RuleGallery.EntryAlreadyExists");
                  if (MessageBox.Show(this, message, Text,
                     MessageBoxButtons.OKCancel,
                     MessageBoxIcon.Warning) == DialogResult.Cancel)
                     return false;
               }
            }
            catch (System.Runtime.InteropServices.COMException)
            { }
         }
         return true;
      }

      protected override void OnApply()
      {
         // Sets DialogResult only when the check passes, which closes the dialog with OK. A
         // cancelled warning leaves it open for editing.
         if (CheckDuplicatedEntry())
         {
            DialogResult = DialogResult.OK;
         }
      }

      protected override void OnLoad(EventArgs e)
      {
         base.OnLoad(e);
         // Updates enabled state
         _nameTextBox.TextChanged += OnEntryNameChanged;
         // Runs once so Apply starts disabled when the name box is already empty.
         CheckEntryName();
      }

      private void OnEntryNameChanged(object sender, EventArgs e)
      {
         CheckEntryName();
      }

      private void CheckEntryName()
      {
         // Apply can be null when this runs, so the enabled state is only set when the button
         // exists.
         if (Apply != null)
         {
            Apply.Enabled = !string.IsNullOrEmpty(EntryName);
         }
      }

      /// <summary> 
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      #region Windows Form Designer generated code

      /// <summary> 
      /// Required method for Designer support - do not modify 
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaveIxbeLixGalleryDialog));
         this._nameLabel = new System.Windows.Forms.Label();
         this._descriptionLabel = new System.Windows.Forms.Label();
         this._header = new System.Windows.Forms.Label();
         this._nameTextBox = new System.Windows.Forms.TextBox();
         this._descriptionTextBox = new System.Windows.Forms.TextBox();
         this.label1 = new System.Windows.Forms.Label();
         this._saveInComboBox = new System.Windows.Forms.ComboBox();
         this._centerPanel.SuspendLayout();
         this.SuspendLayout();
         // 
         // _centerPanel
         // 
         this._centerPanel.Controls.Add(this._saveInComboBox);
         this._centerPanel.Controls.Add(this.label1);
         this._centerPanel.Controls.Add(this._header);
         this._centerPanel.Controls.Add(this._descriptionTextBox);
         this._centerPanel.Controls.Add(this._nameTextBox);
         this._centerPanel.Controls.Add(this._descriptionLabel);
         this._centerPanel.Controls.Add(this._nameLabel);
         resources.ApplyResources(this._centerPanel, "_centerPanel");
         // 
         // _nameLabel
         // 
         this._nameLabel.Image = ILOG.Rules.Office.Word.Properties.Resources.RequiredFieldIcon;
         resources.ApplyResources(this._nameLabel, "_nameLabel");
         this._nameLabel.Name = "_nameLabel";
         // 
         // _descriptionLabel
         // 
         resources.ApplyResources(this._descriptionLabel, "_descriptionLabel");
         this._descriptionLabel.Name = "_descriptionLabel";
         // 
         // _header
         // 
         resources.ApplyResources(this._header, "_header");
         this._header.Name = "_header";
         // 
         // _nameTextBox
         // 
         resources.ApplyResources(this._nameTextBox, "_nameTextBox");
         this._nameTextBox.Name = "_nameTextBox";
         // 
         // _descriptionTextBox
         // 
         resources.ApplyResources(this._descriptionTextBox, "_descriptionTextBox");
         this._descriptionTextBox.Name = "_descriptionTextBox";
         // 
         // label1
         // 
         resources.ApplyResources(this.label1, "label1");
         this.label1.Name = "label1";
         // 
         // _saveInComboBox
         // 
         resources.ApplyResources(this._saveInComboBox, "_saveInComboBox");
         this._saveInComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this._saveInComboBox.FormattingEnabled = true;
         this._saveInComboBox.Name = "_saveInComboBox";
         // 
         // SaveIxbeLixGalleryDialog
         // 
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
         resources.ApplyResources(this, "$this");
         this.Name = "SaveIxbeLixGalleryDialog";
         this._centerPanel.ResumeLayout(false);
         this._centerPanel.PerformLayout();
         this.ResumeLayout(false);
      }
      #endregion
   } // class SaveIxbeLixGalleryDialog

   /// <summary>
   /// The SetDefaultRuleTextDialog class.
   /// </summary>
   internal class SetDefaultRuleTextDialog : RsoDialog
   {
      /// <summary>
      /// Text that OnReset restores, taken from the parser for the BAL rule type when the dialog is
      /// built.
      /// </summary>
      private readonly string _emptyRuleText;

      /// <summary> 
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components;
      private Panel panel1;
      private Button _resetButton;
      private TextBox _ruleTextBox;

      public SetDefaultRuleTextDialog()
         :this(null)
      {}

      public SetDefaultRuleTextDialog(RuleDocumentManager documentManager)
         : base(documentManager.AddIn, false)
      {
         _emptyRuleText = documentManager.Parser.GetEmptyRuleText(Model.RuleArtifactType.BalRule);
         InitializeComponent();
      }

      /// <summary>
      /// Gets or sets the default rule text.
      /// </summary>
      /// <value>The default rule text.</value>
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      [Browsable(false)]
      public string DefaultRuleText
      {
         // Turns the text box's "\r\n" line breaks into "\n" before returning.
         get
         {
            string text = _ruleTextBox.Text;
            if (text != null)
            {
               text = text.Replace("\r\n", "\n");
            }
            return text;
         }
         // Drops every "\r", then turns each "\n" into "\r\n" so the multiline text box shows the
         // breaks. "a\r\nb" and "a\nb" both display as two lines. Null shows as an empty box.
         set
         {
            if (value != null)
               value = value.Replace("\r", string.Empty).Replace("\n", "\r\n");
            _ruleTextBox.Text = value ?? string.Empty;
         }
      }

      protected override string HelpKeyword
      {
         get { return "ilog.rules.office.word.setdefaultruletext"; }
      }

      /// <summary>
      /// Goes through the DefaultRuleText setter, so the stored empty text gets the same
      /// line-ending conversion.
      /// </summary>
      private void OnReset(object sender, EventArgs e)
      {
         DefaultRuleText = _emptyRuleText;
      }

      /// <summary> 
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      #region Windows Form Designer generated code

      /// <summary> 
      /// Required method for Designer support - do not modify 
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         System.Windows.Forms.Label label;
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetDefaultRuleTextDialog));
         this.panel1 = new System.Windows.Forms.Panel();
         this._resetButton = new System.Windows.Forms.Button();
         this._ruleTextBox = new System.Windows.Forms.TextBox();
         label = new System.Windows.Forms.Label();
         this._centerPanel.SuspendLayout();
         this.panel1.SuspendLayout();
         this.SuspendLayout();
         // 
         // _centerPanel
         // 
         this._centerPanel.Controls.Add(this._ruleTextBox);
         this._centerPanel.Controls.Add(this.panel1);
         this._centerPanel.Controls.Add(label);
         resources.ApplyResources(this._centerPanel, "_centerPanel");
         // 
         // label
         // 
         resources.ApplyResources(label, "label1");
         label.Name = "label1";
         // 
         // panel1
         // 
         this.panel1.Controls.Add(this._resetButton);
         resources.ApplyResources(this.panel1, "panel1");
         this.panel1.Name = "panel1";
         // 
         // _resetButton
         // 
         this._resetButton.AutoEllipsis = true;
         resources.ApplyResources(this._resetButton, "_resetButton");
         this._resetButton.Name = "_resetButton";
         this._resetButton.UseVisualStyleBackColor = true;
         this._resetButton.Click += new System.EventHandler(OnReset);
         // 
         // _ruleTextBox
         // 
         this._ruleTextBox.AcceptsReturn = true;
         this._ruleTextBox.AcceptsTab = true;
         resources.ApplyResources(this._ruleTextBox, "_ruleTextBox");
         this._ruleTextBox.Name = "_ruleTextBox";
         // 
         // SetDefaultRuleTextDialog
         // 
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Name = "SetDefaultRuleTextDialog";
         this._centerPanel.ResumeLayout(false);
         this._centerPanel.PerformLayout();
         this.panel1.ResumeLayout(false);
         this.ResumeLayout(false);
      }

      #endregion
   } // class SetDefaultRuleTextDialog
}
