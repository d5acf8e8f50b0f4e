using System;
using System.Collections;
using System.ComponentModel;

using ILOG.J2CsMapping.Collections;

using ILOG.CoreRuleEngine.Engine.Base;

using ILOG.Rules;

namespace ILOG.CoreRuleEngine.Engine.Sequential
{
    /// <summary>
    /// Walks each rule's conditions, tests and values and records every cacheable value with the
    /// index of the test it first appears in within its rule.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
        public class IlrValueCacheCollector : IlrConditionExplorer, IlrTestExplorer, IlrValueExplorer
    {
        /// <summary>
        /// Ranked values contains the list of ranked values.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public class RankedValues
        {

            /// <summary>
            /// Rank objects for ranks 0 to 31 are reused instead of created per value.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
                        private const int RANK_WRAPPER_COUNT = 32;
            [EditorBrowsable(EditorBrowsableState.Never)]
                        public const int NOT_RANKED = -1;

            /// <summary>
            /// All wrappers ("rank" values) cached for rank values less than
            /// RANK_WRAPPER_COUNT.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
                        private Int32?[] rankWrappers;
            [EditorBrowsable(EditorBrowsableState.Never)]
                        private Hashtable valueRankMap;
            [EditorBrowsable(EditorBrowsableState.Never)]
                        private int maxRank;

            [EditorBrowsable(EditorBrowsableState.Never)]
                        public RankedValues()
            {
                this.rankWrappers = new Int32?[RANK_WRAPPER_COUNT];
                this.valueRankMap = new Hashtable();
                this.maxRank = 0;
            }

            /// <summary>
            /// The maximal rank.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public int GetMaxRank()
            {
                return maxRank;
            }

            /// <summary>
            /// Gets the minimal rank of the specified value.
            /// <p>If value is not included in ranking, returns NOT_RANKED.
            /// </summary>
            /// <param name="value_ren">the value we want a rank for.</param>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public int GetRank(IlrRtValue value_ren)
            {
                // Missing keys yield null, mapped to NOT_RANKED (-1).
                Int32? rank = (Int32?)Collections.Get(valueRankMap, value_ren);
                if (rank != null)
                {
                    return (int)rank;
                }
                return NOT_RANKED;
            }

            /// <summary>
            /// Adds a new rank for a value.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public void AddValue(IlrRtValue value_ren, int rank)
            {
                // A later AddValue for the same value replaces its rank only when smaller, so the
                // map keeps the minimal rank recorded.
                Int32? rank0 = GetRankWrapper(rank);
                // maxRank never decreases, even when an overwritten value had held the highest
                // rank.
                if (rank > maxRank)
                {
                    maxRank = rank;
                }
                int oldRank = GetRank(value_ren);
                if (oldRank == NOT_RANKED || rank < oldRank)
                {
                    Collections.Put(valueRankMap, value_ren, rank0);
                }
            }

            // Cached here to avoid unnecessary object creation
            [EditorBrowsable(EditorBrowsableState.Never)]
                        public Int32? GetRankWrapper(int rank)
            {
                int size = rankWrappers.Length;
                // Negative ranks and ranks of 32 or more are boxed anew on every call instead of
                // being cached.
                if (rank >= 0 && rank < size)
                {
                    Int32? result = rankWrappers[rank];
                    if (result == null)
                    {
                        result = rank;
                        rankWrappers[rank] = result;
                    }
                    return result;
                }
                return rank;
            }

            /// <summary>
            /// Gets all the values which were added to this ranked values.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public IlrRtValue[] GetValues()
            {
                // The order of the returned values follows the hashtable and is not tied to rank.
                int size = this.valueRankMap.Keys.Count;
                IlrRtValue[] values = new IlrRtValue[size];
                this.valueRankMap.Keys.CopyTo(values, 0);
                return values;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                private RankedValues values;
        [EditorBrowsable(EditorBrowsableState.Never)]
                private int rank;

        [EditorBrowsable(EditorBrowsableState.Never)]
                public IlrValueCacheCollector()
        {
            this.values = null;
            this.rank = 0;
        }

        /// <summary>
        /// Collects the set of value references that are used at least once in the
        /// ruleset.
        /// Rules must be ranked.
        /// </summary>
        /// <param name="rules"></param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RankedValues CollectValues(RuleBase[] rules)
        {
            RankedValues result = new RankedValues();
            CollectValues(rules, result);
            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                public void CollectValues(RuleBase[] rules, RankedValues values_0)
        {
            // Saves and restores the current target and rank so a nested or repeated call leaves
            // this collector as it was, even when exploring throws.
            RankedValues oldValues = values;
            int oldRank = rank;
            try
            {
                this.values = values_0;
                AddValues(rules);
            }
            finally
            {
                values = oldValues;
                rank = oldRank;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                private void AddValues(RuleBase[] rules)
        {
            int size = rules.Length;
            for (int i = 0; i < size; i++)
            {
                RuleBase rule = rules[i];
                AddValues(rule);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                private void AddValues(RuleBase rule)
        {
            int size = rule.GetConditionCount();
            // Ranks restart at 0 for each rule; a rank counts tests visited before the value
            // within the same rule.
            rank = 0;
            for (int i = 0; i < size; i++)
            {
                IlrRtCondition cond = rule.GetConditionAt(i);
                cond.ExploreCondition(this);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                private void AddValues(IlrRtTest test)
        {
            test.ExploreTest(this);
            // The rank grows after each explored test, so values in the first test get 0, the
            // second 1; nested tests inside And/Or/Not also advance it.
            rank++;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                private void AddTestsValues(ArrayList tests)
        {
            int size = tests.Count;
            for (int i = 0; i < size; i++)
            {
                IlrRtTest test = (IlrRtTest)tests[i];
                AddValues(test);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                private void AddTestsValues(IlrRtTest[] tests)
        {
            int size = tests.Length;
            for (int i = 0; i < size; i++)
            {
                IlrRtTest test = tests[i];
                AddValues(test);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                private void AddValues(IlrRtValue value_ren)
        {
            value_ren.ExploreValue(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                private void AddValuesValues(IlrRtValue[] values_0)
        {
            int size = values_0.Length;
            for (int i = 0; i < size; i++)
            {
                IlrRtValue value_ren = values_0[i];
                AddValues(value_ren);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                private void AddInitValuesValues(ICollection values_0)
        {
            // Initial values may be single values, arrays or nested collections; nulls are skipped
            // and nesting is walked recursively.
            IIterator array_iter = new IteratorAdapter(values_0.GetEnumerator());
            while (array_iter.HasNext())
            {
                Object next_var = array_iter.Next();
                if (next_var != null)
                {
                    if (next_var is IlrRtValue)
                    {
                        IlrRtValue value_ren = (IlrRtValue)next_var;
                        this.AddValues(value_ren);
                    }
                    else if (next_var is IlrRtValue[])
                    {
                        IlrRtValue[] value_ren = (IlrRtValue[])next_var;
                        this.AddValuesValues(value_ren);
                    }
                    else if (next_var is ICollection)
                    {
                        ICollection value_ren = (ICollection)next_var;
                        this.AddInitValuesValues(value_ren);
                    }
                    else
                    {
                        // Any other element type is rejected with an exception.
                        throw new ILOG.J2CsMapping.RuntimeException();
                    }
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                private void AddValue(IlrRtValue value_ren)
        {
            // Requires CollectValues to have set the target; outside it values is null and this
            // throws.
            values.AddValue(value_ren, rank);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                public Object ExploreCondition(IlrRtEvaluateCondition cond)
        {
            AddTestsValues(cond.tests);
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                public Object ExploreCondition(IlrSimpleClassCondition cond)
        {
            // Event conditions are skipped entirely: neither their enumerator nor their tests are
            // recorded.
            bool event_condition = cond.eventCondition;
            if (!event_condition)
            {
                String clause = cond.clause;
                if (clause != null)
                {
                    // The enumerator is recorded directly at the current rank but not explored, so
                    // values nested inside it are not collected.
                    IlrRtValue enumerator = cond.enumerator;
                    AddValue(enumerator);
                }
                AddTestsValues(cond.tests);
            }
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                public Object ExploreCondition(IlrNotClassCondition cond)
        {
            bool event_condition = cond.eventCondition;
            if (!event_condition)
            {
                String clause = cond.clause;
                if (clause != null)
                {
                    IlrRtValue enumerator = cond.enumerator;
                    AddValue(enumerator);
                }
                AddTestsValues(cond.tests);
            }
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                public Object ExploreCondition(IlrExistsClassCondition cond)
        {
            bool event_condition = cond.eventCondition;
            if (!event_condition)
            {
                String clause = cond.clause;
                if (clause != null)
                {
                    IlrRtValue enumerator = cond.enumerator;
                    AddValue(enumerator);
                }
                AddTestsValues(cond.tests);
            }
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                public Object ExploreCondition(IlrCollectClassCondition cond)
        {
            bool event_condition = cond.eventCondition;
            if (!event_condition)
            {
                String clause = cond.clause;
                if (clause != null)
                {
                    IlrRtValue enumerator = cond.enumerator;
                    AddValue(enumerator);
                }
                AddTestsValues(cond.tests);
            }
            return null;
        }

        /// <summary>
        /// Time conditions contribute no values.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
                public Object ExploreCondition(IlrRtTimeCondition cond)
        {
            return null;
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
                public Object ExploreTest(IlrTrueTest test)
        {
            AddValues(test.value_ren);
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                public Object ExploreTest(IlrRtBinaryTest test)
        {
            AddValues(test.first);
            AddValues(test.second);
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                public Object ExploreTest(IlrRtInstanceOfTest test)
        {
            AddValues(test.value_ren);
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                public Object ExploreTest(IlrRtUnknownTest test)
        {
            AddValues(test.value_ren);
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                public Object ExploreTest(IlrRtUnaryTemporalTest test)
        {
            AddValues(test.evt0);
            AddValues(test.lowerBound);
            AddValues(test.upperBound);
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                public Object ExploreTest(IlrRtBinaryTemporalTest test)
        {
            AddValues(test.firstEvent);
            AddValues(test.secondEvent);
            AddValues(test.lowerBound);
            AddValues(test.upperBound);
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                public Object ExploreTest(IlrNegatedTest test)
        {
            AddValues(test.test);
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                public Object ExploreTest(IlrAndTest test)
        {
            AddTestsValues(test.tests);
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                public Object ExploreTest(IlrOrTest test)
        {
            AddTestsValues(test.tests);
            return null;
        }

        /// <summary>
        /// Constants, context values, instances, variable bindings and object values are leaves:
        /// nothing is recorded for them.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
                public Object ExploreValue(IlrRtConstantValue value_ren)
        {
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                public Object ExploreValue(IlrRtContextValue value_ren)
        {
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                public Object ExploreValue(IlrRtInstanceValue value_ren)
        {
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                public Object ExploreValue(IlrVariableBinding value_ren)
        {
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                public Object ExploreValue(IlrRtCastValue value_ren)
        {
            AddValues(value_ren.value_ren);
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                public Object ExploreValue(IlrRtAsValue value_ren)
        {
            AddValues(value_ren.value_ren);
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                public Object ExploreValue(IlrRtUnaryValue value_ren)
        {
            AddValues(value_ren.value_ren);
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                public Object ExploreValue(IlrRtBinaryValue value_ren)
        {
            AddValues(value_ren.first);
            AddValues(value_ren.second);
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                public Object ExploreValue(IlrRtArrayLength value_ren)
        {
            AddValues(value_ren.array);
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                public Object ExploreValue(IlrRtArrayElement value_ren)
        {
            AddValues(value_ren.array);
            AddValuesValues(value_ren.indexes);
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                public Object ExploreValue(IlrRtObjectValue value_ren)
        {
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                public Object ExploreValue(IlrRtEventTimeValue value_ren)
        {
            AddValues(value_ren.evt0);
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                public Object ExploreValue(IlrRtStaticFieldValue value_ren)
        {
            if (value_ren.objectValue != null)
            {
                AddValues(value_ren.objectValue);
            }
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                public Object ExploreValue(IlrRtFieldValue value_ren)
        {
            // A field access is recorded itself before its target object is explored, so both the
            // access and any cacheable part of its target get ranks.
            AddValue(value_ren);
            AddValues(value_ren.objectValue);
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                public Object ExploreValue(IlrRtComponentPropertyValue value_ren)
        {
            AddValue(value_ren);
            // The target object is optional here, unlike for fields, where it is explored
            // unchecked.
            if (value_ren.objectValue != null)
            {
                AddValues(value_ren.objectValue);
            }
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                public Object ExploreValue(IlrRtIndexedComponentPropertyValue value_ren)
        {
            AddValue(value_ren);
            if (value_ren.objectValue != null)
            {
                AddValues(value_ren.objectValue);
            }
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                public Object ExploreValue(IlrRtTestValue value_ren)
        {
            AddValues(value_ren.GetTest());
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                public Object ExploreValue(IlrStaticMethodValue value_ren)
        {
            // The call is recorded, then its receiver when present, then each argument.
            AddValue(value_ren);
            if (value_ren.objectValue != null)
            {
                AddValues(value_ren.objectValue);
            }
            AddValuesValues(value_ren.arguments);
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                public Object ExploreValue(IlrMethodValue value_ren)
        {
            AddValue(value_ren);
            AddValues(value_ren.objectValue);
            AddValuesValues(value_ren.arguments);
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                public Object ExploreValue(IlrFunctionValue value_ren)
        {
            AddValue(value_ren);
            AddValuesValues(value_ren.arguments);
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                public Object ExploreValue(IlrRtNewInstanceValue value_ren)
        {
            // A new instance is not recorded itself; only its arguments are explored.
            AddValuesValues(value_ren.arguments);
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                public Object ExploreValue(IlrRtNewArrayInstanceValue value_ren)
        {
            // Explicit dimension arguments take precedence; without them the initial values are
            // walked instead.
            if (value_ren.arguments != null)
            {
                AddValuesValues(value_ren.arguments);
            }
            else
            {
                IList initValuesAsVector = value_ren.GetInitValuesAsVector();
                AddInitValuesValues(initValuesAsVector);
            }
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                public Object ExploreValue(IlrRtIntervalValue value_ren)
        {
            IlrRtValue lb = value_ren.GetLeftValue();
            IlrRtValue ub = value_ren.GetRightValue();
            AddValues(lb);
            AddValues(ub);
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                public Object ExploreValue(IlrRtPropertyAccessValue value_ren)
        {
            AddValue(value_ren);
            // The target object is explored, as a field's is.
            AddValues(value_ren.obj0);
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                public Object ExploreValue(IlrRtCollectInSourceValue value_ren)
        {
            // The collect expression itself is not recorded; only its container and source are
            // explored.
            AddValues(value_ren.container);
            AddValues(value_ren.source);
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                public Object ExploreValue(IlrRtScopeValue value_ren)
        {
            // A scope value is recorded but its contents are not explored.
            AddValue(value_ren);
            return null;
        }
    }
}
