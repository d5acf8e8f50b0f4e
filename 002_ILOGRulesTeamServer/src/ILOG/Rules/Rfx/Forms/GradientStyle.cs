namespace ILOG.Rules.Rfx.Forms
{
	/// <summary>
	/// How the fill of a task node goes from its start colour to its end colour.
	/// </summary>
	public enum GradientStyle
	{
		Solid,
		GradientRight,
		GradientLeft,
		GradientDown,
		GradientUp,
		GradientDiagonal,
		Custom,
		/// <summary>
		/// The number of styles; no style.
		/// </summary>
		GradientStyleCount
	}
}
