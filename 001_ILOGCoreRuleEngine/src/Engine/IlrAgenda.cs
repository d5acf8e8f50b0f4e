/*
 * Picks and drives the agenda that holds pending rule instances for an engine. GetAgenda picks a
 * static or default agenda to match the network's choice and sets its mode. FireAgendaRules
 * activates the memories of a given set of rules and fires instances until a limit is reached, the
 * rule changes or nothing is left. It then deactivates those memories and resets the agenda. When
 * a filter rejects an instance, the instance is popped and the event dispatcher is told of the
 * removal. Subclasses decide the order through the abstract peek, pop and remove methods.
 */
using ILOG.CoreRuleEngine.Engine.Util;
using ILOG.Rules;
namespace ILOG.CoreRuleEngine.Engine
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal abstract class IlrAgenda:IlrMem
	{
		internal const int RETE_MODE = 0;
		internal const int STANDARD_TASK_MODE = 1;
		internal const int RETE5_TASK_MODE = 2;

		/// <summary>
		/// The engine's current agenda is reused only if its type fits the network's static-agenda
		/// choice. For example, a network that uses a static agenda and an engine holding an
		/// IlrDefaultAgenda yield a new IlrStaticAgenda. The result is returned, not stored on the
		/// engine.
		/// </summary>
		public static IlrAgenda GetAgenda(IlrEngine engine,int mode)
		{
			IlrNetwork network = (IlrNetwork)engine.context.GetRuleset().network;
			bool networkStaticAgenda = network.UseStaticAgenda();
			IlrAgenda agenda = engine.agenda;
			if (networkStaticAgenda)
			{
				if (agenda == null || agenda is IlrDefaultAgenda)
				{
					agenda = new IlrStaticAgenda(engine);
				}
			}
			else
			{
				if (agenda == null || agenda is IlrStaticAgenda)
				{
					agenda = new IlrDefaultAgenda(engine);
				}
			}
			// The mode is applied whether the agenda was reused or just built.
			agenda.SetAgendaMode(mode);
			return agenda;
		}

		internal IlrAgenda(IlrEngine engine):base(engine)
		{
		}
		internal abstract IlrIterator Iterate();
		internal abstract void SetAgendaMode(int mode);
		internal abstract bool IsEmpty();
		internal abstract void ResetMemory();
		internal abstract RuleInstance PeekInstance();
		internal abstract void RemoveInstance(RuleInstance element);
		internal abstract RuleInstance PopInstance();
		internal abstract int FireOrderedRules(RuleBase[] rules,IlrAgendaFilter filter,int firingLimit,bool onerule);
		
		internal int FireAgendaRules(RuleBase[] rules,IlrAgendaFilter filter,int firingLimit,bool oneRule)
		{
			int N = rules.Length;
			int firingCount = 0;
			IlrRuleMem[] ruleMems = new IlrRuleMem[N];
			try
			{
				for (int i = 0;i<N;i++)
				{
					ruleMems[i] = engine.GetRuleMem((IlrRuleNode)rules[i].ruleNode);
				}
				// The agenda counts as active for the whole run, and the finally block below
				// resets this.
				activated = true;
				for (int i = 0;i<N;i++)
				{
					engine.eventDispatcher.NotifyActivateRule(rules[i]);
					ruleMems[i].ActivateMemory();
				}
				// With oneRule set, only consecutive instances of the same rule fire. For example,
				// with queued instances A1, A2, B1 it fires A1 and A2 and stops with count 2. With
				// firingLimit 1 it stops after A1.
				if (oneRule)
				{
					if (firingLimit>0)
					{
						for (RuleInstance inst = FireRule(filter);inst != null;inst = FireRule(filter))
						{
							firingCount++;
							if (firingCount >= firingLimit)
							{
								break;
							}
							RuleInstance next = PeekInstance(filter);
							if (next == null || inst.GetRule() != next.GetRule())
							{
								break;
							}
						}
					}
					else
					{
						for (RuleInstance inst = FireRule(filter);inst != null;inst = FireRule(filter))
						{
							firingCount++;
							RuleInstance next = PeekInstance(filter);
							if (next == null || inst.GetRule() != next.GetRule())
							{
								break;
							}
						}
					}
				}
				else
				{
					// A firingLimit of zero or less means no limit.
					if (firingLimit>0)
					{
						while (FireRule(filter) != null)
						{
							firingCount++;
							if (firingCount >= firingLimit)
							{
								break;
							}
						}
					}
					else
					{
						firingCount = FireAllRules(filter);
					}
				}
			}
			finally
			{
				// The finally block undoes the activation even when firing throws, and the agenda
				// is reset every time.
				for (int i = 0;i<N;i++)
				{
					ruleMems[i].DeactivateMemory();
					engine.eventDispatcher.NotifyDeactivateRule(rules[i]);
				}
				activated = false;
				ResetMemory();
			}
			return firingCount;
		}

		/// <summary>
		/// With a filter this is not read-only: rejected instances at the head are popped and
		/// reported as removed, so the instance returned is one that may fire.
		/// </summary>
		internal RuleInstance PeekInstance(IlrAgendaFilter filter)
		{
			if (filter == null)
			{
				return PeekInstance();
			}
			RuleInstance inst = PeekInstance();
			while (inst != null && (!filter.ToFire(inst)))
			{
				PopInstance();
				engine.eventDispatcher.NotifyRemoveInstance(inst);
				inst = PeekInstance();
			}
			return inst;
		}
		
		internal RuleInstance FireRule()
		{
			return FireRule((IlrAgendaFilter)null);
		}
		
		/// <summary>
		/// Rejected instances are popped and reported until one passes the filter. An
		/// IlrEndExecException from firing is swallowed, so the after-fire notification is still
		/// sent and the instance is still returned.
		/// </summary>
		internal RuleInstance FireRule(IlrAgendaFilter filter)
		{
			RuleInstance inst;
			if (filter == null)
			{
				inst = PopInstance();
			}
			else
			{
				while (((inst = PopInstance()) != null) && (!filter.ToFire(inst)))
				{
					engine.eventDispatcher.NotifyRemoveInstance(inst);
				}
			}
			if (inst != null)
			{
				engine.eventDispatcher.NotifyBeforeFireRule();
				try
				{
					engine.FireInstance(inst);
				}
				catch (IlrEndExecException) {}
				engine.eventDispatcher.NotifyAfterFireRule();
			}
			return inst;
		}
		
		internal int FireAllRules()
		{
			return FireAllRules((IlrAgendaFilter)null);
		}
		
		/// <summary>
		/// One before/after notification pair wraps the whole loop rather than each firing. An
		/// IlrEndExecException ends the loop, and the instance that threw is not counted because
		/// the increment follows FireInstance.
		/// </summary>
		internal virtual int FireAllRules(IlrAgendaFilter filter)
		{
			int firingCount = 0;
			engine.eventDispatcher.NotifyBeforeFireRule();
			try
			{
				for (RuleInstance inst = PopInstance();inst != null;inst = PopInstance())
				{
					if ((filter == null) || filter.ToFire(inst))
					{
						engine.FireInstance(inst);
						firingCount++;
					}
					else
					{
						engine.eventDispatcher.NotifyRemoveInstance(inst);
					}
				}
			}
			catch (IlrEndExecException) {}
			engine.eventDispatcher.NotifyAfterFireRule();
			return firingCount;
		}
	}
}
