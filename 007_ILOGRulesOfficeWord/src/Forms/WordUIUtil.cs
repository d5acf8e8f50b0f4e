/*
 * Shared 16x16, 32-bit image lists of error icons. Each list is built on first access by splitting
 * a resource strip bitmap into single icons. Afterwards the same cached instance is returned.
 */
using System.Drawing;
using System.Windows.Forms;
using ILOG.Rules.Rfx.Forms;

namespace ILOG.Rules.Office.Word.Forms
{
   /// <summary>
   /// Word UI utility class.
   /// </summary>
   internal static class WordUIUtil
   {
      #region RuleDoc

      private static ImageList _ruleDocErrorIcons;

      /// <summary>
      /// 16x16 rule doc error icons.
      /// </summary>
      public static ImageList RuleDocErrorIcons
      {
         get
         {
            // Created only while the field is null, then reused by every caller.
            if (_ruleDocErrorIcons == null)
            {
               _ruleDocErrorIcons = new ImageList
               {
                  ImageSize = new Size(16, 16),
                  ColorDepth = ColorDepth.Depth32Bit,
               };
               // AddStrip cuts the strip into 16-pixel-wide images in left-to-right order, so an
               // icon's index is its position in the strip.
               _ruleDocErrorIcons.Images.AddStrip(ILOG.Rules.Office.Word.Properties.Resources.RuleDocErrorIcons);
            }
            return _ruleDocErrorIcons;
         }
      }

      #endregion

      #region Ruleflow

      private static ImageList _ruleflowErrorIcons;
      /// <summary>
      /// Ruleflow error icons list
      /// </summary>
      public static ImageList RuleflowErrorIcons
      {
         get
         {
            if (_ruleflowErrorIcons == null)
            {
               _ruleflowErrorIcons = new ImageList
               {
                  ImageSize = new Size(16, 16),
                  ColorDepth = ColorDepth.Depth32Bit,
               };
               _ruleflowErrorIcons.Images.AddStrip(ILOG.Rules.Office.Word.Properties.Resources.RuleflowErrorIcons);
               // Appended after the strip icons, so its index equals the number of icons in the
               // strip.
               _ruleflowErrorIcons.Images.Add(RuleflowEditorUtil.ErrorAnnotationImage);
            }
            return _ruleflowErrorIcons;
         }
      }

      #endregion
   }
}
