/*
 * Uses the same visitor flow as the other second-tree unifiers. UnifyMemoryAdd fixes the first
 * node, lets the second tree's Accept select a Visit overload, and returns the result field that
 * this overload set. Only the memory-add overload can merge. When it merges, it also calls
 * IlrSEQMemory.SetEquivalent, and the change stays on the memory objects after the call returns.
 * Seq, Rand and Unif go to inherited helpers, and every other pairing falls to UnifyUnrelated.
 */
using ILOG.CoreRuleEngine.Factory;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
    /// <summary>
    /// Unifies a fixed IlrSEQMemoryAdd with any second tree. Two unique adds at the same index, of
    /// equivalent types, merge into one node, and their memories are linked as equivalent.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQMemoryAddUnifier : IlrSEQSecondTreeUnifier
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQMemoryAdd first;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQTree result;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQMemoryAddUnifier() : this((IlrSEQTreeUnifier)null)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQMemoryAddUnifier(IlrSEQTreeUnifier mainUnifier) : base(mainUnifier)
        {
            first = null;
            result = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQTree UnifyMemoryAdd(IlrSEQMemoryAdd first_0, IlrSEQTree second)
        {
            // Saving and restoring in finally keeps a nested UnifyMemoryAdd call, or an exception
            // from Accept, from leaving first pointing at the wrong node.
            IlrSEQMemoryAdd previous = first;
            try
            {
                first = first_0;
                second.Accept(this);
            }
            finally
            {
                first = previous;
            }

            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQMemoryForeach second)
        {
            // No merge rule applies to this pairing, so it goes to the inherited UnifyUnrelated.
            // The overloads below that call UnifyUnrelated do the same.
            result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQMemoryAdd second)
        {
            // Uniqueness of both nodes is checked before index or type. If either node is not
            // unique, control falls to the final UnifyUnrelated, even when the index and type
            // would match.
            bool firstUnique = first.IsUnique();
            bool secondUnique = second.IsUnique();
            if (firstUnique)
            {
                if (secondUnique)
                {
                    IlrSEQMemory firstMemory = first.GetMemory();
                    IlrSEQMemory secondMemory = second.GetMemory();
                    IlrReflectClass firstType = firstMemory.GetType();
                    IlrReflectClass secondType = secondMemory.GetType();
                    // Example: two unique adds at index 3 with equivalent memory types pass this
                    // test, while unique adds at indexes 3 and 4 do not. Types are compared
                    // through the inherited AreEquivalent.
                    if (first.GetIndex() == second.GetIndex() && AreEquivalent(firstType, secondType))
                    {
                        // The link is made before result is set, and nothing in this class undoes
                        // it. Afterwards IsEquivalentTo holds between the two memories and every
                        // memory already linked to either of them.
                        firstMemory.SetEquivalent(secondMemory);
                        // The first node stands in for both adds, which add the object at the
                        // same index.
                        result = first;
                        return;
                    }

                    // Adds of objects at different indexes, or whose memories hold types that are
                    // not equivalent, stay separate, so each memory receives only its own objects.
                    result = UnifyUnrelated(first, second);
                    return;
                }

            }

            // Reached when first or second is not unique.
            result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQStoreForeach second)
        {
            result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQLoadValue second)
        {
            result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQValueForeach second)
        {
            result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQStoreCollect second)
        {
            result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQMemoryCollect second)
        {
            result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQValueCollect second)
        {
            result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQCollectorAdd second)
        {
            result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQStoreFind second)
        {
            result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQMemoryFind second)
        {
            result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQValueFind second)
        {
            result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQFound second)
        {
            result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQIfFound second)
        {
            result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQIfNull second)
        {
            result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQIfTest second)
        {
            result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQDisjTests second)
        {
            result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQIfType second)
        {
            result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQDisjTypes second)
        {
            result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQAction second)
        {
            result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQMapTuple second)
        {
            result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQCall second)
        {
            result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQSubRoutine second)
        {
            result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQSeq second)
        {
            // Sequence, Rand and Unif nodes go to their own inherited helpers, not to
            // UnifyUnrelated.
            result = UnifySeq(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQRand second)
        {
            result = UnifyRand(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQUnif second)
        {
            result = UnifyUnif(first, second);
        }
    }
}
