/*
 * Keeps a discrimination memory filled with the elements of a navigated collection that are
 * non-null, pass the tester's instance check and pass Evaluate in the engine's match context.
 * InitMemory loads the memory from the navigated object, which may be an iterator or a list.
 * UpdateContext re-scans an iterator and matches each passing element against a list of earlier
 * elements: elements already held are re-inserted and reported as updates, and the rest are
 * reported as additions. IsObjectEnumerated checks whether an element is in the collection by
 * using support.SameObject.
 */
using System;
using System.Collections;
using Collections = System.Collections.Generic;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;
using ILOG.CoreRuleEngine.Inset;

namespace ILOG.CoreRuleEngine.Engine {

    /// <summary>
    ///
    /// Memory for enumerations.
    ///
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed class IlrEnumDiscMem : IlrCustomDiscMem {

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrEnumDiscMem(IlrEngine engine, IlrDiscNode discNode)
            : base(engine, discNode)
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void Explore(IlrContextExplorer explorer) {
            explorer.ExploreDiscMem(this);
        }

        /// <summary>
        ///
        /// Detects if an object belongs to an enumeration.
        ///
        /// </summary>

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override bool IsObjectEnumerated(object arg, object element) {
            // The argument must be an IIterator, or the cast throws. The scan uses up the iterator
            // and stops at the first element for which support.SameObject holds, so an empty
            // iterator gives false.
            IIterator iterator = (IIterator) arg;
            while (iterator.HasNext()) {
                if (support.SameObject(element, iterator.Next())) return true;
            }
            return false;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void UpdateContext(object arg, IlrList oldlist, bool flag) {
            IlrMatchContext env = engine.matchContext;
            IIterator iterator = (IIterator) arg;
            while (iterator.HasNext()) {
                object obj0 = iterator.Next();
                // Null elements are skipped before the type check, and Evaluate runs only on
                // elements that are instances of the tester's type.
                if (obj0 != null && tester.IsInstance(obj0) && Evaluate(env, obj0)) {
                    // Removing the match from oldlist means that once the scan ends, oldlist holds
                    // only the earlier elements that were not met again.
                    object old = oldlist.Remove(obj0, support);
                    if (old != null) {
                        // The earlier instance returned by Remove is inserted and reported, not
                        // the newly iterated one. Here it is inserted before SendUpdate.
                        memory.Insert(old);
                        SendUpdate(old, flag);
                    }
                    else {
                        // For an element with no earlier match, SendAdd runs before the insertion,
                        // which is the reverse of the order used on the update path.
                        SendAdd(obj0);
                        memory.Insert(obj0);
                    }
                }
            }
        }

        internal override void InitMemory() {
            IlrMatchContext env = engine.matchContext;
            object collection = GetNavigatedObject();
            // A null navigated object leaves the memory empty.
            if (collection != null) {
                if (collection is IIterator) {
                    IIterator iterator = (IIterator) collection;
                    while (iterator.HasNext()) {
                        object obj0 = iterator.Next();
                        if (obj0 != null && tester.IsInstance(obj0) && Evaluate(env, obj0)) {
                            memory.Insert(obj0);
                        }
                    }
                }
                else {
                    // Any navigated object that is not an IIterator is cast to IList, so another
                    // type throws InvalidCastException.
                    System.Collections.IList list = (System.Collections.IList) collection;
                    foreach (object obj0 in list) {
                        if (obj0 != null && tester.IsInstance(obj0) && Evaluate(env, obj0)) {
                            memory.Insert(obj0);
                        }
                    }
                }
            }
        }
    }
}
