/*
 * Tracks, for one condition level of an iterated rule, which infos sit in a discrimination memory
 * and when each arrived, by storing an integer recency on each info as a property keyed by the
 * observer itself. The base class registers itself with the memory for its level and with optional
 * per-head-level hashing memories. It also keeps a stack of cursors that RemoveInfo steps past
 * removed infos, and can narrow candidates by a hashed key. Three nested subclasses supply the
 * condition semantics: plain class match, negation and existence. Factory picks one by visiting
 * the rule's condition at a level.
 */
using System;
using System.Collections;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Engine.Util;
using ILOG.CoreRuleEngine.Inset;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Text;
using ILOG.J2CsMapping.Util;
using ILOG.Rules;
using ILOG.CoreRuleEngine.Engine;

namespace ILOG.CoreRuleEngine.Engine
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal abstract class IlrIteratedDiscMemObserver : IlrInfoMem, IlrHashingInfoMem {
		/// <summary>
		/// Position of this observer's condition in the rule; GetHashedInfos loads this many
		/// leading infos into the match context before hashing.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal int level;
		
		/// <summary>
		/// Replaced in AddToNetwork by the memory found or created for the father node at this
		/// level.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrAbstractDiscMem discMem;
		
		/// <summary>
		/// Set by AddInfo; cleared by InitMemory, Reset and SetNoRecentInfo.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool recentInfo;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrIteratedRuleMem ruleMem;
		//  memorized cursors for the containing rule
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ArrayList cursors = new ArrayList();
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrEngine engine;
		/// <summary>
		/// When non-null it takes precedence over the head-level hashers, and GetHashedInfos then
		/// casts discMem to a hashing memory.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExecValue leftKeyHasher;
		/// <summary>
		/// Indexed by head level; an entry is used only when leftKeyHasher is null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExecValue[] headToLeftKeyHasher;
		/// <summary>
		/// Sized to the rule memory's level and left null except where AddToNetwork finds hashing
		/// info for that head level.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrHashingDiscMem[] headToHashingDiscMem;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract bool IsSetCondition();
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract bool CouldMatch();
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract bool Evaluate(IlrInfo[] infos, IlrJoinTester tester, IlrIteratedTupleCursor cursor);
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract int GetNewestRecency();

		/// <summary>
		/// Reads the hashers for this level from the rule node; the hashing memory slots stay empty
		/// until AddToNetwork fills them.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrIteratedDiscMemObserver(IlrAbstractDiscMem discMem, int level, IlrIteratedRuleMem ruleMem) {
			this.discMem = discMem;
			this.level = level;
			this.ruleMem = ruleMem;
			engine = ruleMem.engine;
			leftKeyHasher = ruleMem.GetRuleNode().GetLeftKeyHasher(level);
			headToLeftKeyHasher = ruleMem.GetRuleNode().GetHeadToLeftKeyHasher(level);
			headToHashingDiscMem = new IlrHashingDiscMem[ruleMem.level];
		}

		/// <summary>
		/// Starts at the first cell of discMem and takes that info's stored recency, falling back
		/// to engine.recencyTag when the list is empty or the info has no stamp; the cursor is
		/// pushed so PopCursor can later remove it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrIteratedInfoCursor CreatePushHeadCursor() {
			int currentRecency = engine.recencyTag;
			IlrCell currentCell = discMem.GetMemory();
			if (currentCell != null) {
				IlrInfo info = (IlrInfo) currentCell.value_ren;
				currentRecency = (int) System.Convert.ToInt32(GetRecency(info, engine.recencyTag, false));
			}
			IlrIteratedInfoCursor c = new IlrIteratedInfoCursor(currentCell, currentRecency, this);
			Collections.Add(cursors, c);
			return c;
		}
		
		/// <summary>
		/// Pushes an empty cursor with recency int.MinValue, meant to be positioned later through
		/// Set.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrIteratedInfoCursor CreatePushCursor() {
			IlrIteratedInfoCursor c = new IlrIteratedInfoCursor(null, int.MinValue, this);
			Collections.Add(cursors, c);
			return c;
		}

		/// <summary>
		/// headLevel must index headToLeftKeyHasher; a level-wide hasher makes the head level
		/// irrelevant.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool HasHasher(int headLevel) {
			return (leftKeyHasher != null || headToLeftKeyHasher[headLevel] != null);
		}

		/// <summary>
		/// Looks up or creates the memory for this level's father node and registers with it,
		/// passing true to a hashing memory; then registers with each head-level hashing memory,
		/// passing false. RemoveFromNetwork and the memory lifecycle methods below rely on the
		/// slots filled here.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void AddToNetwork() {
			IlrIteratedRuleNode ruleNode = ruleMem.GetRuleNode();
			IlrIteratedRuleNode.ConditionInfo conditionInfo = ruleNode.conditionInfos[level];
			IlrRightNode father = ruleNode.fathers[level];
			discMem = (IlrAbstractDiscMem) engine.GetDiscMem(father.discNode);
			if (discMem == null) {
				discMem = (IlrAbstractDiscMem) IlrDiscMem.NewMem(engine, father.discNode);
			}
			if (discMem is IlrDefaultDiscMem)
				((IlrDefaultDiscMem) discMem).AddToNetwork(this);
			else
				((IlrHashingDiscMem) discMem).AddToNetwork(this, true);
			// Only head levels with hashing info get a memory; the rest stay null and are skipped
			// by the later loops.
			for (int i = 0; i < ruleNode.level; i++) {
				IlrIteratedRuleNode.HashingInfo hashingInfo = conditionInfo.headLevelToHashingInfo[i];
				if (hashingInfo != null) {
					IlrHashingDiscMem memory = (IlrHashingDiscMem) engine.GetDiscMem(hashingInfo.hasherDiscNode);
					if (memory == null) {
						memory = (IlrHashingDiscMem) IlrDiscMem.NewMem(engine, hashingInfo.hasherDiscNode);
					}
					headToHashingDiscMem[i] = memory;
					memory.AddToNetwork(this, false);
				}
			}
		}
		
		/// <summary>
		/// Undoes AddToNetwork, so it must come after it, when discMem and the head-level slots are
		/// already set.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void RemoveFromNetwork() {
			IlrIteratedRuleNode rn = ruleMem.GetRuleNode();
			if (discMem is IlrDefaultDiscMem)
				((IlrDefaultDiscMem) discMem).RemoveFromNetwork(this);
			else
				((IlrHashingDiscMem) discMem).RemoveFromNetwork(this);
			for (int i = 0; i < rn.level; i++) {
				if (headToHashingDiscMem[i] != null) {
					headToHashingDiscMem[i].RemoveFromNetwork(this);
				}
			}
		}

		/// <summary>
		/// Applies the same step to the primary memory and to each head-level hashing memory
		/// present.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void ActivateMemory() {
			IlrIteratedRuleNode rn = ruleMem.GetRuleNode();
			discMem.ActivateMemory();
			for (int i = 0; i < rn.level; i++) {
				if (headToHashingDiscMem[i] != null) {
					headToHashingDiscMem[i].ActivateMemory();
				}
			}
		}
		
		/// <summary>
		/// Same fan-out as ActivateMemory, in the same order.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void DeactivateMemory() {
			IlrIteratedRuleNode rn = ruleMem.GetRuleNode();
			discMem.DeactivateMemory();
			for (int i = 0; i < rn.level; i++) {
				if (headToHashingDiscMem[i] != null) {
					headToHashingDiscMem[i].DeactivateMemory();
				}
			}
		}
		
		/// <summary>
		/// Same fan-out, forwarding the bag and flags unchanged to each memory.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void ResetMemory(IlrBag mems, int flags) {
			IlrIteratedRuleNode rn = ruleMem.GetRuleNode();
			discMem.ResetMemory(mems, flags);
			for (int i = 0; i < rn.level; i++) {
				if (headToHashingDiscMem[i] != null) {
					headToHashingDiscMem[i].ResetMemory(mems, flags);
				}
			}
		}

		/// <summary>
		/// Fills the shared match-context objects with the infos at levels below this one, plus the
		/// head level when a head hasher is used. It then evaluates the hasher and looks up the
		/// bucket for the finalized key. The result is the first cell in list order whose recency
		/// is below beforeRecency; unstamped infos count as int.MinValue. Example: recencies 9, 7,
		/// 4 in list order with beforeRecency 8 yield the cell holding 7.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrCell GetHashedInfos(IlrInfo[] keyInfos, int beforeRecency, int headLevel) {
			IlrHashingMemory m;
			IlrMatchContext ctx = engine.matchContext;
			object[] objects = ctx.objects;
			IlrExecValue hasher = leftKeyHasher;
			if (hasher == null) {
				hasher = headToLeftKeyHasher[headLevel];
				// The head-level info is needed by the head hasher even when headLevel is not
				// below level, which the loop below would not cover.
				objects[headLevel] = keyInfos[headLevel].obj0;
				m = headToHashingDiscMem[headLevel].GetInternalMemory();
			} else {
				m = ((IlrHashingDiscMem) discMem).GetInternalMemory();
			}
			for (int i = 0; i < level; i++)
				objects[i] = keyInfos[i].obj0;
			object key = hasher.GetValue(ctx);
			object mkey = m.FinalizeMemoryKey(key);
			IlrList infos = m.GetInstances(mkey);
			// An absent bucket and a bucket with no old-enough info both give null, which leaves
			// the caller's cursor empty.
			if (infos == null) {
				return null;
			}
			//  search the most recent info with stamp < beforeStamp
			for (IlrCell cell = infos.Get();
			     cell != null;
			     cell = cell.next) {
				int infoRecency = GetRecency((IlrInfo) cell.value_ren, int.MinValue, false);
				if (infoRecency < beforeRecency)
					return cell;
			}
			return null;
		}

		/// <summary>
		/// Removes the most recently pushed cursor, pairing with CreatePushCursor and
		/// CreatePushHeadCursor in stack order.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrIteratedInfoCursor PopCursor() {
			return (IlrIteratedInfoCursor) Collections.RemoveAt(cursors, cursors.Count - 1);
		}

		/// <summary>
		/// Stamps the info with the engine's current recency tag and always reports success.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool AddInfo(IlrInfo info) {
			SetRecency(info, engine.recencyTag);
			//  The new info has the greater recency
			recentInfo = true;
			return true;
		}
		
		/// <summary>
		/// Strips this observer's stamp from the info, getting int.MinValue if none was set. Then
		/// every pushed cursor sitting on that info moves on to the next cell instead of keeping
		/// it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void RemoveInfo(IlrInfo info) {
			int recency = UnsetRecency(info);
			// The cursor count is read once before the loop.
			for (int i = cursors.Count, j = 0; j < i; j++) {
				IlrIteratedInfoCursor cursor = (IlrIteratedInfoCursor) cursors[j];
				// Resulting value ignored on purpose,
				// because there is never a need to remove
				// the cursor itself
				cursor.ProcessRemoveInfo(info, recency);
			}
		}
		
		/// <summary>
		/// The memory key plays no part; the info is handled like any other addition.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool AddInfo(IlrInfo info, object memoryKey) {
			return AddInfo(info);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void UpdateInfo(IlrInfo info, bool flag, object oldMemoryKey, object newMemoryKey) {
			// oldMemoryKey and changed value might be useful here. We ignore them anyway.
			UpdateInfo(info, flag);
		}
		
		/// <summary>
		/// The memory key is dropped and removal proceeds as for the single-argument overload.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void RemoveInfo(IlrInfo info, object memoryKey) {
			RemoveInfo(info);
		}

		/// <summary>
		/// Drops all cursors and gives every info already in discMem the same current recency tag,
		/// so none counts as older than another.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void InitMemory() {
			Collections.Clear(cursors);
			recentInfo = false;
			for (IlrCell cell = discMem.GetMemory(); cell != null; cell = cell.next) {
				IlrInfo info = (IlrInfo) cell.value_ren;
				SetRecency(info, engine.recencyTag);
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void CollectInfo(IlrInfo info) {
			// Do nothing
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Explore(IlrContextExplorer explorer) {
			// Do nothing
		}
		
		/// <summary>
		/// Passes this observer along so the rule memory receives the observer together with the
		/// updated info.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void UpdateInfo(IlrInfo info, bool flag) {
			ruleMem.UpdateInfo(info, flag, this);
		}
		
		/// <summary>
		/// Because the property is keyed by the observer, each observer keeps its own stamp for the
		/// same info.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void SetRecency(IlrInfo info, int recency) {
			info.AddProp(this, (int) System.Convert.ToInt32(recency));
		}
		
		/// <summary>
		/// Returns the stamp that was removed, or int.MinValue when the info carried none.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int UnsetRecency(IlrInfo info) {
			IlrPropertyCell cell = info.RemoveProp(this);
			if (cell == null) {
				return int.MinValue;
			}
			return (int) cell.value_ren;
		}

		/// <summary>
		/// Returns the stored stamp or defaultRecency; with forceSetting the default is also stored
		/// on the info. Every call in these files passes false.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal int GetRecency(IlrInfo info, int defaultRecency, bool forceSetting) {
			IlrPropertyCell cell = info.GetProp(this);
			if (cell == null) {
				if (forceSetting) {
					SetRecency(info, defaultRecency);
				}
				return defaultRecency;
			} else {
				return (int) cell.value_ren;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetNoRecentInfo() {
			recentInfo = false;
		}

		/// <summary>
		/// Like SetNoRecentInfo, but also discards all pushed cursors.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Reset() {
			recentInfo = false;
			Collections.Clear(cursors);
		}

		//  Computes an info cursor for the search of joint infos.
		//  Returns true if the cursor is not empty
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool ComputeInfoCursor(IlrInfo[] infos, IlrIteratedInfoCursor initCursor, IlrIteratedInfoCursor currentCursor, int beforeRecency, int headLevel) {
			// With a hasher the cursor starts at the first hashed candidate older than
			// beforeRecency; otherwise it copies the position and recency of initCursor.
			if (HasHasher(headLevel)) {
				currentCursor.Set(GetHashedInfos(infos, beforeRecency, headLevel));
			} else {
				currentCursor.Set(initCursor);
			}
			return !currentCursor.IsEmpty();
		}

		//  Concrete nested classes
		[EditorBrowsable(EditorBrowsableState.Never)]
		private sealed class ClassObserver : IlrIteratedDiscMemObserver {
			
			/// <summary>
			/// Adds no state to the base observer.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public ClassObserver(IlrAbstractDiscMem discMem, int level, IlrIteratedRuleMem ruleMem) 
				: base(discMem, level, ruleMem) {
			}
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override bool IsSetCondition() {
				return false;
			}
			
			/// <summary>
			/// A plain class condition can only match when its memory holds at least one info.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override bool CouldMatch() {
				return !discMem.IsEmpty();
			}
			
			/// <summary>
			/// A null tester accepts any info. Otherwise the context gets the infos for levels 0
			/// through level inclusive, plus the head level when it lies above, and the tester
			/// decides.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override bool Evaluate(IlrInfo[] infos, IlrJoinTester tester, IlrIteratedTupleCursor cursor) {
				if (tester == null) {
					return true;
				}
				IlrMatchContext ctx = ruleMem.engine.matchContext;
				object[] objects = ctx.objects;
				int head = cursor.currentHeadLevel;
				// The loop below stops at level, so a higher head level is loaded separately.
				if (head > level) {
					objects[head] = infos[head].obj0;
				}
				for (int i = 0; i <= level; ++i)
					objects[i] = infos[i].obj0;
				return tester.Evaluate(ctx);
			}

			/// <summary>
			/// Reads the stamp of the first cell in discMem's memory, giving int.MinValue when the
			/// memory is absent or empty, or the info is unstamped.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override int GetNewestRecency() {
				int recency = int.MinValue;
				if (discMem.memory != null) {
					IlrCell cell = discMem.memory.Get();
					if (cell != null)
						recency = GetRecency(((IlrInfo) cell.value_ren), int.MinValue, false);
				}
				return recency;
			}
		}

		/// <summary>
		/// Negated condition: Evaluate succeeds when no candidate at this level passes the join
		/// test.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private sealed class NotObserver : IlrIteratedDiscMemObserver {
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal bool hasJoinTest;
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			public NotObserver(IlrAbstractDiscMem discMem, int level, IlrIteratedRuleMem ruleMem) 
				: base(discMem, level, ruleMem) {
				// Read once at construction from the rule node for this level.
				hasJoinTest = ruleMem.GetRuleNode().HasJoinTest(level);
			}
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override bool IsSetCondition() {
				return true;
			}
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override bool CouldMatch() {
				if (hasJoinTest) {
					return true;
				}
				return discMem.IsEmpty();
			}
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override int GetNewestRecency() {
				// Negated clases have no active memory.
				return int.MinValue;
			}
			
			// Answers true if there are no valid matching infos.
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override bool Evaluate(IlrInfo[] infos, IlrJoinTester tester, IlrIteratedTupleCursor cursor) {
				// The cursor for this level is consumed: every path empties it before returning.
				IlrIteratedInfoCursor m = cursor.currentCursors[level];
				// Without a tester any candidate defeats the negation, so the result is just
				// whether the cursor was empty.
				if (tester == null) {
					IlrCell cell = m.currentCell;
					m.SetEmpty();
					return cell == null;
				}
				IlrMatchContext ctx = ruleMem.engine.matchContext;
				object[] objects = ctx.objects;
				//  WARNING: NEVER include infos for the !level term
				// besides, the head term could be lower than $level
				int lastLevel = cursor.currentHeadLevel <= level ? level : cursor.currentHeadLevel;
				for (int i = 0;  i < lastLevel;  i++) {
					objects[i] = infos[i].obj0;
				}
				// Each candidate at this level is placed in the context and tested, and the first
				// one that passes ends the scan.
				for (IlrCell cell = m.currentCell;
				     cell != null;
				     cell = cell.next) {
					objects[level] = ((IlrInfo) cell.value_ren).obj0;
					if (tester.Evaluate(ctx)) {
						m.SetEmpty();
						//  cursor not empty, so answer false
						return false;
					}
				}
				m.SetEmpty();
				return true;
			}
			
			/// <summary>
			/// int.MaxValue disables the recency filter, so hashed candidates of any age count
			/// against the negation. It returns true even for an empty cursor, because an empty
			/// cursor is what satisfies a negation.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override bool ComputeInfoCursor(IlrInfo[] infos, IlrIteratedInfoCursor initCursor, IlrIteratedInfoCursor currentCursor, int beforeRecency, int headLevel) {
				base.ComputeInfoCursor(infos, initCursor, currentCursor, int.MaxValue, headLevel);
				return true;
			}
		}
		
		/// <summary>
		/// Existence condition: Evaluate succeeds as soon as one candidate at this level passes the
		/// join test.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private sealed class ExistsObserver : IlrIteratedDiscMemObserver {
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			public ExistsObserver(IlrAbstractDiscMem discMem, int level, IlrIteratedRuleMem ruleMem) 
				: base(discMem, level, ruleMem) {
			}
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override bool IsSetCondition() {
				return true;
			}
			
			/// <summary>
			/// Like the negation, it ignores recency by passing int.MaxValue, but it returns
			/// whether the cursor is non-empty, so no candidates means no match.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override bool ComputeInfoCursor(IlrInfo[] infos, IlrIteratedInfoCursor initCursor, IlrIteratedInfoCursor currentCursor, int beforeRecency, int headLevel) {
				return base.ComputeInfoCursor(infos, initCursor, currentCursor, int.MaxValue, headLevel);
			}

			
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override bool CouldMatch() {
				// Existence needs at least one info in the memory.
				return !discMem.IsEmpty();
			}
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override int GetNewestRecency() {
				// Exists conditions have no active memory.
				return int.MinValue;
			}
			
			/// <summary>
			/// Mirrors NotObserver.Evaluate with the results inverted, and it also always empties
			/// this level's cursor.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override bool Evaluate(IlrInfo[] infos, IlrJoinTester tester, IlrIteratedTupleCursor cursor) {
				IlrIteratedInfoCursor m = cursor.currentCursors[level];
				if (tester == null) {
					IlrCell cell = m.currentCell;
					m.SetEmpty();
					// Without a tester, any candidate at all proves existence.
					return cell != null;
				}
				IlrMatchContext ctx = ruleMem.engine.matchContext;
				object[] objects = ctx.objects;
				//  WARNING: NEVER include infos for the $exists term
				// besides, the head term could be lower than $level
				int lastLevel = cursor.currentHeadLevel <= level ? level : cursor.currentHeadLevel;
				for (int i = 0;  i < lastLevel;  i++) {
					objects[i] = infos[i].obj0;
				}
				for (IlrCell cell = m.currentCell;
				     cell != null;
				     cell = cell.next) {
					// As in the not observer, the info's obj0 is stored here.
					objects[level] = ((IlrInfo) cell.value_ren).obj0;
					if (tester.Evaluate(ctx)) {
						m.SetEmpty();
						return true;
					}
				}
				m.SetEmpty();
				return false;
			}
		}
		/// <summary>
		/// Chooses the observer subclass by having the rule's condition call back the matching
		/// ExploreCondition overload.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal sealed class Factory : IlrDefaultTestExplorer, IlrConditionExplorer, IlrTestExplorer, IlrValueExplorer {
				
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal IlrAbstractDiscMem discMem;
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal IlrIteratedRuleMem ruleMem;
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal int level;

			/// <summary>
			/// Stores level and ruleMem first, because the overloads read these fields when
			/// building the observer. Collect, evaluate and time conditions yield null.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public IlrIteratedDiscMemObserver Create(int level, IlrIteratedRuleMem ruleMem) {
				this.level = level;
				this.ruleMem = ruleMem;
				RuleBase rule = ruleMem.ruleNode.rule;
				IlrRtCondition cond = rule.GetConditionAt(level);
				return (IlrIteratedDiscMemObserver) cond.ExploreCondition(this);
			}
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			public object ExploreCondition(IlrCollectClassCondition cond) {
				return null;
			}
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			public object ExploreCondition(IlrExistsClassCondition cond) {
				return new IlrIteratedDiscMemObserver.ExistsObserver(discMem, level, ruleMem);
			}
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			public object ExploreCondition(IlrNotClassCondition cond) {
				return new IlrIteratedDiscMemObserver.NotObserver(discMem, level, ruleMem);
			}
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			public object ExploreCondition(IlrRtEvaluateCondition cond) {
				return null;
			}
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			public object ExploreCondition(IlrRtTimeCondition cond) {
				return null;
			}
			
			[EditorBrowsable(EditorBrowsableState.Never)]
			public object ExploreCondition(IlrSimpleClassCondition cond) {
				return new IlrIteratedDiscMemObserver.ClassObserver(discMem, level, ruleMem);
			}
		}
	}
}
