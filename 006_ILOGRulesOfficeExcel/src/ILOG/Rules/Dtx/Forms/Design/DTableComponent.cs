namespace ILOG.Rules.Dtx.Forms.Design
{
	/// <summary>
	/// An element of a decision table as the property grid shows it.
	/// </summary>
	public abstract class DTableComponent
	{
		/// <summary>
		/// The name of the element, shown at the top of the property grid.
		/// </summary>
		public abstract string GetComponentName();
	}
}
