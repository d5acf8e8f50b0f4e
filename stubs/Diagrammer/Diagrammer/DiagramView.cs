// Stands in for the maker's separate diagram component library (ILOG.Diagrammer.Windows.Forms): the diagram view control.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using ILOG.Diagrammer.Design;

namespace ILOG.Diagrammer.Windows.Forms
{
  public enum ScrollBarVisibility { Auto, Always, Never, None }

  /// <summary>What a mouse drag in the view does.</summary>
  public enum InteractorMode { Selection, Pan, CreateLink }

  /// <summary>The background grid of a view.</summary>
  public class Grid
  {
    public Grid() { Spacing = 10; Color = Color.LightGray; }
    /// <summary>Whether moved objects snap to the grid.</summary>
    public bool Active { get; set; }
    public bool Visible { get; set; }
    public float Spacing { get; set; }
    public Color Color { get; set; }
    public float Snap(float value) { return Active && Spacing > 0 ? (float)Math.Round(value / Spacing) * Spacing : value; }
  }

  /// <summary>A control that paints a diagram's content through a transform, and lets the user select, move, pan and link.</summary>
  public class DiagramView : Control
  {
    private Transform _transform = Transform.Identity;
    private InteractorMode _interactorMode;
    private Point _dragStart, _dragLast;
    private GraphicObject _dragObject;
    private GraphicContainer _content;
    private readonly EventHandler _contentChanged;

    public DiagramView()
    {
      _contentChanged = (s, e) => Invalidate();
      DoubleBuffered = true;
      BackColor = Color.White;
      Grid = new Grid { Visible = true, Active = true };
      ContentMargins = new Margins(10, 10, 10, 10);
      DefaultZoomFactor = 1.5f;
      Content = new GraphicContainer();
    }

    public GraphicContainer Content
    {
      get { return _content; }
      set
      {
        if (_content != null) _content.Changed -= _contentChanged;
        _content = value;
        if (_content != null) _content.Changed += _contentChanged;
        Invalidate();
      }
    }

    /// <summary>The selection drawn with handles (set by the design surface).</summary>
    public GraphicSelection Selection { get; set; }

    public Grid Grid { get; private set; }
    /// <summary>
    /// This stub stores the scroll bar settings but never reads them, so no scroll bars appear; the
    /// library's view shows its scroll bars as these properties set them.
    /// </summary>
    public ScrollBarVisibility VScrollBar { get; set; }
    public ScrollBarVisibility HScrollBar { get; set; }
    public float DefaultZoomFactor { get; set; }
    public Margins ContentMargins { get; set; }

    public Transform Transform
    {
      get { return _transform; }
      set { _transform = value ?? Transform.Identity; Invalidate(); }
    }

    public Rectangle ViewRectangle { get { return ClientRectangle; } }

    /// <summary>The bounds of the whole content in diagram coordinates.</summary>
    public Rectangle2D ContentBounds
    {
      get
      {
        Rectangle2D r = Content.GetRenderBounds(Transform.Identity);
        return r.IsInvalid ? new Rectangle2D(0, 0, 0, 0) : r;
      }
    }

    public InteractorMode InteractorMode
    {
      get { return _interactorMode; }
      set
      {
        if (_interactorMode == value) return;
        _interactorMode = value;
        Cursor = value == InteractorMode.Pan ? Cursors.Hand : value == InteractorMode.CreateLink ? Cursors.Cross : Cursors.Default;
        if (InteractorChanged != null) InteractorChanged(this, EventArgs.Empty);
      }
    }

    public event EventHandler InteractorChanged;

    /// <summary>Raised when the user drags from one object to another in link-creation mode: (from, to).</summary>
    public event Action<GraphicObject, GraphicObject> LinkRequested;

    public void Zoom(float factor)
    {
      Point2D c = _transform.Invert().TransformPoint(new Point2D(Width / 2f, Height / 2f));
      Transform t = _transform;
      Point2D sc = t.TransformPoint(c);
      Transform = new Transform(t.ScaleX * factor, 0, 0, t.ScaleY * factor, sc.X - c.X * t.ScaleX * factor, sc.Y - c.Y * t.ScaleY * factor);
    }

    public void ZoomIn() { Zoom(DefaultZoomFactor); }
    public void ZoomOut() { Zoom(1 / DefaultZoomFactor); }

    /// <summary>Fits the whole content in the view.</summary>
    public void ShowAll()
    {
      Rectangle2D bounds = ContentBounds;
      Rectangle2D view = ContentMargins.Deflate(new Rectangle2D(0, 0, Width, Height));
      if (bounds.Width <= 0 || bounds.Height <= 0 || view.Width <= 0 || view.Height <= 0)
        Transform = Transform.Identity;
      else
        Transform = new Transform(bounds, view, true);
    }

    /// <summary>Scrolls (without zooming) so that <paramref name="obj"/> is in the view.</summary>
    public void EnsureVisible(GraphicObject obj)
    {
      Rectangle2D r = obj.GetRenderBounds(_transform);
      float dx = r.X < 0 ? -r.X + ContentMargins.Left : r.Right > Width ? Width - r.Right - ContentMargins.Right : 0;
      float dy = r.Y < 0 ? -r.Y + ContentMargins.Top : r.Bottom > Height ? Height - r.Bottom - ContentMargins.Bottom : 0;
      if (dx != 0 || dy != 0)
        Transform = new Transform(_transform.ScaleX, 0, 0, _transform.ScaleY, _transform.TranslateX + dx, _transform.TranslateY + dy);
    }

