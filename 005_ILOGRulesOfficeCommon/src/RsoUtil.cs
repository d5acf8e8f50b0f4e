#region Using directives

using System;
using System.Runtime.InteropServices;
using stdole;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

#endregion

namespace ILOG.Rules.Office.Common
{
   using Office = Microsoft.Office.Core;

   /// <summary>
   /// A utility class providing helper utilities.
   /// </summary>
   public static class RsoUtil
   {
       /// <summary>
       /// Managed copies of the Win32 BITMAP and DIBSECTION layouts that GDI GetObject fills in;
       /// the field order and sizes must match those layouts.
       /// </summary>
       [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
       private struct BITMAP
       {
           public int bmType;
           public int bmWidth;
           public int bmHeight;
           public int bmWidthBytes;
           public short bmPlanes;
           public short bmBitsPixel;
           public IntPtr bmBits;
       }

       [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
       private struct BITMAPINFOHEADER
       {
           public int biSize;
           public int biWidth;
           public int biHeight;
           public short biPlanes;
           public short biBitCount;
           public int biCompression;
           public int biSizeImage;
           public int biXPelsPerMeter;
           public int biYPelsPerMeter;
           public int biClrUsed;
           public int bitClrImportant;
       }

       [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
       private struct DIBSECTION
       {
           public BITMAP dsBm;
           public BITMAPINFOHEADER dsBmih;
           public int dsBitField1;
           public int dsBitField2;
           public int dsBitField3;
           public IntPtr dshSection;
           public int dsOffset;
       }

       [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
       private struct RGBQUAD
       {
           public byte rgbBlue;
           public byte rgbGreen;
           public byte rgbRed;
           public byte rgbReserved;
       }

       [DllImport("gdi32.dll", EntryPoint = "GetObject")]
       private static extern Int32 GetObjectDIBSection(IntPtr hObject, Int32 nCount, ref DIBSECTION lpObject);

       /// <summary>
       /// Gets the 64x64 RTS icon.
       /// </summary>
       public static Bitmap RTSIcon
       {
           get
           {
               return Properties.Resources.RTSIcon64;
           }
       }

       /// <summary>
       /// Gets the 32x32 RTS icon.
       /// </summary>
       public static Bitmap RTSIcon32
       {
           get
           {
               return Properties.Resources.RTSIcon32;
           }
       }

       /// <summary>
       /// Retrieve an Office MSO image from the Office commandBars
       /// </summary>
       /// <param name="commandBars">The command bars objet from office results from ribbonUI.OfficeUI.CommandBars</param>
       /// <param name="idMso">Mso control id</param>
       /// <param name="width">The width of image to be requested</param>
       /// <param name="height">The height of image to be requested</param>
       public static Image GetMsoBitmap(Office.CommandBars commandBars, string idMso, int width, int height)
       {
           try
           {
               // Returns null when Office rejects the id or the size.
               IPictureDisp pictureDisp = ((Office._CommandBars)commandBars).GetImageMso(idMso, width, height);
               return PictureDispToBitmap(pictureDisp);
           }
           catch (COMException)
           {
               return null;
           }
       }

       /// <summary>
       /// Convert an IPictureDisp to a 32 bits ARGB Bitmap
       /// </summary>
       /// <param name="ipd">IPictureDisp object used to convert into Bitmap</param>
       /// <returns>Converted Bitmap</returns>
       public static unsafe Bitmap PictureDispToBitmap(IPictureDisp ipd)
       {
           //Get the bitmap infos
           DIBSECTION ds = new DIBSECTION();
           // Fills ds from the picture's handle; the pixel loop below reads through bmBits, which
           // is set only for a DIB section.
           GetObjectDIBSection((IntPtr)ipd.Handle, Marshal.SizeOf(ds), ref ds);

           int width = ds.dsBm.bmWidth;
           int height = ds.dsBm.bmHeight;
           Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
           RGBQUAD* rgbQuads = (RGBQUAD*)ds.dsBm.bmBits;
           for (int x = 0; x < ds.dsBmih.biWidth; x++)
           {
               for (int y = 0; y < ds.dsBmih.biHeight; y++)
               {
                   // The index assumes rows packed with no padding, which holds for 32-bit pixels;
                   // for example, x=3, y=2, width 16 gives index 35.
                   int position = y * ds.dsBmih.biWidth + x;
                   // Pixels with zero alpha are skipped and stay transparent in the new ARGB
                   // bitmap.
                   if (rgbQuads[position].rgbReserved != 0)
                   {
                       bitmap.SetPixel(x, y, Color.FromArgb(rgbQuads[position].rgbReserved,
                                                            rgbQuads[position].rgbRed,
                                                            rgbQuads[position].rgbGreen,
                                                            rgbQuads[position].rgbBlue));
                   }
               }
           }
           return bitmap;
       }

       /// <summary>
       /// Convert a system Image into COM IPictureDisp
       /// </summary>
       /// <param name="image">image to be converted</param>
       /// <returns>a COM IPictureDisp interface instance</returns>
       public static IPictureDisp ImageToPictureDisp(Image image)
       {
           return ImageConverter.Convert(image);
       }

       /// <summary>
       /// Derives from AxHost only to reach its protected static GetIPictureDispFromPicture; it is
       /// never instantiated.
       /// </summary>
       private sealed class ImageConverter : AxHost
       {
           private ImageConverter() : base(null)
           {
           }

           public static IPictureDisp Convert(Image image)
           {
               return (IPictureDisp) GetIPictureDispFromPicture(image);
           }
       }
   }
}
