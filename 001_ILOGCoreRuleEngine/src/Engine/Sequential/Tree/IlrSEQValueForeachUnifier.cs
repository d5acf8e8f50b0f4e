/*
 * Merges an IlrSEQValueForeach node with a second tree by visitor dispatch. UnifyValueForeach
 * places the foreach node in first, calls second.Accept so the overload for second's runtime type
 * runs, and returns the result field that overload sets. Two foreach nodes become one when their
 * index matches and AreEquivalent accepts their collections; the merged node holds the unified
 * bodies and both nodes' memories. Sequence, Rand and Unif trees go to their base helpers, and all
 * other kinds go to UnifyUnrelated.
 */
using System.ComponentModel;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
    /// <summary>
    /// <faminutes>
    /// An unifier for IlrSEQVALUEFOREACH
    /// </faminutes>
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQValueForeachUnifier : IlrSEQSecondTreeUnifier
    {
        /// <summary>
        /// Current left operand, shared by every Visit overload and restored when UnifyValueForeach
        /// returns.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQValueForeach first;

        /// <summary>
        /// Written by the selected Visit overload and returned by UnifyValueForeach.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQTree result;


        /// <summary>
        /// Private constructor that chains to the public one with a null main unifier.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQValueForeachUnifier()
            : this(null)
        {
        }

        /// <summary>
        /// Hands the main unifier to the base, with both working fields null until the first
        /// unification.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQValueForeachUnifier(IlrSEQTreeUnifier mainUnifier)
            : base(mainUnifier)
        {
            first = null;
            result = null;
        }


        /// <summary>
        /// Returns the unification of first_0 with second, as decided by the Visit overload chosen
        /// for second.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQTree UnifyValueForeach(IlrSEQValueForeach first_0,
            IlrSEQTree second)
        {
            // Restoring the saved operand in finally keeps an outer call correct if this instance
            // is reached again during Accept, or if Accept throws.
            IlrSEQValueForeach tmp_valueForeach = first;
            try
            {
                this.first = first_0;
                second.Accept(this);
                // Read immediately, since any later dispatch on this instance overwrites result.
                return result;
            }
            finally
            {
                first = tmp_valueForeach;
            }
        }

        //
        // Override methods from IlrSEQTreeVisitor
        //

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQMemoryForeach second)
        {
            // Every kind other than foreach, sequence, Rand and Unif is left unmerged through
            // UnifyUnrelated.
            result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQMemoryAdd second)
        {
            result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQStoreForeach second)
        {
            result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQLoadValue second)
        {
            result = UnifyUnrelated(first, second);
        }

        /// <summary>
        /// Foreach nodes carry no collectors, registers or action tree, so only the index, the
        /// collection and the body take part.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQValueForeach second)
        {
            int index1 = first.GetIndex();
            int index2 = second.GetIndex();
            // A different index means the two loops cannot share one node.
            if (index1 != index2)
            {
                result = UnifyUnrelated(first, second);
                return;
            }
            IlrRtValue col1 = first.GetCollection();
            IlrRtValue col2 = second.GetCollection();
            // When the collections are equivalent, the merged node keeps col1 only.
            if (!AreEquivalent(col1, col2))
            {
                result = UnifyUnrelated(first, second);
                return;
            }
            IlrSEQTree tree1 = first.GetBody();
            IlrSEQTree tree2 = second.GetBody();
            // Unification recurses into the bodies before result is written, so the final
            // assignment cannot be overwritten by that recursion.
            IlrSEQTree tree3 = Unify(tree1, tree2);
            IlrSEQValueForeach newSeq = new IlrSEQValueForeach(index1, col1,
                tree3);
            // Memories from both inputs are attached, first's before second's.
            newSeq.AddMemories(first);
            newSeq.AddMemories(second);
            result = newSeq;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQStoreCollect second)
        {
            result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQMemoryCollect second)
        {
            result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQValueCollect second)
        {
            result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQCollectorAdd second)
        {
            result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQStoreFind second)
        {
            result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQMemoryFind second)
        {
            result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQValueFind second)
        {
            result = UnifyUnrelated(first, second);
        }

        //
        // Non-loop control flow statements.
        //

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQFound second)
        {
            result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQIfFound second)
        {
            result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQIfNull second)
        {
            result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQIfTest second)
        {
            result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQDisjTests second)
        {
            result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQIfType second)
        {
            result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQDisjTypes second)
        {
            result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQAction second)
        {
            result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQMapTuple second)
        {
            result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQCall second)
        {
            result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQSubRoutine second)
        {
            result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQSeq second)
        {
            // Sequence, Rand and Unif trees on the right use their dedicated base helpers, with
            // the foreach node as the left operand.
            result = UnifySeq(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQRand second)
        {
            result = UnifyRand(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQUnif second)
        {
            result = UnifyUnif(first, second);
        }
    }
}
