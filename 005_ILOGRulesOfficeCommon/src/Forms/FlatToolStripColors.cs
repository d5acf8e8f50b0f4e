/*
 * Supplies a tool strip color table that paints the strip, its border and the image margin in two
 * fixed colors, so those areas show no gradient. Every hover, pressed, checked and menu highlight
 * color is routed through four virtual Highlight properties. Each of these looks up a named theme
 * color and falls back to the professional table's own selected-button color. Overriding those
 * four properties in a subclass therefore restyles all highlight states at once.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ILOG.Rules.Office.Common.Forms
{
	/// <summary>
	/// Provides colors for a flat tool strip.
	/// </summary>
	public class FlatToolStripColors : ProfessionalColorTable
	{
		private readonly Color _backgroundColor;
		private readonly Color _borderColor;

		/// <summary>
		/// Creates a new <see cref="FlatToolStripColors"/> instance.
		/// </summary>
		/// <param name="borderColor">The tool strip's border color.</param>
		/// <param name="backgroundColor">The tool strip's background color.</param>
		public FlatToolStripColors(Color borderColor, Color backgroundColor)
		{
			_borderColor = borderColor;
			_backgroundColor = backgroundColor;
		}

		/// <summary>
		/// Calls base.ButtonSelectedBorder rather than the override below, since the override
		/// returns this property and would otherwise recurse without end.
		/// </summary>
		protected virtual Color HighlightBorder
		{
			get { return RsoUITheme.GetSchemeColor("HighlightBorder", base.ButtonSelectedBorder); }
		}

		protected virtual Color HighlightGradientBegin
		{
			get { return RsoUITheme.GetSchemeColor("HighlightGradientBegin", base.ButtonSelectedGradientBegin); }
		}

		protected virtual Color HighlightGradientMiddle
		{
			get { return RsoUITheme.GetSchemeColor("HighlightGradientMiddle", base.ButtonSelectedGradientMiddle); }
		}

		protected virtual Color HighlightGradientEnd
		{
			get { return RsoUITheme.GetSchemeColor("HighlightGradientEnd", base.ButtonSelectedGradientEnd); }
		}

		/// <summary>
		/// Begin, middle and end all return the same background color, which gives the strip a flat
		/// fill.
		/// </summary>
		public override Color ToolStripGradientBegin { get { return _backgroundColor; } }

		public override Color ToolStripGradientMiddle { get { return _backgroundColor; } }

		public override Color ToolStripGradientEnd { get { return _backgroundColor; } }

		public override Color ToolStripBorder { get { return _borderColor; } }

		public override Color ButtonSelectedBorder { get { return HighlightBorder; } }

		public override Color ButtonSelectedGradientBegin { get { return HighlightGradientBegin; } }

		public override Color ButtonSelectedGradientMiddle
		{
			get { return HighlightGradientMiddle; }
		}

		public override Color ButtonSelectedGradientEnd { get { return HighlightGradientEnd; } }

		public override Color ButtonPressedBorder { get { return HighlightBorder; } }

		/// <summary>
		/// Pressed buttons reverse the hover gradient: begin takes the end highlight and end takes
		/// the begin highlight, so a press looks inverted compared with hover.
		/// </summary>
		public override Color ButtonPressedGradientBegin { get { return HighlightGradientEnd; } }

		public override Color ButtonPressedGradientMiddle
		{
			get { return HighlightGradientMiddle; }
		}

		public override Color ButtonPressedGradientEnd { get { return HighlightGradientBegin; } }

		public override Color ButtonCheckedHighlightBorder { get { return HighlightBorder; } }

		/// <summary>
		/// Checked buttons run from the end highlight to the middle highlight, which keeps them
		/// distinct from both the hover and the pressed states.
		/// </summary>
		public override Color ButtonCheckedGradientBegin { get { return HighlightGradientEnd; } }

		public override Color ButtonCheckedGradientMiddle
		{
			get { return HighlightGradientMiddle; }
		}

		public override Color ButtonCheckedGradientEnd { get { return HighlightGradientMiddle; } }

		public override Color MenuItemSelected { get { return HighlightGradientMiddle; } }

		public override Color MenuItemSelectedGradientBegin
		{
			get { return HighlightGradientBegin; }
		}

		public override Color MenuItemSelectedGradientEnd { get { return HighlightGradientEnd; } }

		public override Color MenuItemPressedGradientBegin
		{
			get { return HighlightGradientBegin; }
		}

		public override Color MenuItemPressedGradientMiddle
		{
			get { return HighlightGradientMiddle; }
		}

		public override Color MenuItemPressedGradientEnd
		{
			get { return HighlightGradientEnd; }
		}

		/// <summary>
		/// Check backgrounds use the begin highlight when selected or pressed and the middle
		/// highlight at rest.
		/// </summary>
		public override Color CheckSelectedBackground
		{
			get { return HighlightGradientBegin; }
		}

		public override Color CheckPressedBackground
		{
			get { return HighlightGradientBegin; }
		}

		public override Color CheckBackground
		{
			get { return HighlightGradientMiddle; }
		}

		/// <summary>
		/// The image margin uses the strip background, so no separate column shade shows in menus.
		/// </summary>
		public override Color ImageMarginGradientBegin
		{
			get { return _backgroundColor; }
		}

		public override Color ImageMarginGradientMiddle
		{
			get { return _backgroundColor; }
		}

		public override Color ImageMarginGradientEnd
		{
			get { return _backgroundColor; }
		}
	}
}
