/*
 * Gives a do-nothing action explorer: every assignable and statement overload here returns null,
 * and test exploration is inherited from IlrDefaultTestExplorer. A subclass overrides only the
 * overloads for the node kinds it handles and keeps null for the rest. Statement nodes reach these
 * overloads through their own ExploreStatement, which passes this so that the overload is picked
 * by the node's static type. Adding a new statement kind means adding an overload here as well as
 * to IlrActionExplorer, or the class no longer implements that interface.
 */
using ILOG.CoreRuleEngine.Factory;

namespace ILOG.CoreRuleEngine.Engine.Base
{
	/// <exclude />
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrDefaultActionExplorer : IlrDefaultTestExplorer, IlrActionExplorer, IlrTestExplorer, IlrValueExplorer
	{
		/// <summary>
		/// The assignable overloads cover the kinds of target an assignment can write to; each
		/// default ignores its argument and returns null.
		/// </summary>
		public virtual object ExploreAssignable(IlrRtArrayElement arg)
		{
			return null;
		}
		public virtual object ExploreAssignable(IlrRtComponentPropertyValue arg)
		{
			return null;
		}
		public virtual object ExploreAssignable(IlrRtFieldValue arg)
		{
			return null;
		}
		public virtual object ExploreAssignable(IlrRtIndexedComponentPropertyValue arg)
		{
			return null;
		}
		public virtual object ExploreAssignable(IlrRtStaticFieldValue arg)
		{
			return null;
		}
		public virtual object ExploreAssignable(IlrVariableBinding arg)
		{
			return null;
		}
		/// <summary>
		/// IlrFunctionValue and IlrMethodValue also implement IlrRtStatement and call back into
		/// these overloads from their ExploreStatement, separately from their ExploreValue path.
		/// </summary>
		public virtual object ExploreStatement(IlrFunctionValue arg)
		{
			return null;
		}
		public virtual object ExploreStatement(IlrMethodValue arg)
		{
			return null;
		}
		public virtual object ExploreStatement(IlrOperatorAssign arg)
		{
			return null;
		}
		public virtual object ExploreStatement(IlrRhsApply arg)
		{
			return null;
		}
		public virtual object ExploreStatement(IlrRhsAssert arg)
		{
			return null;
		}
		public virtual object ExploreStatement(IlrRhsBind arg)
		{
			return null;
		}
		public virtual object ExploreStatement(IlrRhsBreak arg)
		{
			return null;
		}
		public virtual object ExploreStatement(IlrRhsContinue arg)
		{
			return null;
		}
		public virtual object ExploreStatement(IlrRhsExecute arg)
		{
			return null;
		}
		public virtual object ExploreStatement(IlrRhsFor arg)
		{
			return null;
		}
		public virtual object ExploreStatement(IlrRhsForeach arg)
		{
			return null;
		}
		public virtual object ExploreStatement(IlrRhsIf arg)
		{
			return null;
		}
		public virtual object ExploreStatement(IlrRhsModify arg)
		{
			return null;
		}
		public virtual object ExploreStatement(IlrRhsRetract arg)
		{
			return null;
		}
		public virtual object ExploreStatement(IlrRhsTryCatchFinally arg)
		{
			return null;
		}
		public virtual object ExploreStatement(IlrRhsUpdate arg)
		{
			return null;
		}
		public virtual object ExploreStatement(IlrRhsWhile arg)
		{
			return null;
		}
		public virtual object ExploreStatement(IlrRtReturn arg)
		{
			return null;
		}
		/// <summary>
		/// The task node overloads keep the same null default as every other statement.
		/// </summary>
		public virtual object ExploreStatement(IlrRtTaskForkNode arg)
		{
			return null;
		}
		public virtual object ExploreStatement(IlrRtTaskGotoNode arg)
		{
			return null;
		}
		public virtual object ExploreStatement(IlrRtTaskIfNode arg)
		{
			return null;
		}
		public virtual object ExploreStatement(IlrRtTaskInstance arg)
		{
			return null;
		}
		public virtual object ExploreStatement(IlrRtTaskJoinNode arg)
		{
			return null;
		}
		public virtual object ExploreStatement(IlrRtTaskSwitchNode arg)
		{
			return null;
		}
		public virtual object ExploreStatement(IlrRtTaskWhileNode arg)
		{
			return null;
		}
		public virtual object ExploreStatement(IlrRtThrow arg)
		{
			return null;
		}
		public virtual object ExploreStatement(IlrRtUnaryValue arg)
		{
			return null;
		}
		public virtual object ExploreStatement(IlrSimpleAssign arg)
		{
			return null;
		}
		public virtual object ExploreStatement(IlrStaticMethodValue arg)
		{
			return null;
		}
	}
}
