/*
 * Keeps a pull-style agenda memory for one rule node, whose matches are the partials in the parent
 * node's memory list, and hands them out newest first by recency. Each partial's recency is stored
 * as a property under a key that belongs to this memory: AddTail stamps it, InitMemory restamps
 * the whole list and RemoveTail strips it. PopInstance asks PopPartial, which takes the list head
 * when it is newer than anything pending, or else drains the newest Cursor, a walker over older
 * partials not yet handed out. State caches the newest pending recency and whether anything is
 * pending. Steps that move cursors or the head mark it stale, and IsMemoryEmpty and
 * EstimateNewestRecency refresh it through UpdateState before reading.
 */
using System;
using System.ComponentModel;
using System.Collections;
using ILOG.J2CsMapping.Collections;
using Thread = System.Threading.Thread;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.IO;
using ILOG.J2CsMapping.Util;using ILOG.CoreRuleEngine.Inset;
using ILOG.CoreRuleEngine.Engine.Util;
using ILOG.Rules;

namespace ILOG.CoreRuleEngine.Engine
{
	[EditorBrowsable(EditorBrowsableState.Never)]
    internal class IlrStaticRuleMem:IlrPullRuleMem
	{
		/// <summary>
		/// Cursors in creation order; PopPartial and RemoveTail treat the last entry as the one
		/// covering the newest pending range.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal ArrayList cursors;
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrStaticRuleMem.State state;
		/// <summary>
		/// Property key, a fresh GUID per instance, so recencies stored by different memories on
		/// the same partial do not collide.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private string recencyPropKey;
		[EditorBrowsable(EditorBrowsableState.Never)]
        public  IlrStaticRuleMem(IlrEngine engine, IlrRuleNode ruleNode)
            : base(engine, ruleNode)
		{
            recencyPropKey = Guid.NewGuid().ToString();
			this.state = new IlrStaticRuleMem.State();
			this.cursors = new ArrayList();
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
		/// Builds the rule node's action invoker once, holding a lock on the node, so memories
		/// sharing that node reuse it; runs at construction and again after ReadObject restores the
		/// fields.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private void InitTransientData()
		{
			IlrExecCompiler execCompiler;
			IlrExecStatement[] statements;
            bool lockTaken_0 = false; IlrRuleNode monitor_obj_0 = default(IlrRuleNode);
			try
			{
				System.Threading.Monitor.Enter((monitor_obj_0 = this.ruleNode), ref lockTaken_0);
				if (this.ruleNode.invoker == null)
				{
					execCompiler = this.engine.context.execCompiler;
					statements = this.ruleNode.MakeActions(execCompiler);
					this.ruleNode.invoker = new IlrDefaultInvoker(0, statements);
				}
			}
			finally
			{
				if (lockTaken_0) { System.Threading.Monitor.Exit(monitor_obj_0); }
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal override IlrCell CutMemory()
		{
			this.cursors.Clear();
			this.state.Reset();
			return null;
		}
		/// <summary>
		/// Counts the whole parent list, whether or not its partials have already been popped.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal override int GetMemorySize()
		{
			if (this.father.memory == null)
			{
				return 0;
			}
            return this.father.memory.Length();
		}
		/// <summary>
		/// The head is still pending when its recency reaches nextCursorLastRecency; otherwise the
		/// newest pending recency is the current one of the last cursor.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private void UpdateState()
		{
			if (this.father.memory == null)
			{
				this.state.SetEmpty();
				return;
			}
			// The int.MinValue default makes an unstamped head count as already popped, unless
			// nextCursorLastRecency is also int.MinValue.
			int rec = this.GetRecency(this.father.memory, int.MinValue, false);
			if (rec >= this.state.nextCursorLastRecency)
			{
				this.state.SetCurrentPartial(rec);
				return;
			}
			int cursorNb = this.cursors.Count;
			if (cursorNb == 0)
			{
				this.state.SetEmpty();
				return;
			}
			IlrStaticRuleMem.Cursor cursor = (IlrStaticRuleMem.Cursor)this.cursors[cursorNb - 1];
			this.state.SetCurrentPartial(cursor.currentRecency);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal override bool IsMemoryEmpty()
		{
			if (!this.state.upToDate)
			{
				this.UpdateState();
			}
			return this.state.empty;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal override int EstimateNewestRecency()
		{
			if (!this.state.upToDate)
			{
				this.UpdateState();
			}
			return this.state.currentRecency;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
        private void SetRecency(IlrPartial partial_ren, int recency)
		{
			partial_ren.AddProp(this.recencyPropKey, recency);
		}
		/// <summary>
		/// Removes the stored recency and returns it, or returns engine.recencyTag when the partial
		/// has none.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private int UnsetRecency(IlrPartial partial_ren)
		{
			IlrPropertyCell prop = partial_ren.RemoveProp(this.recencyPropKey);
			if (prop == null)
			{
				return this.engine.recencyTag;
			}
            return ((int?)prop.value_ren).Value;
		}
		/// <summary>
		/// Reads the stored recency; when it is absent, returns defaultRecency and, if forceSetting
		/// is true, first stamps that value on the partial.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal int GetRecency(IlrPartial partial_ren, int defaultRecency, bool forceSetting)
		{
			IlrPropertyCell prop = partial_ren.GetProp(this.recencyPropKey);
			if (prop == null)
			{
				if (forceSetting)
				{
					this.SetRecency(partial_ren, defaultRecency);
				}
				return defaultRecency;
			}
            return ((int?)prop.value_ren).Value;
		}
		/// <summary>
		/// Discards the cursors and rebuilds from the parent list. The head keeps any recency it
		/// already has, or gets engine.recencyTag, and becomes the pending newest. Every later
		/// partial is overwritten with engine.recencyTag. Because Reset puts nextCursorLastRecency
		/// at int.MinValue, the first pop of the head opens one cursor over all of them.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal override void InitMemory()
		{
			this.cursors.Clear();
			this.state.Reset();
			if (this.father.memory != null)
			{
				int newestRecency = this.GetRecency(this.father.memory, this.engine.recencyTag, true);
				this.state.SetCurrentPartial(newestRecency);
				for (IlrPartial partial_ren = this.father.memory.next; partial_ren != null; partial_ren = partial_ren.next)
				{
					this.SetRecency(partial_ren, this.engine.recencyTag);
				}
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UpdateMemoryInAgenda()
		{
			this.InitMemory();
		}
		/// <summary>
		/// Stamps the new partial with the current engine.recencyTag and makes that the newest
		/// pending recency; always returns true.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public override bool AddTail(IlrPartial tail, int mask)
		{
			this.SetRecency(tail, this.engine.recencyTag);
			this.state.SetCurrentPartial(this.engine.recencyTag);
			return true;
		}
		/// <summary>
		/// Searches the cursors from newest to oldest for one whose range from lastRecency to
		/// currentRecency holds the removed recency. That cursor drops the partial and is discarded
		/// if this empties it. A removed recency above a cursor's currentRecency ends the search.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public override void RemoveTail(IlrPartial tail)
		{
			int removedRecency = this.UnsetRecency(tail);
			int cursorNb = this.cursors.Count;
			this.state.SetNotUpToDate();
			// With an empty parent list nothing can remain pending, so all cursors are dropped.
			if (this.father.memory == null)
			{
				this.state.SetEmpty();
				this.cursors.Clear();
				return;
			}
			if (cursorNb > 0)
			{
				for (int i = cursorNb - 1; i >= 0; i--)
				{
					IlrStaticRuleMem.Cursor cursor = (IlrStaticRuleMem.Cursor)this.cursors[i];
					if (removedRecency > cursor.currentRecency)
					{
						return;
					}
					if (removedRecency >= cursor.lastRecency)
					{
						cursor.ProcessRemovePartial(tail);
						if (!cursor.IsEmpty())
						{
							break;
						}
                        this.cursors.RemoveAt(i);
						return;
					}
				}
			}
		}
		/// <summary>
		/// Left empty: order here depends only on the stored recencies, which this call does not
		/// touch.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public override void UpdateTail(IlrPartial tail, bool flag, int mask)
		{
		}
		/// <summary>
		/// Hands out the head of the parent list without unlinking it. If the next partial reaches
		/// the bound nextCursorLastRecency, a cursor is opened from it down to that bound. The
		/// bound is then raised past the head's recency. Example: bound int.MinValue, head 5, next
		/// 3; a cursor spans 3 and older and the bound becomes 6. If a partial with recency 7 later
		/// heads the list, popping it finds 5 below the bound 6 and opens no cursor, and the bound
		/// becomes 8.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private IlrPartial PopNewestPartial()
		{
			IlrPartial partial_ren = this.father.memory;
			IlrPartial newestPartial = partial_ren.next;
			this.state.SetNotUpToDate();
			int rec = this.GetRecency(partial_ren, int.MinValue, false);
			if (newestPartial != null)
			{
				int newRec = this.GetRecency(newestPartial, int.MinValue, false);
				if (newRec >= this.state.nextCursorLastRecency)
				{
					IlrStaticRuleMem.Cursor cursor = new IlrStaticRuleMem.Cursor(this, newestPartial, newestPartial.next, newRec, this.state.nextCursorLastRecency);
					this.cursors.Add(cursor);
					this.state.SetCurrentPartial(newRec);
				}
			}
			this.state.SetNextCursorLastRecency(rec + 1);
			return partial_ren;
		}
		/// <summary>
		/// Returns null when nothing is pending or the newest pending recency is below lastRecency.
		/// Otherwise the head is taken when its recency exceeds the top cursor's current one; on a
		/// tie or below, the top cursor yields its partial and is dropped once exhausted.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private IlrPartial PopPartial(int lastRecency)
		{
			IlrPartial partial_ren;
			int cursorNb = this.cursors.Count;
			if (this.IsMemoryEmpty())
			{
				return null;
			}
			int rec = this.EstimateNewestRecency();
			if (rec < lastRecency)
			{
				return null;
			}
			if (cursorNb == 0)
			{
				partial_ren = this.PopNewestPartial();
			}
			else
			{
				IlrStaticRuleMem.Cursor cursor = (IlrStaticRuleMem.Cursor)this.cursors[cursorNb - 1];
				if (rec > cursor.currentRecency)
				{
					partial_ren = this.PopNewestPartial();
				}
				else
				{
					partial_ren = cursor.PopPartial();
					if (cursor.IsEmpty())
					{
                        this.cursors.RemoveAt(cursorNb - 1);
					}
					this.state.SetNotUpToDate();
				}
			}
			return partial_ren;
		}
		/// <summary>
		/// IlrStaticTestRuleMem overrides this to also evaluate and store a test result on the
		/// partial.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual RuleInstance NewRuleInstance(IlrPartial partial_ren, int prio, int recency, long stamp)
		{
			return new RuleInstance(this, partial_ren, prio, recency, stamp);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal override RuleInstance PopInstance(int lastRecency)
		{
			RuleInstance instance = null;
			IlrPartial partial_ren = this.PopPartial(lastRecency);
			if (partial_ren != null)
			{
				int rec = this.GetRecency(partial_ren, this.engine.recencyTag, false);
				instance = this.NewRuleInstance(partial_ren, this.priority, rec, long.MinValue);
			}
			return instance;
		}
		/// <summary>
		/// Cached view of the pending set. currentRecency is the newest pending recency,
		/// int.MinValue when empty, and nextCursorLastRecency is the lowest recency a new cursor
		/// may reach. upToDate tells whether the values can be read without UpdateState.
		/// </summary>
		[Serializable]
		[EditorBrowsable(EditorBrowsableState.Never)]
        public class State
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
            internal int currentRecency;
			[EditorBrowsable(EditorBrowsableState.Never)]
            internal bool empty;
			[EditorBrowsable(EditorBrowsableState.Never)]
            internal int nextCursorLastRecency;
			[EditorBrowsable(EditorBrowsableState.Never)]
            internal bool upToDate;
			[EditorBrowsable(EditorBrowsableState.Never)]
            public State()
			{
				this.Reset();
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
            public void SetCurrentPartial(int recency)
			{
				this.currentRecency = recency;
				this.empty = false;
				this.upToDate = true;
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
            public void SetNextCursorLastRecency(int recency)
			{
				this.nextCursorLastRecency = recency;
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
            public void SetNotUpToDate()
			{
				this.upToDate = false;
			}
			/// <summary>
			/// Unlike Reset, leaves nextCursorLastRecency alone, so the bound past already covered
			/// partials survives.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
            public void SetEmpty()
			{
				this.currentRecency = int.MinValue;
				this.empty = true;
				this.upToDate = true;
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
            public void Reset()
			{
				this.currentRecency = int.MinValue;
				this.empty = true;
				this.nextCursorLastRecency = int.MinValue;
				this.upToDate = true;
			}
		}
		/// <summary>
		/// Walks part of the parent list from currentPartial toward older partials and stops once
		/// currentRecency falls below lastRecency; nextPartial is kept one step ahead.
		/// </summary>
		[Serializable]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal sealed class Cursor
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			private IlrStaticRuleMem outer_IlrStaticRuleMem;
			[EditorBrowsable(EditorBrowsableState.Never)]
            internal IlrPartial currentPartial;
			[EditorBrowsable(EditorBrowsableState.Never)]
            internal IlrPartial nextPartial;
			[EditorBrowsable(EditorBrowsableState.Never)]
            internal int currentRecency;
			[EditorBrowsable(EditorBrowsableState.Never)]
            internal int lastRecency;
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal Cursor(IlrStaticRuleMem ilrStaticRuleMem, IlrPartial currentPartial_ren, IlrPartial nextPartial_ren, int currentRecency_0, int oldestRecency)
            {
                this.outer_IlrStaticRuleMem = ilrStaticRuleMem;
				this.currentPartial = currentPartial_ren;
				this.nextPartial = nextPartial_ren;
				this.currentRecency = currentRecency_0;
				this.lastRecency = oldestRecency;
			}
			/// <summary>
			/// If the removed partial is the current one, the cursor steps to nextPartial and
			/// reloads its recency. When nothing follows, currentPartial becomes null, which
			/// IsEmpty reports whatever currentRecency holds. If the removed partial is
			/// nextPartial, the successor is re-read from currentPartial.next. Returns true only in
			/// the first case.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
            public bool ProcessRemovePartial(IlrPartial partial_ren)
			{
				bool empty = false;
				if (partial_ren == this.currentPartial)
				{
					this.currentPartial = this.nextPartial;
					if (this.nextPartial != null)
					{
						this.nextPartial = this.nextPartial.next;
						this.currentRecency = this.outer_IlrStaticRuleMem.GetRecency(this.currentPartial, int.MinValue, false);
					}
					else
					{
						this.nextPartial = null;
					}
					empty = true;
				}
				else
				{
					if (partial_ren == this.nextPartial)
					{
						this.nextPartial = this.currentPartial.next;
					}
				}
				return empty;
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
            public bool IsEmpty()
			{
				return this.currentPartial == null || this.currentRecency < this.lastRecency;
			}
			/// <summary>
			/// Returns the current partial and advances. Example: lastRecency 4 over partials 6, 5,
			/// 3; it yields 6, then 5, and then current is 3, which is below 4, so IsEmpty holds.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
            public IlrPartial PopPartial()
			{
				IlrPartial partial_ren = this.currentPartial;
				this.currentPartial = this.nextPartial;
				if (this.currentPartial != null)
				{
					this.nextPartial = this.currentPartial.next;
					this.currentRecency = this.outer_IlrStaticRuleMem.GetRecency(this.currentPartial, int.MinValue, false);
				}
				else
				{
					this.currentRecency = int.MinValue;
				}
				return partial_ren;
			}
		}
	}
}
