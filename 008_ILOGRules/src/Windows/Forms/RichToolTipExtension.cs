using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ILOG.Rules.Windows.Forms
{
	/// <summary>
	/// Draws the tips of the tool tips it extends with a <see cref="ProfessionalToolTipRenderer"/>:
	/// text wrapped within <see cref="MaxSize"/>, in <see cref="Font"/> and <see cref="ForeColor"/>.
	/// </summary>
	public class RichToolTipExtension : Component
	{
		private readonly List<ToolTip> _toolTips = new List<ToolTip>();

		public RichToolTipExtension()
		{
			ForeColor = SystemColors.InfoText;
			MaxSize = new Size(300, 600);
			Renderer = new ProfessionalToolTipRenderer();
		}

		public Color ForeColor { get; set; }

		public Size MaxSize { get; set; }

		/// <summary>
		/// The font of the tips; null for the system's menu font.
		/// </summary>
		public Font Font { get; set; }

		public ProfessionalToolTipRenderer Renderer { get; set; }

		/// <summary>
		/// From now on, toolTip is drawn by this extension.
		/// </summary>
		public void ExtendToolTip(ToolTip toolTip)
		{
			if (toolTip == null || _toolTips.Contains(toolTip))
				return;
			_toolTips.Add(toolTip);
			toolTip.OwnerDraw = true;
			toolTip.Popup += OnPopup;
			toolTip.Draw += OnDraw;
		}

		/// <summary>
		/// Gives toolTip back its standard drawing.
		/// </summary>
		public void DetachToolTip(ToolTip toolTip)
		{
			if (toolTip == null || !_toolTips.Remove(toolTip))
				return;
			toolTip.Popup -= OnPopup;
			toolTip.Draw -= OnDraw;
			toolTip.OwnerDraw = false;
		}

		private Font TipFont
		{
			get { return Font ?? SystemFonts.MenuFont; }
		}

		private void OnPopup(object sender, PopupEventArgs e)
		{
			string text = ((ToolTip)sender).GetToolTip(e.AssociatedControl);
			e.ToolTipSize = Renderer.Measure(text, TipFont, MaxSize);
		}

		private void OnDraw(object sender, DrawToolTipEventArgs e)
		{
			Renderer.Render(new RichToolTipRenderEventArgs(e.Graphics, e.Bounds, e.ToolTipText, TipFont, ForeColor, e.AssociatedControl));
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				foreach (ToolTip toolTip in _toolTips.ToArray())
					DetachToolTip(toolTip);
			}
			base.Dispose(disposing);
		}
	}
}
