namespace ILOG.Rules.Dtx.Forms
{
	/// <summary>
	/// How the buttons of an edit bar show while the bar cannot edit.
	/// </summary>
	public enum DisableDisplayType
	{
		Hidden,
		Grayed
	}
}
