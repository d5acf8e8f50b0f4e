/*
 * Builds, for one ruleflow validation error, what the user is shown about it: a localized
 * explanation, a 96×96 illustration and a set of fixes. GetErrorInfo switches on the error code to
 * pick a message key, then either uses a stored resource image or renders diagram objects through
 * a GenerateImage overload. Its fixes come from RuleflowErrorFixProvider or are built here as
 * editor commands. The result keeps its text, image and fixes in readonly fields.
 * ComputeFixProposals turns the raw fixes into sorted, editor-bound proposals only when it is
 * called.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Linq;
using ILOG.Diagrammer;
using ILOG.Diagrammer.Design;
using ILOG.Rules;
using ILOG.Rules.Office.Word.Forms.Ruleflow;
using ILOG.Rules.Office.Word.Properties;
using ILOG.Rules.Rfx.Forms;
using ILOG.Rules.Utilities;

namespace ILOG.Rules.Office.Word.Services
{
  /// <summary>
  /// Information about a ruleflow error: an image that illustrate it,
  /// a description and a set of possible fixes.
  /// </summary>
  internal class RuleflowErrorInfo
  {
    /// <summary>
    /// Shared empty arrays, so the empty case allocates nothing; NoProposal is what
    /// ComputeFixProposals returns when there are no fixes.
    /// </summary>
    public static readonly RuleflowErrorFix[] NoFix = new RuleflowErrorFix[0];
    public static readonly RuleflowErrorFixProposal[] NoProposal = new RuleflowErrorFixProposal[0];
    private readonly Image _explanationImage;
    private readonly string _explanationText;
    private readonly RuleflowErrorFix[] _fixes;

    /// <summary>
    /// Stores the given references as they are; the fixes array is neither copied nor checked, and
    /// explanationText or explanationImage may be null.
    /// </summary>
    public RuleflowErrorInfo(string explanationText, Image explanationImage, RuleflowErrorFix[] fixProposals)
    {
      _explanationText = explanationText;
      _explanationImage = explanationImage;
      _fixes = fixProposals;
    }

    /// <summary>
    /// Gets an image that illustrates the error.
    /// </summary>
    public Image ExplanationImage
    {
      get {
        return _explanationImage;
      }
    }

    /// <summary>
    /// Gets a description of the error.
    /// </summary>
    public string ExplanationText
    {
      get {
        return _explanationText;
      }
    }

    /// <summary>
    /// Gets the fix proposals, given as raw description.
    /// </summary>
    /// <returns>An IEnumerable of <see cref="RuleflowErrorFix"/> objects.</returns>
    public IEnumerable<RuleflowErrorFix> GetFixes()
    {
      return _fixes;
    }


    /// <summary>
    /// Gets the fix proposals, given as an object ready to use in the user interface.
    /// </summary>
    /// <param name="editor">The ruleflow editor.</param>
    /// <returns>An IList of <see cref="RuleflowErrorFixProposal"/>.</returns>
    public IList<RuleflowErrorFixProposal> ComputeFixProposals(RuleflowEditor editor)
    {
      // The empty case returns the shared NoProposal array, which is fixed-size as an IList, so
      // callers must not add to or remove from the result.
      if(_fixes.Length == 0)
      {
        return NoProposal;
      }

      // Each raw fix is paired with the editor it will act on, in the original order, before
      // sorting.
      List<RuleflowErrorFixProposal> proposals = _fixes.Select(fix => new RuleflowErrorFixProposal(editor, fix)).ToList();
      // Sorts with the default comparer, so the final order comes from RuleflowErrorFixProposal's
      // own comparison and not from the order in _fixes.
      proposals.Sort();
      return proposals;
    }
    
    /// <summary>
    /// The element is cast to the type each code expects (GraphicObject, Transition or
    /// RuleflowSymbol), so a mismatched element throws InvalidCastException. Every branch that sets
    /// no text or image leaves it null in the result.
    /// </summary>
    public static RuleflowErrorInfo GetErrorInfo(RsoRuleflowEditor editor, IRuleflowElement element, ErrorMessage error)
    {
      string explanationText = null;
      Image explanationImage = null;
      // Collected as a list because some branches add one fix, some add a provider's sequence, and
      // some add none.
      List<RuleflowErrorFix> fixes = new List<RuleflowErrorFix>();

      switch (error.Code)
      {
        case 2:
          // The element itself is drawn with a margin of 4, giving an 88×88 drawing area.
          explanationImage = GenerateImage(editor, (GraphicObject)element, 4);
          explanationText = WordAddInMessages.GetString("RF.Error.EmptyActionTask.Explanation");
          PropertyDescriptor actionTaskPd = RuleflowErrorFixProvider.GetPropertyFromErrorCode(editor, element, error.Code);
          // When no property matches the code, the explanation and image are still returned, just
          // with no fix.
          if (actionTaskPd == null)
            break;
          fixes.Add(RuleflowErrorFixProvider.EditPropertyFix(element, actionTaskPd));
          break;

        case 11: // expression parsing error
        case 12: // expression parsing error
        case 13: // expression parsing error
        case 14: // expression parsing error
          // A margin of -1 lets GenerateImage choose 12 for transitions and 8 for other objects.
          explanationImage = GenerateImage(editor, (GraphicObject)element, -1);
          PropertyDescriptor pd = RuleflowErrorFixProvider.GetPropertyFromErrorCode(editor, element, error.Code);
          // Unlike the neighbouring cases, the text here is built from pd.DisplayName, so a
          // missing property also leaves explanationText null.
          if (pd == null)
            break;
          explanationText = WordAddInMessages.GetString("RF.Error.ParsingError.Explanation", pd.DisplayName);
          fixes.Add(RuleflowErrorFixProvider.EditPropertyFix(element, pd));
          break;

        case 20:
          explanationText = WordAddInMessages.GetString("RF.Error.TransitionMissingSource.Explanation");
          explanationImage = Resources.TransitionMissingSource;
          IEnumerable <RuleflowErrorFix> sourceFixes = RuleflowErrorFixProvider.TransitionConnectionFixes(editor, (Transition)element, error.Code);
          fixes.AddRange(sourceFixes);
          break;

        case 21:
          explanationText = WordAddInMessages.GetString("RF.Error.TransitionMissingTarget.Explanation");
          explanationImage = Resources.TransitionMissingTarget;
          IEnumerable<RuleflowErrorFix> targetFixes = RuleflowErrorFixProvider.TransitionConnectionFixes(editor, (Transition)element, error.Code);
          fixes.AddRange(targetFixes);
          break;

        case 22:
          // Both guard cases share the first explanation line and differ only in the second line
          // appended after a newline.
          explanationText = WordAddInMessages.GetString("RF.Error.TransitionGuards.Explanation") + "\n"
                            + WordAddInMessages.GetString("RF.Error.TransitionMissingGuard.Explanation");
          explanationImage = Resources.TransitionGuards;
          IEnumerable<RuleflowErrorFix> guard1Fixes = RuleflowErrorFixProvider.TransitionGuardFixes(editor, (Transition)element, error.Code);
          fixes.AddRange(guard1Fixes);
          break;

        case 23:
          explanationText = WordAddInMessages.GetString("RF.Error.TransitionGuards.Explanation") + "\n"
                            + WordAddInMessages.GetString("RF.Error.TransitionGuardWithoutElse.Explanation");
          explanationImage = Resources.TransitionGuards;
          IEnumerable<RuleflowErrorFix> guard2Fixes = RuleflowErrorFixProvider.TransitionGuardFixes(editor, (Transition)element, error.Code);
          fixes.AddRange(guard2Fixes);
          break;

        case 30:
          explanationText = WordAddInMessages.GetString("RF.Error.MissingStartNode.Explanation");
          // A fresh start node that is not in the diagram, used only as a sample drawing with a 16
          // margin, which leaves a 64×64 area.
          StartTaskNode startTaskNode = new StartTaskNode();
          explanationImage = GenerateImage(editor, startTaskNode, 16);
          string startNodeFixDescription = WordAddInMessages.GetString("RF.ErrorFix.AddStartNode");
          // The fix is an editor command that adds a StartTaskNode rather than a change to the
          // element, since there is no existing node to edit.
          RuleflowCommandInfo startNodeFixData = new RuleflowCommandInfo(RuleflowEditorCommands.AddNode, typeof(StartTaskNode), true);
          fixes.Add(new RuleflowCommandErrorFix(startNodeFixData, startNodeFixDescription));
          break;

        case 31:
          explanationText = WordAddInMessages.GetString("RF.Error.MissingStopNode.Explanation");
          StopTaskNode stopTaskNode = new StopTaskNode();
          explanationImage = GenerateImage(editor, stopTaskNode, 16);
          string stopNodeFixDescription = WordAddInMessages.GetString("RF.ErrorFix.AddStopNode");
          RuleflowCommandInfo stopNodeFixData = new RuleflowCommandInfo(RuleflowEditorCommands.AddNode, typeof(StopTaskNode), true);
          fixes.Add(new RuleflowCommandErrorFix(stopNodeFixData, stopNodeFixDescription));
          break;

        case 32:
          explanationText = WordAddInMessages.GetString("RF.Error.DuplicatedStartNode.Explanation");
          GraphicObject duplichkedStart = (GraphicObject)element;
          StartTaskNode aStartTaskNode = new StartTaskNode();
          // A second, fresh start node is moved to the element's Y and to an X that is one width
          // plus 8 units further left. For example, X=100 and Width=40 give 52.
          aStartTaskNode.Move(new Point2D(duplichkedStart.X - duplichkedStart.Width - 8, duplichkedStart.Y));
          // Both nodes go through the multi-object overload, so the picture is fitted to the union
          // of their bounds.
          explanationImage = GenerateImage(editor, new GraphicObject[] { duplichkedStart, aStartTaskNode }, 8);
          IEnumerable<RuleflowErrorFix> startFixes = RuleflowErrorFixProvider.DuplicatedStartNodeFixes(editor, (GraphicObject)element);
          fixes.AddRange(startFixes);
          break;

        case 34:
          explanationText = WordAddInMessages.GetString("RF.Error.TransitionToStart.Explanation");
          Transition toStart = (Transition)element;
          // The transition is drawn with its End node so the illustration shows where it leads;
          // this case and the next offer no fixes.
          explanationImage = GenerateImage(editor, new GraphicObject[] { toStart, toStart.End }, 8);
          break;

        case 35:
          explanationText = WordAddInMessages.GetString("RF.Error.TransitionFromStop.Explanation");
          Transition fromStop = (Transition)element;
          explanationImage = GenerateImage(editor, new GraphicObject[] { fromStop, fromStop.Start }, 8);
          break;
          
        case 40:
          explanationText = WordAddInMessages.GetString("RF.Error.NotConnectedToStartNode.Explanation");
          explanationImage = Resources.NotConnectedToStartNode;
          // Fixes that connect the symbol to a start node are offered only if the diagram already
          // contains one; otherwise only the explanation is returned.
          if (editor.Content.Objects.Any(o => o is StartTaskNode))
          {
            var startNodeFixes = RuleflowErrorFixProvider.NotConnectedToStartNodeFixes(editor, (RuleflowSymbol)element, error.Code);
            fixes.AddRange(startNodeFixes);
          }

          break;

        case 41:
          explanationText = WordAddInMessages.GetString("RF.Error.NotConnectedToStopNode.Explanation");
          explanationImage = Resources.NotConnectedToStopNode;
          if (editor.Content.Objects.Any(o => o is StopTaskNode))
          {
            var stopFixes = RuleflowErrorFixProvider.NotConnectedToStopNodeFixes(editor, (RuleflowSymbol)element, error.Code);
            fixes.AddRange(stopFixes);
          }

          break;

        case 50: // unresolved reference
          explanationImage = GenerateImage(editor, (GraphicObject)element, 4);
          explanationText = WordAddInMessages.GetString("RF.Error.UnresolvedSubflowReference.Explanation");
          PropertyDescriptor subflowTaskPd = RuleflowErrorFixProvider.GetPropertyFromErrorCode(editor, element, error.Code);
          if (subflowTaskPd == null)
            break;
          fixes.Add(RuleflowErrorFixProvider.EditPropertyFix(element, subflowTaskPd));
          break;

        case 1:
        case 51:
          explanationImage = GenerateImage(editor, (GraphicObject)element, -1);
          // Codes 1 and 51 share the image and property fix and differ only in the explanation
          // key.
          explanationText = (error.Code == 51)
                              ? WordAddInMessages.GetString(
                                  "RF.Error.InvalidScopeReference.Explanation")
                              : WordAddInMessages.GetString("RF.Error.EmptyRuleTask.Explanation");
          PropertyDescriptor ruleTaskPd = RuleflowErrorFixProvider.GetPropertyFromErrorCode(editor, element, error.Code);
          if (ruleTaskPd == null)
            break;
          fixes.Add(RuleflowErrorFixProvider.EditPropertyFix(element, ruleTaskPd));
          break;

        case 60: // fork
        case 61: // fork
        case 62: // fork
        case 63: // fork
        case 64: // fork
        case 65: // join
        case 66: // join
          explanationImage = Resources.ForkJoin;
          explanationText = WordAddInMessages.GetString("RF.Error.LinkFork.Explanation");
          // All fork and join codes share one image and base text; only code 60 appends a second
          // line.
          if (error.Code == 60)
          {
            explanationText += "\n";
            explanationText += WordAddInMessages.GetString("RF.Error.ForbiddenGuardOnFork.Explanation");
          }
          break;

        default:
          // Unknown codes get no text and no fixes, and get an image only when the element is a
          // GraphicObject.
          GraphicObject obj = element as GraphicObject;
          if(obj != null)
            explanationImage = GenerateImage(editor, obj, -1);
          break;
      }    
    
      return new RuleflowErrorInfo(explanationText, explanationImage, fixes.ToArray());
    }

    /// <summary>
    /// Generates an image that displays the given graphic object fitted into the image,
    /// with a given margin.
    /// </summary>
    private static Image GenerateImage(DiagramDesignSurface editor, GraphicObject obj, int margin)
    {
      // Each call creates a new bitmap; the Graphics is disposed after painting, but the returned
      // Image belongs to the caller.
      Image img = new Bitmap(96, 96, PixelFormat.Format32bppArgb);
      Color backgroundColor = Color.White;
      using (Graphics g = Graphics.FromImage(img))
      {
        using (Brush backgroundBrush = new SolidBrush(backgroundColor))
        {
          g.FillRectangle(backgroundBrush, new System.Drawing.Rectangle(0, 0, img.Width, img.Height));
        }

        g.SmoothingMode = SmoothingMode.AntiAlias;
        g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
        DrawingContext context = new DrawingContext(g, editor.Content);
        Rectangle2D from = obj.Bounds;
        // Margin -1 means "choose by kind": transitions get 12, giving a 72×72 area; other objects
        // get 8, giving 80×80.
        if (margin == -1)
        {
          margin = (obj is Transition) ? 12 : 8;
        }

        // The target rectangle is the bitmap minus the margin on every side. For example, a margin
        // of 8 gives (8, 8, 80, 80).
        Rectangle2D to = new Rectangle2D(margin, margin, img.Width - 2 * margin, img.Height - 2 * margin);
        // Maps the object's Bounds onto the target rectangle, so the object is scaled to fill the
        // picture whatever its size in the diagram.
        Transform transform = new Transform(from, to, true);
        context.PushTransform(transform);
        obj.Paint(context);
      }

      return img;
    }

    /// <summary>
    /// Generates an image that displays the union of the bounding rectangle of the given
    /// graphic objects fitted into the image, with a given margin.
    /// </summary>
    private static Image GenerateImage(DiagramDesignSurface editor, IEnumerable<GraphicObject> objs, int margin)
    {
      Image img = new Bitmap(96, 96, PixelFormat.Format32bppArgb);
      Color backgroundColor = Color.White;
      using (Graphics g = Graphics.FromImage(img))
      {
        using (Brush backgroundBrush = new SolidBrush(backgroundColor))
        {
          g.FillRectangle(backgroundBrush, new System.Drawing.Rectangle(0, 0, img.Width, img.Height));
        }

        g.SmoothingMode = SmoothingMode.AntiAlias;
        g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
        DrawingContext context = new DrawingContext(g, editor.Content);
        // Starts as Invalid so the first valid bounds replace it instead of being unioned with an
        // empty box.
        Rectangle2D box = Rectangle2D.Invalid;
        foreach (GraphicObject o in objs)
        {
          // Uses render bounds under the identity transform rather than Bounds. Objects whose
          // bounds are invalid are left out of the fitted area.
          Rectangle2D obox = o.GetRenderBounds(Transform.Identity);
          if (!obox.IsInvalid)
          {
            // Grows the box to cover every object, so the transform below fits all of them
            // together.
            box = box.IsInvalid ? obox : Rectangle2D.Union(box, obox);
          }
        }

        Rectangle2D to = new Rectangle2D(margin, margin, img.Width - 2 * margin, img.Height - 2 * margin);
        Transform transform = new Transform(box, to, true);
        context.PushTransform(transform);
        // Enumerates objs a second time to paint; every object is painted, including any whose
        // bounds were left out of the box.
        foreach (GraphicObject o in objs)
        {
          o.Paint(context);
        }
      }

      return img;
    }

    /// <summary>
    /// Generates an image that displays the given area fitted into the image,
    /// with a given margin.
    /// </summary>
    private static Image GenerateImage(DiagramDesignSurface editor, Rectangle2D area, int margin)
    {
      Image img = new Bitmap(96, 96, PixelFormat.Format32bppArgb);
      Color backgroundColor = Color.White;
      using (Graphics g = Graphics.FromImage(img))
      {
        using (Brush backgroundBrush = new SolidBrush(backgroundColor))
        {
          g.FillRectangle(backgroundBrush, new System.Drawing.Rectangle(0, 0, img.Width, img.Height));
        }

        g.SmoothingMode = SmoothingMode.AntiAlias;
        g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
        DrawingContext context = new DrawingContext(g, editor.Content);
        // Unlike the other overloads, the source rectangle is the caller's area rather than any
        // object's bounds.
        Rectangle2D from = area;
        Rectangle2D to = new Rectangle2D(margin, margin, img.Width - 2 * margin, img.Height - 2 * margin);
        Transform transform = new Transform(from, to, true);
        context.PushTransform(transform);
        // Paints the editor's whole content through the transform, so whatever lies in the area
        // fills the picture and the rest maps outside it.
        editor.Content.Paint(context);
      }

      return img;
    }
  }
}
