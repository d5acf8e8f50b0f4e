using System;
using System.Drawing;

namespace ILOG.Rules.Rfx.Forms
{
	/// <summary>
	/// The theme of a ruleflow diagram: the colours of each kind of element and the gradient of
	/// the task nodes.
	/// </summary>
	public interface IRuleflowThemeService
	{
		GradientStyle GetTaskGradientStyle();

		/// <summary>
		/// The colour <paramref name="colorId"/> (Fill, GradientStart, GradientEnd, Stroke ...) of the
		/// elements of <paramref name="elementType"/>; <paramref name="defaultColor"/> when the theme has none.
		/// </summary>
		Color GetColor(Type elementType, string colorId, Color defaultColor);
	}
}
