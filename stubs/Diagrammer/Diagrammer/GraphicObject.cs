// Stands in for the maker's separate diagram component library (ILOG.Diagrammer): graphic objects, links and anchors.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using ILOG.Diagrammer.Graphic;

namespace ILOG.Diagrammer
{
  /// <summary>Which links of an object: those that start at it (outgoing) or end at it (incoming).</summary>
  [Flags]
  public enum LinkType { Start = 1, End = 2, Both = 3, Outgoing = Start, Incoming = End }

  /// <summary>An object of a diagram: it holds its bounds and anchors and paints itself.</summary>
  public abstract class GraphicObject : Component
  {
    private Rectangle2D _bounds;
    private readonly AnchorCollection _anchors;

    protected GraphicObject() { _anchors = new AnchorCollection(this); }

    public GraphicContainer Parent { get; internal set; }

    public virtual Rectangle2D Bounds
    {
      get { return _bounds; }
      set
      {
        Rectangle2D old = _bounds;
        _bounds = value;
        RecordChange(() => Bounds = old, () => Bounds = value);
      }
    }

    public float X { get { return Bounds.X; } set { Move(new Point2D(value, Y)); } }
    public float Y { get { return Bounds.Y; } set { Move(new Point2D(X, value)); } }
    public float Width { get { return Bounds.Width; } set { Bounds = new Rectangle2D(X, Y, value, Height); } }
    public float Height { get { return Bounds.Height; } set { Bounds = new Rectangle2D(X, Y, Width, value); } }

    /// <summary>Moves the top-left corner to <paramref name="location"/>.</summary>
    public virtual void Move(Point2D location)
    {
      Rectangle2D b = Bounds;
      Bounds = new Rectangle2D(location.X, location.Y, b.Width, b.Height);
    }

    public Collection<Anchor> Anchors { get { return _anchors; } }

    /// <summary>The links of the parent container attached to this object.</summary>
    public IList<Link> GetLinks(LinkType type)
    {
      if (Parent == null)
        return new List<Link>();
      return Parent.Objects.OfType<Link>().Where(l =>
        ((type & LinkType.Start) != 0 && l.Start == this) || ((type & LinkType.End) != 0 && l.End == this)).ToList();
    }

    public virtual Rectangle2D GetRenderBounds(Transform transform)
    {
      return transform.TransformRectangle(Bounds);
    }

    public virtual bool HitTest(Point2D point) { return Bounds.Contains(point); }

    public abstract void Paint(DrawingContext context);

    /// <summary>Raised on every change of the object (or, for a container, of its content).</summary>
    public event EventHandler Changed;

    /// <summary>Reports a change: the top container's undo recorder gets it, and views repaint.</summary>
    protected internal void RecordChange(Action undo, Action redo)
    {
      GraphicObject top = this;
      while (top.Parent != null) top = top.Parent;
      GraphicContainer root = top as GraphicContainer;
      if (root != null && root.UndoRecorder != null && undo != null)
        root.UndoRecorder(undo, redo);
      for (GraphicObject o = this; o != null; o = o.Parent)
        if (o.Changed != null) o.Changed(this, EventArgs.Empty);
    }

    private sealed class AnchorCollection : Collection<Anchor>
    {
      private readonly GraphicObject _owner;
      public AnchorCollection(GraphicObject owner) { _owner = owner; }
      protected override void InsertItem(int index, Anchor item)
      {
        item.Owner = _owner;
        base.InsertItem(index, item);
        _owner.RecordChange(() => Remove(item), () => Add(item));
      }
      protected override void RemoveItem(int index)
      {
        Anchor item = this[index];
        base.RemoveItem(index);
        _owner.RecordChange(() => Insert(Math.Min(index, Count), item), () => Remove(item));
      }
    }
  }

  /// <summary>Where an anchor sits on its owner's bounds.</summary>
  public enum AnchorPosition { Center, Left, Top, Right, Bottom, Relative }

  /// <summary>A point of an object where links attach.</summary>
  public abstract class Anchor
  {
    public GraphicObject Owner { get; internal set; }

    /// <summary>The attachment point, for a link whose other end is at <paramref name="toward"/>.</summary>
    public abstract Point2D GetPoint(Point2D toward);
  }

  /// <summary>An anchor on the bounds of its owner; a relative one sits where the line toward the other end leaves the bounds.</summary>
  public class BoundsAnchor : Anchor
  {
    public BoundsAnchor(AnchorPosition position) { Position = position; }

    public AnchorPosition Position { get; set; }

