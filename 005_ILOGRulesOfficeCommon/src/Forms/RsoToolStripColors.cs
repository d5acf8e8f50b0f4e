/*
 * Color table for WinForms tool strips and menus that takes flat backgrounds, borders and
 * separators from RsoUITheme and defines the button highlight gradients directly. Many properties
 * forward to other properties of the same table rather than to fixed colors. A subclass that
 * overrides one of them, as RsoContextMenuRenderer's table does with MenuItemSelected, therefore
 * also changes every property that forwards to it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ILOG.Rules.Office.Common.Forms
{
	public class RsoToolStripColors : ProfessionalColorTable
	{
		/// <summary>
		/// All three image margin stops return the same color, giving a flat margin.
		/// </summary>
		public override Color ImageMarginGradientBegin
		{
			get { return RsoUITheme.ContextMenuMarginColor; }
		}

		public override Color ImageMarginGradientMiddle
		{
			get { return RsoUITheme.ContextMenuMarginColor; }
		}

		public override Color ImageMarginGradientEnd
		{
			get { return RsoUITheme.ContextMenuMarginColor; }
		}

		public override Color ToolStripBorder
		{
			get { return RsoUITheme.TaskPanelGradientEnd; }
		}

		public override Color ToolStripGradientBegin
		{
			get { return RsoUITheme.TaskPanelGradientMiddle; }
		}

		public override Color ToolStripGradientMiddle
		{
			get { return RsoUITheme.TaskPanelGradientMiddle; }
		}

		public override Color ToolStripGradientEnd
		{
			get { return RsoUITheme.TaskPanelGradientEnd; }
		}

		/// <summary>
		/// Checked buttons reuse the pressed gradient through these virtual properties.
		/// </summary>
		public override Color ButtonCheckedGradientBegin
		{
			get { return ButtonPressedGradientBegin; }
		}

		public override Color ButtonCheckedGradientMiddle
		{
			get { return ButtonPressedGradientMiddle; }
		}

		public override Color ButtonCheckedGradientEnd
		{
			get { return ButtonPressedGradientEnd; }
		}

		public override Color ButtonSelectedGradientBegin
		{
			get { return Color.FromArgb(255, 253, 235); }
		}

		public override Color ButtonSelectedGradientMiddle
		{
			get { return Color.FromArgb(255, 237, 183); }
		}

		public override Color ButtonSelectedGradientEnd
		{
			get { return Color.FromArgb(255, 220, 116); }
		}

		/// <summary>
		/// Pressed runs close to the reverse of selected: it shares the middle color, ends on the
		/// selected begin color, and starts near the selected end color.
		/// </summary>
		public override Color ButtonPressedGradientBegin
		{
			get { return Color.FromArgb(255, 210, 106); }
		}

		public override Color ButtonPressedGradientMiddle
		{
			get { return Color.FromArgb(255, 237, 183); }
		}

		public override Color ButtonPressedGradientEnd
		{
			get { return Color.FromArgb(255, 253, 235); }
		}

		/// <summary>
		/// Resolves through ButtonCheckedGradientBegin to ButtonPressedGradientBegin, so selected
		/// menu items use the pressed gradient's outer colors.
		/// </summary>
		public override Color MenuItemSelectedGradientBegin
		{
			get { return ButtonCheckedGradientBegin; }
		}

		public override Color MenuItemSelectedGradientEnd
		{
			get { return ButtonCheckedGradientEnd; }
		}

		public override Color MenuItemPressedGradientBegin
		{
			get { return ButtonPressedGradientBegin; }
		}

		public override Color MenuItemPressedGradientMiddle
		{
			get { return ButtonPressedGradientMiddle; }
		}

		public override Color MenuItemPressedGradientEnd
		{
			get { return ButtonPressedGradientEnd; }
		}

		public override Color MenuItemSelected
		{
			get { return ButtonSelectedGradientMiddle; }
		}

		public override Color MenuItemBorder
		{
			get { return RsoUITheme.MenuItemBorder; }
		}

		/// <summary>
		/// Goes through the virtual MenuItemSelected, so RsoContextMenuRenderer's table, which
		/// overrides it, also changes the check background.
		/// </summary>
		public override Color CheckBackground
		{
			get { return MenuItemSelected; }
		}

		public override Color ButtonSelectedBorder
		{
			get { return Color.FromArgb(165, 140, 100); }
		}

		public override Color ToolStripDropDownBackground
		{
			get { return RsoUITheme.MenuBackground; }
		}

		/// <summary>
		/// Dark and light separators are identical, so separators draw in one color;
		/// RsoContextMenuRenderer also uses SeparatorLight for its margin line.
		/// </summary>
		public override Color SeparatorDark
		{
			get { return RsoUITheme.MenuSeparator; }
		}

		public override Color SeparatorLight
		{
			get { return RsoUITheme.MenuSeparator; }
		}

		public override Color MenuBorder
		{
			get { return RsoUITheme.MenuBorder; }	
		}
	}
}
