using System.Drawing;
using ILOG.Diagrammer.Graphic;

namespace ILOG.Rules.Rfx.Forms
{
	/// <summary>
	/// Helpers of the ruleflow themes.
	/// </summary>
	public static class RuleflowThemeUtil
	{
		/// <summary>
		/// The fill of a gradient style: a plain fill of the start colour for Solid, otherwise a
		/// linear gradient from the start colour to the end colour in the style's direction (the
		/// custom style goes from the top-left corner).
		/// </summary>
		public static Fill CreateGradientFill(GradientStyle style, Color start, Color end)
		{
			switch (style)
			{
				case GradientStyle.Solid:
					return new SolidFill(start);
				case GradientStyle.GradientLeft:
					return new LinearGradientFill(start, end, 180f);
				case GradientStyle.GradientDown:
					return new LinearGradientFill(start, end, 90f);
				case GradientStyle.GradientUp:
					return new LinearGradientFill(start, end, 270f);
				case GradientStyle.GradientDiagonal:
				case GradientStyle.Custom:
					return new LinearGradientFill(start, end, 45f);
				default:
					return new LinearGradientFill(start, end, 0f);
			}
		}
	}
}
