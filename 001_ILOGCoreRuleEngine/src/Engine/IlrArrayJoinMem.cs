/*
 * Specializes the custom join memory so that, for each left-side partial match (tail), the
 * right-hand candidates are the elements of an array reached from that tail. The array is either a
 * plain object[] or the data of an IlrDynamicArray. Each method binds the tail into the match
 * context at this level, fetches the collection through GetNavigatedObject, converts it with
 * ToArray, and filters elements by null check, class tester, disc tests and join tests. InitTail
 * builds sub-partials silently and AddTail also propagates each new partial. UpdateTail marks
 * partials with DO_ADD or DO_UPDATE before CustomUpdateTail settles adds, updates and removals.
 */
namespace ILOG.CoreRuleEngine.Engine
{
    using ILOG.CoreRuleEngine.Factory;
    using ILOG.CoreRuleEngine.Inset;
    
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class IlrArrayJoinMem : IlrCustomJoinMem
    {
        /// <summary>
        /// Fixed at construction; it selects how ToArray reads the navigated value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool dynamicArray;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrArrayJoinMem(IlrEngine engine, IlrJoinNode joinNode, bool dynamicArray_0)
            : base(engine, joinNode)
        {
            this.dynamicArray = dynamicArray_0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private object[] ToArray(object arg)
        {
            object[] array = null;
            if (this.dynamicArray)
            {
                array = (object[]) ((IlrDynamicArray) arg).GetData();
            }
            else
            {
                array = (object[]) arg;
            }
            return array;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Explore(IlrContextExplorer explorer)
        {
            explorer.ExploreJoinMem(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override bool IsObjectEnumerated(ILOG.CoreRuleEngine.Inset.IlrMatchContext env, IlrPartial tail, object head)
        {
            // Binds the tail into env at this level before the enumerator reads env, so the
            // collection scanned is the one reached from this particular tail. A null collection
            // means the head is not enumerated.
            tail.Init(env, this.level);
            object collection = this.GetNavigatedObject(env);
            if (collection == null)
            {
                return false;
            }
            object[] array = this.ToArray(collection);
            int length = array.Length;
            for (int i = 0; i < length; i++)
            {
                if (this.support.SameObject(head, array[i]))
                {
                    return true;
                }
            }
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void InitTail(IlrPartial tail, IlrSubPartial subPartials)
        {
            ILOG.CoreRuleEngine.Inset.IlrMatchContext context = this.engine.matchContext;
            tail.Init(context, this.level);
            object collection = this.GetNavigatedObject(context);
            if (collection == null)
            {
                return;
            }
            object[] array = this.ToArray(collection);
            int length = array.Length;
            // The loop runs only when hasTailEvents and isHeadEvent are both false. Otherwise the
            // tail keeps the empty sub-partial list that InitMemory created for it.
            if (!this.hasTailEvents && !this.isHeadEvent)
            {
                for (int i = 0; i < length; i++)
                {
                    object element = array[i];
                    if (element != null)
                    {
                        if (this.tester.IsInstance(element))
                        {
                            if (this.EvaluateDiscTests(context, element))
                            {
                                // objectNotTested skips the join tests; otherwise Evaluate checks
                                // the element against this tail. Partials inserted here are not
                                // passed to AddPartial.
                                if (this.objectNotTested || this.Evaluate(context, element, tail))
                                {
                                    IlrPartial partial = new IlrPartial(element, tail);
                                    subPartials.Insert(partial);
                                }
                            }
                        }
                    }
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void AddTail(IlrPartial tail, IlrSubPartial subPartials, int mask)
        {
            ILOG.CoreRuleEngine.Inset.IlrMatchContext context = this.engine.matchContext;
            tail.Init(context, this.level);
            object collection = this.GetNavigatedObject(context);
            if (collection == null)
            {
                return;
            }
            object[] array = this.ToArray(collection);
            int length = array.Length;
            for (int i = 0; i < length; i++)
            {
                object element = array[i];
                if (element != null)
                {
                    if (this.tester.IsInstance(element))
                    {
                        if (this.EvaluateDiscTests(context, element))
                        {
                            // A testMask of zero means there are no join tests to run. Unlike
                            // InitTail, each new partial goes to AddPartial with the caller's mask
                            // right after it is inserted.
                            if (this.testMask == 0 || this.Evaluate(context, element, tail))
                            {
                                IlrPartial partial = new IlrPartial(element, tail);
                                subPartials.Insert(partial);
                                this.AddPartial(partial, subPartials, mask);
                            }
                        }
                    }
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UpdateTail(IlrPartial tail, IlrSubPartial subPartials, bool flag, int mask)
        {
            ILOG.CoreRuleEngine.Inset.IlrMatchContext context = this.engine.matchContext;
            tail.Init(context, this.level);
            object collection = this.GetNavigatedObject(context);
            if (collection == null)
            {
                return;
            }
            object[] array = this.ToArray(collection);
            int length = array.Length;
            // Join tests are rerun only when the changed bits in mask overlap testMask. Example:
            // testMask 0b0100 and mask 0b0011 give untested = true, so every element that passes
            // the class and disc tests is kept without running Evaluate.
            bool untested = (this.testMask & mask) == 0;
            for (int i = 0; i < length; i++)
            {
                object element = array[i];
                if (element != null)
                {
                    if (this.tester.IsInstance(element))
                    {
                        if (this.EvaluateDiscTests(context, element))
                        {
                            if (untested || this.Evaluate(context, element, tail))
                            {
                                // Partials are only flagged here, not yet propagated. Existing
                                // partials whose element is no longer accepted stay unflagged, and
                                // CustomUpdateTail treats them as removed.
                                IlrPartial partial = subPartials.GetHead(element, this.support);
                                if (partial == null)
                                {
                                    partial = new IlrPartial(element, tail);
                                    subPartials.Insert(partial);
                                    partial.AddTransientProp(IlrCustomJoinMem.DO_FLAG, IlrCustomJoinMem.DO_ADD);
                                }
                                else
                                {
                                    partial.AddTransientProp(IlrCustomJoinMem.DO_FLAG, IlrCustomJoinMem.DO_UPDATE);
                                }
                            }
                        }
                    }
                }
            }
            // Must follow the flagging loop, because it consumes and clears the DO_FLAG marks set
            // above.
            this.CustomUpdateTail(subPartials, flag, mask);
        }
    }
}
