/*
 * A fixed progress dialog that a worker thread can drive while the form runs on the UI thread.
 * IncrementProgress and SetupProgressRange use Invoke when called from another thread; the Result
 * setter does so as well, and also when the handle is missing and it runs off the creating thread.
 * These calls first wait in 10 ms sleeps until the window handle exists. Setting Result stores a
 * value and closes the form. The icon in the left panel is re-centred on load, on panel resize and
 * when the icon changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ILOG.Rules.TeamServer.Synchronization.UI
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class SynchronizationProgressDialog : Form
  {
    #region Fields

    private object _result;

    /// <summary>
    /// The thread that constructed the form. Before the handle exists, InvokeRequired reports false
    /// even on other threads, so Result compares against this id instead.
    /// </summary>
    private readonly int _uiThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;

    private System.ComponentModel.IContainer components;
    private Panel _centerPanel;
    private Label _waitLabel;
    private ProgressBar _progressBar;
    private Panel _leftPanel;
    private PictureBox _pictureBox;
    private Panel _textPanel;
    private Label _progressionLabel;

    #endregion Fields


    #region Constructors and destructors

    public SynchronizationProgressDialog()
    {
      InitializeComponent();
    }

    #endregion Constructors and destructors


    public string Message
    {
      set
      {
        _waitLabel.Text = value;
      }
    }


    public ProgressBar ProgressBar
    {
      get
      {
        return _progressBar;
      }
    }


    public Image MessageIcon
    {
      set
      {
        _pictureBox.Image = value;
        UpdatePicctureBoxLayout();
      }
    }


    #region Event handling

    private void ProgressDialog_Load(object sender, EventArgs e)
    {
      UpdatePicctureBoxLayout();
    }

    private void LeftPanel_Resize(object sender, EventArgs e)
    {
      UpdatePicctureBoxLayout();
    }

    #endregion Event handling

    
    #region Methods

    /// <summary>
    /// Sizes the picture box to its image and centres it in the left panel. For a 64x100 panel and
    /// a 32x32 image, the location is (16, 34).
    /// </summary>
    private void UpdatePicctureBoxLayout()
    {
      if (_pictureBox.Image != null)
      {
        _pictureBox.Size = _pictureBox.Image.Size;
      }
      _pictureBox.Location = new System.Drawing.Point((_leftPanel.Width - _pictureBox.Width) / 2, (_leftPanel.Height - _pictureBox.Height) / 2);
    }


    public void IncrementProgress(int increment, string message)
    {
      if (this.InvokeRequired)
      {
        while (!this.IsHandleCreated)
        {
          System.Threading.Thread.Sleep(10);
        }
        object[] d = new object[] { increment, message };
        // Invoke blocks the worker until the update has run on the UI thread.
        this.Invoke(new IncrementProgressDelegate(DoIncrementProgress), d);
      }
      else
      {
        DoIncrementProgress(increment, message);
      }
    }

    private void DoIncrementProgress(int increment, string message)
    {
      _progressBar.Increment(increment);
      // A null message leaves the current progress text unchanged.
      if (message != null)
      {
        _progressionLabel.Text = message;
      }
    }
    #endregion Methods

    #region Public interface

    private delegate void IncrementProgressDelegate(int increment, string message);

    private delegate void SetupProgressRangeDelegate(int min, int max, int initialValue);

    public delegate bool WorkerHandler(object arg);


    public object Result
    {
      get
      {
        return _result;
      }
      set
      {
        // The value is stored before closing, so code reading Result after the dialog returns sees
        // it.
        _result = value;
        // Marshals the close when the caller is off the UI thread. This includes the case where no
        // handle exists yet and the caller is not the creating thread.
        if (this.InvokeRequired || (!this.IsHandleCreated && System.Threading.Thread.CurrentThread.ManagedThreadId != _uiThreadId))
        {
          while (!this.IsHandleCreated)
          {
            // Wait for Handle to be created before calling Close
            System.Threading.Thread.Sleep(10);
          }
          this.Invoke(new MethodInvoker(Close));
        }
        else
        {
          Close();
        }
      }
    }


    public void SetupProgressRange(int min, int max, int initialValue)
    {
      if (this.InvokeRequired)
      {
        while (!this.IsHandleCreated)
        {
          System.Threading.Thread.Sleep(10);
        }
        object[] d = new object[] { min, max, initialValue };
        this.Invoke(new SetupProgressRangeDelegate(DoSetupProgressRange), d);
      }
      else
      {
        DoSetupProgressRange(min, max, initialValue);
      }
    }

    /// <summary>
    /// ProgressBar throws ArgumentOutOfRangeException if the initial value lies outside min to max.
    /// </summary>
    private void DoSetupProgressRange(int min, int max, int initialValue)
    {
      _progressBar.Minimum = min;
      _progressBar.Maximum = max;
      _progressBar.Value = initialValue;
    }
    #endregion Public interface


    #region Dispose

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #endregion Dispose




    #region Initializing

    /// <summary>
    /// Layout, texts and sizes come from the form's resources through ApplyResources. The dialog
    /// has a fixed border and no control box, minimize or maximize buttons, and it stays out of the
    /// taskbar.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SynchronizationProgressDialog));
      this._centerPanel = new System.Windows.Forms.Panel();
      this._textPanel = new System.Windows.Forms.Panel();
      this._progressionLabel = new System.Windows.Forms.Label();
      this._waitLabel = new System.Windows.Forms.Label();
      this._progressBar = new System.Windows.Forms.ProgressBar();
      this._leftPanel = new System.Windows.Forms.Panel();
      this._pictureBox = new System.Windows.Forms.PictureBox();
      this._centerPanel.SuspendLayout();
      this._textPanel.SuspendLayout();
      this._leftPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this._pictureBox)).BeginInit();
      this.SuspendLayout();
      // 
      // _centerPanel
      // 
      this._centerPanel.Controls.Add(this._textPanel);
      this._centerPanel.Controls.Add(this._progressBar);
      resources.ApplyResources(this._centerPanel, "_centerPanel");
      this._centerPanel.Name = "_centerPanel";
      // 
      // _textPanel
      // 
      this._textPanel.Controls.Add(this._progressionLabel);
      this._textPanel.Controls.Add(this._waitLabel);
      resources.ApplyResources(this._textPanel, "_textPanel");
      this._textPanel.Name = "_textPanel";
      // 
      // _progressionLabel
      // 
      resources.ApplyResources(this._progressionLabel, "_progressionLabel");
      this._progressionLabel.Name = "_progressionLabel";
      // 
      // _waitLabel
      // 
      resources.ApplyResources(this._waitLabel, "_waitLabel");
      this._waitLabel.Name = "_waitLabel";
      // 
      // _progressBar
      // 
      resources.ApplyResources(this._progressBar, "_progressBar");
      this._progressBar.Name = "_progressBar";
      // 
      // _leftPanel
      // 
      this._leftPanel.Controls.Add(this._pictureBox);
      resources.ApplyResources(this._leftPanel, "_leftPanel");
      this._leftPanel.Name = "_leftPanel";
      this._leftPanel.Resize += new System.EventHandler(this.LeftPanel_Resize);
      // 
      // _pictureBox
      // 
      resources.ApplyResources(this._pictureBox, "_pictureBox");
      this._pictureBox.Name = "_pictureBox";
      this._pictureBox.TabStop = false;
      // 
      // SynchronizationProgressDialog
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ControlBox = false;
      this.Controls.Add(this._centerPanel);
      this.Controls.Add(this._leftPanel);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "SynchronizationProgressDialog";
      this.ShowInTaskbar = false;
      this.Load += new System.EventHandler(this.ProgressDialog_Load);
      this._centerPanel.ResumeLayout(false);
      this._textPanel.ResumeLayout(false);
      this._leftPanel.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this._pictureBox)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion Initializing
  }
}
