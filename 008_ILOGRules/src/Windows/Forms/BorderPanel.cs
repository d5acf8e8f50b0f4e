using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ILOG.Rules.Windows.Forms
{
	/// <summary>
	/// A panel that draws a one pixel line of <see cref="BorderColor"/> on the sides named by
	/// <see cref="BorderSide"/>.
	/// </summary>
	public class BorderPanel : Panel
	{
		private Color _borderColor = SystemColors.ControlDark;
		private Border3DSide _borderSide;

		public BorderPanel()
			: this(Border3DSide.All)
		{
		}

		protected BorderPanel(Border3DSide borderSide)
		{
			_borderSide = borderSide;
			// ResizeRedraw repaints the whole panel on resize, so the lines follow the new edges.
			// Double buffering avoids flicker.
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
			// A one-pixel padding keeps child controls off the border line.
			Padding = new Padding(1);
		}

		public Color BorderColor
		{
			get { return _borderColor; }
			set
			{
				_borderColor = value;
				Invalidate();
			}
		}

		public Border3DSide BorderSide
		{
			get { return _borderSide; }
			set
			{
				_borderSide = value;
				Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// Right and Bottom are one past the last pixel, hence the -1. A panel 100 pixels wide
			// draws its right edge at x 99.
			Rectangle r = ClientRectangle;
			using (Pen pen = new Pen(_borderColor))
			{
				if (Has(Border3DSide.Top))
					e.Graphics.DrawLine(pen, r.Left, r.Top, r.Right - 1, r.Top);
				if (Has(Border3DSide.Bottom))
					e.Graphics.DrawLine(pen, r.Left, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
				if (Has(Border3DSide.Left))
					e.Graphics.DrawLine(pen, r.Left, r.Top, r.Left, r.Bottom - 1);
				if (Has(Border3DSide.Right))
					e.Graphics.DrawLine(pen, r.Right - 1, r.Top, r.Right - 1, r.Bottom - 1);
			}
		}

		private bool Has(Border3DSide side)
		{
			return (_borderSide & side) == side || _borderSide == Border3DSide.All;
		}
	}
}
