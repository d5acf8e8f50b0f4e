using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ILOG.Rules.Windows.Forms
{
	/// <summary>
	/// A panel with a gradient caption showing its <see cref="Control.Text"/>; clicking the
	/// caption collapses it to the caption or expands it back to <see cref="ExpandedSize"/>.
	/// Its content goes in <see cref="ContentsPanel"/>.
	/// </summary>
	public class TaskPanel : Panel
	{
		private readonly Panel _contentsPanel;
		private TaskPanelColorTable _colorTable = new TaskPanelColorTable();
		private Orientation _orientation = Orientation.Vertical;
		private bool _isExpanded = true;
		private int _expandedSize = 150;

		public event EventHandler ExpandedStateChanged;

		public TaskPanel()
		{
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
			_contentsPanel = new Panel { Dock = DockStyle.Fill };
			Controls.Add(_contentsPanel);
			UpdatePadding();
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Panel ContentsPanel
		{
			get { return _contentsPanel; }
		}

		[Browsable(false)]
		public TaskPanelColorTable ColorTable
		{
			get { return _colorTable; }
			set
			{
				_colorTable = value ?? new TaskPanelColorTable();
				Invalidate();
			}
		}

		/// <summary>
		/// The height of the caption, or its width when the orientation is horizontal.
		/// </summary>
		public int CaptionSize
		{
			get { return Font.Height + 8; }
		}

		/// <summary>
		/// Vertical: the caption is on top and the panel grows in height; horizontal: the caption
		/// is on the left and the panel grows in width.
		/// </summary>
		public Orientation Orientation
		{
			get { return _orientation; }
			set
			{
				_orientation = value;
				UpdatePadding();
				Invalidate();
			}
		}

		public bool IsExpanded
		{
			get { return _isExpanded; }
			set
			{
				if (_isExpanded == value)
					return;
				if (!value)
					_expandedSize = CurrentSize;
				_isExpanded = value;
				_contentsPanel.Visible = value;
				CurrentSize = value ? _expandedSize : CaptionSize + 1;
				if (ExpandedStateChanged != null)
					ExpandedStateChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// The size along the orientation when expanded, caption included.
		/// </summary>
		public int ExpandedSize
		{
			get { return _isExpanded ? CurrentSize : _expandedSize; }
			set
			{
				_expandedSize = value;
				if (_isExpanded)
					CurrentSize = value;
			}
		}

		/// <summary>
		/// The size along the orientation of the contents when expanded.
		/// </summary>
		public int ExpandedContentsSize
		{
			get { return ExpandedSize - CaptionSize - 1; }
			set { ExpandedSize = value + CaptionSize + 1; }
		}

		private int CurrentSize
		{
			get { return _orientation == Orientation.Vertical ? Height : Width; }
			set
			{
				if (_orientation == Orientation.Vertical)
					Height = value;
				else
					Width = value;
			}
		}

		private Rectangle CaptionBounds
		{
			get
			{
				return _orientation == Orientation.Vertical
					? new Rectangle(0, 0, Width, CaptionSize)
					: new Rectangle(0, 0, CaptionSize, Height);
			}
		}

		private void UpdatePadding()
		{
			Padding = _orientation == Orientation.Vertical
				? new Padding(1, CaptionSize, 1, 1)
				: new Padding(CaptionSize, 1, 1, 1);
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			UpdatePadding();
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			Invalidate();
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			if (e.Button == MouseButtons.Left && CaptionBounds.Contains(e.Location))
				IsExpanded = !IsExpanded;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Rectangle caption = CaptionBounds;
			if (caption.Width <= 0 || caption.Height <= 0)
				return;
			LinearGradientMode mode = _orientation == Orientation.Vertical ? LinearGradientMode.Vertical : LinearGradientMode.Horizontal;
			using (LinearGradientBrush brush = new LinearGradientBrush(caption, _colorTable.GradientBegin, _colorTable.GradientEnd, mode))
			{
				ColorBlend blend = new ColorBlend(3);
				blend.Colors = new[] { _colorTable.GradientBegin, _colorTable.GradientMiddle, _colorTable.GradientEnd };
				blend.Positions = new[] { 0f, 0.5f, 1f };
				brush.InterpolationColors = blend;
				e.Graphics.FillRectangle(brush, caption);
			}
			using (Pen pen = new Pen(_colorTable.Border))
			{
				e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
			}
			string glyph = _isExpanded ? "\u25BC " : "\u25BA ";
			if (_orientation == Orientation.Vertical)
			{
				TextRenderer.DrawText(e.Graphics, glyph + Text, Font, Rectangle.Inflate(caption, -4, 0), ForeColor,
					TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
			}
			else
			{
				using (StringFormat format = new StringFormat(StringFormatFlags.DirectionVertical))
				using (Brush text = new SolidBrush(ForeColor))
				{
					e.Graphics.DrawString(glyph + Text, Font, text, new RectangleF(caption.X + 3, caption.Y + 4, caption.Width - 3, caption.Height - 4), format);
				}
			}
		}
	}
}
