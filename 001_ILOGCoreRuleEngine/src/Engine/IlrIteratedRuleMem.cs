/*
 * Produces rule instances on demand instead of storing matches. The agenda calls PopInstance,
 * which works through a stack of tuple cursors built over one disc-memory observer per father
 * node. A new cursor is pushed when an observer that is not a set condition reports recent info;
 * otherwise the newest cursor on the stack is resumed. Exhausted cursors are released, popped and
 * parked in pendingCursor for reuse. AddToNetwork fills the observer array that the constructor
 * only allocates, so it must run before any method that reads the observers.
 */
using System;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Engine.Util;
using ILOG.CoreRuleEngine.Inset;
using ILOG.Rules;
using System.Collections;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class IlrIteratedRuleMem:IlrPullRuleMem
	{
		/// <summary>
		/// One observer per father, indexed by position. The array is sized from ruleNode.level
		/// here, but its slots stay null until AddToNetwork creates the observers.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrIteratedDiscMemObserver[] discMemObservers;
		/// <summary>
		/// Holds engine.recencyTag + 1 as it was when the last cursor was pushed, and is handed to
		/// the next cursor as its start. InitMemory rewinds it to int.MinValue.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal int lastRecencyAfterCreation;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ArrayList tupleCursors;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrIteratedTupleCursor pendingCursor;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrIteratedRuleMem(IlrEngine engine, IlrIteratedRuleNode ruleNode):base(engine, ruleNode)
		{
			this.pendingCursor = null;
			this.tupleCursors = new ArrayList();
			int length = ruleNode.level;
			this.discMemObservers = new IlrIteratedDiscMemObserver[length];
			// Compiles the shared node's join testers and left-key hashers with this engine's
			// compiler, so each new memory recompiles them.
			ruleNode.MakeJoinTesters(engine.context.execCompiler);
			ruleNode.MakeLeftKeyHashers(engine.context.execCompiler);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override int EstimateNewestRecency()
		{
			// The result starts at int.MinValue, so an empty stack with no recent observers yields
			// int.MinValue. The newest cursor's currentRecency is then raised to any larger value
			// from observers flagged recentInfo. Example: a cursor at 7 and recent observers at 5
			// and 9 give 9.
			int result = int.MinValue;
			int tupleCursorsSize = tupleCursors.Count;
			if (tupleCursorsSize > 0)
			{
				IlrIteratedTupleCursor lastCursor = (IlrIteratedTupleCursor) tupleCursors[tupleCursorsSize - 1];
				result = lastCursor.currentRecency;
			}
			int discMemObserversLength = discMemObservers.Length;
			for (int i = 0; i < discMemObserversLength; i++)
			{
				if (discMemObservers[i].recentInfo)
				{
					int newestRecency = discMemObservers[i].GetNewestRecency();
					if (result < newestRecency)
						result = newestRecency;
				}
			}
			return result;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool HasRecentInfo()
		{
			// Set-condition observers are skipped, so recent info on them alone never causes
			// PopInstance to push a cursor.
			for (int i = 0; i < discMemObservers.Length; i++)
			{
				IlrIteratedDiscMemObserver discMemObserver = discMemObservers[i];
				if (!discMemObserver.IsSetCondition() && discMemObserver.recentInfo)
					return true;
			}
			return false;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private RuleInstance CreateInstance(IlrIteratedTupleCursor.Tuple tuple)
		{
			// Each loop step wraps the previous IlrPartial, so the object at the last index ends
			// up at the head of the chain. A null info contributes a null object. The instance
			// uses this memory's fixed priority and the tuple's recency.
			IlrPartial partial = null;
			IlrInfo[] infos = tuple.infos;
			for (int i = 0; i < ruleNode.level; i++)
			{
				Object obj_Renamed = (infos[i] == null?null:infos[i].obj0);
				partial = new IlrPartial(obj_Renamed, partial);
			}
			return new RuleInstance(this, partial, priority, tuple.recency, long.MinValue);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override RuleInstance PopInstance(int searchLastRecency)
		{
			IlrIteratedTupleCursor cursor = null;
			// If any observer cannot match, no tuple can exist, so every cursor is released and
			// the stack is emptied.
			if (!CouldMatch())
			{
				RemoveAllCursors();
				return null;
			}
			if (HasRecentInfo())
			{
				if (pendingCursor != null)
				{
					cursor = pendingCursor;
					pendingCursor = null;
					cursor.Init(lastRecencyAfterCreation);
				}
				else
				{
					cursor = new IlrIteratedTupleCursor(this.discMemObservers, this, lastRecencyAfterCreation);
				}
				// Set after the cursor is built, so that cursor starts at the old value and the
				// next one starts just past the current recency tag.
				lastRecencyAfterCreation = engine.recencyTag + 1;
				ILOG.J2CsMapping.Collections.Collections.Add(tupleCursors, cursor);
			}
			else
			{
				// With no new info, the search resumes from the top cursor, if there is one.
				int tupleCursorsSize = tupleCursors.Count;
				if (tupleCursorsSize > 0)
					cursor = (IlrIteratedTupleCursor) tupleCursors[tupleCursorsSize - 1];
			}
			while (cursor != null)
			{
				IlrIteratedTupleCursor.Tuple tuple = cursor.PopTuple(searchLastRecency);
				if (tuple != null)
				{
					// A tuple outside the search window ends the search with null but leaves its
					// cursor on the stack for a later call.
					if (tuple.outOfSearchWindow)
					{
						cursor = null;
					}
					else
					{
						return CreateInstance(tuple);
					}
				}
				else
				{
					// A null tuple means this cursor is exhausted: it is released, parked as
					// pendingCursor, popped, and the cursor below is tried. Example: with stack
					// [A, B] and B exhausted, B becomes pending and A is searched next.
					cursor.Release();
					pendingCursor = cursor;
					int tupleCursorsSize = tupleCursors.Count;
					ILOG.J2CsMapping.Collections.Collections.RemoveAt(tupleCursors, tupleCursorsSize - 1);
					if (tupleCursorsSize > 1)
						cursor = (IlrIteratedTupleCursor) tupleCursors[tupleCursorsSize - 2];
					else
						cursor = null;
				}
			}
			return null;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void RemoveAllCursors()
		{
			// Each cursor is released before the list is cleared. pendingCursor is left as it is.
			int tupleCursorsSize = tupleCursors.Count;
			for (int i = 0; i < tupleCursorsSize; i++)
			{
				IlrIteratedTupleCursor cursor = (IlrIteratedTupleCursor) tupleCursors[i];
				cursor.Release();
			}
			ILOG.J2CsMapping.Collections.Collections.Clear(tupleCursors);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override IlrCell CutMemory()
		{
			// Resets every observer and clears the cursor list without calling Release on the
			// cursors. It always returns null.
			int length = discMemObservers.Length;
			for (int i = 0; i < length; i++)
			{
				discMemObservers[i].Reset();
			}
			ILOG.J2CsMapping.Collections.Collections.Clear(tupleCursors);
			return null;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override int GetMemorySize()
		{
			return 0;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void InitMemory()
		{
			ILOG.J2CsMapping.Collections.Collections.Clear(tupleCursors);
			int length = discMemObservers.Length;
			for (int i = 0; i < length; i++)
			{
				discMemObservers[i].Reset();
				discMemObservers[i].InitMemory();
			}
			this.lastRecencyAfterCreation = int.MinValue;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override bool IsMemoryEmpty()
		{
			int tupleCursorsSize = tupleCursors.Count;
			if (tupleCursorsSize > 0)
				return false;
			int length = discMemObservers.Length;
			for (int i = 0; i < length; i++)
			{
				IlrIteratedDiscMemObserver discMemObserver = discMemObservers[i];
				if (!discMemObserver.CouldMatch())
					return true;
			}
			return !HasRecentInfo();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool CouldMatch()
		{
			int discMemObserversSize = discMemObservers.Length;
			for (int i = 0; i < discMemObserversSize; i++)
			{
				IlrIteratedDiscMemObserver discMemObserver = discMemObservers[i];
				if (!discMemObserver.CouldMatch())
					return false;
			}
			return true;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void UpdateMemoryInAgenda()
		{
			InitMemory();
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool AddTail(IlrPartial tail, int mask)
		{
			return false;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void RemoveTail(IlrPartial tail)
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void UpdateTail(IlrPartial tail, bool flag, int mask)
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void UpdateInfo(IlrInfo info, bool flag, IlrIteratedDiscMemObserver obs)
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrIteratedRuleNode GetRuleNode()
		{
			return (IlrIteratedRuleNode) ruleNode;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void AddToNetwork()
		{
			engine.AddRuleMem(this);
			IlrIteratedRuleNode iteratedNode = GetRuleNode();
			IlrRightNode[] fathers = iteratedNode.fathers;
			int fathersSize = fathers.Length;
			IlrIteratedDiscMemObserver.Factory factory = new IlrIteratedDiscMemObserver.Factory();
			for (int i = 0; i < fathersSize; i++)
			{
				IlrIteratedDiscMemObserver discMemObserver = factory.Create(i, this);
				this.discMemObservers[i] = discMemObserver;
				discMemObserver.AddToNetwork();
			}
			if (activated)
				InitMemory();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void RemoveFromNetwork()
		{
			engine.RemoveRuleMem(this);
			int discMemObserversSize = discMemObservers.Length;
			for (int i = 0; i < discMemObserversSize; i++)
			{
				discMemObservers[i].RemoveFromNetwork();
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ActivateMemory()
		{
			if (activated)
				return ;
			activated = true;
			int discMemObserversSize = discMemObservers.Length;
			for (int i = 0; i < discMemObserversSize; i++)
			{
				discMemObservers[i].ActivateMemory();
			}
			InitMemory();
			GetAgenda().NotifyMemoryActivation(this);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DeactivateMemory()
		{
			if (!activated)
				return ;
			activated = false;
			CutMemory();
			int discMemObserversSize = discMemObservers.Length;
			for (int i = 0; i < discMemObserversSize; i++)
			{
				discMemObservers[i].DeactivateMemory();
			}
			GetAgenda().NotifyMemoryDeactivation(this);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void ResetMemory(IlrBag mems, int flags)
		{
			if (!activated)
				return ;
			if ((flags & 1) != 0)
				CutMemory();
			int discMemObserversSize = discMemObservers.Length;
			for (int i = 0; i < discMemObserversSize; i++)
			{
				discMemObservers[i].ResetMemory(mems, flags);
			}
			if ((flags & 2) != 0)
				InitMemory();
		}
	}
}
