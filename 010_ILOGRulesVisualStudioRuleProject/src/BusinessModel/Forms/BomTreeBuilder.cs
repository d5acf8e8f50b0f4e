namespace ILOG.Rules.BusinessModel.Forms
{
	/// <summary>
	/// How a <see cref="BomTreeView"/> builds its nodes.
	/// </summary>
	public class BomTreeBuilder
	{
		/// <summary>Build children when a node is expanded rather than all at once.</summary>
		public bool LoadOnDemand { get; set; }

		/// <summary>Show the properties and methods under their types.</summary>
		public bool ShowMembers { get; set; }
	}
}
