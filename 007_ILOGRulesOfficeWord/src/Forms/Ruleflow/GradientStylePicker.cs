/*
 * A Windows Forms control that shows one tool strip button per gradient style, laid out as a
 * table. Each button carries a preview image painted with that style's gradient fill. Clicking a
 * button sets SelectedGradientStyle, which checks only the matching button and raises
 * GradientStyleSelected. Hovering sets HighlightedGradientStyle and raises
 * GradientStyleHighlighted when the value changes; leaving a button resets it to
 * GradientStyleCount. The constructor must call InitializeComponent first, because the renderer
 * and button setup both use the tool strip it creates.
 */
namespace ILOG.Rules.Office.Word.Forms.Ruleflow
{
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Drawing.Imaging;
  using System.Linq;
  using System.Windows.Forms;

  using ILOG.Diagrammer;
  using ILOG.Diagrammer.Graphic;
  using ILOG.Rules.Rfx.Forms;

  public class GradientStylePicker : UserControl
  {
    /// <summary>
    /// Each button is fixed at 32 by 32 pixels while its preview is 24 by 24, and ImageScaling is
    /// None, so the preview sits unscaled inside the button.
    /// </summary>
    private const int ButtonSize = 32;
    private static readonly Color GradientStart = Color.DarkGray;
    private static readonly Color GradientEnd = Color.White;

    private GradientStyle _selectedGradientStyle;
    private GradientStyle _highlightedGradientStyle;

    public GradientStylePicker()
    {
      InitializeComponent();
      this._toolStrip.Renderer = new ColorSchemePickerRenderer(new ProfessionalColorTable());
      // The cast holds only because InitializeComponent sets LayoutStyle to Table; two rows of
      // four columns give room for eight buttons.
      var toolSettings = (TableLayoutSettings)this._toolStrip.LayoutSettings;
      toolSettings.RowCount = 2;
      toolSettings.ColumnCount = 4;
      this.InitializeGradientButtons();
    }

    public ProfessionalColorTable TootStripColorTable 
    {
      set
      {
        this._toolStrip.Renderer = new ColorSchemePickerRenderer(value ?? new ProfessionalColorTable());
      }
    }

    private void InitializeGradientButtons()
    {
      var group = new Group();
      // One shape is reused for every preview, and GenerateImage overwrites its Fill on each call.
      var shape = new Basic2DShape(0.0f, 0.0f, 23.0f, 23.0f);
      shape.Stroke = new Stroke(Color.DimGray, 1.0f);
      // GradientStyleCount is not a real style, so it gets no button and can serve as the "nothing
      // highlighted" value.
      var gradientStyles = from GradientStyle style in Enum.GetValues(typeof(GradientStyle))
                           where style != GradientStyle.GradientStyleCount
                           select style;

      var buttonSize = new Size(ButtonSize, ButtonSize);
      this._toolStrip.SuspendLayout();
      // Clearing first keeps a repeated call from adding duplicate buttons.
      this._toolStrip.Items.Clear();
      foreach (var gradientStyle in gradientStyles)
      {
        var image = GradientStylePicker.GenerateImage(group, shape, gradientStyle);
        var button = new ToolStripButton(image);
        button.AutoSize = false;
        button.Size = buttonSize;
        button.ImageScaling = ToolStripItemImageScaling.None;
        button.Tag = gradientStyle;
        button.Click += this.OnButtonClick;
        button.MouseEnter += this.OnButtonMouseEnter;
        button.MouseLeave += this.OnButtonMouseLeave;
        this._toolStrip.Items.Add(button);
      }

      this._toolStrip.ResumeLayout(true);
    }

