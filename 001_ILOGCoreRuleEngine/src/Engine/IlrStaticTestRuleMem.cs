/*
 * Extends the static pull memory with an else branch. When a rule instance is created, the node's
 * else tests are evaluated on its partial, and the boolean result is stored on the partial with
 * this memory as the key. Execute later runs the node's main actions when the stored result is
 * true and the else actions otherwise. UpdateTail and UpdateContext re-evaluate the stored result.
 */
using System.ComponentModel;
using Thread = System.Threading.Thread;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.IO;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;using ILOG.CoreRuleEngine.Inset;
using ILOG.CoreRuleEngine.Engine.Util;
using ILOG.Rules;

namespace ILOG.CoreRuleEngine.Engine
{
	[EditorBrowsable(EditorBrowsableState.Never)]
    internal class IlrStaticTestRuleMem:IlrStaticRuleMem
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExecTest[] elseTests;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrActionInvoker elseInvoker;
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrStaticTestRuleMem(IlrEngine engine, IlrRuleNode ruleNode)
            : base(engine, ruleNode)
		{
			this.InitTransientData();
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
        private void WriteObject(IlObjectOutputStream stream)
		{
			stream.DefaultWriteObject();
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
        private void ReadObject(IlObjectInputStream stream)
		{
			stream.DefaultReadObject();
			this.InitTransientData();
		}
		/// <summary>
		/// Builds the else tests and an else invoker whose statement numbering starts after the
		/// main invoker's statements. It reads ruleNode.invoker, which the base constructor has
		/// already created. Runs holding the node lock, at construction and after ReadObject.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private void InitTransientData()
		{
            bool lockTaken_0 = false; IlrRuleNode monitor_obj_0 = default(IlrRuleNode);
			try
			{
				System.Threading.Monitor.Enter((monitor_obj_0 = this.ruleNode), ref lockTaken_0);
				IlrExecCompiler execCompiler = this.engine.context.execCompiler;
				IlrExecStatement[] statements = this.ruleNode.MakeElseActions(execCompiler);
				this.elseTests = this.ruleNode.MakeElseTests(execCompiler);
				int actionStatementCount = this.ruleNode.invoker.GetStatementCount();
				this.elseInvoker = new IlrDefaultInvoker(actionStatementCount, statements);
			}
			finally
			{
				if (lockTaken_0) { System.Threading.Monitor.Exit(monitor_obj_0); }
			}
		}
		/// <summary>
		/// Evaluates at creation, so Execute can choose a branch from the stored value without
		/// testing again.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal override RuleInstance NewRuleInstance(IlrPartial partial_ren, int prio, int recency, long stamp)
		{
			RuleInstance instance = new RuleInstance(this, partial_ren, prio, recency, stamp);
			bool value_ren = this.Evaluate(partial_ren);
			partial_ren.AddProp(this, value_ren);
			return instance;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
        private bool Evaluate(IlrPartial partial_ren)
		{
			try
			{
				IlrMatchContext context = this.engine.matchContext;
				partial_ren.Init(context, this.level);
				for (int n = this.elseTests.Length, i = 0; i < n; i++)
				{
					if (!this.elseTests[i].Evaluate(context))
					{
						return false;
					}
				}
				return true;
			}
			catch (IlrRuntimeException e)
			{
				RuleEngineBase context_0 = this.engine.context;
				IlrExceptionHandler handler = context_0.exceptionHandler;
				string[] texts = new string[]{ this.ruleNode.rule.GetName() };
				e.AddStackElement(1, texts);
				if (handler != null && e is UserRuntimeException)
				{
					return handler.HandleException((UserRuntimeException)e);
				}
				throw e;
			}
		}
		/// <summary>
		/// Skipped while the memory is not activated, and only partials that already carry a result
		/// are re-evaluated. The flag passed on becomes true if the result changed: old true and
		/// new false gives !false == true, which is true.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public override void UpdateTail(IlrPartial partial_ren, bool flag, int mask)
		{
			if (!this.activated)
			{
				return;
			}
			IlrPropertyCell prop = partial_ren.GetProp(this);
			if (prop != null)
			{
				bool oldValue = (bool)prop.value_ren;
				bool newValue = this.Evaluate(partial_ren);
				prop.value_ren = newValue;
				if (!flag)
				{
					flag = !newValue == oldValue;
				}
			}
			base.UpdateTail(partial_ren, flag, mask);
		}
		/// <summary>
		/// Runs the main or the else actions in the engine's action context, chosen by the stored
		/// result. User errors are tagged with the rule name and passed to the handler, or rethrown
		/// when none is set. The context is reset in every case.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal override void Execute(RuleInstance instance)
		{
			IlrPartial partial_ren = instance.partial;
			IlrPropertyCell prop = partial_ren.GetProp(this);
			bool value_ren = (bool)prop.value_ren;
			IlrMatchContext context = this.engine.actionContext;
			try
			{
				instance.Init(context, this.level);
				if (value_ren)
				{
					this.ruleNode.invoker.Execute(context);
				}
				else
				{
					this.elseInvoker.Execute(context);
				}
			}
			catch (UserRuntimeException e)
			{
				RuleEngineBase context_0 = this.engine.context;
				IlrExceptionHandler handler = context_0.exceptionHandler;
				string[] texts = new string[]{ this.ruleNode.rule.GetName() };
				e.AddStackElement(2, texts);
				if (handler != null && e != null)
				{
					handler.HandleException(e);
				}
				else
				{
					throw e;
				}
			}
			finally
			{
				context.Reset();
			}
		}
		/// <summary>
		/// Re-evaluates every partial in the parent list, starting at the head, with mask 0.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal void UpdateContext(bool flag)
		{
			int mask = 0;
			for (IlrPartial partial_ren = this.father.memory; partial_ren != null; partial_ren = partial_ren.next)
			{
				this.UpdateTail(partial_ren, flag, mask);
			}
		}
		public override void AddToMask(int[] mask)
		{
			// Or-ing with -1 sets every bit of mask[0].
			mask[0] |= -1;
		}
	}
}
