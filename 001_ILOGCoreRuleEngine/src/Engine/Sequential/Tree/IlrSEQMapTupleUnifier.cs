/*
 * Unifies a fixed IlrSEQMapTuple with any second tree, choosing a rule from the concrete type of
 * the second tree. UnifyMapTuple stores the first node in a field and calls Accept on the second
 * tree, so that the matching Visit overload runs. It then returns the result field that this
 * overload wrote. A second map tuple whose mapping is a prefix of the first's mapping, or the
 * reverse, is merged into one node with a unified body. Seq, Rand and Unif nodes go to their own
 * inherited helpers, and every other node kind goes to UnifyUnrelated.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQMapTupleUnifier : IlrSEQSecondTreeUnifier
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQMapTuple first;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQTree result;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQMapTupleUnifier() : this((IlrSEQTreeUnifier)null)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQMapTupleUnifier(IlrSEQTreeUnifier mainUnifier) : base(mainUnifier)
        {
            first = null;
            result = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQTree UnifyMapTuple(IlrSEQMapTuple first_0, IlrSEQTree second)
        {
            // The previous node is saved and restored in finally. This way a nested UnifyMapTuple
            // call made while this one is running does not leave first pointing at the inner node,
            // even when Accept throws.
            IlrSEQMapTuple previous = first;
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
            // No merge rule exists between a map tuple and this node kind, so the pair goes to the
            // inherited UnifyUnrelated. The overloads below that call UnifyUnrelated do the same
            // for their node kinds.
            result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQMemoryAdd second)
        {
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
            // Worked case: first has [0,1] and second has [0,1,2]. The first test succeeds, the
            // bodies are unified, and the new node takes the longer mapping [0,1,2]. With the
            // arrays swapped, the second test succeeds, and again the longer mapping is kept, now
            // first's. Equal mappings pass the first test, so second's array is used. [0,2]
            // against [0,1] fails both tests.
            int[] firstMapping = first.GetMapping();
            int[] secondMapping = second.GetMapping();
            if (IlrSEQMapTuple.IsSubMappingOf(firstMapping, secondMapping))
            {
                IlrSEQTree firstBody = first.GetBody();
                IlrSEQTree secondBody = second.GetBody();
                // Unify runs on the bodies before result is assigned. So even if a nested
                // unification writes result, this call's node replaces it.
                IlrSEQTree unifiedBody = Unify(firstBody, secondBody);
                // A new node is built instead of changing either input. It holds the same array
                // object as second, not a copy.
                IlrSEQTree mapTuple = new IlrSEQMapTuple(secondMapping, unifiedBody);
                result = mapTuple;
                return;
            }

            if (IlrSEQMapTuple.IsSubMappingOf(secondMapping, firstMapping))
            {
                IlrSEQTree firstBody = first.GetBody();
                IlrSEQTree secondBody = second.GetBody();
                IlrSEQTree unifiedBody = Unify(firstBody, secondBody);
                IlrSEQTree mapTuple = new IlrSEQMapTuple(firstMapping, unifiedBody);
                result = mapTuple;
                return;
            }

            // Mappings that differ at some shared position cannot be merged into one node.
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
