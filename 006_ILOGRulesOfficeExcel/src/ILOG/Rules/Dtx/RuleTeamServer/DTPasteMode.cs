namespace ILOG.Rules.Dtx.RuleTeamServer
{
	/// <summary>
	/// How copied cells are pasted into a decision table.
	/// </summary>
	public enum DTPasteMode
	{
		/// <summary>Conditions and actions, rows kept as copied.</summary>
		RowsAndConditions,
		/// <summary>The values only.</summary>
		PasteValues,
		/// <summary>As copied, into rows just inserted for them.</summary>
		PasteRepeat,
		/// <summary>As copied, then the table is checked again.</summary>
		PasteResetValidity
	}
}
