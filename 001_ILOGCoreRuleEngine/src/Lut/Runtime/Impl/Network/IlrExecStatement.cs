/*
 * Base of all network nodes; each subclass implements ExploreStatement by calling the explorer
 * overload for its own type, which picks the handler without type tests.
 */
using System;
using ILOG.CoreRuleEngine.Base;

namespace ILOG.CoreRuleEngine.Lut.Runtime.Impl.Network
{

	/// <remarks>
	/// ----------------------------------------------------------------------
	/// ExecStatement
	/// Creation date: (5/15/2001 18:55:38)
	/// </remarks>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public abstract class IlrExecStatement
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public abstract System.Object ExploreStatement(IlrExecStatementExplorer explorer);
	}
}
