/*
 * Supplies context menu colors: the image margin uses one theme color, and selected items use
 * named theme scheme colors paired with the inherited button-selected gradient colors.
 */
using System.Drawing;
using System.Windows.Forms;
using ILOG.Rules.Office.Common.Forms;
using ILOG.Rules.Office.Common;
using ILOG.Rules.Office.Word.Services;
using ILOG.Rules.Windows.Forms;

namespace ILOG.Rules.Office.Word.Forms
{
  using Word = Microsoft.Office.Interop.Word;

  #region DocumentContextMenuColors

  internal class DocumentContextMenuColors : ProfessionalColorTable
  {
    /// <summary>
    /// All three margin gradient stops return the same color, so the margin renders flat.
    /// </summary>
    public override Color ImageMarginGradientBegin
    {
      get { return RsoUITheme.ContextMenuMarginColor; }
    }

    public override Color ImageMarginGradientMiddle
    {
      get { return RsoUITheme.ContextMenuMarginColor; }
    }

    public override Color ImageMarginGradientEnd
    {
      get { return RsoUITheme.ContextMenuMarginColor; }
    }

    /// <summary>
    /// The solid selection color reuses the middle highlight stop, matching the gradient variants
    /// below.
    /// </summary>
    public override Color MenuItemSelected
    {
      get { return HighlightGradientMiddle; }
    }

    public override Color MenuItemSelectedGradientBegin
    {
      get { return HighlightGradientBegin; }
    }

    public override Color MenuItemSelectedGradientEnd
    {
      get { return HighlightGradientEnd; }
    }

    /// <summary>
    /// Each highlight stop looks up a scheme name, passing the base table's button-selected color
    /// as the second argument.
    /// </summary>
    private Color HighlightGradientBegin
    {
      get 
      {
        return RsoUITheme.GetSchemeColor(
          "HighlightGradientBegin", ButtonSelectedGradientBegin);
      }
    }

    private Color HighlightGradientMiddle
    {
      get
      {
        return RsoUITheme.GetSchemeColor(
          "HighlightGradientMiddle", ButtonSelectedGradientMiddle);
      }
    }

    private Color HighlightGradientEnd
    {
      get
      {
        return RsoUITheme.GetSchemeColor(
          "HighlightGradientEnd", ButtonSelectedGradientEnd);
      }
    }
  }

  #endregion DocumentContextMenuColors
}
