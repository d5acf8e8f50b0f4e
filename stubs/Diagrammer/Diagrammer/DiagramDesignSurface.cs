// Stands in for the maker's separate diagram component library (ILOG.Diagrammer.Design): the diagram editor control.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.VisualStyles;
using ILOG.Diagrammer.GraphLayout;
using ILOG.Diagrammer.Windows.Forms;

namespace ILOG.Diagrammer.Design
{
  /// <summary>
  /// A diagram editor: a <see cref="DiagramView"/> over a content container, with selection, designer host,
  /// menu commands (edit, arrange, zoom, keyboard moves) and undo/redo of every change to the content.
  /// </summary>
  public class DiagramDesignSurface : UserControl
  {
    private readonly ServiceContainer _services = new ServiceContainer();
    private readonly DiagramDesignerHost _host;
    private readonly DiagramMenuCommandService _commands;
    private readonly DiagramView _view;
    private readonly GraphicSelection _selection = new GraphicSelection();
    private readonly Stack<List<Action[]>> _undo = new Stack<List<Action[]>>(), _redo = new Stack<List<Action[]>>();
    private readonly Stack<List<Action[]>> _openUnits = new Stack<List<Action[]>>();
    private readonly List<GraphicObject> _clipboard = new List<GraphicObject>();
    private bool _replaying;
    private int _savedDepth;

    public DiagramDesignSurface()
    {
      _host = new DiagramDesignerHost(this);
      _commands = new DiagramMenuCommandService(_services);
      _services.AddService(typeof(IDesignerHost), _host);
      _services.AddService(typeof(IMenuCommandService), _commands);
      _view = new DiagramView { Dock = DockStyle.Fill, Selection = _selection };
      _view.Content.GraphLayout = new HierarchicalLayout();
      _view.Content.UndoRecorder = Record;
      _view.LinkRequested += (from, to) => CreateLink(from, to);
      _selection.SelectionChanged += (s, e) => { _view.Invalidate(); UpdateUI(); };
      Controls.Add(_view);
      RegisterCommands();
    }

    public IServiceContainer ServiceContainer { get { return _services; } }
    public DiagramDesignerHost DesignerHost { get { return _host; } }
    public IMenuCommandService Commands { get { return _commands; } }
    public DiagramView DesignerView { get { return _view; } }
    public GraphicContainer Content { get { return _view.Content; } }
    public GraphicSelection Selection { get { return _selection; } }

    /// <summary>Whether the content changed since it was loaded or <see cref="MarkAsSaved"/>.</summary>
    public bool Modified { get { return _undo.Count != _savedDepth; } }

    public void MarkAsSaved() { _savedDepth = _undo.Count; }

    internal bool CanUndo { get { return _undo.Count > 0; } }
    internal bool CanRedo { get { return _redo.Count > 0; } }

    /// <summary>Forgets the undo history (after loading new content).</summary>
    public void ClearUndo() { _undo.Clear(); _redo.Clear(); _savedDepth = 0; UpdateCommandStatus(); }

    protected override object GetService(Type service)
    {
      return _services.GetService(service) ?? base.GetService(service);
    }

    /// <summary>Invokes a registered command; false when it is unknown or disabled.</summary>
    public bool InvokeCommand(CommandID command) { return _commands.GlobalInvoke(command); }

    public void AddGraphicObject(GraphicObject obj)
    {
      using (DesignerTransaction t = _host.CreateTransaction("Add"))
      {
        AddGraphicObjectCore(obj);
        t.Commit();
      }
    }

    /// <summary>Adds <paramref name="obj"/> to the content and, when it has no site, to the host's components.</summary>
    protected virtual void AddGraphicObjectCore(GraphicObject obj)
    {
      if (obj.Site == null) _host.Container.Add(obj);
      Content.Objects.Add(obj);
    }

    /// <summary>Creates the link made by the link interactor; derived editors make their own kind.</summary>
    protected virtual Link CreateLinkObject() { return new Link(); }

    protected virtual void CreateLink(GraphicObject from, GraphicObject to)
    {
      using (DesignerTransaction t = _host.CreateTransaction("CreateLink"))
      {
        Link link = CreateLinkObject();
        BoundsAnchor s = new BoundsAnchor(AnchorPosition.Relative), e = new BoundsAnchor(AnchorPosition.Relative);
        from.Anchors.Add(s);
        to.Anchors.Add(e);
        link.StartAnchor = s;
        link.EndAnchor = e;
        AddGraphicObjectCore(link);
        t.Commit();
      }
    }

