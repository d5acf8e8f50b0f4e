// Stands in for the maker's separate diagram component library (ILOG.Diagrammer.Graphic): shapes, strokes and fills.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ILOG.Diagrammer.Graphic
{
  /// <summary>The outline style of a shape or link.</summary>
  public class Stroke
  {
    public Stroke(Color color, float width) { Color = color; Width = width; DashStyle = DashStyle.Solid; }
    public Color Color { get; set; }
    public float Width { get; set; }
    public DashStyle DashStyle { get; set; }
    public Pen CreatePen() { return new Pen(Color, Width) { DashStyle = DashStyle }; }
  }

  /// <summary>How the inside of a shape is painted.</summary>
  public abstract class Fill
  {
    public abstract Brush CreateBrush(RectangleF bounds);
  }

  public class SolidFill : Fill
  {
    public SolidFill(Color color) { Color = color; }
    public Color Color { get; set; }
    public override Brush CreateBrush(RectangleF bounds) { return new SolidBrush(Color); }
  }

  /// <summary>A two-colour linear gradient at an angle (degrees).</summary>
  public class LinearGradientFill : Fill
  {
    public LinearGradientFill(Color startColor, Color endColor, float angle) { StartColor = startColor; EndColor = endColor; Angle = angle; }
    public Color StartColor { get; set; }
    public Color EndColor { get; set; }
    public float Angle { get; set; }
    public override Brush CreateBrush(RectangleF bounds)
    {
      if (bounds.Width <= 0 || bounds.Height <= 0) return new SolidBrush(StartColor);
      return new LinearGradientBrush(bounds, StartColor, EndColor, Angle);
    }
  }

  /// <summary>A graphic object drawn as an outlined, filled path.</summary>
  public abstract class Shape : GraphicObject
  {
    protected Shape() { Stroke = new Stroke(Color.Black, 1f); }
    public Stroke Stroke { get; set; }
    public Fill Fill { get; set; }

    protected abstract GraphicsPath CreatePath();

    public override Rectangle2D GetRenderBounds(Transform transform)
    {
      float w = Stroke == null ? 0 : Stroke.Width / 2;
      return transform.TransformRectangle(Bounds.Inflate(w, w));
    }

    public override void Paint(DrawingContext context)
    {
      using (GraphicsPath path = CreatePath())
      {
        if (Fill != null)
          using (Brush brush = Fill.CreateBrush(Bounds)) context.Graphics.FillPath(brush, path);
        if (Stroke != null)
          using (Pen pen = Stroke.CreatePen()) context.Graphics.DrawPath(pen, path);
      }
    }
  }

  public enum ShapeType { Rectangle, RoundRectangle, Ellipse, Diamond }

  /// <summary>A basic shape in a rectangle, with an optional centred text.</summary>
  public class Basic2DShape : Shape
  {
    public Basic2DShape() : this(0, 0, 80, 40) { }

    public Basic2DShape(float x, float y, float width, float height)
    {
      Bounds = new Rectangle2D(x, y, width, height);
      Font = SystemFonts.DefaultFont;
      TextColor = Color.Black;
    }

    public ShapeType ShapeType { get; set; }
    public string Text { get; set; }
    public Font Font { get; set; }
    public Color TextColor { get; set; }

    protected override GraphicsPath CreatePath()
    {
      RectangleF r = Bounds;
      GraphicsPath path = new GraphicsPath();
      switch (ShapeType)
      {
        case ShapeType.Ellipse: path.AddEllipse(r); break;
        case ShapeType.Diamond:
          path.AddPolygon(new[] { new PointF(r.X + r.Width / 2, r.Y), new PointF(r.Right, r.Y + r.Height / 2),
            new PointF(r.X + r.Width / 2, r.Bottom), new PointF(r.X, r.Y + r.Height / 2) });
          break;
        case ShapeType.RoundRectangle:
          float d = Math.Min(Math.Min(r.Width, r.Height), 12f);
          if (d <= 0) { path.AddRectangle(r); break; }
          path.AddArc(r.X, r.Y, d, d, 180, 90);
          path.AddArc(r.Right - d, r.Y, d, d, 270, 90);
          path.AddArc(r.Right - d, r.Bottom - d, d, d, 0, 90);
          path.AddArc(r.X, r.Bottom - d, d, d, 90, 90);
          path.CloseFigure();
          break;
        default: path.AddRectangle(r); break;
      }
      return path;
    }

    public override void Paint(DrawingContext context)
    {
      base.Paint(context);
      if (!string.IsNullOrEmpty(Text))
        using (Brush brush = new SolidBrush(TextColor))
        using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
          context.Graphics.DrawString(Text, Font, brush, Bounds, format);
    }
  }
}
