/*
 * Queues delayed rule actions and runs them later as one batch. Add and Execute both ask the
 * machine whether it is matching all. If it is, actions go into a table of buckets holding
 * per-rule lists ordered by rule index, and all of them run. Otherwise only the actions of the
 * lowest rule index seen so far are kept and run. Execute clears the agenda in a finally block,
 * even if an action throws, so each batch starts empty and the bucket table is sized again from
 * the machine's rule count.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime
{
    using IlrRuleInstance = ILOG.Rules.RuleInstance;

/// <summary> 
/// An agenda of delayed actions.
/// This class is VERY internal, and should only be used by
/// the rewriting compiled code.  Beware that the compiled code
/// might reference this class through classloading, so it should
/// not be renamed.
/// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrSEQRTAgenda
    {
        //--------------------------------------------------------------------------
        //  Internal class DelayedAction
        //--------------------------------------------------------------------------

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public class DelayedAction
        {
            /// <summary>
            /// The rule instance handed back to the machine when the action runs.
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public readonly IlrRuleInstance instance;
            /// <summary>
            /// In this class it is used only to place the action; Execute(action) passes the
            /// instance and the action id, not the rule index.
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public readonly int rule_index;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public readonly int action_id;
            /// <summary>
            /// Link to the next action of the same rule, in the order Add was called.
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public IlrSEQRTAgenda.DelayedAction next;

            /// <summary>
            /// Placeholder with a null instance and both indices at -1.
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public DelayedAction()
            {
                this.instance = null;
                this.rule_index = - 1;
                this.action_id = - 1;
                this.next = null;
            }
			
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public DelayedAction(IlrRuleInstance instance, int rule_index, int action_id)
            {
                this.instance = instance;
                this.rule_index = rule_index;
                this.action_id = action_id;
                this.next = null;
            }
        }
        //--------------------------------------------------------------------------
        //  Internal class DelayedActionList
        //--------------------------------------------------------------------------

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public class DelayedActionList
        {
            /// <summary>
            /// The rule whose actions this list holds; the lists in a bucket are chained in
            /// ascending order of this index.
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public int rule_index;
            /// <summary>
            /// Head of the action chain; it runs first.
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public IlrSEQRTAgenda.DelayedAction actions;
            /// <summary>
            /// Tail of the action chain, kept so that appending takes constant time.
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public IlrSEQRTAgenda.DelayedAction lastAction;
            /// <summary>
            /// Next list in the same bucket, which has a larger rule index.
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public IlrSEQRTAgenda.DelayedActionList next;

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public DelayedActionList() : this(0)
            {
            }
			
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public DelayedActionList(int rule_index)
            {
                this.rule_index = rule_index;
                this.actions = null;
                this.lastAction = null;
                this.next = null;
            }
        }
        /// <summary>
        /// Upper bound on the bucket count; with more rules than this, several rules share one
        /// bucket.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private const int MAX_BUCKET_COUNT = 512;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrSEQRTMachine machine;
        /// <summary>
        /// Created lazily on the first matching-all Add; null until then and again after Clear.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrSEQRTAgenda.DelayedActionList[] actionListBuckets;
        /// <summary>
        /// Rule count used to compute bucket offsets: a snapshot of the machine's program rule
        /// count, taken when the table is allocated.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private int ruleCount;
        /// <summary>
        /// Used when not matching all: the single list kept, for the lowest rule index added so
        /// far.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrSEQRTAgenda.DelayedActionList singleActionList;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrSEQRTAgenda() : this(null)
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQRTAgenda(IlrSEQRTMachine machine)
        {
            this.machine = machine;
            this.actionListBuckets = null;
            this.singleActionList = null;
            this.ruleCount = 0;
        }


        //--------------------------------------------------------------------------
        // access to the agenda
        //--------------------------------------------------------------------------

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void  Add(IlrRuleInstance instance, int rule_index, int action_id)
        {
            // The mode is read on every call; actions added in one mode are not run if Execute
            // sees the other mode, and Clear drops them anyway.
            if (machine.IsMatchingAll())
            {
                IlrSEQRTAgenda.DelayedAction action = new IlrSEQRTAgenda.DelayedAction(instance, rule_index, action_id);
                AddWhenMatchingAll(action);
                return ;
            }
			
            // The first action creates the list.
            if (singleActionList == null)
            {
                IlrSEQRTAgenda.DelayedActionList bucket = new IlrSEQRTAgenda.DelayedActionList(rule_index);
                IlrSEQRTAgenda.DelayedAction action = new IlrSEQRTAgenda.DelayedAction(instance, rule_index, action_id);
                bucket.actions = action;
                bucket.lastAction = action;
                singleActionList = bucket;
            }
            else
            {
                IlrSEQRTAgenda.DelayedActionList list = singleActionList;
				
                // Same rule: append at the tail so actions run in call order.
                if (rule_index == list.rule_index)
                {
                    IlrSEQRTAgenda.DelayedAction action = new IlrSEQRTAgenda.DelayedAction(instance, rule_index, action_id);
                    list.lastAction.next = action;
                    list.lastAction = action;
                }
                else 
                    if (rule_index < singleActionList.rule_index)
                    {
                        // A lower rule index replaces the list, dropping its earlier actions; a
                        // higher index falls through and its action is discarded. Example: adding
                        // rules 5, 3, 3 and 7 leaves only the two actions of rule 3.
                        IlrSEQRTAgenda.DelayedAction action = new IlrSEQRTAgenda.DelayedAction(instance, rule_index, action_id);
                        list.rule_index = action.rule_index;
                        list.actions = action;
                        list.lastAction = action;
                    }
            }
        }
		
        /// <summary>
        /// Keeps exactly one list per rule index in the whole table.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void  AddWhenMatchingAll(IlrSEQRTAgenda.DelayedAction action)
        {
            int programRuleCount, bucketCount;

            if (actionListBuckets == null)
            {
                // First use: size the table from the machine, then retry now that the table
                // exists.
                programRuleCount = machine.GetProgramRuleCount();
                bucketCount = ComputeBucketCount(programRuleCount);
                actionListBuckets = new IlrSEQRTAgenda.DelayedActionList[bucketCount];
                ruleCount = programRuleCount;
                AddWhenMatchingAll(action);
                return ;
            }
			
            int bucketsLength = actionListBuckets.Length;
            // Offset = rule_index × bucket count / rule count, with integer division. Example:
            // 1000 rules give 512 buckets, and rule 700 lands at 700 × 512 / 1000 = 358. The
            // offset never decreases as the index grows, so walking the buckets in order visits
            // rules in ascending index; rule_index must be below ruleCount for the offset to stay
            // inside the array.
            int bucketOffset = (action.rule_index * bucketsLength) / ruleCount;
            IlrSEQRTAgenda.DelayedActionList list = actionListBuckets[bucketOffset];
				
            IlrSEQRTAgenda.DelayedActionList previous = null;
				
            // Walks the bucket's sorted chain: it stops at the list with the same index, or at the
            // first larger index, which is where a new list goes.
            while (list != null)
            {
                if (list.rule_index == action.rule_index)
                {
                    break;
                }
                if (list.rule_index > action.rule_index)
                {
                    // Clearing list while keeping previous means a new list is inserted between
                    // previous and this larger one.
                    list = null;
                    break;
                }
                previous = list;
                list = list.next;
            }
			
            if (list == null)
            {
                list = new IlrSEQRTAgenda.DelayedActionList(action.rule_index);
                // No smaller list in the bucket, so the new list becomes the head.
                if (previous == null)
                {
                    list.next = actionListBuckets[bucketOffset];
                    actionListBuckets[bucketOffset] = list;
                }
                else
                {
                    list.next = previous.next;
                    previous.next = list;
                }
				
                list.actions = action;
                list.lastAction = action;
            }
            else
            {
                // An existing list for this rule: append at its tail.
                list.lastAction.next = action;
                list.lastAction = action;
            }
        }
		
		
        /// <summary>
        /// Bucket count is the rule count clamped to 1..512: 0 or a negative count gives 1, 40
        /// gives 40 and 2000 gives 512.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private static int ComputeBucketCount(int ruleCount)
        {
            int result;
			
            if (ruleCount <= 0)
            {
                result = 1;
            }
            else
            {
                if (ruleCount > MAX_BUCKET_COUNT)
                {
                    result = MAX_BUCKET_COUNT;
                }
                else
                {
                    result = ruleCount;
                }
            }
            return result;
        }

        //--------------------------------------------------------------------------
        // access to the agenda
        //--------------------------------------------------------------------------

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void  Execute()
        {
            // In matching-all mode the buckets run in order, the lists in ascending rule index and
            // the actions in insertion order.
            try
            {
                if (machine.IsMatchingAll())
                {
                    if (actionListBuckets != null)
                    {
                        for (int i = 0, max = actionListBuckets.Length; i < max; i++)
                        {
                            for (IlrSEQRTAgenda.DelayedActionList current = actionListBuckets[i]; current != null; current = current.next)
                            {
                                for (IlrSEQRTAgenda.DelayedAction action = current.actions; action != null; action = action.next)
                                {
                                    Execute(action);
                                }
                            }
                        }
                    }
                }
                else
                if (singleActionList != null)
                {
                    for (IlrSEQRTAgenda.DelayedAction action = singleActionList.actions; action != null; action = action.next)
                    {
                        Execute(action);
                    }
                }
            }
            finally
            {
                // Runs even if an action throws, so a failed batch leaves nothing queued.
                Clear();
            }
        }
		
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void  Execute(IlrSEQRTAgenda.DelayedAction action)
        {
            // Only the instance and the action id reach the machine; the rule index is not passed.
            machine.ExecuteDelayedAction(action.instance, action.action_id);
        }
		
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void  Clear()
        {
            // Dropping the table resets its sizing: the next matching-all Add reads the rule count
            // again.
            this.actionListBuckets = null;
            this.ruleCount = 0;
            this.singleActionList = null;
        }
    }
}
