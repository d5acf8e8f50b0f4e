/*
 * Supplies the plain first page of the rule document repair wizard. It shows a title, text and an
 * image from resources without the top panel, does no work in either PerformWork step, and always
 * allows leaving.
 */
#pragma warning disable 1591
#region References

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ILOG.Rules.Windows.Forms.Wizards;

#endregion

namespace ILOG.Rules.Office.Word.Forms
{
  public class RuleDocumentRepairWelcomePage : UserControl, IWizardPage
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label _title;
    private System.Windows.Forms.Label _content;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.PictureBox pictureBox1;

    public RuleDocumentRepairWelcomePage()
    {
      InitializeComponent();
      Dock = DockStyle.Fill;
    }

    #region Wizard Page implementation
        
    public bool ShowTopPanel
    {
      get { return false; }
    }

    /// <summary>
    /// Nothing to apply here, so both work steps just report success.
    /// </summary>
    public bool PerformWork1(WizardBase wizard)
    {
      return true;
    }

    public bool PerformWork2(WizardBase wizard)
    {
      return true;
    }

    public string HeadingLabel
    {
      get { return String.Empty; }
    }

    public string DescriptionLabel
    {
      get { return String.Empty; }
    }

    /// <summary>
    /// Unlike its other labels, this page returns a fixed help keyword.
    /// </summary>
    public string HelpKeyword
    {
      get { return "ILOG.Rules.Office.Word.RuleDocumentRepairWizard"; }
    }

    public Image Icon
    {
      get { return null; }
    }

    /// <summary>
    /// Builds the title font from the wizard's font family, 3 points larger and bold, so it follows
    /// whatever font the wizard uses.
    /// </summary>
    public void Initialize(WizardBase wizard)
    {
      _title.Font = new Font(wizard.Font.FontFamily, wizard.Font.Size + 3f, FontStyle.Bold);
    }

    public bool OnEnterPage()
    {
      return true;
    }

    public ushort OnLeavePage()
    {
      return 1;
    }

    public bool CanLeavePage
    {
      get { return true; }
    }
    #endregion

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RuleDocumentRepairWelcomePage));
      this._title = new System.Windows.Forms.Label();
      this._content = new System.Windows.Forms.Label();
      this.panel1 = new System.Windows.Forms.Panel();
      this.pictureBox1 = new System.Windows.Forms.PictureBox();
      this.panel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
      this.SuspendLayout();
      // 
      // _title
      // 
      resources.ApplyResources(this._title, "_title");
      this._title.Name = "_title";
      // 
      // _content
      // 
      resources.ApplyResources(this._content, "_content");
      this._content.Name = "_content";
      // 
      // panel1
      // 
      this.panel1.BackColor = System.Drawing.Color.Transparent;
      resources.ApplyResources(this.panel1, "panel1");
      this.panel1.Controls.Add(this.pictureBox1);
      this.panel1.Name = "panel1";
      // 
      // pictureBox1
      // 
      resources.ApplyResources(this.pictureBox1, "pictureBox1");
      this.pictureBox1.Image = global::ILOG.Rules.Office.Word.Properties.Resources.RepairWizardWelcomeIcon;
      this.pictureBox1.Name = "pictureBox1";
      this.pictureBox1.TabStop = false;
      // 
      // RuleDocumentRepairWelcomePage
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.White;
      this.Controls.Add(this.panel1);
      this.Controls.Add(this._content);
      this.Controls.Add(this._title);
      this.Name = "RuleDocumentRepairWelcomePage";
      this.panel1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
      this.ResumeLayout(false);
    }
  }
}
#pragma warning restore 1591
