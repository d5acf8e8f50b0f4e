namespace ILOG.Rules.VisualStudio.Services
{
	/// <summary>
	/// Why a business object model changed.
	/// </summary>
	public enum BusinessModelChangedReason
	{
		/// <summary>Its elements were edited.</summary>
		Modified,
		/// <summary>Elements were renamed.</summary>
		Renamed,
		/// <summary>A reload has begun.</summary>
		ReloadModel,
		/// <summary>A reload has ended.</summary>
		RelaodModelFinish
	}
}
