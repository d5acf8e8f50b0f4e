// Stands in for the maker's separate diagram component library (ILOG.Diagrammer): geometry types.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ILOG.Diagrammer
{
  /// <summary>A point in diagram coordinates.</summary>
  public struct Point2D
  {
    public float X, Y;
    public Point2D(float x, float y) { X = x; Y = y; }
    public static implicit operator PointF(Point2D p) { return new PointF(p.X, p.Y); }
  }

  /// <summary>A rectangle in diagram coordinates; <see cref="Invalid"/> (negative size) stands for "no bounds".</summary>
  public struct Rectangle2D
  {
    public float X, Y, Width, Height;
    public static readonly Rectangle2D Invalid = new Rectangle2D(0, 0, -1, -1);
    public Rectangle2D(float x, float y, float width, float height) { X = x; Y = y; Width = width; Height = height; }
    public bool IsInvalid { get { return Width < 0 || Height < 0; } }
    public float Right { get { return X + Width; } }
    public float Bottom { get { return Y + Height; } }
    public Point2D Center { get { return new Point2D(X + Width / 2, Y + Height / 2); } }
    public bool Contains(Point2D p) { return !IsInvalid && p.X >= X && p.X <= Right && p.Y >= Y && p.Y <= Bottom; }
    public Rectangle2D Inflate(float dx, float dy) { return IsInvalid ? this : new Rectangle2D(X - dx, Y - dy, Width + 2 * dx, Height + 2 * dy); }
    public static Rectangle2D Union(Rectangle2D a, Rectangle2D b)
    {
      if (a.IsInvalid) return b;
      if (b.IsInvalid) return a;
      float x = Math.Min(a.X, b.X), y = Math.Min(a.Y, b.Y);
      return new Rectangle2D(x, y, Math.Max(a.Right, b.Right) - x, Math.Max(a.Bottom, b.Bottom) - y);
    }
    public static implicit operator RectangleF(Rectangle2D r) { return new RectangleF(r.X, r.Y, r.Width, r.Height); }
  }

  /// <summary>Margins around a diagram's content.</summary>
  public class Margins
  {
    public int Left, Top, Right, Bottom;
    public Margins(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
    public Rectangle2D Deflate(Rectangle2D r) { return new Rectangle2D(r.X + Left, r.Y + Top, r.Width - Left - Right, r.Height - Top - Bottom); }
  }

  /// <summary>An affine transform (scale and translation) from diagram to view coordinates.</summary>
  public class Transform
  {
    public static readonly Transform Identity = new Transform(1, 0, 0, 1, 0, 0);
    private readonly float _m11, _m12, _m21, _m22, _dx, _dy;

    public Transform(float m11, float m12, float m21, float m22, float dx, float dy)
    {
      _m11 = m11; _m12 = m12; _m21 = m21; _m22 = m22; _dx = dx; _dy = dy;
    }

    /// <summary>Maps <paramref name="from"/> onto <paramref name="to"/>; with <paramref name="keepRatio"/> one scale is used and the result is centred.</summary>
    public Transform(Rectangle2D from, Rectangle2D to, bool keepRatio)
    {
      float sx = from.Width > 0 ? to.Width / from.Width : 1, sy = from.Height > 0 ? to.Height / from.Height : 1;
      if (from.IsInvalid) sx = sy = 1;
      if (keepRatio) sx = sy = Math.Min(sx, sy);
      _m11 = sx; _m22 = sy;
      _dx = to.X + (to.Width - from.Width * sx) / 2 - from.X * sx;
      _dy = to.Y + (to.Height - from.Height * sy) / 2 - from.Y * sy;
    }

    /// <summary>A scaling about <paramref name="center"/>.</summary>
    public Transform(float scaleX, float scaleY, Point2D center)
      : this(scaleX, 0, 0, scaleY, center.X - center.X * scaleX, center.Y - center.Y * scaleY)
    {
    }

    public float ScaleX { get { return _m11; } }
    public float ScaleY { get { return _m22; } }
    public float TranslateX { get { return _dx; } }
    public float TranslateY { get { return _dy; } }

    public Point2D TransformPoint(Point2D p)
    {
      return new Point2D(_m11 * p.X + _m21 * p.Y + _dx, _m12 * p.X + _m22 * p.Y + _dy);
    }

    public Rectangle2D TransformRectangle(Rectangle2D r)
    {
      if (r.IsInvalid) return r;
      Point2D a = TransformPoint(new Point2D(r.X, r.Y)), b = TransformPoint(new Point2D(r.Right, r.Bottom));
      return new Rectangle2D(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Abs(b.X - a.X), Math.Abs(b.Y - a.Y));
    }

    public Transform Invert()
    {
      using (Matrix m = ToMatrix()) { m.Invert(); float[] e = m.Elements; return new Transform(e[0], e[1], e[2], e[3], e[4], e[5]); }
    }

    public Matrix ToMatrix() { return new Matrix(_m11, _m12, _m21, _m22, _dx, _dy); }
  }
}
