
/*
 * A leaf node marking that a table row was reached. Visiting it calls the explorer's push
 * overload, which in IlrMemoryLookupTableImpl flags a value as found and, in matching mode,
 * records the row.
 */
namespace ILOG.CoreRuleEngine.Lut.Runtime.Impl.Network
{


	/// <remarks>
	/// ----------------------------------------------
	/// ExecOutputTuplePush
	/// Creation date: 05/15/2001 13:54:43
	/// </remarks>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrExecOutputTuplePush : IlrExecStatement
	{
		/// <summary>
		/// Row identity that matching mode uses to drop repeated pushes of one row.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public int rowIx;

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrExecOutputTuplePush(int rowIx_0)
		{
			rowIx = rowIx_0;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override System.Object ExploreStatement(IlrExecStatementExplorer explorer)
		{
			return explorer.ExploreStatement(this);
		}
	}
}
