/*
 * Visitor over the network nodes, with one overload per node type. A node's ExploreStatement
 * passes itself in, so its compile-time type picks the overload. Adding a node type means adding
 * an overload here and in every implementer, such as IlrMemoryLookupTableImpl. What each returned
 * object means is up to the implementer.
 */
namespace ILOG.CoreRuleEngine.Lut.Runtime.Impl.Network
{
	/// <remarks>
	/// ----------------------------------------
	/// ExecStatementExplorer
	/// Creation date: 05/15/2001 17:04:17
	/// </remarks>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface IlrExecStatementExplorer
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		System.Object ExploreStatement(IlrExecValueSwitch node);

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		System.Object ExploreStatement(IlrExecValueHashSwitch node);

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		System.Object ExploreStatement(IlrExecIntervalSwitch node);

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		System.Object ExploreStatement(IlrExecStatementBlock node);

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		System.Object ExploreStatement(IlrExecOutputTupleSetter node);

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		System.Object ExploreStatement(IlrExecWildcardTester node);

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		System.Object ExploreStatement(IlrExecOutputTuplePush node);
	}
}
