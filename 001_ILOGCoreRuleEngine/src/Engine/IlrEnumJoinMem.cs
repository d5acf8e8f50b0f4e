/*
 * Provides a join memory whose right-hand objects come from a collection navigated from each tail
 * partial, not from a shared memory. InitTail, AddTail and UpdateTail each bind the tail at this
 * level in the match context and get an iterator from GetNavigatedObject. They filter the elements
 * by null, type and discrimination tests, then by the join tests, and wrap each element that
 * passes in a new IlrPartial headed by that element over the tail. InitTail only fills
 * subPartials. AddTail also propagates each new partial through AddPartial. UpdateTail marks
 * entries as added or updated and hands them to CustomUpdateTail.
 */
using System;
using Collections = System.Collections.Generic;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;
using ILOG.CoreRuleEngine.Inset;

namespace ILOG.CoreRuleEngine.Engine {
    /// <summary>
    ///
    /// Memory for collections.
    ///
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed class IlrEnumJoinMem : IlrCustomJoinMem {

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrEnumJoinMem(IlrEngine engine, IlrJoinNode joinNode)
            : base(engine, joinNode)
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void Explore(IlrContextExplorer explorer) {
            explorer.ExploreJoinMem(this);
        }

        /// <summary>
        ///
        /// Detects if an object belongs to an enumeration.
        ///
        /// </summary>

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override bool IsObjectEnumerated(
            IlrMatchContext env,
            IlrPartial tail,
            object head
        )
        {
            // Init loads the tail's objects into env at this level before GetNavigatedObject reads
            // env. The result is cast to IIterator, and the scan stops at the first element that
            // is the same object as head.
            tail.Init(env, level);
            IIterator iterator =
                (IIterator) GetNavigatedObject(env);
            while (iterator.HasNext()) {
                if (support.SameObject(head, iterator.Next())) return true;
            }
            return false;
        }

        // Methods inherited from IlrJoinMem

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void InitTail(IlrPartial tail, IlrSubPartial subPartials) {
            IlrMatchContext env = engine.matchContext;
            tail.Init(env, level);
            IIterator iterator =
                (IIterator) GetNavigatedObject(env);
            // Don't create external partials if there are tail events.
            if (!hasTailEvents && !isHeadEvent) {
                // The iterator is obtained even when the guard skips the scan, and in that case
                // subPartials is left unchanged.
                while (iterator.HasNext()) {
                    object obj0 = iterator.Next();
                    if (obj0 != null
                        && tester.IsInstance(obj0)
                        && EvaluateDiscTests(env, obj0)
                    ) {
                        // When objectNotTested is set, the join tests are skipped and every
                        // element that passes the discrimination tests becomes a partial.
                        if (objectNotTested || Evaluate(env, obj0, tail)) {
                            IlrPartial newPartial = new IlrPartial(obj0, tail);
                            subPartials.Insert(newPartial);
                        }
                    }
                }
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void AddTail(
            IlrPartial tail,
            IlrSubPartial subPartials,
            int mask
        )
        {
            IlrMatchContext env = engine.matchContext;
            tail.Init(env, level);
            IIterator iterator =
                (IIterator) GetNavigatedObject(env);
            while (iterator.HasNext()) {
                object obj0 = iterator.Next();
                if (obj0 != null
                    && tester.IsInstance(obj0)
                    && EvaluateDiscTests(env, obj0)
                ) {
                    // A zero testMask means there are no join tests to run, so Evaluate is
                    // skipped.
                    if (testMask == 0 || Evaluate(env, obj0, tail)) {
                        IlrPartial newPartial =
                            new IlrPartial(obj0, tail);
                        subPartials.Insert(newPartial);
                        // Each new partial is inserted into subPartials first and then propagated
                        // with the caller's mask.
                        AddPartial(newPartial, subPartials, mask);
                    }
                }
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void UpdateTail(
            IlrPartial tail,
            IlrSubPartial subPartials,
            bool flag,
            int mask
        )
        {
            IlrMatchContext env = engine.matchContext;
            tail.Init(env, level);
            IIterator iterator =
                (IIterator) GetNavigatedObject(env);
            // The join tests run only if the changed bits in mask overlap testMask. For example,
            // with testMask 0b0100 and mask 0b0011 the AND is 0, so dontTest is true and every
            // element that passes the discrimination tests is kept without Evaluate.
            bool dontTest = (testMask & mask) == 0;
            while (iterator.HasNext()) {
                object obj0 = iterator.Next();
                if (obj0 != null
                    && tester.IsInstance(obj0)
                    && EvaluateDiscTests(env, obj0)
                ) {
                    if (dontTest || Evaluate(env, obj0, tail)) {
                        IlrPartial subPartial;
                        // The existing sub-partial is looked up by its head object, using
                        // support's comparison.
                        subPartial = subPartials.GetHead(obj0, support);
                        if (subPartial == null) {
                            subPartial = new IlrPartial(obj0, tail);
                            subPartials.Insert(subPartial);
                            // DO_ADD marks a sub-partial created during this scan. An entry
                            // already present gets DO_UPDATE instead, and entries that were
                            // present but not met in this scan receive no mark here.
                            subPartial.AddTransientProp(DO_FLAG, DO_ADD);
                        }
                        else {
                            subPartial.AddTransientProp(DO_FLAG, DO_UPDATE);
                        }
                    }
                }
            }
            // CustomUpdateTail runs only after every element has been marked, and it receives the
            // same flag and mask.
            CustomUpdateTail(subPartials, flag, mask);
        } // End of method UpdateTail
    } // End of class IlrEnumJoinMem
}
