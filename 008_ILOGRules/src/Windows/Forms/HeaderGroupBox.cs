using System.Drawing;
using System.Windows.Forms;

namespace ILOG.Rules.Windows.Forms
{
	/// <summary>
	/// A group box drawn as a header: its text in <see cref="HeaderFont"/>, followed by a line,
	/// with no frame around the content.
	/// </summary>
	public class HeaderGroupBox : GroupBox
	{
		private Font _headerFont;

		public HeaderGroupBox()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
		}

		/// <summary>
		/// Gets or sets the font of the header; the control's font when null.
		/// </summary>
		public Font HeaderFont
		{
			get { return _headerFont ?? Font; }
			set
			{
				_headerFont = value;
				Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.Clear(BackColor);
			Size textSize = TextRenderer.MeasureText(e.Graphics, Text, HeaderFont);
			TextRenderer.DrawText(e.Graphics, Text, HeaderFont, Point.Empty, ForeColor);
			int y = textSize.Height / 2;
			int x = Text.Length > 0 ? textSize.Width + 2 : 0;
			if (x < Width)
			{
				e.Graphics.DrawLine(SystemPens.ControlDark, x, y, Width - 1, y);
			}
		}
	}
}