    public override Point2D GetPoint(Point2D toward)
    {
      Rectangle2D b = Owner == null ? new Rectangle2D(0, 0, 0, 0) : Owner.Bounds;
      Point2D c = b.Center;
      switch (Position)
      {
        case AnchorPosition.Left: return new Point2D(b.X, c.Y);
        case AnchorPosition.Right: return new Point2D(b.Right, c.Y);
        case AnchorPosition.Top: return new Point2D(c.X, b.Y);
        case AnchorPosition.Bottom: return new Point2D(c.X, b.Bottom);
        case AnchorPosition.Relative:
          float dx = toward.X - c.X, dy = toward.Y - c.Y;
          if (dx == 0 && dy == 0) return c;
          float t = Math.Min(dx == 0 ? float.MaxValue : b.Width / 2 / Math.Abs(dx), dy == 0 ? float.MaxValue : b.Height / 2 / Math.Abs(dy));
          t = Math.Min(t, 1);
          return new Point2D(c.X + dx * t, c.Y + dy * t);
        default: return c;
      }
    }
  }

  /// <summary>A link between the anchors of two objects, drawn as a polyline with an arrow head at its end.</summary>
  public class Link : GraphicObject
  {
    private Anchor _startAnchor, _endAnchor;
    private readonly List<Point2D> _points = new List<Point2D>();

    public Link() { Stroke = new Stroke(Color.Black, 1f); ArrowSize = 8f; }

    public Stroke Stroke { get; set; }
    public float ArrowSize { get; set; }

    public Anchor StartAnchor
    {
      get { return _startAnchor; }
      set { Anchor old = _startAnchor; _startAnchor = value; RecordChange(() => StartAnchor = old, () => StartAnchor = value); }
    }

    public Anchor EndAnchor
    {
      get { return _endAnchor; }
      set { Anchor old = _endAnchor; _endAnchor = value; RecordChange(() => EndAnchor = old, () => EndAnchor = value); }
    }

    public GraphicObject Start { get { return _startAnchor == null ? null : _startAnchor.Owner; } }
    public GraphicObject End { get { return _endAnchor == null ? null : _endAnchor.Owner; } }

    /// <summary>The bend points between the two ends (set by a layout).</summary>
    public List<Point2D> IntermediatePoints { get { return _points; } }

    /// <summary>The points of the polyline; a missing end keeps the link's own bounds corner.</summary>
    public Point2D[] GetPoints()
    {
      Rectangle2D own = base.Bounds;
      Point2D startRef = _points.Count > 0 ? _points[0] : (_endAnchor != null && End != null ? End.Bounds.Center : new Point2D(own.Right, own.Bottom));
      Point2D endRef = _points.Count > 0 ? _points[_points.Count - 1] : (_startAnchor != null && Start != null ? Start.Bounds.Center : new Point2D(own.X, own.Y));
      Point2D s = _startAnchor != null && Start != null ? _startAnchor.GetPoint(startRef) : new Point2D(own.X, own.Y);
      Point2D e = _endAnchor != null && End != null ? _endAnchor.GetPoint(endRef) : new Point2D(own.Right, own.Bottom);
      List<Point2D> all = new List<Point2D> { s };
      all.AddRange(_points);
      all.Add(e);
      return all.ToArray();
    }

    public override Rectangle2D Bounds
    {
      get
      {
        Point2D[] pts = GetPoints();
        float x0 = pts.Min(p => p.X), y0 = pts.Min(p => p.Y);
        return new Rectangle2D(x0, y0, pts.Max(p => p.X) - x0, pts.Max(p => p.Y) - y0);
      }
      set { base.Bounds = value; }
    }

    public override Rectangle2D GetRenderBounds(Transform transform)
    {
      return transform.TransformRectangle(Bounds.Inflate(ArrowSize, ArrowSize));
    }

    public override bool HitTest(Point2D point)
    {
      Point2D[] pts = GetPoints();
      for (int i = 1; i < pts.Length; i++)
      {
        float dx = pts[i].X - pts[i - 1].X, dy = pts[i].Y - pts[i - 1].Y, len = dx * dx + dy * dy;
        float t = len == 0 ? 0 : Math.Max(0, Math.Min(1, ((point.X - pts[i - 1].X) * dx + (point.Y - pts[i - 1].Y) * dy) / len));
        float px = pts[i - 1].X + t * dx - point.X, py = pts[i - 1].Y + t * dy - point.Y;
        if (px * px + py * py <= 16) return true;
      }
      return false;
    }

    public override void Paint(DrawingContext context)
    {
      PointF[] pts = GetPoints().Select(p => (PointF)p).ToArray();
      using (Pen pen = Stroke.CreatePen())
      {
        context.Graphics.DrawLines(pen, pts);
        PointF a = pts[pts.Length - 2], b = pts[pts.Length - 1];
        double angle = Math.Atan2(b.Y - a.Y, b.X - a.X);
        PointF l = new PointF((float)(b.X - ArrowSize * Math.Cos(angle - 0.4)), (float)(b.Y - ArrowSize * Math.Sin(angle - 0.4)));
        PointF r = new PointF((float)(b.X - ArrowSize * Math.Cos(angle + 0.4)), (float)(b.Y - ArrowSize * Math.Sin(angle + 0.4)));
        using (Brush brush = new SolidBrush(Stroke.Color))
          context.Graphics.FillPolygon(brush, new[] { b, l, r });
      }
    }
  }
}