    /// <summary>Lays the content out with its graph layout, then optionally fits it in the view.</summary>
    public void PerformGraphLayout(bool fitToView, bool selectAll)
    {
      if (Content.GraphLayout == null) return;
      using (DesignerTransaction t = _host.CreateTransaction("Layout"))
      {
        Content.GraphLayout.PerformLayout(Content);
        t.Commit();
      }
      if (fitToView) _view.ShowAll();
      if (selectAll) _selection.SetSelectedObjects(Content.Objects);
    }

    /// <summary>Aligns the content in the view at the current zoom.</summary>
    public void AlignDiagram(HorizontalAlign horizontal, VerticalAlignment vertical)
    {
      Rectangle2D b = _view.ContentBounds;
      Transform t = _view.Transform;
      Rectangle2D v = _view.ContentMargins.Deflate(new Rectangle2D(0, 0, _view.Width, _view.Height));
      float w = b.Width * t.ScaleX, h = b.Height * t.ScaleY;
      float x = horizontal == HorizontalAlign.Left ? v.X : horizontal == HorizontalAlign.Right ? v.Right - w : v.X + (v.Width - w) / 2;
      float y = vertical == VerticalAlignment.Top ? v.Y : vertical == VerticalAlignment.Bottom ? v.Bottom - h : v.Y + (v.Height - h) / 2;
      _view.Transform = new Transform(t.ScaleX, 0, 0, t.ScaleY, x - b.X * t.ScaleX, y - b.Y * t.ScaleY);
    }

    /// <summary>Back to 100 %, the content's top-left corner at the view's margins.</summary>
    public void ResetZoom()
    {
      Rectangle2D b = _view.ContentBounds;
      _view.Transform = new Transform(1, 0, 0, 1, _view.ContentMargins.Left - b.X, _view.ContentMargins.Top - b.Y);
    }

    #region Undo

    private void Record(Action undo, Action redo)
    {
      if (_replaying) return;
      if (_openUnits.Count > 0)
        _openUnits.Peek().Add(new[] { undo, redo });
      else
      {
        _undo.Push(new List<Action[]> { new[] { undo, redo } });
        _redo.Clear();
        UpdateCommandStatus();
        UpdateUI();
      }
    }

    internal void OpenUndoUnit() { _openUnits.Push(new List<Action[]>()); }

    internal void CloseUndoUnit(bool commit)
    {
      if (_openUnits.Count == 0) return;
      List<Action[]> unit = _openUnits.Pop();
      if (!commit)
      {
        Replay(unit, 0);
        return;
      }
      if (unit.Count == 0) return;
      if (_openUnits.Count > 0)
        _openUnits.Peek().AddRange(unit);
      else
      {
        _undo.Push(unit);
        _redo.Clear();
        UpdateCommandStatus();
        UpdateUI();
      }
    }

    private void Replay(List<Action[]> unit, int which)
    {
      _replaying = true;
      try
      {
        IEnumerable<Action[]> order = which == 0 ? Enumerable.Reverse(unit) : unit;
        foreach (Action[] a in order) a[which]();
      }
      finally { _replaying = false; }
      foreach (GraphicObject o in _selection.Where(o => o.Parent == null).ToList()) _selection.RemoveSelectedObject(o);
      _view.Invalidate();
    }

    private void Undo()
    {
      if (_undo.Count == 0) return;
      List<Action[]> unit = _undo.Pop();
      Replay(unit, 0);
      _redo.Push(unit);
      UpdateCommandStatus();
      UpdateUI();
    }

    private void Redo()
    {
      if (_redo.Count == 0) return;
      List<Action[]> unit = _redo.Pop();
      Replay(unit, 1);
      _undo.Push(unit);
      UpdateCommandStatus();
      UpdateUI();
    }

    #endregion

    #region Commands

