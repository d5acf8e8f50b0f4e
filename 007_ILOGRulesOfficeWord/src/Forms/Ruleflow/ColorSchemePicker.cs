/*
 * Offers a drop-down of named color schemes, each drawn as a row of swatches, and reports
 * selection and hover through two events. SetColorSchemes fills the menu from one or more groups,
 * tags each item with its ColorScheme and selects the first item. Clicks and hovers read that tag
 * back into SelectedScheme and HighlightedScheme, and the drop-down button shows the selected
 * scheme's image. ColorSchemePickerRenderer leaves out the strip's background and border, so only
 * the button and its menu show.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ILOG.Rules.Office.Word.Forms.Ruleflow {
    public class ColorSchemePicker : UserControl {
        private const int Spacing = 6;
        private ColorScheme _selectedScheme;
        private ColorScheme _highlightedScheme;
        private IContainer components;
        private ToolStrip _toolStrip;
        private ToolStripDropDownButton _schemeDropDownItem;
        /// <summary>
        /// The image width gives one 18-pixel slot to each non-None index, so with None and six
        /// other values it is 6 × 18 = 108 by 16. The strip and its drop-down get the same size.
        /// </summary>
        public ColorSchemePicker() {
            InitializeComponent();
            var count = Enum.GetValues(typeof (ColorSchemeIndex)).Length;
            var imageSize = new Size((count - 1) * 18, 16);
            _toolStrip.ImageScalingSize = imageSize;
            _schemeDropDownItem.DropDown.ImageScalingSize = imageSize;
            _toolStrip.Renderer = new ColorSchemePickerRenderer(new ProfessionalColorTable());
        }
        /// <summary>
        /// Each argument is a group. Once any item exists, a separator goes before each later
        /// group, so items[0] is always a scheme item and the cast below holds. Selecting the first
        /// item writes the field directly, so SchemeSelected is not raised. With no items at all,
        /// the previous selection and button image stay.
        /// </summary>
        public void SetColorSchemes(params IEnumerable<ColorScheme>[] schemes) {
            ToolStripDropDown schemeMenu = _schemeDropDownItem.DropDown;
            schemeMenu.SuspendLayout();
            schemeMenu.Items.Clear();
            List<ToolStripItem> items = new List<ToolStripItem>();
            bool first = true;
            // Swatch images are drawn at the drop-down's scaling size, set in the constructor, so
            // GenerateImage's slots fill the width.
            Size imageSize = _schemeDropDownItem.DropDown.ImageScalingSize;
            foreach (IEnumerable<ColorScheme> schemeSet in schemes) {
                if (!first && items.Count > 0) {
                    items.Add(new ToolStripSeparator());
                }
                foreach (var scheme in schemeSet) {
                    Image image = GenerateImage(scheme, imageSize);
                    ColorSchemeMenuItem item = new ColorSchemeMenuItem(scheme.Name, image);
                    item.Tag = scheme;
                    item.ImageScaling = ToolStripItemImageScaling.None;
                    item.MouseEnter += OnSchemeItemMouseEnter;
                    item.MouseLeave += OnSchemeItemMouseLeave;
                    item.Click += OnSchemeItemClick;
                    items.Add(item);
                }
                first = false;
            }
            if (items.Count > 0) {
                schemeMenu.Items.AddRange(items.ToArray());
                var firstItem = ((ToolStripMenuItem) items[0]);
                _schemeDropDownItem.Image = firstItem.Image;
                _selectedScheme = ((ColorScheme) firstItem.Tag);
                firstItem.Checked = true;
            }
            schemeMenu.ResumeLayout(true);
        }

        [Browsable(false)]
        public ProfessionalColorTable TootStripColorTable {
            set { _toolStrip.Renderer = new ColorSchemePickerRenderer(value ?? new ProfessionalColorTable()); }
        }
        [Browsable(false)]
        public ColorScheme SelectedScheme {
            get { return _selectedScheme; }
            private set {
                // Schemes are compared by reference, as Tag is below, so an equal-looking copy
                // counts as a different scheme. Only a change rechecks the items, swaps the button
                // image and raises SchemeSelected.
                if (!ReferenceEquals(_selectedScheme, value)) {
                    _selectedScheme = value;
                    ToolStripMenuItem selectedItem=null;
                    foreach (ToolStripMenuItem item in _schemeDropDownItem.DropDown.Items.OfType<ToolStripMenuItem>()) {
                        item.Checked = item.Tag == value;
                        if (selectedItem == null && item.Checked) {
                            selectedItem = item;
                        }
                    }
                    // If no item holds the scheme, the button shows no image.
                    _schemeDropDownItem.Image = selectedItem != null ? selectedItem.Image : null;
                    OnSchemeSelected();
                }
            }
        }

        [Browsable(false)]
        public ColorScheme HighlightedScheme {
            get { return _highlightedScheme; }
            private set {
                // Hovering raises SchemeHighlighted once per change, and leaving an item resets it
                // to null.
                if (!ReferenceEquals(_highlightedScheme, value)) {
                    _highlightedScheme = value;
                    OnSchemeHighlighted();
                }
            }
        }

        public event EventHandler SchemeSelected;
        public event EventHandler SchemeHighlighted;

        private void OnSchemeSelected() {
            EventHandler handler = SchemeSelected;
            if (handler != null) {
                handler(this, EventArgs.Empty);
            }
        }
        private void OnSchemeHighlighted() {
            EventHandler handler = SchemeHighlighted;
            if (handler != null) {
                handler(this, EventArgs.Empty);
            }
        }

        private class ColorSchemeMenuItem : ToolStripMenuItem {
            public ColorSchemeMenuItem(string text, Image image) : base(text, image) { }
            /// <summary>
            /// Rows are fixed at 18 pixels high, which fits the 16-pixel swatch image with a pixel
            /// to spare above and below.
            /// </summary>
            public override Size GetPreferredSize(Size constrainingSize) {
                var size = base.GetPreferredSize(constrainingSize);
                size.Height = 18;
                return size;
            }
        }
        /// <summary>
        /// Draws each non-None index as a 12 by 12 swatch at y 2, stepping x by 18 (1, 19, 37 and
        /// so on), with an 11 by 11 gray outline that stays within those 12 pixels. Missing colors
        /// come back as Color.Empty and draw as transparent.
        /// </summary>
        private static Image GenerateImage(ColorScheme scheme, Size size) {
            var indices = Enum.GetValues(typeof(ColorSchemeIndex)).Cast<ColorSchemeIndex>().Where(index => index!=ColorSchemeIndex.None);
            Bitmap bmp= new Bitmap(size.Width, size.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(bmp)) {
                int x = 1;
                foreach (ColorSchemeIndex index in indices) {
                    Color color = scheme[index];
                    using (Brush brush = new SolidBrush(color)) {
                        g.FillRectangle(brush, x, 2, 12, 12);
                    }
                    g.DrawRectangle(Pens.DimGray, x, 2, 11, 11);
                    x += 18;
                }
            }
            return bmp;
        }
        private void OnSchemeItemClick(object sender, EventArgs e) {
            SelectedScheme = (ColorScheme)((ToolStripMenuItem)sender).Tag;
        }
        private void OnSchemeItemMouseEnter(object sender, EventArgs e) {
            HighlightedScheme = (ColorScheme)((ToolStripMenuItem)sender).Tag;
        }
        private void OnSchemeItemMouseLeave(object sender, EventArgs e) {
            HighlightedScheme=null;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The single drop-down button shows only its image, unscaled, and the strip fills the
        /// control with no grip or overflow.
        /// </summary>
        private void InitializeComponent() {
            _toolStrip = new ToolStrip();
            _schemeDropDownItem = new ToolStripDropDownButton();
            _toolStrip.SuspendLayout();
            SuspendLayout();
            _toolStrip.CanOverflow = false;
            _toolStrip.Dock = DockStyle.Fill;
            _toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            _toolStrip.Items.AddRange(new ToolStripItem[] { _schemeDropDownItem });
            _toolStrip.Location = new Point(0, 0);
            _toolStrip.Name = "_toolStrip";
            _toolStrip.Size = new Size(245, 22);
            _toolStrip.TabIndex = 0;
            _toolStrip.Text = "_toolStrip";
            _schemeDropDownItem.DisplayStyle = ToolStripItemDisplayStyle.Image;
            _schemeDropDownItem.ImageScaling = ToolStripItemImageScaling.None;
            _schemeDropDownItem.ImageTransparentColor = Color.Magenta;
            _schemeDropDownItem.Name = "_schemeDropDownItem";
            _schemeDropDownItem.Size = new Size(13, 19);
            _schemeDropDownItem.Text = "toolStripDropDownButton1";
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_toolStrip);
            Name = "ColorSchemePicker";
            Size = new Size(245, 22);
            _toolStrip.ResumeLayout(false);
            _toolStrip.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
    /// <summary>
    /// Paints no tool strip background and no image margin, and draws a border only for drop-downs.
    /// The picker's bar blends into its host while its menus keep a frame. Both pickers use this
    /// renderer.
    /// </summary>
    internal class ColorSchemePickerRenderer : ToolStripProfessionalRenderer {
        public ColorSchemePickerRenderer(ProfessionalColorTable colorTable) : base(colorTable) { }
        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e) {
            if (e.ToolStrip.IsDropDown) {
                base.OnRenderToolStripBorder(e);
            }
        }
        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e) {
        }
        protected override void OnRenderImageMargin(ToolStripRenderEventArgs e) {
        }
        protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e) {
            base.OnRenderMenuItemBackground(e);
        }
    }
}
