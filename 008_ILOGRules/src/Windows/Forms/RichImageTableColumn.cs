using System;
using System.Drawing;

namespace ILOG.Rules.Windows.Forms
{
	/// <summary>
	/// A column that shows images: by default the image of its <see cref="ILOG.Views.Windows.Forms.TableColumn.ImageList"/>
	/// whose index is the row's value (a number or an enumeration value), or the value itself when it is an image.
	/// </summary>
	public class RichImageTableColumn : RichTableColumn
	{
		/// <summary>
		/// Gives the tooltip text of a cell of the column.
		/// </summary>
		public delegate string GetToolTipTextHandler(RichImageTableColumn col, int rowIndex, Point p);

		public event GetToolTipTextHandler ToolTipTextHandler;

		public RichImageTableColumn()
		{
			Width = 22;
		}

		protected virtual Image[] GetImages(int rowIndex)
		{
			object value = GetColumnValueAtRow(rowIndex);
			Image image = value as Image;
			if (image != null)
				return new Image[] { image };
			if (ImageList != null && value != null && (value is Enum || value is int))
			{
				int index = Convert.ToInt32(value);
				if (index >= 0 && index < ImageList.Images.Count)
					return new Image[] { ImageList.Images[index] };
			}
			return new Image[0];
		}

		public override string GetText(int rowIndex)
		{
			return string.Empty;
		}

		public override string GetToolTipText(int rowIndex, Point point)
		{
			return ToolTipTextHandler != null ? ToolTipTextHandler(this, rowIndex, point) : null;
		}

		public override void PaintCell(Graphics graphics, Rectangle bounds, int rowIndex, Color foreColor, Font font)
		{
			int x = bounds.X + 2;
			foreach (Image image in GetImages(rowIndex))
			{
				graphics.DrawImage(image, x, bounds.Y + (bounds.Height - image.Height) / 2, image.Width, image.Height);
				x += image.Width + 2;
			}
		}
	}
}
