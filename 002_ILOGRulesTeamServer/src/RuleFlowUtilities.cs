using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using ILOG.Diagrammer;
using ILOG.Diagrammer.Design;
using ILOG.Rules.Model;
using ILOG.Rules.Parser;
using ILOG.Rules.Rfx.Forms;
using ILOG.Rules.Xml;

namespace ILOG.Rules.TeamServer
{
  /// <summary>
  /// Utility methods to output an RFX document content as an image. Used by the RFX artifact container in the Team server.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class RuleFlowUtilities
  {
    #region Get diagram image

    internal static Image GetRuleFlowImage(XmlElement rfxElement, RuleModel model, RuleParser parser)
    {
      // Uses a 20-pixel margin on each side; an empty diagram therefore gives a 440 by 440 image.
      return GetRuleFlowImage(rfxElement, 20, 20, model, parser);
    }

    /// <summary>
    /// Return the image of the ruleflow to copy to the clipboard.
    /// </summary>
    /// <param name="rfxElement">the rfx element</param>
    /// <param name="marginX">maximum marginX for the image</param>
    /// <param name="marginY">maximum marginY for the image</param>
    /// <param name="model">The rule model</param>
    /// <param name="parser">The rule parser</param>
    /// <returns>the image of the ruleflow to copy to the clipboard</returns>
    public static Image GetRuleFlowImage(XmlElement rfxElement, int marginX, int marginY, RuleModel model, RuleParser parser)
    {
      RuleflowEditor editor = new RuleflowEditor();
      editor.RuleModel = model;
      editor.Parser = parser;
      editor.LoadDocument(rfxElement);

      string culture = parser.Culture.BrlName();
      XmlNamespaceManager manager = new XmlNamespaceManager(rfxElement.OwnerDocument.NameTable);
      manager.AddNamespace("rfx", "http://schemas.ilog.com/Rules/7.0/Ruleflow");
      // The locale is inserted directly into the XPath text, so a culture name containing a quote
      // would make the expression invalid.
      string xpathExpression = "./rfx:Resources/rfx:ResourceSet[@Locale='" + culture + "']";
      XmlNodeList localeNodes = rfxElement.SelectNodes(xpathExpression, manager);

      // Layout runs only when no resource set exists for the parser's culture; otherwise the
      // stored node positions are kept.
      if ((localeNodes == null) || (localeNodes.Count == 0))
      {
        editor.InvokeCommand(DiagramCommands.PerformGraphLayout);
      }

      Size size = GetDiagramSize(editor, marginX, marginY);
      // The editor is disposed only after the bitmap is taken, and it is not disposed if drawing
      // throws.
      Bitmap result = editor.DesignerView.ToBitmap(size.Width, size.Height, true, Color.White, false);
      editor.Dispose();
      return result;
    }

    /// <summary>
    /// Returns the size of the image created from the editor design view
    /// </summary>
    /// <param name="editor">the graphical editor that contains the diagram</param>
    /// <param name="marginX">the margin width to add to the bounds width</param>
    /// <param name="marginY">the margin height to add to the bounds height</param>
    /// <returns>the size of the image</returns>
    private static Size GetDiagramSize(DiagramDesignSurface editor, int marginX, int marginY)
    {
      // Used when a bound rounds to zero, so an empty diagram still yields a visible image.
      const int defautlSize = 400;
      ILOG.Diagrammer.Rectangle2D originalContentBounds = editor.DesignerView.ContentBounds;
      int contentWidth = Convert.ToInt32(originalContentBounds.Width);
      if (contentWidth == 0)
        contentWidth = defautlSize;

      int contentHeight = Convert.ToInt32(originalContentBounds.Height);
      if (contentHeight == 0)
        contentHeight = defautlSize;

      // The margin is added on both sides: content 300 wide with marginX 20 gives 340.
      int width = marginX + marginX + contentWidth;
      int height = marginY + marginY + contentHeight;

      Size size = new Size(width, height);
      return size;
    }

    internal static byte[] GetImageData(Image image)
    {
      byte[] data;
      using (MemoryStream writer = new MemoryStream())
      {
        image.Save(writer, ImageFormat.Png);
        data = writer.ToArray();
      }
      return data;
    }


    #endregion Get diagram image


    #region Image metafile

    /// <summary>
    /// Return the image of the ruleflow xsl output.
    /// </summary>
    /// <param name="rfxElement">Ruleflow xml element (warning : it is going to be validated)</param>
    /// <param name="model">The rule model</param>
    /// <param name="parser">The rule parser</param>
    /// <param name="selectParser">The parser used for selections</param>
    /// <returns>the image of the ruleflow to copy to the clipboard</returns>
    internal static Pair<byte[], Size> GetDiagramMetafile(XmlElement rfxElement, RuleModel model, RuleParser parser, RuleParser selectParser)
    {

      // A hidden form hosts the editor so that it gets a window handle for CreateGraphics;
      // disposing the form also disposes the editor as its child.
      using (Form form = new Form())
      {
        form.Visible = false;

        RuleflowEditor editor = new RuleflowEditor();
        editor.RuleModel = model;
        editor.Parser = parser;
        editor.SelectParser = selectParser;
        editor.AllowDrop = false;
        editor.Parent = form;
        editor.LoadDocument(rfxElement);
        // Validation runs before layout and can change the loaded element, as the parameter
        // comment warns.
        editor.Validate(true);

        string culture = parser.Culture.BrlName();
        XmlNamespaceManager manager = new XmlNamespaceManager(rfxElement.OwnerDocument.NameTable);
        manager.AddNamespace("rfx", "http://schemas.ilog.com/Rules/7.0/Ruleflow");
        string xpathExpression = "./rfx:Resources/rfx:ResourceSet[@Locale='" + culture + "']";
        XmlNodeList localeNodes = rfxElement.SelectNodes(xpathExpression, manager);
        if ((localeNodes == null) || (localeNodes.Count == 0))
        {
          editor.InvokeCommand(DiagramCommands.PerformGraphLayout);
        }
        return GenerateDiagramMetafile(editor);
      }
    }

    private static Pair<byte[], Size> GenerateDiagramMetafile(DiagramDesignSurface editor)
    {
      MemoryStream stream = new MemoryStream();
      using (var graphics = editor.CreateGraphics())
      {
        // The device context sets the reference resolution of the metafile and is released only
        // once drawing into the metafile is finished.
        IntPtr dc = graphics.GetHdc();
        Metafile metafile = new Metafile(stream, dc);
        // The metafile bytes in the stream are complete only after this Graphics is disposed,
        // which is why the stream is read after this block.
        using (var mg = Graphics.FromImage(metafile))
        {
          mg.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
          GraphicContainer content = editor.DesignerView.Content;
          using (DrawingContext context = new DrawingContext(mg, content))
          {
            content.PaintContent(context);
          }
        }
        graphics.ReleaseHdc(dc);
        // Width and height come from the metafile's recorded bounds, not from the editor's size.
        Size size = new Size(metafile.Width, metafile.Height);
        byte[] data = stream.ToArray();
        metafile.Dispose();
        return new Pair<byte[], Size>(data, size);
      }
    }
    #endregion

  } // RuleFlowUtilities
} // namespace ILOG.Rules.TeamServer
