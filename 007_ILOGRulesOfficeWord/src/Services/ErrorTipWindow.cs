/*
 * A borderless popup tip shows a rule parsing error message beside a drop-down button that lists
 * fix proposals. ShowTip is the entry point: it sets the message, fills the drop-down through
 * RuleDocumentValidator, and sets Expanded, which decides whether the label and arrow show and
 * then resizes the window. Only after that does it place the window using the new size and show it
 * without taking focus. Hovering over the button expands the tip, and CloseTip hides it so the
 * same instance can be shown again.
 */
namespace ILOG.Rules.Office.Word.Services
{
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;

  using ILOG.Rules.Office.Common.Forms;
  using ILOG.Rules.Office.Word.Utilities;
  using ILOG.Rules.Windows;
  using ILOG.Rules.Parser;

  /// <summary>
  /// A tool tip window to assist the user with fixing rule errors.
  /// </summary>
  public class ErrorTipWindow : Form
  {
    private const uint WS_POPUP = 0x80000000;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private IContainer components = null;
    private ILOG.Rules.Windows.Forms.ClickTroughToolStrip _errorToolStrip;
    private ToolStripDropDownButton _suggestionDropDownButton;
    private ToolStripMenuItem noSuggestionToolStripMenuItem;
    private ToolStripLabel _errorLabel;

    /// <summary>
    /// Initializes a new instance of the <see cref="ErrorTipWindow"/> class.
    /// </summary>
    public ErrorTipWindow()
    {
      this.InitializeComponent();
      this.Font = RsoUITheme.DialogFont;
      // The renderer is set after InitializeComponent because the tool strip does not exist before
      // that call.
      this._errorToolStrip.Renderer = new Office.Word.Forms.TipRenderer(Color.Black, RsoUITheme.DialogBackground);
    }

    [Browsable(false)]
    public Image ErrorImage
    {
      set
      {
        this._suggestionDropDownButton.Image = value;
      }
    }

    /// <summary>
    /// Gets or sets the text associated with this control.
    /// </summary>
    /// <returns>The text associated with this control.</returns>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string TipText
    {
      get
      {
        return this._errorLabel.Text;
      }
      set
      {
        this._errorLabel.Text = value;
      }
    }

    /// <summary>
    /// Shows the window but does not give it focus.
    /// </summary>
    public void ShowNoActivate(IntPtr owner)
    {
      // When owner is zero, no owner is set and the tip is shown as a free-standing popup.
      if (owner != IntPtr.Zero)
      {
        // GWL_HWNDPARENT
        Win32.SetWindowLong(this.Handle, -8, owner);
      }
      // SW_SHOWNOACTIVATE
      Win32.ShowWindow(this.Handle, 4);
    }

    /// <summary>
    /// Adding the popup style to the creation parameters makes Windows create the form as a popup
    /// window rather than an overlapped one.
    /// </summary>
    protected override CreateParams CreateParams
    {
      get
      {
        CreateParams cp = base.CreateParams;
        // WS_POPUP
        cp.Style |= unchecked((int)WS_POPUP);
        return cp;
      }
    }

    private bool Expanded
    {
      set
      {
        // An empty message always hides the label, even when expanding, so the tip never shows a
        // blank white strip.
        this._errorLabel.Visible = String.IsNullOrEmpty(this._errorLabel.Text) ? false : value;
        this._suggestionDropDownButton.ShowDropDownArrow = value;
        this.UpdateSize();
      }
    }

    private void UpdateSize()
    {
      // The width is the button width plus 2, plus the label width if the label is visible; for
      // example, a 20-pixel button and a 150-pixel label give 172. The height is left unchanged.
      int width = this._suggestionDropDownButton.Width + 2;
      if (this._errorLabel.Visible)
      {
        width += this._errorLabel.Width;
      }
      this.Width = width;
    }

    public void ShowTip(IntPtr owner, RuleDocumentArtifact rule, RuleParsingError error, Point screenLocation, bool expanded)
    {
      // The text must be set before Expanded, because Expanded checks whether the label is empty.
      this._errorLabel.Text = error.Message;
      RuleDocumentValidator.FillFixProposalDropDown(this._suggestionDropDownButton.DropDown, rule, error);
      this.Expanded = expanded;
      // The location is computed from the size that Expanded has just updated, so a wider tip is
      // placed by its real width.
      this.Location = WordAddInUtilities.ComputeScreenLocation(screenLocation, this.Size);
      // If the tip is already showing, it is only updated and moved, not shown again.
      if (!this.Visible)
      {
        this.ShowNoActivate(owner);
      }
    }

    public void CloseTip()
    {
      this.Visible = false;
    }

    private void OnDropDownMouseEnter(object sender, EventArgs e)
    {
      this.Expanded = true;
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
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
      ComponentResourceManager resources = new ComponentResourceManager(typeof(ErrorTipWindow));
      this._errorToolStrip = new ILOG.Rules.Windows.Forms.ClickTroughToolStrip();
      this._suggestionDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
      this.noSuggestionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this._errorLabel = new System.Windows.Forms.ToolStripLabel();
      this._errorToolStrip.SuspendLayout();
      this.SuspendLayout();
      // 
      // _errorToolStrip
      // 
      resources.ApplyResources(this._errorToolStrip, "_errorToolStrip");
      this._errorToolStrip.CanOverflow = false;
      this._errorToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this._errorToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._suggestionDropDownButton,
            this._errorLabel});
      this._errorToolStrip.Name = "_errorToolStrip";
      // 
      // _suggestionDropDownButton
      // 
      this._suggestionDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this._suggestionDropDownButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.noSuggestionToolStripMenuItem});
      resources.ApplyResources(this._suggestionDropDownButton, "_suggestionDropDownButton");
      this._suggestionDropDownButton.Margin = new System.Windows.Forms.Padding(0);
      this._suggestionDropDownButton.Name = "_suggestionDropDownButton";
      this._suggestionDropDownButton.MouseEnter += new System.EventHandler(this.OnDropDownMouseEnter);
      // 
      // noSuggestionToolStripMenuItem
      // 
      resources.ApplyResources(this.noSuggestionToolStripMenuItem, "noSuggestionToolStripMenuItem");
      this.noSuggestionToolStripMenuItem.Name = "noSuggestionToolStripMenuItem";
      // 
      // _errorLabel
      // 
      this._errorLabel.BackColor = System.Drawing.Color.White;
      this._errorLabel.Name = "_errorLabel";
      this._errorLabel.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
      this._errorLabel.Padding = new System.Windows.Forms.Padding(4, 0, 4, 0);
      resources.ApplyResources(this._errorLabel, "_errorLabel");
      // 
      // ErrorTipWindow
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.White;
      this.Controls.Add(this._errorToolStrip);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.Name = "ErrorTipWindow";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this._errorToolStrip.ResumeLayout(false);
      this._errorToolStrip.PerformLayout();
      this.ResumeLayout(false);

    }

  #endregion
  }

}
