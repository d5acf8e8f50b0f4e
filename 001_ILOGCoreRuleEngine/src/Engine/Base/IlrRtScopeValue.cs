/*
 * Holds the rule task that a scope expression refers to, exposed by GetTask, and refuses any
 * equivalence comparison by throwing.
 */
using System;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Engine.Base;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Base
{


	/// <summary>
	/// A run-time value that represents a scope expression!scope.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrRtScopeValue:IlrRtValue
	{
		/// <summary>
		/// Set once by the constructor; nothing in this class changes it afterwards.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrRuleTask task;

		/// <summary>Creates a scope expression</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtScopeValue(IlrReflect reflect, IlrReflectClass type, IlrRuleTask task_0):base(reflect, type)
		{
			this.task = task_0;
		}

		/// <summary>Returns the trigger task</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRuleTask GetTask()
		{
			return this.task;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool IsEquivalentTo(IlrRtValue value_ren, int level)
		{
			// Every call throws NotSupportedException, so any caller that compares values for
			// equivalence must never reach this type.
			throw new System.NotSupportedException("?scope expression should not be accessed ixbelix LHS.");
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override System.Object ExploreValue(IlrValueExplorer explorer)
		{
			return explorer.ExploreValue(this);
		}
	}
}
