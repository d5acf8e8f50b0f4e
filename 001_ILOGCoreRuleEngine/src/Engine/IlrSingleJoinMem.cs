/*
 * Join memory for a join whose right side is a single object navigated from each partial match on
 * the left. Each method binds the tail at this level with tail.Init, navigates to the object,
 * type-tests it and runs the tests. It stores at most one new IlrPartial per call in subPartials.
 * InitTail builds the initial state, while AddTail, UpdateTail and IsObjectEnumerated handle later
 * changes to a tail.
 */
using ILOG.CoreRuleEngine.Inset;
using System;
namespace ILOG.CoreRuleEngine.Engine
{

    /// <exclude/>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed class IlrSingleJoinMem : IlrCustomJoinMem
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrSingleJoinMem(IlrEngine engine, IlrJoinNode joinNode)
            : base(engine, joinNode)
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void Explore(IlrContextExplorer explorer)
        {
            explorer.ExploreJoinMem(this);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override bool IsObjectEnumerated(IlrMatchContext env, IlrPartial tail, System.Object head)
        {
            // Binding comes before navigation in every method here because the object is navigated
            // from env.
            tail.Init(env, level);
            System.Object obj = GetNavigatedObject(env);
            return support.SameObject(head, obj);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void InitTail(IlrPartial tail, IlrSubPartial subPartials)
        {
            IlrMatchContext env = engine.matchContext;
            tail.Init(env, level);
            System.Object obj = GetNavigatedObject(env);
            if (obj == null)
                return;
            if (!tester.IsInstance(obj))
                return;
            // Partials are built here only when the event mask is 0 or there are no tail events;
            // otherwise InitTail stores nothing.
            if (eventMask == 0 || !hasTailEvents)
            {
                if (!EvaluateDiscTests(env, obj))
                    return;
                // Join tests are skipped when objectNotTested is set, so only the discrimination
                // tests decide.
                if (!objectNotTested && !Evaluate(env, obj, tail))
                    return;
                IlrPartial ptl = new IlrPartial(obj, tail);
                subPartials.Insert(ptl);
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void AddTail(IlrPartial tail, IlrSubPartial subPartials, System.Int32 mask)
        {
            IlrMatchContext env = engine.matchContext;
            tail.Init(env, level);
            System.Object obj = GetNavigatedObject(env);
            if (obj == null)
                return;
            if (!tester.IsInstance(obj))
                return;
            if (!EvaluateDiscTests(env, obj))
                return;
            // A testMask of 0 skips the join tests. The new partial is stored and then propagated
            // down with AddPartial.
            if (testMask != 0 && !Evaluate(env, obj, tail))
                return;
            IlrPartial newPartial = new IlrPartial(obj, tail);
            subPartials.Insert(newPartial);
            AddPartial(newPartial, subPartials, mask);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void UpdateTail(IlrPartial tail, IlrSubPartial subPartials, System.Boolean flag, System.Int32 mask)
        {
            IlrMatchContext env = engine.matchContext;
            tail.Init(env, level);
            System.Object obj = GetNavigatedObject(env);
            // Join tests are re-run only when the change touches them. For example, testMask
            // 0b0100 and mask 0b0010 give 0, so Evaluate is skipped and the object still counts as
            // matching.
            if (obj != null && tester.IsInstance(obj) && EvaluateDiscTests(env, obj) && ((testMask & mask) == 0 || Evaluate(env, obj, tail)))
            {
                // An existing partial with this head is updated in place. If there is none, the
                // object now matches for the first time and is added.
                IlrPartial partialmem = subPartials.GetHead(obj, support);
                if (partialmem == null)
                {
                    partialmem = new IlrPartial(obj, tail);
                    subPartials.Insert(partialmem);
                    AddPartial(partialmem, subPartials, mask);
                }
                else
                {
                    UpdatePartial(partialmem, flag, mask);
                }
            }
            else
            {
                // Cut returns a removed cell or null. A returned cell's partial is retracted
                // downstream, and null means there is nothing to retract.
                IlrCell removedCell = subPartials.Cut();
                if (removedCell != null)
                {
                    IlrPartial partial = (IlrPartial)removedCell.value_ren;
                    RemovePartial(partial, subPartials, mask);
                }
            }
        }
    }
}
