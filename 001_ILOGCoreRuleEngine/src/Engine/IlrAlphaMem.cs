/*
 * Holds the partial matches of the match network and passes them on. IlrLeftMem keeps a doubly
 * linked list of partials headed by memory. It forwards each add, update, removal and collection
 * to the downstream partial memories, and it tells its registered demons of new partials.
 * IlrAlphaMem ties such a memory to a discrimination memory that feeds it objects. It joins the
 * network through engine.AddLeftMem and leaves when its last downstream partial memory is removed.
 * It ignores info callbacks while inactive. NewMem picks the concrete memory class from the node's
 * type and kind.
 */
namespace ILOG.CoreRuleEngine.Engine
{
	using System;
	using ILOG.CoreRuleEngine.Engine.Util;
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public abstract class IlrLeftMem:IlrMem
	{
		internal IlrLeftNode leftNode;
		internal int level;
		/// <summary>
		/// Record if this mem is part of a event node network</summary>
		/// <remarks>Record if this mem is part of a event node network</remarks>
		internal int eventMask;
		/// <summary>
		/// These are the downstream memories that receive this memory's partials. Together their
		/// masks make up downMask.
		/// </summary>
		internal IlrVector partialMems;
		/// <summary>
		/// These demons are told when a partial is created or updated with flag set.
		/// </summary>
		internal IlrVector partialDemons;
		/// <summary>
		/// This is the head of the partial list, newest first. Null means the memory is empty.
		/// </summary>
		internal IlrPartial memory;
		/// <summary>
		/// Union of match mask of output objects</summary>
		/// <remarks>Union of match mask of output objects</remarks>
		internal int downMask;
		public abstract void Explore(IlrContextExplorer explorer);
		
		internal abstract void AddToNetwork(IlrPartialMem partialMem);
		internal abstract void RemoveFromNetwork(IlrPartialMem partialMem);
		internal abstract void InitMemory();
		internal abstract void ResetMemory(IlrBag mems,int flags);
		internal abstract void ActivateMemory();
		internal abstract void DeactivateMemory();
		
		internal IlrLeftMem(IlrEngine engine,IlrLeftNode leftNode_0):base(engine)
		{
			partialDemons = new IlrVector(2);
			partialMems = new IlrVector(2);
			leftNode = leftNode_0;
			level = leftNode_0.level;
			eventMask = leftNode_0.GetEventMask();
		}
		
		/// <summary>
		/// Alpha and beta nodes are mapped by kind, and an unknown kind gives null. A watch node
		/// gives a time memory when it is its own end node, and otherwise a hard or soft memory.
		/// Any other node type prints an error and returns null.
		/// </summary>
		internal static IlrLeftMem NewMem(IlrEngine engine,IlrLeftNode leftNode_0)
		{
			if (leftNode_0 is IlrAlphaNode)
			{
				IlrAlphaNode alphaNode = (IlrAlphaNode)leftNode_0;

				switch (leftNode_0.kind)
				{
					case IlrLeftNode.PlainNode:
						return new IlrPlainAlphaMem(engine,alphaNode);
					
					case IlrLeftNode.NotNode:
						return new IlrNotAlphaMem(engine,alphaNode);
					
					case IlrLeftNode.ExistsNode:
						return new IlrExistsAlphaMem(engine,alphaNode);
					
					case IlrLeftNode.CollectNode:
						return new IlrCollectAlphaMem(engine,alphaNode);
					
					default:
						return null;
				
				}
			}
			else if (leftNode_0 is IlrBetaNode)
			{
				IlrBetaNode betaNode = (IlrBetaNode)leftNode_0;
				switch (leftNode_0.kind)
				{
					case IlrLeftNode.PlainNode:
						return new IlrPlainBetaMem(engine,betaNode);
					
					case IlrLeftNode.NotNode:
						return new IlrNotBetaMem(engine,betaNode);
					
					case IlrLeftNode.ExistsNode:
						return new IlrExistsBetaMem(engine,betaNode);
					
					case IlrLeftNode.CollectNode:
						return new IlrCollectBetaMem(engine,(IlrCollectBetaNode)betaNode);
					
					default:
						return null;
				
				}
			}
			else if (leftNode_0 is IlrWatchNode)
			{
				IlrWatchNode watchNode = (IlrWatchNode)leftNode_0;
				if (watchNode==watchNode.endNode)
				{
					return new IlrTimeWatchMem(engine,watchNode);
				}
				else if (watchNode.hard)
				{
					return new IlrHardWatchMem(engine,watchNode);
				}
				else
				{
					return new IlrSoftWatchMem(engine,watchNode);
				}
			}
			else
			{
				System.Console.Error.WriteLine("** Internal error in IlrLeftMem");
				return null;
			}
		}
		
		internal void AddDemon(IlrPartialDemon partialDemon)
		{
			partialDemons.AddElement(partialDemon);
		}
		
		internal void RemoveDemon(IlrPartialDemon partialDemon)
		{
			partialDemons.RemoveElement(partialDemon);
		}
		
		public virtual void AddToMask(int[] mask)
		{
			mask[0] |= downMask;
		}
		
		/// <summary>
		/// The mask is rebuilt from zero by ORing in each downstream mask. For example, masks 0b001
		/// and 0b100 give a downMask of 0b101.
		/// </summary>
		internal virtual void ComputeDownMask()
		{
			int[] mask;
			int l,i;
			int[] arrayOfInt = new int[1];
			mask = arrayOfInt;
			l = partialMems.Size();
			for (i = 0;i < l;i++)
			{
				((IlrPartialMem)partialMems.ElementAt(i)).AddToMask(mask);
			}
			downMask = mask[0];
		}
		
		internal bool IsEmpty()
		{
			return (memory == null);
		}
		
		/// <summary>
		/// This is a linear scan that compares by reference and returns the first match, or null.
		/// </summary>
		internal IlrPartial FindElement(object head)
		{
			for (IlrPartial p = memory;p != null;p = p.next)
			{
				if (p.head == head)
				{
					return (p);
				}
			}
			return null;
		}
		
		internal IlrPartial FindElement(IlrPartial tail)
		{
			for (IlrPartial p = memory;p != null;p = p.next)
			{
				if (p.tail == tail)
				{
					return (p);
				}
			}
			return null;
		}
		
		/// <summary>
		/// The partial is prepended and becomes the new head.
		/// </summary>
		internal void AddElement(IlrPartial partial)
		{
			if (memory != null)
			{
				partial.next = memory;
				memory.previous = partial;
			}
			partial.previous = null;
			memory = partial;
		}
		
		/// <summary>
		/// The head moves only when the partial is the current head. The partial's links are
		/// cleared so that it can be added again.
		/// </summary>
		internal void RemoveElement(IlrPartial partial)
		{
			IlrPartial previous = partial.previous;
			IlrPartial next = partial.next;
			if (next != null)
			{
				next.previous = previous;
			}
			if (previous != null)
			{
				previous.next = next;
			}
			else if (memory == partial)
			{
				memory = next;
			}
			partial.previous = null;
			partial.next = null;
		}
		
		/// <summary>
		/// The partial goes downstream before it is linked here. For an event memory, refCount is
		/// the number of downstream memories that accepted it. For example, if 2 of 3 accept,
		/// refCount is 2, and the event counts rise once.
		/// </summary>
		internal void AddAndSendPartial(IlrPartial partial,int mask)
		{
			int count = SendAdd(partial,mask);
			if (eventMask != 0)
			{
				partial.refCount = count;
				if (count > 0)
				{
					engine.eventCollector.IncrEventCounts(partial,eventMask);
				}
			}
			AddElement(partial);
		}
		
		/// <summary>
		/// Event counts drop here only for partials that are still matchable. ReleasePartial
		/// handles the rest.
		/// </summary>
		internal void RemoveAndSendPartial(IlrPartial partial)
		{
			RemoveElement(partial);
			SendRemove(partial);
			if (eventMask != 0 && partial.Matchable())
			{
				engine.eventCollector.DecrEventCounts(partial,eventMask);
			}
		}
		
		/// <summary>
		/// The count from AddAndSendPartial goes down by one per release. When the last holder
		/// releases the partial, the event counts drop, which balances the increment made when it
		/// was added.
		/// </summary>
		internal void ReleasePartial(IlrPartial partial)
		{
			if (--(partial.refCount) == 0)
			{
				engine.eventCollector.DecrEventCounts(partial,eventMask);
			}
		}
		
		internal void CollectAndSendPartial(IlrPartial partial)
		{
			RemoveElement(partial);
			SendCollect(partial);
		}
		
		private void SendDemon(IlrPartial partial)
		{
			{
				int l = partialDemons.Size();
				IlrPartialDemon demon;
				for (int i = 0;i < l;i++)
				{
					demon = (IlrPartialDemon)partialDemons.ElementAt(i);
					demon.PartialCreated(partial);
				}
			}
		}
		
		/// <summary>
		/// Demons hear of the partial after every downstream memory has been offered it, whether or
		/// not any accepted it.
		/// </summary>
		internal int SendAdd(IlrPartial partial,int mask)
		{
			int l = partialMems.Size();
			IlrPartialMem mem;
			int count = 0;
			for (int i = 0;i < l;i++)
			{
				mem = (IlrPartialMem)partialMems.ElementAt(i);
				if (mem.AddTail(partial,mask))
				{
					count++;
				}
			}
			SendDemon(partial);
			return count;
		}
		
		internal void SendUpdate(IlrPartial partial,bool flag,int mask)
		{
			// A plain update is skipped when no downstream memory watches the changed bits. For
			// example, downMask 0b101 and mask 0b010 return here.
			if ((!flag) && ((downMask & mask) == 0))
			{
				return ;
			}
			{
				int l = partialMems.Size();
				IlrPartialMem mem;
				for (int i = 0;i < l;i++)
				{
					mem = (IlrPartialMem)partialMems.ElementAt(i);
					mem.UpdateTail(partial,flag,mask);
				}
			}
			if (flag)
			{
				SendDemon(partial);
			}
		}
		
		internal void SendRemove(IlrPartial partial)
		{
			{
				int l = partialMems.Size();
				IlrPartialMem mem;
				for (int i = 0;i < l;i++)
				{
					mem = (IlrPartialMem)partialMems.ElementAt(i);
					mem.RemoveTail(partial);
				}
			}
		}
		
		internal void SendCollect(IlrPartial partial)
		{
			{
				int l = partialMems.Size();
				IlrPartialMem mem;
				for (int i = 0;i < l;i++)
				{
					mem = (IlrPartialMem)partialMems.ElementAt(i);
					mem.CollectTail(partial);
				}
			}
		}
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public abstract class IlrAlphaMem:IlrLeftMem, IlrInfoMem, IlrObjectMem, IlrObjectObserver
	{
		internal IlrAlphaNode alphaNode;
		internal IlrDiscMem discMem;
		/// <summary>
		/// This is fixed at construction from the node's event mask.
		/// </summary>
		internal bool isEventMem;
		
		internal abstract override void InitMemory();
		
		public abstract void UpdateObject(object obj0,bool flag);
		
		public abstract void AddObject(object obj0);
		
		public abstract void CollectObject(object obj0);
		
		public abstract void RemoveObject(object obj0);

		internal IlrAlphaMem(IlrEngine engine,IlrAlphaNode alphaNode_0):base(engine,alphaNode_0)
		{
			alphaNode = alphaNode_0;
			isEventMem = (eventMask != 0);
		}
		/// <summary>
		/// When engine.AddLeftMem returns true, the memory is wired to its discrimination memory,
		/// creating one if the engine has none. It is filled at once if it is already active.
		/// Either way the downstream memory is added and downMask is recomputed.
		/// </summary>
		internal override void AddToNetwork(IlrPartialMem partialMem)
		{
			if (engine.AddLeftMem(this))
			{
				IlrDiscNode discNode = alphaNode.discNode;
				discMem = engine.GetDiscMem(discNode);
				if (discMem == null)
				{
					discMem = IlrDiscMem.NewMem(engine,discNode);
				}
				discMem.AddToNetwork(this);
				if (activated)
				{
					InitMemory();
				}
			}
			partialMems.AddElement(partialMem);
			ComputeDownMask();
		}
		
		/// <summary>
		/// When the last downstream memory goes, the memory detaches from the engine and its
		/// discrimination memory, and downMask is left as it was.
		/// </summary>
		internal override void RemoveFromNetwork(IlrPartialMem partialMem)
		{
			partialMems.RemoveElement(partialMem);
			if (partialMems.IsEmpty())
			{
				engine.RemoveLeftMem(this);
				discMem.RemoveFromNetwork(this);
			}
			else
			{
				ComputeDownMask();
			}
		}
		
		/// <summary>
		/// A collect memory also clears its own extra state before the list is dropped.
		/// </summary>
		private void ClearMemory()
		{
			if (this is IlrCollectAlphaMem)
			{
				((IlrCollectAlphaMem)this).ClearMemory();
			}
			memory = null;
		}
		/// <summary>
		/// Flag bit 1 clears the memory and bit 2 refills it. For example, flags 3 do both, with
		/// the discrimination memory reset in between so that the refill sees its reset state. A
		/// false result from mems.Add ends the reset before any clearing.
		/// </summary>
		internal override void ResetMemory(IlrBag mems,int flags)
		{
			if (!activated)
			{
				return ;
			}
			if (!mems.Add(this))
			{
				return ;
			}
			if ((flags & 1) != 0)
			{
				ClearMemory();
			}
			discMem.ResetMemory(mems,flags);
			if ((flags & 2) != 0)
			{
				InitMemory();
			}
		}
		/// <summary>
		/// The discrimination memory is activated before InitMemory so the refill draws from a live
		/// source, and a repeat call does nothing.
		/// </summary>
		internal override void ActivateMemory()
		{
			if (activated)
			{
				return ;
			}
			activated = true;
			discMem.ActivateMemory();
			InitMemory();
		}
		
		/// <summary>
		/// The memory stays active while any downstream partial memory is active. Only when none is
		/// active is it cleared and its discrimination memory deactivated.
		/// </summary>
		internal override void DeactivateMemory()
		{
			if (!activated)
			{
				return ;
			}
			{
				int l = partialMems.Size();
				IlrPartialMem mem;
				for (int i = 0;i < l;i++)
				{
					mem = (IlrPartialMem)partialMems.ElementAt(i);
					if (((IlrMem)mem).activated)
					{
						return ;
					}
				}
			}
			activated = false;
			ClearMemory();
			discMem.DeactivateMemory();
		}
		
		/// <summary>
		/// The result is false whether or not the object was added.
		/// </summary>
		public virtual bool AddInfo(IlrInfo info)
		{
			if (!activated)
			{
				return false;
			}
			AddObject(info.obj0);
			return false;
		}
		public virtual void UpdateInfo(IlrInfo info,bool flag)
		{
			if (!activated)
			{
				return ;
			}
			UpdateObject(info.obj0,flag);
		}
		public virtual void RemoveInfo(IlrInfo info)
		{
			if (!activated)
			{
				return ;
			}
			RemoveObject(info.obj0);
		}
		public virtual void CollectInfo(IlrInfo info)
		{
			if (!activated)
			{
				return ;
			}
			CollectObject(info.obj0);
		}
	}
}
