// Stands in for the maker's separate diagram component library (ILOG.Diagrammer): containers and the drawing context.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace ILOG.Diagrammer
{
  /// <summary>A graphic object holding other objects; it paints them in order (links last, on top).</summary>
  public class GraphicContainer : GraphicObject
  {
    private readonly ObjectCollection _objects;

    public GraphicContainer() { _objects = new ObjectCollection(this); }

    public Collection<GraphicObject> Objects { get { return _objects; } }

    /// <summary>The layout that arranges the content (see ILOG.Diagrammer.GraphLayout).</summary>
    public GraphLayout.Layout GraphLayout { get; set; }

    /// <summary>Set by a design surface to record every change for undo: (undo, redo).</summary>
    public Action<Action, Action> UndoRecorder { get; set; }

    /// <summary>The union of the content's bounds, or the container's own bounds when it is empty.</summary>
    public override Rectangle2D Bounds
    {
      get
      {
        if (_objects.Count == 0) return base.Bounds;
        Rectangle2D r = Rectangle2D.Invalid;
        foreach (GraphicObject o in _objects) r = Rectangle2D.Union(r, o.Bounds);
        return r;
      }
      set { base.Bounds = value; }
    }

    public override Rectangle2D GetRenderBounds(Transform transform)
    {
      if (_objects.Count == 0) return base.GetRenderBounds(transform);
      Rectangle2D r = Rectangle2D.Invalid;
      foreach (GraphicObject o in _objects) r = Rectangle2D.Union(r, o.GetRenderBounds(transform));
      return r;
    }

    public override void Move(Point2D location)
    {
      Rectangle2D b = Bounds;
      foreach (GraphicObject o in _objects.Where(o => !(o is Link)))
        o.Move(new Point2D(o.X + location.X - b.X, o.Y + location.Y - b.Y));
    }

    public override void Paint(DrawingContext context) { PaintContent(context); }

    public void PaintContent(DrawingContext context)
    {
      foreach (GraphicObject o in _objects.Where(o => !(o is Link)).Concat(_objects.OfType<Link>()))
        o.Paint(context);
    }

    /// <summary>The topmost object of the content at <paramref name="point"/>, links first.</summary>
    public GraphicObject HitTestObject(Point2D point)
    {
      return _objects.OfType<Link>().Cast<GraphicObject>().Reverse().Concat(_objects.Where(o => !(o is Link)).Reverse())
        .FirstOrDefault(o => o.HitTest(point));
    }

    private sealed class ObjectCollection : Collection<GraphicObject>
    {
      private readonly GraphicContainer _owner;
      public ObjectCollection(GraphicContainer owner) { _owner = owner; }
      protected override void InsertItem(int index, GraphicObject item)
      {
        base.InsertItem(index, item);
        item.Parent = _owner;
        _owner.RecordChange(() => Remove(item), () => Insert(Math.Min(index, Count), item));
      }
      protected override void RemoveItem(int index)
      {
        GraphicObject item = this[index];
        base.RemoveItem(index);
        item.Parent = null;
        _owner.RecordChange(() => Insert(Math.Min(index, Count), item), () => Remove(item));
      }
      protected override void ClearItems()
      {
        List<GraphicObject> items = this.ToList();
        foreach (GraphicObject o in items) o.Parent = null;
        base.ClearItems();
        _owner.RecordChange(() => items.ForEach(Add), () => Clear());
      }
      protected override void SetItem(int index, GraphicObject item)
      {
        RemoveItem(index);
        InsertItem(index, item);
      }
    }
  }

  /// <summary>A group of graphic objects moved and painted together.</summary>
  public class Group : GraphicContainer
  {
  }

  /// <summary>Where graphic objects paint: a Graphics with a stack of diagram-to-device transforms.</summary>
  public class DrawingContext : IDisposable
  {
    private readonly Stack<GraphicsState> _states = new Stack<GraphicsState>();

    public DrawingContext(Graphics graphics, GraphicContainer container)
    {
      Graphics = graphics;
      Container = container;
    }

    public Graphics Graphics { get; private set; }
    public GraphicContainer Container { get; private set; }

    /// <summary>Applies <paramref name="transform"/> before the current one until <see cref="PopTransform"/>.</summary>
    public void PushTransform(Transform transform)
    {
      _states.Push(Graphics.Save());
      using (Matrix m = transform.ToMatrix())
        Graphics.MultiplyTransform(m, MatrixOrder.Prepend);
    }

    public void PopTransform()
    {
      if (_states.Count > 0) Graphics.Restore(_states.Pop());
    }

    public void Dispose()
    {
      while (_states.Count > 0) PopTransform();
    }
  }

  /// <summary>Colour helpers of the diagram library.</summary>
  public static class ColorUtil
  {
    public static Color Darker(Color color, float amount) { return ILOG.Drawing.ColorUtilities.Darker(color, amount); }
  }
}