    private void RegisterCommands()
    {
      Add(StandardCommands.Undo, Undo);
      Add(StandardCommands.Redo, Redo);
      Add(StandardCommands.Copy, () => { _clipboard.Clear(); _clipboard.AddRange(_selection); });
      Add(StandardCommands.Cut, () => { _clipboard.Clear(); _clipboard.AddRange(_selection); DeleteSelection(); });
      Add(StandardCommands.Paste, Paste);
      Add(StandardCommands.Delete, DeleteSelection);
      Add(StandardCommands.SelectAll, () => _selection.SetSelectedObjects(Content.Objects));
      Add(DiagramCommands.PerformGraphLayout, () => PerformGraphLayout(false, false));
      Add(DiagramCommands.CreateLink, () => _view.InteractorMode =
        _view.InteractorMode == InteractorMode.CreateLink ? InteractorMode.Selection : InteractorMode.CreateLink);
      Add(DiagramCommands.BringForward, () => Reorder(1));
      Add(DiagramCommands.SendBackward, () => Reorder(-1));
      Add(DiagramCommands.ZoomIn, _view.ZoomIn);
      Add(DiagramCommands.ZoomOut, _view.ZoomOut);
      AddMove(MenuCommands.KeyMoveLeft, -1, 0, 0, 0); AddMove(MenuCommands.KeyMoveRight, 1, 0, 0, 0);
      AddMove(MenuCommands.KeyMoveUp, 0, -1, 0, 0); AddMove(MenuCommands.KeyMoveDown, 0, 1, 0, 0);
      AddMove(MenuCommands.KeyNudgeLeft, -10, 0, 0, 0); AddMove(MenuCommands.KeyNudgeRight, 10, 0, 0, 0);
      AddMove(MenuCommands.KeyNudgeUp, 0, -10, 0, 0); AddMove(MenuCommands.KeyNudgeDown, 0, 10, 0, 0);
      AddMove(MenuCommands.KeySizeWidthIncrease, 0, 0, 1, 0); AddMove(MenuCommands.KeySizeWidthDecrease, 0, 0, -1, 0);
      AddMove(MenuCommands.KeySizeHeightIncrease, 0, 0, 0, 1); AddMove(MenuCommands.KeySizeHeightDecrease, 0, 0, 0, -1);
      AddMove(MenuCommands.KeyNudgeWidthIncrease, 0, 0, 10, 0); AddMove(MenuCommands.KeyNudgeWidthDecrease, 0, 0, -10, 0);
      AddMove(MenuCommands.KeyNudgeHeightIncrease, 0, 0, 0, 10); AddMove(MenuCommands.KeyNudgeHeightDecrease, 0, 0, 0, -10);
      UpdateCommandStatus();
    }

    private void Add(CommandID id, Action action)
    {
      _commands.AddCommand(new MenuCommand((s, e) => action(), id) { Enabled = true });
    }

    private void AddMove(CommandID id, float dx, float dy, float dw, float dh)
    {
      Add(id, () =>
      {
        using (DesignerTransaction t = _host.CreateTransaction("Move"))
        {
          foreach (GraphicObject o in _selection.Where(o => !(o is Link)))
            o.Bounds = new Rectangle2D(o.X + dx, o.Y + dy, Math.Max(1, o.Width + dw), Math.Max(1, o.Height + dh));
          t.Commit();
        }
      });
    }

    private void UpdateCommandStatus()
    {
      _commands.FindCommand(StandardCommands.Undo).Enabled = _undo.Count > 0;
      _commands.FindCommand(StandardCommands.Redo).Enabled = _redo.Count > 0;
    }

    private void DeleteSelection()
    {
      using (DesignerTransaction t = _host.CreateTransaction("Delete"))
      {
        List<GraphicObject> selected = _selection.ToList();
        // Links attached to deleted nodes go with them.
        foreach (GraphicObject o in selected.Where(o => !(o is Link)).SelectMany(o => o.GetLinks(LinkType.Both)).Distinct().ToList())
          if (!selected.Contains(o)) selected.Add(o);
        foreach (GraphicObject o in selected)
          if (o.Parent != null) o.Parent.Objects.Remove(o);
        t.Commit();
      }
      _selection.ClearSelection();
    }

    /// <summary>Pastes the copied objects: cut ones come back as they were, copied ones as clones when they can be cloned.</summary>
    private void Paste()
    {
      List<GraphicObject> pasted = new List<GraphicObject>();
      using (DesignerTransaction t = _host.CreateTransaction("Paste"))
      {
        foreach (GraphicObject o in _clipboard)
        {
          GraphicObject copy = o.Parent == null ? o : (o as ICloneable) == null ? null : ((ICloneable)o).Clone() as GraphicObject;
          if (copy == null) continue;
          if (copy != o) copy.Move(new Point2D(o.X + 10, o.Y + 10));
          AddGraphicObjectCore(copy);
          pasted.Add(copy);
        }
        t.Commit();
      }
      _selection.SetSelectedObjects(pasted);
    }

    private void Reorder(int delta)
    {
      using (DesignerTransaction t = _host.CreateTransaction("Reorder"))
      {
        foreach (GraphicObject o in _selection.Where(o => o.Parent != null).ToList())
        {
          var objects = o.Parent.Objects;
          int i = objects.IndexOf(o), j = Math.Max(0, Math.Min(objects.Count - 1, i + delta));
          if (i == j) continue;
          objects.RemoveAt(i);
          objects.Insert(j, o);
        }
        t.Commit();
      }
    }

    private void UpdateUI()
    {
      IDiagrammerEditorService editor = (IDiagrammerEditorService)GetService(typeof(IDiagrammerEditorService));
      if (editor != null) editor.UpdateUI();
    }

    #endregion
  }
}
