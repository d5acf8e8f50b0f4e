using System;
using System.ComponentModel;
using ILOG.Rules.Office.Common.Forms;
using ILOG.Rules.Office.Common;
using System.Windows.Forms;

namespace ILOG.Rules.Office.Word.Forms
{
  /// <summary>
  /// Dialog box to choose the type of content control for an artifact's
  /// read-only property.
  /// </summary>
  internal class InsertReadOnlyPropertyDialog : RsoDialog
  {
    private IContainer components;
    private RadioButton _standardRadioButton;
    private RadioButton _lockedRadioButton;

    /// <summary>
    /// Initialize a new instance of <see cref="InsertReadOnlyPropertyDialog"/>
    /// without add-in.
    /// </summary>
    public InsertReadOnlyPropertyDialog()
      : this(null)
    {
    }

    /// <summary>
    /// Initialize a new instance of <see cref="InsertReadOnlyPropertyDialog"/>
    /// for the specified add-in.
    /// </summary>
    /// <param name="addIn">
    /// The add-in.
    /// </param>
    public InsertReadOnlyPropertyDialog(WordAddIn addIn)
      : base(addIn, true)
    {
      // The designer code makes the locked and standard radio buttons, which share the centre
      // panel and so behave as one exclusive group.
      InitializeComponent();
    }

    /// <summary>
    /// Gets whether a locked content control will be inserted.
    /// </summary>
    /// <value>
    /// <c>true</c> when a locked content control will be inserted.
    /// </value>
    public bool UseLockedControl
    {
      // The locked option is checked by default in InitializeComponent, so this is true unless the
      // user picks the standard option.
      get { return _lockedRadioButton.Checked; }
    }

    /// <summary>
    /// Gets the HTML help keyword for the this dialog.
    /// </summary>
    /// <value>
    /// The HTML help keyword for the this dialog.
    /// </value>
    protected override string HelpKeyword
    {
      get { return "ilog.rules.office.word.insertreadonlyproperty"; }
    }

    /// <summary>
    /// See <see cref="M:System.IDisposable.Dispose"/>
    /// Clean up any resources being associated with this object.
    /// </summary>
    /// <param name="disposing">
    /// True when called from user code,
    /// False when called by an internal mechanism of the framework.
    /// </param>
    protected override void Dispose(bool disposing)
    {
      // Only designer components are owned here; the add-in passed to the base is not disposed by
      // this dialog.
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InsertReadOnlyPropertyDialog));
      this._lockedRadioButton = new System.Windows.Forms.RadioButton();
      this._standardRadioButton = new System.Windows.Forms.RadioButton();
      System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
      System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
      this._centerPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // _centerPanel
      // 
      this._centerPanel.AccessibleDescription = null;
      this._centerPanel.AccessibleName = null;
      resources.ApplyResources(this._centerPanel, "_centerPanel");
      this._centerPanel.BackgroundImage = null;
      this._centerPanel.Controls.Add(label2);
      this._centerPanel.Controls.Add(label1);
      this._centerPanel.Controls.Add(this._standardRadioButton);
      this._centerPanel.Controls.Add(this._lockedRadioButton);
      this._centerPanel.Font = null;
      // 
      // label1
      // 
      label1.AccessibleDescription = null;
      label1.AccessibleName = null;
      resources.ApplyResources(label1, "label1");
      label1.Font = null;
      label1.Name = "label1";
      // 
      // label2
      // 
      label2.AccessibleDescription = null;
      label2.AccessibleName = null;
      resources.ApplyResources(label2, "label2");
      label2.Font = null;
      label2.Name = "label2";
      // 
      // _lockedRadioButton
      // 
      this._lockedRadioButton.AccessibleDescription = null;
      this._lockedRadioButton.AccessibleName = null;
      resources.ApplyResources(this._lockedRadioButton, "_lockedRadioButton");
      this._lockedRadioButton.BackgroundImage = null;
      this._lockedRadioButton.Checked = true;
      this._lockedRadioButton.Font = null;
      this._lockedRadioButton.Name = "_lockedRadioButton";
      this._lockedRadioButton.TabStop = true;
      this._lockedRadioButton.UseVisualStyleBackColor = true;
      // 
      // _standardRadioButton
      // 
      this._standardRadioButton.AccessibleDescription = null;
      this._standardRadioButton.AccessibleName = null;
      resources.ApplyResources(this._standardRadioButton, "_standardRadioButton");
      this._standardRadioButton.BackgroundImage = null;
      this._standardRadioButton.Font = null;
      this._standardRadioButton.Name = "_standardRadioButton";
      this._standardRadioButton.UseVisualStyleBackColor = true;
      // 
      // InsertReadOnlyPropertyDialog
      // 
      this.AccessibleDescription = null;
      this.AccessibleName = null;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackgroundImage = null;
      this.Icon = null;
      this.Name = "InsertReadOnlyPropertyDialog";
      this._centerPanel.ResumeLayout(false);
      this._centerPanel.PerformLayout();
      this.ResumeLayout(false);

    }
  }
}
