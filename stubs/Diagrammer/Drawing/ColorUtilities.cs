// Stands in for the maker's separate drawing helpers (ILOG.Drawing) shipped with its diagram component library.
using System;
using System.Drawing;

namespace ILOG.Drawing
{
  /// <summary>Colour helpers.</summary>
  public static class ColorUtilities
  {
    /// <summary>The colour with each component reduced by <paramref name="amount"/> (0 to 1) of itself.</summary>
    public static Color Darker(this Color color, float amount)
    {
      float k = 1f - Math.Max(0f, Math.Min(1f, amount));
      return Color.FromArgb(color.A, (int)(color.R * k), (int)(color.G * k), (int)(color.B * k));
    }
  }
}