    private static Image GenerateImage(Group group, Shape obj, GradientStyle gradientStyle)
    {
      Rectangle bounds = Rectangle.Round(obj.Bounds);

      // The extra pixel turns 23 into 24 on each side, leaving room for the outline along the
      // right and bottom edges.
      var image = new Bitmap(bounds.Width + 1, bounds.Height + 1, PixelFormat.Format32bppArgb);
      using (Graphics graphics = Graphics.FromImage(image))
      {
        var drawingContext = new DrawingContext(graphics, null);

        obj.Fill = RuleflowThemeUtil.CreateGradientFill(gradientStyle, GradientStart, GradientEnd);
        obj.Paint(drawingContext);
      }

      return image;
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public GradientStyle SelectedGradientStyle
    {
      get
      {
        return this._selectedGradientStyle;
      }
      set
      {
        // The setter raises GradientStyleSelected even when the value is unchanged, unlike
        // HighlightedGradientStyle.
        this._selectedGradientStyle = value;
        foreach (var button in this._toolStrip.Items.OfType<ToolStripButton>())
        {
          // A style with no button, such as GradientStyleCount, leaves every button unchecked.
          if ((GradientStyle)button.Tag == this.SelectedGradientStyle)
          {
            button.Checked = true;
          }
          else if (button.Checked)
          {
            button.Checked = false;
          }
        }

        this.OnGradientStyleSelected();
      }
    }

    [Browsable(false)]
    public GradientStyle HighlightedGradientStyle
    {
      get
      {
        return this._highlightedGradientStyle;
      }
      private set
      {
        // The event fires only on a real change, so moving between the same button's enter events
        // raises nothing.
        if (this._highlightedGradientStyle != value)
        {
          this._highlightedGradientStyle = value;
          this.OnGradientStyleHighlighted();
        }
      }
    }


    public event EventHandler GradientStyleHighlighted;
    public event EventHandler GradientStyleSelected;

    private void OnGradientStyleSelected()
    {
      // The handler is copied to a local first, so an unsubscribe between the null check and the
      // call cannot cause a null call.
      EventHandler eventHandler = this.GradientStyleSelected;
      if (eventHandler != null)
      {
        eventHandler(this, EventArgs.Empty);
      }
    }

    private void OnGradientStyleHighlighted()
    {
      EventHandler eventHandler = this.GradientStyleHighlighted;
      if (eventHandler != null)
      {
        eventHandler(this, EventArgs.Empty);
      }
    }

    private void OnButtonClick(object sender, EventArgs e)
    {
      var toolStripButton = (ToolStripButton)sender;
      this.SelectedGradientStyle = (GradientStyle)toolStripButton.Tag;
    }

    private void OnButtonMouseEnter(object sender, EventArgs e)
    {
      GradientStyle style = (GradientStyle)((ToolStripButton)sender).Tag;
      this.HighlightedGradientStyle = style;
    }

    private void OnButtonMouseLeave(object sender, EventArgs e)
    {
      // Leaving any button clears the highlight, even when the pointer moves straight onto another
      // button whose MouseEnter will set it again.
      this.HighlightedGradientStyle = GradientStyle.GradientStyleCount;
    }
    #region Not Generated Code
    protected override void Dispose(bool disposing)
    {
      // Only managed components are released, and only when called from Dispose rather than a
      // finalizer.
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }
    #endregion

    #region VS Generated Code
    private void InitializeComponent()
    {
      this._toolStrip = new System.Windows.Forms.ToolStrip();
      this.SuspendLayout();
      // 
      // _toolStrip
      // 
      this._toolStrip.CanOverflow = false;
      this._toolStrip.Dock = System.Windows.Forms.DockStyle.Fill;
      this._toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this._toolStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Table;
      this._toolStrip.Location = new System.Drawing.Point(0, 0);
      this._toolStrip.Name = "_toolStrip";
      this._toolStrip.Size = new System.Drawing.Size(150, 150);
      this._toolStrip.TabIndex = 2;
      this._toolStrip.Text = "_toolStrip";
      // 
      // GradientStylePicker
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this._toolStrip);
      this.Name = "GradientStylePicker";
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
    private IContainer components;
    private ToolStrip _toolStrip;
  }
}
