/*
 * Merges an IlrSEQLoadValue node, held as the left operand, with another sequential tree node
 * through visitor double dispatch. UnifyLoadValue stores the left node in a field, lets the right
 * node's Accept choose a Visit overload, and returns the tree that overload wrote to result. Only
 * a second load node with the same index and an equivalent value collapses into the left node.
 * Seq, Rand and Unif nodes go to base helpers, and every other node kind goes to UnifyUnrelated.
 */
using System.ComponentModel;
using ILOG.CoreRuleEngine.Engine.Base;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQLoadValueUnifier : IlrSEQSecondTreeUnifier
    {
        /// <summary>
        /// Left-hand node of the merge in progress, set only while UnifyLoadValue runs and restored
        /// when it ends.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrSEQLoadValue first;
        
        /// <summary>
        /// Written by each Visit overload and read right after Accept; it is never cleared between
        /// calls.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrSEQTree result;

        /// <summary>
        /// Parameterless form passes a null main unifier to the base.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQLoadValueUnifier() : this(null) {}
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQLoadValueUnifier(IlrSEQTreeUnifier mainUnifier) : base(mainUnifier)
        {
            this.first = null;
            this.result = null;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQTree UnifyLoadValue(IlrSEQLoadValue first, IlrSEQTree second)
        {
            // The previous left operand is restored in the finally block, so a nested
            // UnifyLoadValue on this instance, made during a recursive merge, does not leave the
            // outer call with the wrong node, even if the visit throws.
            IlrSEQLoadValue localFirst = this.first;
            try
            {
                this.first = first;
                // The Visit overload chosen by the right node's runtime class stores the merged
                // tree in result.
                second.Accept(this);
            }
            finally
            {
                this.first = localFirst;
            }
            return this.result;
        }
        
        /// <summary>
        /// Every right-hand kind handled below goes to UnifyUnrelated, IlrSEQIfType and
        /// IlrSEQDisjTypes included, except a matching IlrSEQLoadValue and the Seq, Rand and Unif
        /// nodes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQMemoryForeach second)
        {
            this.result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQMemoryAdd second)
        {
            this.result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQStoreForeach second)
        {
            this.result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQLoadValue second)
        {
            // The index is compared first and the values only when the indexes agree. Example:
            // indexes 2 and 2 with equivalent values collapse into one node; indexes 2 and 3 go
            // straight to UnifyUnrelated without comparing values.
            int firstIndex = this.first.GetIndex();
            int secondIndex = second.GetIndex();
            if (firstIndex == secondIndex)
            {
                IlrRtValue firstValue = first.GetValue();
                IlrRtValue secondValue = second.GetValue();
                if (AreEquivalent(firstValue, secondValue))
                {
                    // The left node itself is returned, so the merged tree shares that instance
                    // and the second node is dropped.
                    this.result = first;
                    return;
                }
            }
            this.result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQValueForeach second)
        {
            this.result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQStoreCollect second)
        {
            this.result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQMemoryCollect second)
        {
            this.result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQValueCollect second)
        {
            this.result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQCollectorAdd second)
        {
            this.result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQStoreFind second)
        {
            this.result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQMemoryFind second)
        {
            this.result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQValueFind second)
        {
            this.result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQFound second)
        {
            this.result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQIfFound second)
        {
            this.result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQIfNull second)
        {
            this.result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQIfTest second)
        {
            this.result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQDisjTests second)
        {
            this.result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQIfType second)
        {
            this.result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQDisjTypes second)
        {
            this.result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQAction second)
        {
            this.result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQMapTuple second)
        {
            this.result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQCall second)
        {
            this.result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQSubRoutine second)
        {
            this.result = UnifyUnrelated(first, second);
        }

        /// <summary>
        /// Sequence, Rand and Unif nodes use the base helpers rather than UnifyUnrelated.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQSeq second)
        {
            this.result = UnifySeq(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQRand second)
        {
            this.result = UnifyRand(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQUnif second)
        {
            this.result = UnifyUnif(first, second);
        }
    }
}
