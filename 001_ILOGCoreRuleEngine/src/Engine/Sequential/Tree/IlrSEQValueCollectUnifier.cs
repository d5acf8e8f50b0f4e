/*
 * Merges an IlrSEQValueCollect node with a second tree by double dispatch. UnifyValueCollect
 * stores the collect node in the first field and lets the second tree's Accept call back into the
 * Visit overload for its runtime type. That overload writes its answer to result, which
 * UnifyValueCollect then returns. Only a second IlrSEQValueCollect with the same index, the same
 * single flag and a collection that AreEquivalent accepts becomes one merged node. Sequence, Rand
 * and Unif nodes go to their own base helpers, and every other node type goes to UnifyUnrelated.
 */
using System.ComponentModel;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
    /// <summary>
    /// <faminutes>
    /// An unifier for IlrSEQVALUECOLLECT
    /// </faminutes>
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQValueCollectUnifier : IlrSEQSecondTreeUnifier
    {
        /// <summary>
        /// Left operand of the unification in progress. UnifyValueCollect sets it and every Visit
        /// overload reads it; it is null outside a call.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQValueCollect first;

        /// <summary>
        /// Output slot written by whichever Visit overload the dispatch reaches, and read back by
        /// UnifyValueCollect as soon as Accept returns.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQTree result;


        /// <summary>
        /// Private parameterless constructor that chains to the public one with a null main
        /// unifier.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQValueCollectUnifier()
            : this(null)
        {
        }

        /// <summary>
        /// The main unifier goes to the base class, and both working fields start null until
        /// UnifyValueCollect sets first.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQValueCollectUnifier(IlrSEQTreeUnifier mainUnifier)
            : base(mainUnifier)
        {
            first = null;
            result = null;
        }


        /// <summary>
        /// Returns the unification of first_0 with second, as chosen by the Visit overload for
        /// second's runtime type.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQTree UnifyValueCollect(IlrSEQValueCollect first_0,
            IlrSEQTree second)
        {
            // The previous left operand is saved so that a nested call reaching this method on the
            // same instance while second is visited cannot leave the outer call with the wrong
            // first. The finally block also restores it when Accept throws.
            IlrSEQValueCollect tmp_valueCollect = first;
            try
            {
                this.first = first_0;
                second.Accept(this);
                // Read at once, because the next dispatch on this instance overwrites result.
                return result;
            }
            finally
            {
                first = tmp_valueCollect;
            }
        }

        //
        // Override methods from IlrSEQTreeVisitor
        //

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQMemoryForeach second)
        {
            // Apart from value-collect, sequence, Rand and Unif, no node kind is merged here; each
            // goes to UnifyUnrelated with first as the left operand.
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

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQValueForeach second)
        {
            result = UnifyUnrelated(first, second);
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

        /// <summary>
        /// Builds one merged node only when index, single flag and collection all agree. Each
        /// failed check hands the pair to UnifyUnrelated and returns without building anything.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQValueCollect second)
        {
            int index1 = first.GetIndex();
            int index2 = second.GetIndex();
            if (index1 != index2)
            {
                result = UnifyUnrelated(first, second);
                return;
            }
            bool single1 = first.IsSingle();
            bool single2 = second.IsSingle();
            // XOR is true when exactly one side is single, so single1 = true and single2 = false
            // makes the pair unrelated. Both true or both false passes this check.
            if (single1 ^ single2)
            {
                result = UnifyUnrelated(first, second);
                return;
            }
            IlrRtValue col1 = first.GetCollection();
            IlrRtValue col2 = second.GetCollection();
            // Only col1 is kept in the merged node, once AreEquivalent has accepted the pair.
            if (!AreEquivalent(col1, col2))
            {
                result = UnifyUnrelated(first, second);
                return;
            }
            int length1 = first.GetCollectorCount();
            int length2 = second.GetCollectorCount();
            IlrSEQTree tree1 = first.GetBody();
            IlrSEQTree tree2 = second.GetBody();
            // Bodies are unified recursively before result is assigned. This makes result = newSeq
            // the last write even if that recursion dispatches back into this instance.
            IlrSEQTree tree3 = Unify(tree1, tree2);
            // The XOR check has already made both flags equal, so single equals single1. True and
            // true gives true; false and false gives false.
            bool single = single1 & single2;
            IlrSEQValueCollect newSeq = new IlrSEQValueCollect(index1, col1,
                tree3, single);
            // Collectors are concatenated, first's before second's, with no duplicates removed.
            // For example, 2 from first and 3 from second give 5 in that order, using the counts
            // read before the new node was built.
            for (int i = 0; i < length1; i++)
            {
                IlrSEQCollector collector = first.GetCollector(i);
                newSeq.AddCollector(collector);
            }
            for (int i = 0; i < length2; i++)
            {
                IlrSEQCollector collector = second.GetCollector(i);
                newSeq.AddCollector(collector);
            }
            // AddMemories is called with each input in turn, first before second.
            newSeq.AddMemories(first);
            newSeq.AddMemories(second);
            result = newSeq;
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
            // Sequence, Rand and Unif nodes on the right go to their dedicated base helpers rather
            // than UnifyUnrelated, with the value-collect node as the left operand.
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
