using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using ILOG.Rules.Office.Common;
using ILOG.Rules.Office.Common.Forms;
using ILOG.Rules.Windows.Forms;
using ILOG.Rules.Dtx;
using ILOG.Rules.Dtx.Forms;
using ILOG.Rules.Blx.Forms;
using ILOG.Rules.Office.Excel.Data;
using System.Drawing.Drawing2D;

namespace ILOG.Rules.Office.Excel.Forms
{
    /// <summary>
    /// Edit bar of the decision table editor, with an extra bitmap item inserted at the left of its
    /// tool strip and a renderer that draws the selection highlight and the split background.
    /// </summary>
    public class EditBarControl : DTEditBar 
    {
        #region Private members

        /// <summary>
        /// Index of the bitmap tool strip.
        /// So as to be able to disable the "select lines"
        /// action.
        /// </summary>
        private const int _bitmapToolStripIndex = 0;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #endregion

        #region Constructors

        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only managed components are released when disposing; the base class is always
            // disposed afterwards.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
            this.Collapsed = false;
            this.ExpandedHeight = 42;
            this.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.MinHeight = 21;
            this.Name = "EditBarControl";
            this.Size = new System.Drawing.Size(560, 42);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        public EditBarControl() 
            : base()
        {
            InitializeComponent();

            // The extra item is inserted at index 0, so every tool strip index read after this
            // constructor is shifted by one, including the indexes the renderer walks.
            DisableBitmap = DisableDisplayType.Grayed;
            ToolStripItem item = new ToolStripButton();
            item.Enabled = true;
            item.AutoToolTip = false;
            item.AutoSize = false;
            // The item takes the cancel button's width so it lines up with the buttons, and it
            // shows the last image of the shared image list.
            item.Width = CancelButton.Width;
            item.ImageIndex = ToolStrip.ImageList.Images.Count - 1;
            item.Margin = Padding.Empty;
            item.Padding = Padding.Empty;
            // DrawHighlight and ChangeBackground recognise this item by its position, so it must
            // stay at _bitmapToolStripIndex.
            ToolStrip.Items.Insert(_bitmapToolStripIndex, item);
       
            // My renderer.
            ToolStripProfessionalRenderer renderer = new MyRenderer(
                new FlatToolStripColors(RsoUITheme.FormulaBarHighlightBorder, Color.Transparent),
                ControlHostItemIndex);
            // Square corners are kept so the flat border drawn by MyRenderer meets the item
            // bounds.
            renderer.RoundedEdges = false;
            ToolStrip.Renderer = renderer;
        }
        #endregion

        #region Edit bar overrides

        /// <summary>
        /// Creates the rule editor hosted in the edit bar.
        /// </summary>
        protected override EditBarRuleEditor CreateRuleEditor()
        {
            return new ExcelRuleEditor();
        }

        /// <summary>
        /// Adjusts the height of the expand button once loaded.
        /// </summary>
        protected override void OnLoaded(object sender, EventArgs e)
        {
            // The height is set before the base handler runs so that the base layout sees it.
            ExpandButton.Height = 27;
            base.OnLoaded(sender, e);
        }

        /// <summary>
        /// Switches the expand button to its hot image.
        /// </summary>
        protected override void OnToolStripMouseEnter(object sender, EventArgs e)
        {
            base.OnToolStripMouseEnter(sender, e);
            if (sender == ExpandButton)
            {
                // Images 7 and 5 are hot images; IsSelected treats them as selected, so the button
                // is drawn highlighted while the mouse is over it.
                ExpandButton.ImageIndex = Collapsed ? 7 : 5;
            }
        }

