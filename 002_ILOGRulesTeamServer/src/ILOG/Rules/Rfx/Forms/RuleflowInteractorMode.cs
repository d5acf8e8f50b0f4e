namespace ILOG.Rules.Rfx.Forms
{
	/// <summary>
	/// What dragging in the ruleflow editor does: select and move, pan the view, or draw a transition.
	/// </summary>
	public enum RuleflowInteractorMode
	{
		Selection,
		Pan,
		CreateLink
	}
}