    /// <summary>Draws the diagram on a new bitmap; <paramref name="fit"/> centres the content (shrunk to fit if needed) instead of using the view's transform.</summary>
    public Bitmap ToBitmap(int width, int height, bool fit, Color background, bool drawGrid)
    {
      Bitmap bitmap = new Bitmap(Math.Max(1, width), Math.Max(1, height));
      using (Graphics g = Graphics.FromImage(bitmap))
      {
        g.SmoothingMode = SmoothingMode.AntiAlias;
        Transform t = _transform;
        if (fit)
        {
          Rectangle2D b = ContentBounds;
          float s = b.Width <= 0 || b.Height <= 0 ? 1 : Math.Min(1, Math.Min(width / b.Width, height / b.Height));
          t = new Transform(b, new Rectangle2D((width - b.Width * s) / 2, (height - b.Height * s) / 2, b.Width * s, b.Height * s), true);
        }
        PaintDiagram(g, new Rectangle(0, 0, width, height), t, background, drawGrid, false);
      }
      return bitmap;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
      PaintDiagram(e.Graphics, ClientRectangle, _transform, BackColor, Grid.Visible, true);
      base.OnPaint(e);
    }

    private void PaintDiagram(Graphics g, Rectangle area, Transform t, Color background, bool drawGrid, bool drawSelection)
    {
      using (Brush b = new SolidBrush(background)) g.FillRectangle(b, area);
      if (drawGrid && Grid.Spacing * t.ScaleX >= 4)
      {
        Transform inv = t.Invert();
        Point2D p0 = inv.TransformPoint(new Point2D(area.X, area.Y)), p1 = inv.TransformPoint(new Point2D(area.Right, area.Bottom));
        using (Brush b = new SolidBrush(Grid.Color))
          for (float x = (float)Math.Floor(p0.X / Grid.Spacing) * Grid.Spacing; x <= p1.X; x += Grid.Spacing)
            for (float y = (float)Math.Floor(p0.Y / Grid.Spacing) * Grid.Spacing; y <= p1.Y; y += Grid.Spacing)
            {
              Point2D v = t.TransformPoint(new Point2D(x, y));
              g.FillRectangle(b, v.X, v.Y, 1, 1);
            }
      }
      using (DrawingContext context = new DrawingContext(g, Content))
      {
        context.PushTransform(t);
        Content.PaintContent(context);
      }
      if (drawSelection && Selection != null)
        using (Pen pen = new Pen(SystemColors.Highlight) { DashStyle = DashStyle.Dot })
          foreach (GraphicObject o in Selection)
          {
            Rectangle2D r = o.GetRenderBounds(t).Inflate(2, 2);
            g.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
          }
    }

    private GraphicObject HitTest(Point p)
    {
      return Content.HitTestObject(_transform.Invert().TransformPoint(new Point2D(p.X, p.Y)));
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);
      Focus();
      _dragStart = _dragLast = e.Location;
      _dragObject = HitTest(e.Location);
      if (e.Button != MouseButtons.Left || Selection == null || _interactorMode != InteractorMode.Selection)
        return;
      if (_dragObject == null)
        Selection.ClearSelection();
      else if ((ModifierKeys & Keys.Control) != 0)
        Selection.AddSelectedObject(_dragObject);
      else if (!Selection.Contains(_dragObject))
        Selection.SetSelectedObjects(new[] { _dragObject });
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);
      if (e.Button != MouseButtons.Left) return;
      float dx = (e.X - _dragLast.X) / _transform.ScaleX, dy = (e.Y - _dragLast.Y) / _transform.ScaleY;
      if (_interactorMode == InteractorMode.Pan)
        Transform = new Transform(_transform.ScaleX, 0, 0, _transform.ScaleY, _transform.TranslateX + e.X - _dragLast.X, _transform.TranslateY + e.Y - _dragLast.Y);
      else if (_interactorMode == InteractorMode.Selection && _dragObject != null && Selection != null)
        foreach (GraphicObject o in Selection.Where(o => !(o is Link)).ToList())
          o.Move(new Point2D(o.X + dx, o.Y + dy));
      _dragLast = e.Location;
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);
      if (_interactorMode == InteractorMode.Selection && _dragObject != null && Selection != null && Grid.Active && _dragLast != _dragStart)
        foreach (GraphicObject o in Selection.Where(o => !(o is Link)).ToList())
          o.Move(new Point2D(Grid.Snap(o.X), Grid.Snap(o.Y)));
      if (_interactorMode == InteractorMode.CreateLink && e.Button == MouseButtons.Left)
      {
        GraphicObject to = HitTest(e.Location);
        if (_dragObject != null && to != null && !(_dragObject is Link) && !(to is Link) && LinkRequested != null)
          LinkRequested(_dragObject, to);
      }
      _dragObject = null;
    }
  }
}