        /// <summary>
        /// Switches the expand button back to its normal image.
        /// </summary>
        protected override void OnToolStripMouseLeave(object sender, EventArgs e)
        {
            base.OnToolStripMouseLeave(sender, e);
            if (sender == ExpandButton)
            {
                // Images 8 and 6 are not in the IsSelected list, so leaving the button drops the
                // highlight.
                ExpandButton.ImageIndex = Collapsed ? 8 : 6;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Shows the predictions view of the rule editor.
        /// </summary>
        internal void ShowPredictionView()
        {
            RuleEditor.ShowPredictionsView();
        }

        /// <summary>
        /// Tells whether a highlight border is drawn around the item.
        /// </summary>
        internal bool DrawHighlight(ToolStripItem item)
        {
            bool draw = true;
            // The expand button, the hosted control and the bitmap item get no border; every other
            // item does.
            if (item == ExpandButton
                || item is ToolStripControlHost
                || ToolStrip.Items.IndexOf(item) == _bitmapToolStripIndex)
            {
                draw = false;
            }
            return draw;
        }

        /// <summary>
        /// Tells whether the background of the item is changed
        /// when selected.
        /// </summary>
        internal bool ChangeBackground(ToolStripItem item)
        {
            // Only the bitmap item keeps its background when selected.
            return ToolStrip.Items.IndexOf(item) != _bitmapToolStripIndex;
        }

        /// <summary>
        /// Tells whether the item is displayed as selected.
        /// </summary>
        internal static bool IsSelected(ToolStripItem item)
        {
            bool selected = item.Selected;
            if (!selected)
            {
                // An item also counts as selected when it shows image 0, 2, 5 or 7, even if the
                // tool strip does not mark it as selected.
                switch (item.ImageIndex)
                {
                    case 0:
                    case 2:
                    case 5:
                    case 7:
                        selected = true;
                        break;
                }
            }
            return selected;
        }

        /// <summary>
        /// Saves the edit bar settings in the add-in options.
        /// </summary>
        internal void SaveSettings()
        {
            // Saved quietly, so no option-changed notification is raised for these two values.
            RsoAddInOptions options = Globals.VstoAddIn.AddIn.Options;
            options.SetOptionQuietly("EditBar.ExpandedSize", ExpandedHeight);
            options.SetOptionQuietly("EditBar.Collapsed", Collapsed);
        }

        /// <summary>
        /// Loads the edit bar settings from the add-in options.
        /// </summary>
        internal void LoadSettings()
        {
            RsoAddInOptions options = Globals.VstoAddIn.AddIn.Options;
            // A stored height of zero or less means none was saved, and the designer height of 42
            // is kept.
            int expandedHeight = (int)options.GetOption("EditBar.ExpandedSize", typeof(int), 0);
            if (expandedHeight > 0)
            {
                ExpandedHeight = expandedHeight;
            }
            // With no stored value the bar starts collapsed.
            bool collapsed = (bool)options.GetOption("EditBar.Collapsed", typeof(bool), true);
            Collapsed = collapsed;
        }

        #endregion

        /// <summary>
        /// Renderer override for the task panel.
        /// </summary>
        private class MyRenderer : ToolStripProfessionalRenderer
        {
            #region Private members

            /// <summary>
            /// Index of the control host item.
            /// </summary>
            private readonly int _controlHostIndex = -1;

            #endregion

            #region Constructors

            /// <summary>
            /// Constructors
            /// </summary>
            public MyRenderer(FlatToolStripColors colors, int controlHostIndex)
                : base(colors)
            {
                // The index counts the bitmap item inserted at 0; it is used to find where the
                // hosted control starts.
                _controlHostIndex = controlHostIndex;
            }

            #endregion

            #region Renderer overrides

            /// <summary>
            /// Overridden to draw the selection notification in the
            /// task panel tool bar item.
            /// </summary>
            protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
            {
                ToolStripButton button = e.Item as ToolStripButton;
                // The renderer can be attached to a tool strip that is not inside an
                // EditBarControl; then it falls back to the base rendering.
                EditBarControl control = e.ToolStrip.Parent as EditBarControl;

                bool processSelection = false;
                if (control != null && button != null)
                {
                    processSelection = EditBarControl.IsSelected(button);
                }

                if (processSelection)
                {
                    Graphics g = e.Graphics;
                    Rectangle rect = button.Bounds;
                    // The graphics are in item coordinates, so the rectangle is moved to the
                    // origin.
                    rect.Location = new Point(0, 0);
                    if (control.ChangeBackground(button))
                    {
                        Brush brush = new LinearGradientBrush(rect,
                            RsoUITheme.FormulaBarHighlightGradientBegin,
                            RsoUITheme.FormulaBarHighlightGradientEnd,
                            90f);
                        g.FillRectangle(brush, rect);
                        brush.Dispose();
                    }

                    if (control.DrawHighlight(button))
                    {
                        Pen pen = new Pen(new SolidBrush(RsoUITheme.FormulaBarHighlightBorder));
                        // DrawRectangle draws one pixel past the width and height, so both shrink
                        // by one to keep the border inside the item.
                        rect.Width -= 1;
                        rect.Height -= 1;
                        g.DrawRectangle(pen, rect);
                        pen.Dispose();
                    }
                }
                else
                {
                    base.OnRenderButtonBackground(e);
                }
            }

            /// <summary>
            /// Overridden to draw the background.
            /// </summary>
            protected override void OnRenderToolStripBackground(
                ToolStripRenderEventArgs e)
            {
                Graphics g = e.Graphics;
                ToolStrip toolStrip = e.ToolStrip;
                Rectangle bounds = toolStrip.ClientRectangle;

                // The height of the areas with different gradients.
                EditBarControl parent = e.ToolStrip.Parent as EditBarControl;
                // The top band is one pixel shorter than the collapsed height, so the line between
                // the two bands falls on the last pixel of the collapsed bar; e.g. MinHeight 21
                // gives a 20-pixel top band.
                int height = (parent != null) ? parent.MinHeight - 1 : 20;
                // The first optional area where the buttons are displayed.
                Rectangle subBounds = bounds;
                // When the strip is shorter than the band, only the visible part is filled.
                subBounds.Height = Math.Min(height, subBounds.Height);
                // Out to where the button tool strip is displayed.
                Brush brush = new LinearGradientBrush(subBounds,
                    RsoUITheme.TaskPanelGradientBegin,
                    RsoUITheme.TaskPanelGradientEnd,
                    90f);
                g.FillRectangle(brush, subBounds);
                brush.Dispose();

                // Restarts from the full bounds to measure the expanded area below the band.
                subBounds = bounds;
                // Draw the border.
                Brush borderBrush = new SolidBrush(RsoUITheme.FormulaBarHighlightBorder);
                Pen borderPen = new Pen(borderBrush);

                // Set the background of the expanded area.
                if (subBounds.Height > height)
                {
                    // With the 20-pixel band and a 42-pixel strip, the expanded area runs from Y
                    // 20 for 22 pixels.
                    subBounds.Y += height;
                    subBounds.Height -= height;
                    // Set the gradient.
                    brush = new LinearGradientBrush(subBounds,
                        RsoUITheme.FormulaBarGradientBegin,
                        RsoUITheme.FormulaBarGradientEnd,
                        90f);
                    g.FillRectangle(brush, subBounds);
                    brush.Dispose();

                    // Draw the border.
                    g.DrawLine(borderPen, subBounds.X, subBounds.Y,
                        subBounds.X + subBounds.Width - 1, subBounds.Y);
                }

                // Compute the Y value.
                int y = bounds.X;
                // Sums the widths of the items before the hosted control to get its left X, even
                // though the variable is named y.
                for (int i = 0; i < _controlHostIndex && i < toolStrip.Items.Count; i++)
                {
                    y += toolStrip.Items[i].Width;
                }
                // Just finished to process the left border?
                if (y > 0)
                {
                    // Draw left the outside border.
                    g.DrawLine(borderPen, y, bounds.Y,
                        y, bounds.Y + bounds.Height - 1);
                    // Compute the new y.
                    y += toolStrip.Items[_controlHostIndex].Width;
                    // Draw left the inside border.
                    g.DrawLine(borderPen, y - 1, bounds.Y,
                        y - 1, bounds.Y + bounds.Height - 1);
                }

                // The border brush passed to the pen is not disposed here.
                borderPen.Dispose();            
            }

            #endregion
        }
    }
}
