using System.Drawing;
using System.Windows.Forms;

namespace ILOG.Rules.Windows.Forms
{
	/// <summary>
	/// A list view that, with <see cref="EnableColumIcons"/>, draws the image of each
	/// <see cref="ExtendedListViewItem.SubItem"/> before its text.
	/// </summary>
	public class ExtendedListView : ListView
	{
		private bool _enableColumnIcons = true;

		public ExtendedListView()
		{
			// Owner drawing lets OnDrawSubItem draw the icons. Headers and views other than
			// Details fall back to default drawing.
			OwnerDraw = true;
		}

		public bool EnableColumIcons
		{
			get { return _enableColumnIcons; }
			set
			{
				_enableColumnIcons = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Redraws the cells after their images changed.
		/// </summary>
		public void UpdateColumnIcons()
		{
			Invalidate();
		}

		protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
		{
			e.DrawDefault = true;
			base.OnDrawColumnHeader(e);
		}

		protected override void OnDrawItem(DrawListViewItemEventArgs e)
		{
			// Sub-items are drawn only in Details view, so the other views are drawn by default.
			if (View != View.Details)
				e.DrawDefault = true;
			base.OnDrawItem(e);
		}

		protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
		{
			ExtendedListViewItem.SubItem subItem = e.SubItem as ExtendedListViewItem.SubItem;
			// Falls back to default drawing when icons are off, the cell is a plain sub-item, or
			// the index is outside the small image list.
			if (!_enableColumnIcons || subItem == null || subItem.ImageIndex < 0 || SmallImageList == null || subItem.ImageIndex >= SmallImageList.Images.Count)
			{
				e.DrawDefault = true;
				base.OnDrawSubItem(e);
				return;
			}
			e.DrawBackground();
			Rectangle bounds = e.Bounds;
			Image image = SmallImageList.Images[subItem.ImageIndex];
			// The image is 2 pixels in and centred vertically. A 16-pixel image in a 20-pixel cell
			// starts 2 pixels down.
			e.Graphics.DrawImage(image, bounds.X + 2, bounds.Y + (bounds.Height - image.Height) / 2, image.Width, image.Height);
			// Text starts 4 pixels after the image's width. A 16-pixel image in a cell at x 0 puts
			// the text at x 20.
			Rectangle textBounds = new Rectangle(bounds.X + image.Width + 4, bounds.Y, bounds.Width - image.Width - 4, bounds.Height);
			// Highlight text colour is used only when the whole row shows the selection.
			bool selected = e.Item.Selected && FullRowSelect;
			TextRenderer.DrawText(e.Graphics, subItem.Text, subItem.Font, textBounds, selected ? SystemColors.HighlightText : subItem.ForeColor,
				TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
		}
	}
}
