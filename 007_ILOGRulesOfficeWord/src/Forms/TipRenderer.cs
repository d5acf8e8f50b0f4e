/*
 * Tool strip renderer with a flat colour table built from one border colour and one background
 * colour, square corners and a plain one-pixel rectangle as its border.
 */
using System.Drawing;
using System.Windows.Forms;
using ILOG.Rules.Office.Common.Forms;
using ILOG.Rules.Windows.Forms;

namespace ILOG.Rules.Office.Word.Forms
{
   internal class TipRenderer : ToolStripProfessionalRenderer
   {
      public TipRenderer(Color borderColor, Color backgroundColor)
         : base(new FlatToolStripColors(borderColor, backgroundColor))
      {
         RoundedEdges = false;
      }

      protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
      {
         using (Pen pen = new Pen(ColorTable.ToolStripBorder))
         {
            // One pixel is taken off the width and height because DrawRectangle also paints the
            // far edge, which would otherwise fall outside the strip.
            Rectangle rectangle = new Rectangle(0, 0, e.ToolStrip.Width - 1, e.ToolStrip.Height - 1);
            e.Graphics.DrawRectangle(pen, rectangle);
         }
      }
   }
}
