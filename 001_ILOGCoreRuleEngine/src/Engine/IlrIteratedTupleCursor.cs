/*
 * Enumerates tuples of infos, one per condition level of an iterated rule. It first picks as head
 * the level whose next info is most recent, then walks the other levels in the order the rule node
 * gives for that head. Each level's observer supplies two cursors: a head cursor over candidate
 * head infos, and a current cursor over infos that may join the partial tuple. PopTuple chooses
 * between picking a new head, starting a fresh walk, advancing the last position, or resuming
 * where a cursor saw a removal. FindNextInfos does the backtracking search and FindHead picks
 * heads. The constructor calls Init, and Release pops the two cursors per observer that Init
 * created.
 */
namespace ILOG.CoreRuleEngine.Engine
{
    using ILOG.CoreRuleEngine;
    using ILOG.CoreRuleEngine.Engine.Base;
    using ILOG.CoreRuleEngine.Engine.Util;
    using ILOG.CoreRuleEngine.Factory;
    using ILOG.CoreRuleEngine.Inset;
    using ILOG.J2CsMapping.Collections;
    using System;
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class IlrIteratedTupleCursor
    {
        /// <summary>
        /// Marks that no head level, or no changed position, has been chosen.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private const int NO_VALUE = -1;

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal const int SEARCH_INIT = 0;

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal const int SEARCH_POP_FIRST = 1;

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal const int SEARCH_STANDARD = 2;

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrIteratedInfoCursor[] headCursors;

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool[] headCursorFlags;

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrIteratedInfoCursor[] currentCursors;

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrIteratedTupleCursor.Tuple tuple;

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrIteratedDiscMemObserver[] obs;

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal int currentHeadLevel;

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal int currentRecency;

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool headPending;

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal int lastRecency;

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal int size;

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrIteratedRuleMem ruleMem;

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal int[] ixToLevel;

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrJoinTester[] levelToJoinTester;

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrIteratedTupleCursor(
            IlrIteratedDiscMemObserver[] obs_0,
            IlrIteratedRuleMem ruleMem_1,
            int lastRecency_2)
            : base()
        {
            // currentHeadLevel starts at NO_VALUE, so the first PopTuple goes through FindHead.
            this.lastRecency = Int32.MinValue;
            this.headPending = false;
            this.currentHeadLevel = NO_VALUE;
            this.obs = obs_0;
            // There is one observer per condition level, so size is both the tuple length and the
            // bound for every per-level array.
            this.size = obs_0.Length;
            this.ruleMem = ruleMem_1;
            this.headCursors = new IlrIteratedInfoCursor[this.size];
            this.currentCursors = new IlrIteratedInfoCursor[this.size];
            this.headCursorFlags = new bool[this.size];
            // Every PopTuple call returns this same instance with its infos overwritten, so
            // callers must read it before the next call.
            this.tuple = new IlrIteratedTupleCursor.Tuple(this.size);
            this.Init(lastRecency_2);
        }

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Init(int lastRecency_0)
        {
            for (int i = 0; i < this.size; i++)
            {
                // Two cursors are created per level, and Release pops both.
                this.headCursors[i] = this.obs[i].CreatePushHeadCursor();
                // A level may serve as head only if its observer has recent info and it is not a
                // set condition. The observer's recent flag is cleared here.
                if (this.obs[i].recentInfo && !this.obs[i].IsSetCondition())
                {
                    this.headCursorFlags[i] = true;
                    this.obs[i].recentInfo = false;
                }
                else
                {
                    this.headCursorFlags[i] = false;
                }
                this.currentCursors[i] = this.obs[i].CreatePushCursor();
            }
            this.currentHeadLevel = NO_VALUE;
            // No head is chosen yet, so the next PopTuple calls FindHead, which sets
            // currentRecency.
            this.currentRecency = Int32.MaxValue;
            this.lastRecency = lastRecency_0;
        }

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Release()
        {
            for (int i = 0; i < this.size; i++)
            {
                this.obs[i].PopCursor();
                this.obs[i].PopCursor();
            }
        }

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrIteratedTupleCursor.Tuple PopTuple(int searchLastRecency)
        {
            // Returns the next tuple, or null once no usable head remains. When the head's recency
            // is below searchLastRecency, it returns the tuple flagged as out of the search
            // window.
            bool headReset = false;
            int changedLevel = NO_VALUE;
            // A removal seen on the head cursor drops the current head. currentHeadLevel is
            // cleared first, so FindHead re-reads that cursor without popping it.
            if (this.currentHeadLevel == NO_VALUE
                || this.headCursors[this.currentHeadLevel].cellRemovalDetected)
            {
                this.currentHeadLevel = NO_VALUE;
                headReset = true;
            }
            else
            {
                // The window check comes before any search. A head older than searchLastRecency
                // therefore yields only a flagged tuple, and its state is kept for a later call.
                if (this.currentRecency < searchLastRecency)
                {
                    this.tuple.SetOutOfSearchWindow();
                    return this.tuple;
                }
                this.tuple.Set(this.currentRecency);
                // Positions are scanned in walk order from 1, skipping the head at 0. The first
                // current cursor that saw a removal gives changedLevel, which is a position, not a
                // level.
                for (int i = 1; i < this.size; i++)
                {
                    IlrIteratedInfoCursor currentCursor =
                        this.currentCursors[this.ixToLevel[i]];
                    if (currentCursor.cellRemovalDetected)
                    {
                        changedLevel = i;
                        break;
                    }
                }
            }
            for (; ; )
            {
                if (headReset)
                {
                    if (!this.FindHead(this.tuple.infos))
                    {
                        return null;
                    }
                    if (this.currentRecency < this.lastRecency)
                    {
                        return null;
                    }
                    // headPending forces a fresh walk from position 1 for the new head. This holds
                    // even when the window check below returns first and the walk happens on a
                    // later call.
                    this.headPending = true;
                    if (this.currentRecency < searchLastRecency)
                    {
                        this.tuple.SetOutOfSearchWindow();
                        return this.tuple;
                    }
                    this.tuple.Set(this.currentRecency);
                }
                if (this.headPending)
                {
                    {
                        this.headPending = false;
                        // A failed walk means this head has no complete tuple, so the loop moves
                        // on to the next head.
                        if (this.FindNextInfos(1, this.tuple.infos, 0))
                        {
                            return this.tuple;
                        }
                        headReset = true;
                    }
                    continue;
                }
                // With no removals, the last position is advanced to get the next combination.
                if (changedLevel == NO_VALUE)
                {
                    if (this.FindNextInfos(
                            this.size - 1,
                            this.tuple.infos,
                            1))
                    {
                        return this.tuple;
                    }
                    headReset = true;
                }
                else
                {
                    // After a removal, the walk resumes at the changed position without popping,
                    // and re-reads what its cursor now holds.
                    if (this.FindNextInfos(
                            changedLevel,
                            this.tuple.infos,
                            2))
                    {
                        return this.tuple;
                    }
                    headReset = true;
                }
            }
        }

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal bool FindNextInfos(
            int initIndex,
            IlrInfo[] infos_0,
            int searchState)
        {
            // Backtracks over walk positions: direction 1 moves forward, 0 retries the same
            // position with its next info, and -1 steps back. It returns false when the position
            // falls to 0, the head, and true once the last position passes. For example, with
            // ixToLevel {2, 0, 1}, SEARCH_INIT at position 1 builds level 0's cursor, and if
            // levels 0 and 1 pass, all three slots are filled. A later SEARCH_POP_FIRST at
            // position 2 pops level 1, and if that cursor is then empty, steps back to pop level
            // 0.
            int direction = 1;
            int lastIndex = this.size - 1;
            int level = this.ixToLevel[initIndex];
            IlrIteratedInfoCursor currentCursor =
                this.currentCursors[level];
            switch (searchState)
            {
                case SEARCH_INIT:
                    // Builds the cursor for the starting position from the infos already chosen.
                    // No candidates means no tuple.
                    if (!this.obs[level].ComputeInfoCursor(
                            infos_0,
                            this.headCursors[level],
                            currentCursor,
                            this.currentRecency,
                            this.currentHeadLevel))
                    {
                        return false;
                    }
                    break;
                case SEARCH_POP_FIRST:
                    // A set condition has no info of its own to advance, so the nearest earlier
                    // non-set position is popped instead, and the loop starts from there. Reaching
                    // the head at position 0 ends the search.
                    if (this.obs[level].IsSetCondition())
                    {
                        do
                        {
                            initIndex--;
                        }
                        while (initIndex >= 1
                               && this.obs[this.ixToLevel[initIndex]]
                               .IsSetCondition());
                        if (initIndex == 0)
                        {
                            return false;
                        }
                        this.currentCursors[this.ixToLevel[initIndex]].
                            PopInfo();
                    }
                    else
                    {
                        currentCursor.PopInfo();
                    }
                    break;
                case SEARCH_STANDARD:
                    break;
            }
            int i;
            for (i = initIndex; i < this.size && i > 0; i += direction)
            {
                level = this.ixToLevel[i];
                currentCursor = this.currentCursors[level];
                // The walk arrived here by stepping back or retrying. Set conditions are passed
                // over backward, and any other cursor is popped to its next info.
                if (direction <= 0)
                {
                    if (this.obs[level].IsSetCondition())
                    {
                        direction = -1;
                        continue;
                    }
                    currentCursor.PopInfo();
                }
                IlrInfo info = currentCursor.PeekInfo();
                // Set conditions are evaluated even with a null info. For other levels, a null
                // peek means the cursor is exhausted, and the walk steps back.
                if (info != null || this.obs[level].IsSetCondition())
                {
                    // infos is indexed by level, not by position.
                    infos_0[level] = info;
                    IlrJoinTester test = this.levelToJoinTester[level];
                    if (this.obs[level].Evaluate(infos_0, test, this))
                    {
                        direction = 1;
                        if (i == lastIndex)
                        {
                            return true;
                        }
                        int nextLevel = this.ixToLevel[i + 1];
                        // Before moving on, the next position's cursor is built from the infos
                        // chosen so far. If that fails, the walk steps back one position.
                        if (!this.obs[nextLevel].ComputeInfoCursor(
                                infos_0,
                                this.headCursors[nextLevel],
                                this.currentCursors[nextLevel],
                                this.currentRecency,
                                this.currentHeadLevel))
                        {
                            direction = -1;
                        }
                    }
                    else
                    {
                        direction = 0;
                    }
                }
                else
                {
                    direction = -1;
                }
            }
            return false;
        }

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool FindHead(IlrInfo[] infos_0)
        {
            // The previous head's info is popped so that its cursor moves to the next candidate.
            if (this.currentHeadLevel != NO_VALUE)
            {
                this.headCursors[this.currentHeadLevel].PopInfo();
            }
            int currentRecency_1 = Int32.MinValue;
            this.currentHeadLevel = NO_VALUE;
            // Among flagged levels with non-empty head cursors, the one with the highest recency
            // wins, and ties go to the lower level because the comparison is strict. A level whose
            // recency is below lastRecency loses its flag and is not considered again until Init.
            for (int i = 0; i < this.size; i++)
            {
                if (this.headCursorFlags[i])
                {
                    IlrIteratedInfoCursor cursor =
                        this.headCursors[i];
                    // Removal marks are cleared on every flagged cursor, empty ones included, so
                    // PopTuple only sees removals that happen after this call.
                    cursor.cellRemovalDetected = false;
                    if (cursor.IsEmpty())
                    {
                        continue;
                    }
                    if (cursor.currentRecency < this.lastRecency)
                    {
                        this.headCursorFlags[i] = false;
                    }
                    else if (cursor.currentRecency > currentRecency_1)
                    {
                        this.currentHeadLevel = i;
                        currentRecency_1 = cursor.currentRecency;
                    }
                }
            }
            if (this.currentHeadLevel != NO_VALUE)
            {
                this.currentRecency =
                    this.headCursors[this.currentHeadLevel].
                    currentRecency;
                infos_0[this.currentHeadLevel] =
                    this.headCursors[this.currentHeadLevel].PeekInfo();
                // The walk order and join testers depend on which level is the head, so both are
                // fetched again for each new head.
                IlrIteratedRuleNode ruleNode =
                    this.ruleMem.GetRuleNode();
                this.ixToLevel =
                    ruleNode.GetIndexToLevelArray(this.currentHeadLevel);
                this.levelToJoinTester =
                    ruleNode.GetLevelToJoinTester(this.currentHeadLevel);
                return true;
            }
            return false;
        }

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal sealed class Tuple
        {
            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal IlrInfo[] infos;

            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal int recency;

            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal bool outOfSearchWindow;

            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal void Set(int recency_0)
            {
                // Clears the out-of-window flag, so a tuple that was returned with that flag is
                // reset on the next real result.
                this.recency = recency_0;
                this.outOfSearchWindow = false;
            }

            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal void SetOutOfSearchWindow()
            {
                this.outOfSearchWindow = true;
            }

            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal Tuple(int size)
            {
                this.outOfSearchWindow = false;
                // infos is indexed by level, with one slot per condition level.
                this.infos = new IlrInfo[size];
            }
        }
    }
}
