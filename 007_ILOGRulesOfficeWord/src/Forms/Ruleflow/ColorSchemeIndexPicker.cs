/*
 * Shows one clickable color swatch for each non-None ColorSchemeIndex of the assigned scheme, as
 * buttons in a docked tool strip, and reports choices through two events. Assigning ColorScheme
 * rebuilds every button, and each button's Tag holds its index, which the click and hover handlers
 * read back. A click sets SelectedColorIndex, which rechecks the buttons and raises
 * ColorIndexSelected. Hovering moves HighlightedColorIndex and raises ColorIndexHighlighted only
 * when it changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ILOG.Rules.Office.Word.Forms.Ruleflow {
    public class ColorSchemeIndexPicker : UserControl {
        private ColorScheme _colorScheme;
        private IContainer components;
        private ToolStrip _toolStrip;
        /// <summary>
        /// Both indices start at None, meaning nothing is chosen or hovered. None never gets a
        /// button.
        /// </summary>
        private ColorSchemeIndex _selectedColorColorIndex = ColorSchemeIndex.None;
        private ColorSchemeIndex _highlightedColorIndex = ColorSchemeIndex.None;
        public ColorSchemeIndexPicker() {
            InitializeComponent();
            _toolStrip.Renderer = new ColorSchemePickerRenderer(new ProfessionalColorTable());
        }
        /// <summary>
        /// Layout is suspended while the strip is cleared and refilled, so it lays out once at the
        /// end. A null scheme leaves the strip empty.
        /// </summary>
        private void InitializeButtons() {
            _toolStrip.SuspendLayout();
            _toolStrip.Items.Clear();
            if (_colorScheme != null) {
                List<ToolStripItem> buttons = new List<ToolStripItem>();
                Size swatchSize = new Size(12,12);
                // Each button is 18 by 18: the 12-pixel swatch plus 6 pixels of padding in each
                // direction.
                Size buttonSize = new Size(swatchSize.Width + 6, swatchSize.Height + 6);
                foreach (ColorSchemeIndex colorIndex in Enum.GetValues(typeof(ColorSchemeIndex)).Cast<ColorSchemeIndex>().Where(index=>index!=ColorSchemeIndex.None)) {
                    ToolStripButton button = new ToolStripButton(GenerateImage(_colorScheme, colorIndex, swatchSize));
                    button.Tag = colorIndex;
                    button.AutoSize = false;
                    button.ImageScaling = ToolStripItemImageScaling.None;
                    button.Size = buttonSize;
                    button.Click += OnButtonClick;
                    button.MouseEnter += OnButtonMouseEnter;
                    button.MouseLeave += OnButtonMouseLeave;
                    // A selection made before the scheme was assigned is kept and shown as checked
                    // here.
                    if (colorIndex == SelectedColorIndex) {
                        button.Checked = true;
                    }
                    buttons.Add(button);
                }
                _toolStrip.Items.AddRange(buttons.ToArray());
            }
            _toolStrip.ResumeLayout(true);
        }
        /// <summary>
        /// Fills 12 by 12 but outlines 11 by 11, because DrawRectangle covers width plus one
        /// pixels, so the gray border lands on pixels 0 to 11 inside the bitmap. An index missing
        /// from the scheme fills with Color.Empty, which is fully transparent and leaves only the
        /// outline.
        /// </summary>
        private static Image GenerateImage(ColorScheme scheme, ColorSchemeIndex index, Size size) {
            Bitmap bmp = new Bitmap(size.Width, size.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(bmp)) {
                Color color = scheme[index];
                using (Brush brush = new SolidBrush(color)) {
                    g.FillRectangle(brush, 0, 0, 12, 12);
                }
                g.DrawRectangle(Pens.DimGray, 0, 0, 11, 11);
            }
            return bmp;
        }
        
        [Browsable(false)]
        public ProfessionalColorTable TootStripColorTable {
            // A null table falls back to a default ProfessionalColorTable. The custom renderer is
            // kept either way.
            set { _toolStrip.Renderer = new ColorSchemePickerRenderer(value ?? new ProfessionalColorTable()); }
        }
        [Browsable(false)]
        public ColorScheme ColorScheme {
            set {
                _colorScheme = value;
                InitializeButtons();
            }
        }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ColorSchemeIndex SelectedColorIndex
        {
            get { return _selectedColorColorIndex; }
            // Raises ColorIndexSelected on every assignment, even when the value is unchanged.
            // Assigning None, or an index with no button, unchecks all buttons.
            set {
                _selectedColorColorIndex = value;
                foreach (ToolStripButton button in _toolStrip.Items.OfType<ToolStripButton>()) {
                    if (((ColorSchemeIndex)button.Tag) == SelectedColorIndex) {
                        button.Checked = true;
                    }
                    else if (button.Checked) {
                        button.Checked = false;
                    }
                }
                OnColorIndexSelected();
            }
        }

        [Browsable(false)]
        public ColorSchemeIndex HighlightedColorIndex {
            get { return _highlightedColorIndex; }
            private set {
                // Events fire only on a real change. Moving between buttons raises one event per
                // move, and leaving a button resets the index to None.
                if (_highlightedColorIndex != value) {
                    _highlightedColorIndex = value;
                    OnColorIndexHighlighted();
                }
            }
        }

        public event EventHandler ColorIndexHighlighted;
        public event EventHandler ColorIndexSelected;

        private void OnColorIndexHighlighted() {
            EventHandler handler = ColorIndexHighlighted;
            if (handler != null) {
                handler(this, EventArgs.Empty);
            }
        }
        private void OnColorIndexSelected() {
            EventHandler handler = ColorIndexSelected;
            if (handler != null) {
                handler(this, EventArgs.Empty);
            }
        }
        private void OnButtonClick(object sender, EventArgs e) {
            SelectedColorIndex = ((ColorSchemeIndex)((ToolStripButton)sender).Tag);
        }
        /// <summary>
        /// The handlers cast Tag to ColorSchemeIndex, which holds because InitializeButtons sets it
        /// on every button it creates.
        /// </summary>
        private void OnButtonMouseEnter(object sender, EventArgs e) {
            ColorSchemeIndex colorIndex = ((ColorSchemeIndex)((ToolStripItem)sender).Tag);
            HighlightedColorIndex = colorIndex;
        }
        private void OnButtonMouseLeave(object sender, EventArgs e) {
            HighlightedColorIndex = ColorSchemeIndex.None;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a docked tool strip with no grip and no overflow, so items that don't fit are not
        /// moved into an overflow menu.
        /// </summary>
        private void InitializeComponent() {
            _toolStrip = new ToolStrip();
            SuspendLayout();
            _toolStrip.CanOverflow = false;
            _toolStrip.Dock = DockStyle.Fill;
            _toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            _toolStrip.Location = new Point(0, 0);
            _toolStrip.Name = "_toolStrip";
            _toolStrip.Size = new Size(281, 22);
            _toolStrip.TabIndex = 1;
            _toolStrip.Text = "_toolStrip";
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_toolStrip);
            Name = "ColorSchemeIndexPicker";
            Size = new Size(281, 22);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
