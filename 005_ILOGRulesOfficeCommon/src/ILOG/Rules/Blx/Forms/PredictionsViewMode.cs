namespace ILOG.Rules.Blx.Forms
{
	/// <summary>
	/// How a <see cref="PredictionsView"/> lists the predictions.
	/// </summary>
	public enum PredictionsViewMode
	{
		/// <summary>One sorted list.</summary>
		Flat,
		/// <summary>Grouped under the concept (or the kind) of each prediction.</summary>
		Hierarchical
	}
}
