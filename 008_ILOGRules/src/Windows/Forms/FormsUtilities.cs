using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace ILOG.Rules.Windows.Forms
{
	/// <summary>
	/// Helpers for the forms and controls.
	/// </summary>
	public static class FormsUtilities
	{
		/// <summary>
		/// Fills the image list with the strip of images of the given size that the bitmap resource
		/// <paramref name="name"/> of the assembly of <paramref name="type"/> holds, magenta standing
		/// for transparent.
		/// </summary>
		public static void LoadImageList(ImageList list, Type type, string name, Size size)
		{
			string resource = type.Assembly.GetManifestResourceNames().First(n => n.EndsWith("." + name, StringComparison.Ordinal));
			using (Stream stream = type.Assembly.GetManifestResourceStream(resource))
			using (Bitmap strip = new Bitmap(stream))
			{
				list.ImageSize = size;
				list.TransparentColor = Color.Magenta;
				list.Images.AddStrip(new Bitmap(strip)); // a copy the list keeps: Mono cuts the images from it at the first drawing
			}
		}
	}
}
