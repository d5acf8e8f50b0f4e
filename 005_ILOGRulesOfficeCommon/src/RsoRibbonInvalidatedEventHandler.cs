namespace ILOG.Rules.Office.Common
{
	/// <summary>
	/// Event handler to be invoked when the ribbon is invalidated on the handler side.
	/// </summary>
	public delegate void RsoRibbonInvalidatedEventHandler(object sender, RsoRibbonInvalidatedEventArgs e);
}
