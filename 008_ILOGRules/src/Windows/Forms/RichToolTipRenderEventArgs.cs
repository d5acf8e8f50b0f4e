using System;
using System.Drawing;
using System.Windows.Forms;

namespace ILOG.Rules.Windows.Forms
{
	/// <summary>
	/// What a tool tip renderer draws: where, which text and with which font and colour.
	/// </summary>
	public class RichToolTipRenderEventArgs : EventArgs
	{
		public RichToolTipRenderEventArgs(Graphics graphics, Rectangle bounds, string text, Font font, Color foreColor, Control associatedControl)
		{
			Graphics = graphics;
			Bounds = bounds;
			Text = text;
			Font = font;
			ForeColor = foreColor;
			AssociatedControl = associatedControl;
		}

		public Graphics Graphics { get; private set; }

		public Rectangle Bounds { get; private set; }

		public string Text { get; private set; }

		public Font Font { get; private set; }

		public Color ForeColor { get; private set; }

		public Control AssociatedControl { get; private set; }
	}
}
