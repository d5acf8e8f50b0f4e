/*
 * Discrimination memory that fans each change out to two sets of children: the inherited info
 * memories and its own child discrimination memories. AddToNetwork registers a child and, when
 * engine.AddDiscMem returns true, attaches this memory to a class memory and fills it. UpdateInfo
 * re-evaluates an info and turns the result into an add, update or remove. Each Send method
 * forwards the change to every info memory first, then to every child discrimination memory.
 * Deactivation and teardown happen only once no child of either kind remains active or registered.
 */
using System;
using System.Collections;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Engine;
using ILOG.CoreRuleEngine.Engine.Util;
using ILOG.CoreRuleEngine.Inset;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Engine
{

	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrPipedDiscMem:IlrDefaultDiscMem
	{
        /// <summary>
        /// Child discrimination memories, each receiving every change after the info memories.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ArrayList discMems;

        /// <summary>
        /// Most recently registered hashing child, if any; Contains asks it instead of scanning
        /// this memory's own contents.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrHashingDiscMem subDiscMem;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrPipedDiscMem(IlrEngine engine, IlrDiscNode discNode):base(engine, discNode)
		{
			this.subDiscMem = null;
			this.discMems = new ArrayList(3);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void DeactivateMemory()
		{
			// Stays active while any info memory or child discrimination memory is active;
			// otherwise it cuts its contents and asks the class memory to deactivate.
			if (!activated)
			{
				return ;
			}
			{
				int infoMemCount = infoMems.Count;
				for (int i = 0; i < infoMemCount; i++)
				{
					IlrInfoMem infoMem = (IlrInfoMem)infoMems[i];
					if (((IlrMem)infoMem).activated)
					{
						return ;
					}
				}
			}
			{
				int discMemCount = discMems.Count;
				for (int i = 0; i < discMemCount; i++)
				{
					IlrAbstractDiscMem discMem = (IlrAbstractDiscMem)discMems[i];
					if (discMem.activated)
					{
						return ;
					}
				}
			}
			this.activated = false;
			memory.Cut();
			classMem.DeactivateMemory();
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void AddToNetwork(IlrAbstractDiscMem discMem)
		{
			// On a true return, a class memory is created if the engine has none for the class
			// node, and contents are seeded unless this is an event memory. The child is recorded
			// either way.
			if (engine.AddDiscMem(this))
			{
				IlrClassNode classNode = discNode.classNode;
				classMem = engine.GetClassMem(classNode);
				if (classMem == null)
				{
					classMem = new IlrClassMem(engine, classNode);
				}
				classMem.AddToNetwork(this);
				if (activated && !isEventMem)
				{
					InitMemory();
				}
			}
			Collections.Add(discMems, discMem);
			if (discMem is IlrHashingDiscMem)
			{
				subDiscMem = (IlrHashingDiscMem)discMem;
			}
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void RemoveFromNetwork(IlrInfoMem infoMem)
		{
			Collections.Remove(infoMems, infoMem);
			// Teardown waits for both child lists to be empty: it unregisters from the engine,
			// drops this memory's count on each held info, then detaches from the class memory.
			if (infoMems.Count == 0 && discMems.Count == 0)
			{
				engine.RemoveDiscMem(this);
				for (IlrCell cell = memory.Get(); cell != null; cell = cell.next)
				{
					((IlrInfo)cell.value_ren).DerefCount(this);
				}
				classMem.RemoveFromNetwork(this);
			}
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void RemoveFromNetwork(IlrAbstractDiscMem discMem)
		{
			Collections.Remove(discMems, discMem);
			if (infoMems.Count == 0 && discMems.Count == 0)
			{
				engine.RemoveDiscMem(this);
				for (IlrCell cell = memory.Get(); cell != null; cell = cell.next)
				{
					((IlrInfo)cell.value_ren).DerefCount(this);
				}
				classMem.RemoveFromNetwork(this);
			}
			// Clearing this makes Contains fall back to this memory's own contents.
			if (discMem == subDiscMem)
			{
				subDiscMem = null;
			}
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
		private bool Contains(IlrInfo info)
		{
			if (subDiscMem != null)
			{
				return this.subDiscMem.Contains(info);
			}
			return memory.Contains(info);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void UpdateInfo(IlrInfo info, bool flag)
		{
			if (!activated)
			{
				return ;
			}
			IlrMatchContext matchContext = engine.matchContext;
			// Matching info is added and sent if not yet held, or else updated; non-matching info
			// is removed and sent.
			if (this.Evaluate(matchContext, info.obj0))
			{
				bool cached = this.Contains(info);
				if (!cached)
				{
					this.AddAndSendInfo(info);
				}
				else
				{
					this.SendUpdate(info, flag);
				}
			}
			else
			{
				this.RemoveAndSendInfo(info);
			}
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override int SendAdd(IlrInfo info)
		{
			// The count covers only info memories whose AddInfo returned true, and children are
			// told but not counted. Example: three info memories with two accepting gives 2.
			int infoMemCount = infoMems.Count;
			int count = 0;
			for (int i = 0; i < infoMemCount;  ++ i)
			{
				if (((IlrInfoMem)infoMems[i]).AddInfo(info))
				{
					++count;
				}
			}
			{
				int discMemsCount = discMems.Count;
				{
					int j;
					for (j = 0; j < discMemsCount; j++)
					{
						((IlrAbstractDiscMem)discMems[j]).AddInfo(info);
					}
				}
			}
			return count;
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SendUpdate(IlrInfo info, bool flag)
		{
			int infoMemCount = infoMems.Count;
			for (int i = 0; i < infoMemCount; ++i)
			{
				((IlrInfoMem)infoMems[i]).UpdateInfo(info, flag);
			}
			{
				int discMemsCount = discMems.Count;
				{
					int j;
					for (j = 0; j < discMemsCount; j++)
					{
						((IlrAbstractDiscMem)discMems[j]).UpdateInfo(info, flag);
					}
				}
			}
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SendRemove(IlrInfo info)
		{
			int infoMemCount = infoMems.Count;
			for (int i = 0; i < infoMemCount; ++i)
			{
				((IlrInfoMem)infoMems[i]).RemoveInfo(info);
			}
			{
				int discMemsCount = discMems.Count;
				{
					int j;
					for (j = 0; j < discMemsCount; j++)
					{
						((IlrAbstractDiscMem)discMems[j]).RemoveInfo(info);
					}
				}
			}
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SendCollect(IlrInfo info)
		{
			int infoMemCount = infoMems.Count;
			for (int i = 0; i < infoMemCount; ++i)
			{
				((IlrInfoMem)infoMems[i]).CollectInfo(info);
			}
			{
				int discMemsCount = discMems.Count;
				{
					int j;
					for (j = 0; j < discMemsCount; j++)
					{
						((IlrAbstractDiscMem)discMems[j]).CollectInfo(info);
					}
				}
			}
		}
	}
}
