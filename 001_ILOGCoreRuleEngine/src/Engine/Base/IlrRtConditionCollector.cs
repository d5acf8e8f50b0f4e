/*
 * Gathers the rule conditions an expression depends on by walking its tests and values as both a
 * test explorer and a value explorer. CollectValue and CollectTest hand a node its own
 * ExploreValue or ExploreTest, which calls back into the matching overload here, and each overload
 * recurses into the node's operands; only IlrRtObjectValue leaves add anything, namely their
 * non-null condition. Conditions are kept sorted by ascending index with one entry per index, and
 * callers read them through GetOrderedConditions, GetFirstCondition, GetLastCondition or the
 * GetMask bitmask. State accumulates across calls until Reset clears it, so one instance can serve
 * several walks.
 */
using System;
using System.Collections;
using System.ComponentModel;
using ILOG.J2CsMapping.Collections;
namespace ILOG.CoreRuleEngine.Engine.Base
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class IlrRtConditionCollector : IlrTestExplorer, IlrValueExplorer
    {
        ///
		/// <summary> * Keeps the conditions ordered by index since binding transform requires this order.</summary>
		///	 
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ArrayList conditions;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRtConditionCollector()
        {
            this.conditions = new ArrayList(5);
        }
        /// <summary>
        /// Keeps the list sorted with a linear scan: holding indexes [0, 3], inserting 2 stops at
        /// position 1 and gives [0, 2, 3]; inserting another condition with index 3 returns
        /// unchanged, since entries are told apart by index alone; an index above all others is
        /// appended.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void InsertCondition(IlrRtCondition cond)
        {
            int count = conditions.Count;
            for (int i = 0; i < count; i++)
            {
                int condIndex = ((IlrRtCondition)conditions[i]).index;
                if (cond.index == condIndex)
                {
                    // Avoid duplicates (happens with collect conditions).
                    return;
                }
                if (cond.index < condIndex)
                {
                    conditions.Insert(i, cond);
                    return;
                }
            }
            conditions.Add(cond);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Size()
        {
            return conditions.Count;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Reset()
        {
            // Empties the list for a new walk; without it, conditions from earlier walks remain in
            // every result.
            conditions.Clear();
        }
        /// <summary>
        /// Returns the conditions in ascending index order in an array sized to the current count;
        /// an empty collector gives an empty array.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrRtCondition[] GetOrderedConditions()
        {
            int size = this.Size();
            IlrRtCondition[] array = new IlrRtCondition[size];
            return (IlrRtCondition[])ILOG.J2CsMapping.Collections.Collections.ToArray((System.Collections.ICollection)conditions, array);
        }
        /// <summary>
        /// Sets bit n for each collected condition of index n: indexes 0, 2 and 3 give 1 | 4 | 8 =
        /// 13, and an empty collector gives 0.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetMask()
        {
            int result = 0;
            int count = conditions.Count;
            for (int i = 0; i < count; i++)
            {
                IlrRtCondition cond = (IlrRtCondition)conditions[i];
                result |= (1 << cond.index);
            }
            return result;
        }
        /// <summary>
        /// Reads slot 0 without a count check, so it expects at least one collected condition;
        /// GetLastCondition is the variant that returns null when nothing was collected.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRtCondition GetFirstCondition()
        {
            return (IlrRtCondition)conditions[0];
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRtCondition GetLastCondition()
        {
            int count = conditions.Count;
            if (count == 0)
            {
                return null;
            }
            return (IlrRtCondition)conditions[count - 1];
        }
        /// <summary>
        /// Double dispatch: the value selects the ExploreValue overload for its own runtime type,
        /// which then recurses back here; the returned object is ignored.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void CollectValue(IlrRtValue value_ren)
        {
            value_ren.ExploreValue(this);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void CollectTest(IlrRtTest test)
        {
            test.ExploreTest(this);
        }
        /// <summary>
        /// Entry point for a list of tests; each element must be an IlrRtTest and they are walked
        /// in list order.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void CollectTests(ArrayList tests)
        {
            int count = tests.Count;
            for (int i = 0; i < count; i++)
            {
                CollectTest((IlrRtTest)tests[i]);
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void CollectValues(IlrRtValue[] values)
        {
            int count = values.Length;
            for (int i = 0; i < count; i++)
            {
                CollectValue(values[i]);
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void CollectTests(IlrRtTest[] tests)
        {
            int count = tests.Length;
            for (int i = 0; i < count; i++)
            {
                CollectTest(tests[i]);
            }
        }
        //------------------------------------------------------------
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreTest(IlrTrueTest arg)
        {
            CollectValue(arg.value_ren);
            return null;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreTest(IlrRtInstanceOfTest arg)
        {
            CollectValue(arg.value_ren);
            return null;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreTest(IlrRtUnknownTest arg)
        {
            CollectValue(arg.value_ren);
            return null;
        }
        /// <summary>
        /// Both operands are walked, so a comparison between values bound to two different
        /// conditions records both conditions.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreTest(IlrRtBinaryTest arg)
        {
            CollectValue(arg.first);
            CollectValue(arg.second);
            return null;
        }
        /// <summary>
        /// The event and both bounds are walked, since any of them may reference a condition.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreTest(IlrRtUnaryTemporalTest arg)
        {
            CollectValue(arg.evt0);
            CollectValue(arg.lowerBound);
            CollectValue(arg.upperBound);
            return null;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreTest(IlrRtBinaryTemporalTest arg)
        {
            CollectValue(arg.firstEvent);
            CollectValue(arg.secondEvent);
            CollectValue(arg.lowerBound);
            CollectValue(arg.upperBound);
            return null;
        }
        /// <summary>
        /// Negation, conjunction and disjunction are transparent here: the inner tests are walked
        /// and their conditions recorded whatever the logical operator.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreTest(IlrNegatedTest arg)
        {
            CollectTest(arg.test);
            return null;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreTest(IlrAndTest arg)
        {
            CollectTests(arg.tests);
            return null;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreTest(IlrOrTest arg)
        {
            CollectTests(arg.tests);
            return null;
        }
        //------------------------------------------------------------
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtConstantValue value_ren)
        {
            // Constants, context, instance and scope values, like static field values further
            // down, carry no condition and end the recursion.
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
        public Object ExploreValue(IlrRtScopeValue value_ren)
        {
            return null;
        }
        /// <summary>
        /// A binding with no assigned value adds nothing; otherwise the assigned expression is
        /// walked.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreValue(IlrVariableBinding binding)
        {
            IlrRtValue assigned = binding.value_ren;
            if (assigned != null)
            {
                CollectValue(assigned);
            }
            return null;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtCastValue cast)
        {
            CollectValue(cast.value_ren);
            return null;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtAsValue cast)
        {
            CollectValue(cast.value_ren);
            return null;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtUnaryValue arg)
        {
            CollectValue(arg.value_ren);
            return null;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtBinaryValue arg)
        {
            CollectValue(arg.first);
            CollectValue(arg.second);
            return null;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtArrayLength arg)
        {
            CollectValue(arg.array);
            return null;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtArrayElement arg)
        {
            CollectValue(arg.array);
            int count = arg.indexes.Length;
            for (int i = 0; i < count; i++)
            {
                CollectValue(arg.indexes[i]);
            }
            return null;
        }
        /// <summary>
        /// The only place where conditions enter the list; an object value without a condition is
        /// ignored.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtObjectValue obj0)
        {
            IlrRtCondition cond = obj0.condition;
            if (cond != null)
            {
                InsertCondition(cond);
            }
            return null;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtEventTimeValue arg)
        {
            CollectValue(arg.evt0);
            return null;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtStaticFieldValue arg)
        {
            return null;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtFieldValue arg)
        {
            CollectValue(arg.objectValue);
            return null;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtTestValue arg)
        {
            CollectTest(arg.GetTest());
            return null;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreValue(IlrStaticMethodValue arg)
        {
            CollectValues(arg.arguments);
            return null;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreValue(IlrMethodValue arg)
        {
            CollectValue(arg.objectValue);
            CollectValues(arg.arguments);
            return null;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreValue(IlrFunctionValue arg)
        {
            CollectValues(arg.arguments);
            return null;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtNewInstanceValue arg)
        {
            CollectValues(arg.arguments);
            return null;
        }
        /// <summary>
        /// Array creation walks its dimension arguments when present and then its initializer
        /// values.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtNewArrayInstanceValue arg)
        {
            if (arg.arguments != null)
            {
                CollectValues(arg.arguments);
            }
            CollectInitValues(arg.GetInitValuesAsVector());
            return null;
        }
        /// <summary>
        /// Initializer lists may nest, one level per array dimension: nested IList elements recurse
        /// and every other element is treated as an IlrRtValue; a null list adds nothing.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void CollectInitValues(IList initValues)
        {
            if (initValues == null)
            {
                return;
            }
            int count = initValues.Count;
            for (int i = 0; i < count; i++)
            {
                Object value_ren = initValues[i];
                if (value_ren is IList)
                {
                    CollectInitValues((IList)value_ren);
                }
                else
                {
                    CollectValue((IlrRtValue)value_ren);
                }
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtIntervalValue value_ren)
        {
            CollectValue(value_ren.leftValue);
            CollectValue(value_ren.rightValue);
            return null;
        }
        /// <summary>
        /// A static component property has no object value, so only instance properties walk it;
        /// the indexed form below also walks its index arguments.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtComponentPropertyValue arg)
        {
            if (!arg.IsStatic())
            {
                CollectValue(arg.objectValue);
            }
            return null;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtIndexedComponentPropertyValue arg)
        {
            if (!arg.IsStatic())
            {
                CollectValue(arg.objectValue);
            }
            CollectValues(arg.arguments);
            return null;
        }
        /// <summary>
        /// Walks container and source first, then the object bindings and tests, then the
        /// collection bindings and tests; all four lists are read directly, so they must have been
        /// set.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtCollectInSourceValue value_ren)
        {
            CollectValue(value_ren.container);
            CollectValue(value_ren.source);
            CollectBindingsAndTests(value_ren.objectBindings, value_ren.objectTests);
            CollectBindingsAndTests(value_ren.collectionBindings, value_ren.collectionTests);
            return null;
        }
        /// <summary>
        /// Bindings are walked before tests; because InsertCondition sorts by index, the visit
        /// order does not change the collected result.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void CollectBindingsAndTests(ArrayList bindings, ArrayList tests)
        {
            IIterator i = new ILOG.J2CsMapping.Collections.IteratorAdapter(bindings.GetEnumerator());
            while (i.HasNext())
            {
                IlrVariableBinding b = (IlrVariableBinding)i.Next();
                CollectValue(b);
            }
            CollectTests(tests);
        }

        /// <summary>
        /// A property access walks only its target object.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtPropertyAccessValue value_ren)
        {
            CollectValue(value_ren.obj0);
            return null;
        }
    }
}
