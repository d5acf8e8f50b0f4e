/*
 * Base for rule memories that the static agenda pulls instances from through PopInstance, instead
 * of receiving instances through events. The event mask is 0, the instance and tail callbacks do
 * nothing, and the priority is evaluated once at construction. Subclasses also supply
 * EstimateNewestRecency.
 */
using System;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Engine.Util;
using ILOG.CoreRuleEngine.Inset;
using ILOG.Rules;

namespace ILOG.CoreRuleEngine.Engine
{
	[EditorBrowsable(EditorBrowsableState.Never)]
internal abstract class IlrPullRuleMem : IlrRuleMem
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal abstract RuleInstance PopInstance(int lastRecency);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal int priority = 0;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrPullRuleMem(IlrEngine engine, IlrRuleNode ruleNode):base(engine, ruleNode)
		{
			InitPriority();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void InitPriority()
		{
			// The priority expression is compiled at the node's level and evaluated once with the
			// engine's match context. A rule without a priority gets 0. Convert.ToInt32 rounds
			// fractional values to even, so 2.5 becomes 2, and it throws if the value cannot be
			// converted.
			IlrExecCompiler compiler = engine.context.execCompiler;
			IlrExecValue value_Renamed = ruleNode.MakePriorityValue(compiler);
			IlrMatchContext context = engine.matchContext;
			if (value_Renamed == null)
			{
				priority = 0;
			}
			else
			{
				priority = System.Convert.ToInt32(value_Renamed.GetValue(context));
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override int GetEventMask()
		{
			return 0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void RemoveInstance(RuleInstance instance)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void RemoveMemoryInAgenda()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void CollectTail(IlrPartial tail)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrStaticAgenda GetAgenda()
		{
			// The cast throws InvalidCastException if the engine's agenda is not an
			// IlrStaticAgenda.
			return (IlrStaticAgenda) (object) engine.agenda;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ActivateMemory()
		{
			// The base activation runs first, then the agenda is told this memory is active.
			base.ActivateMemory();
			GetAgenda().NotifyMemoryActivation(this);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DeactivateMemory()
		{
			base.DeactivateMemory();
			GetAgenda().NotifyMemoryDeactivation(this);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal abstract int EstimateNewestRecency();
	}
}
