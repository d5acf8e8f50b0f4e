using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ILOG.Rules.Windows.Forms
{
	/// <summary>
	/// Draws a tool tip as a vertical gradient with a border and its text, in the style of
	/// Office tool tips. Subclasses choose the colours.
	/// </summary>
	public class ProfessionalToolTipRenderer
	{
		public const int TextMargin = 4;

		public virtual Color GetBackroundGradientBegin(RichToolTipRenderEventArgs e)
		{
			return Color.White;
		}

		public virtual Color GetBackroundGradientEnd(RichToolTipRenderEventArgs e)
		{
			return Color.FromArgb(228, 229, 240);
		}

		public virtual Color GetBorderColor(RichToolTipRenderEventArgs e)
		{
			return Color.FromArgb(118, 118, 118);
		}

		/// <summary>
		/// The size of the tip for text, wrapped within maxSize.
		/// </summary>
		public virtual Size Measure(string text, Font font, Size maxSize)
		{
			Size proposed = new Size(maxSize.Width - 2 * TextMargin, maxSize.Height - 2 * TextMargin);
			Size size = TextRenderer.MeasureText(text ?? string.Empty, font, proposed, TextFormatFlags.WordBreak);
			return new Size(size.Width + 2 * TextMargin, size.Height + 2 * TextMargin);
		}

		public virtual void Render(RichToolTipRenderEventArgs e)
		{
			Rectangle bounds = e.Bounds;
			if (bounds.Width <= 0 || bounds.Height <= 0)
				return;
			using (Brush brush = new LinearGradientBrush(bounds, GetBackroundGradientBegin(e), GetBackroundGradientEnd(e), LinearGradientMode.Vertical))
			{
				e.Graphics.FillRectangle(brush, bounds);
			}
			using (Pen pen = new Pen(GetBorderColor(e)))
			{
				e.Graphics.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
			}
			Rectangle textBounds = Rectangle.Inflate(bounds, -TextMargin, -TextMargin);
			TextRenderer.DrawText(e.Graphics, e.Text, e.Font, textBounds, e.ForeColor, TextFormatFlags.WordBreak);
		}
	}
}
