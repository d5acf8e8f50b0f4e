/*
 * Merges a memory-collect loop with another sequential tree by double dispatch. UnifyMemoryCollect
 * stores the loop in the first field and calls Accept on the second tree. The Visit overload
 * picked by the second tree's concrete type writes the merged tree into result, and the entry
 * method returns it. A second IlrSEQMemoryCollect is fused into one loop only when its index
 * matches and its memory is equivalent; that loop unifies both bodies and keeps the collectors and
 * memories of both inputs. Sequence, IlrSEQRand and IlrSEQUnif second trees go to base-class
 * helpers, and every other node type goes to UnifyUnrelated.
 */
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQMemoryCollectUnifier : IlrSEQSecondTreeUnifier
    {
        /// <summary>
        /// Left-hand loop of the unification in progress, set only while UnifyMemoryCollect runs
        /// and put back to its earlier value afterwards.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQMemoryCollect first;
        /// <summary>
        /// Output slot that each Visit overload writes and UnifyMemoryCollect reads once Accept
        /// returns; it keeps the previous call's tree until the next Visit overwrites it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQTree result;
        /// <summary>
        /// Parameterless form delegates with a null main unifier and can only be called from inside
        /// the class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQMemoryCollectUnifier() :
            this(null)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQMemoryCollectUnifier(IlrSEQTreeUnifier mainUnifier)
            : base(mainUnifier)
        {
            // A new unifier starts with no pending loop and no result; mainUnifier is handed to
            // the base class.
            this.first = null;
            this.result = null;
        }
        /// <summary>
        /// Callers pass the memory-collect loop as first and any tree as second; the returned tree
        /// is whatever the dispatched Visit overload stored.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQTree UnifyMemoryCollect(
            IlrSEQMemoryCollect first, IlrSEQTree second)
        {
            // The earlier first is saved so that a nested unification on this same instance, for
            // example if Unify on the loop bodies re-enters it, cannot leave first pointing at an
            // inner loop; the finally block restores it even when Accept throws.
            IlrSEQMemoryCollect save = this.first;
            try
            {
                this.first = first;
                // The second tree calls back the Visit overload for its own concrete type, and
                // that overload stores its answer in result.
                second.Accept(this);
            }
            finally
            {
                this.first = save;
            }
            return result;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQMemoryForeach second)
        {
            // Node kinds that can never fuse with a memory-collect loop are handed to
            // UnifyUnrelated whatever their contents.
            result = this.UnifyUnrelated(first, second);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQMemoryAdd second)
        {
            result = this.UnifyUnrelated(first, second);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQStoreForeach second)
        {
            result = this.UnifyUnrelated(first, second);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQLoadValue second)
        {
            result = this.UnifyUnrelated(first, second);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQValueForeach second)
        {
            result = this.UnifyUnrelated(first, second);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQStoreCollect second)
        {
            result = this.UnifyUnrelated(first, second);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQMemoryCollect second)
        {
            // Indices must match before anything else is compared; indices 2 and 3, for example,
            // go straight to UnifyUnrelated without looking at the memories.
            int index1 = first.GetIndex();
            int index2 = second.GetIndex();
            if (index1 != index2)
            {
                result = this.UnifyUnrelated(first, second);
                return;
            }
            IlrSEQMemory memory1 = first.GetMemory();
            IlrSEQMemory memory2 = second.GetMemory();
            // Equivalence rather than reference identity is tested, so two distinct memory objects
            // that IsEquivalentTo accepts still merge, and the merged loop keeps memory1.
            if (!memory1.IsEquivalentTo(memory2))
            {
                result = this.UnifyUnrelated(first, second);
                return;
            }
            int collectorCount1 = first.GetCollectorCount();
            int collectorCount2 = second.GetCollectorCount();
            // The bodies are unified recursively; because any nested call restores first, it still
            // names the outer loop when its collectors are read below.
            IlrSEQTree body1 = first.GetBody();
            IlrSEQTree body2 = second.GetBody();
            IlrSEQTree body = Unify(body1, body2);
            // The merged loop takes index1, which equals index2 at this point, together with
            // memory1 and the unified body.
            IlrSEQMemoryCollect loop = new IlrSEQMemoryCollect(
                index1, memory1, body);
            // Collectors are appended first's before second's, with no duplicate removal:
            // collectors [A, B] and [C] give [A, B, C].
            for (int i = 0;i < collectorCount1; i++)
            {
                IlrSEQCollector collector = first.GetCollector(i);
                loop.AddCollector(collector);
            }
            for (int i = 0;i < collectorCount2; i++)
            {
                IlrSEQCollector collector = second.GetCollector(i);
                loop.AddCollector(collector);
            }
            // The memories of both source loops are attached to the merged loop, first's before
            // second's.
            loop.AddMemories(first);
            loop.AddMemories(second);
            result = loop;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQValueCollect second)
        {
            result = this.UnifyUnrelated(first, second);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQCollectorAdd second)
        {
            result = this.UnifyUnrelated(first, second);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQStoreFind second)
        {
            result = this.UnifyUnrelated(first, second);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQMemoryFind second)
        {
            result = this.UnifyUnrelated(first, second);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQValueFind second)
        {
            result = this.UnifyUnrelated(first, second);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQFound second)
        {
            result = this.UnifyUnrelated(first, second);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQIfFound second)
        {
            result = this.UnifyUnrelated(first, second);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQIfNull second)
        {
            result = this.UnifyUnrelated(first, second);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQIfTest second)
        {
            result = this.UnifyUnrelated(first, second);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQDisjTests second)
        {
            result = this.UnifyUnrelated(first, second);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQIfType second)
        {
            result = this.UnifyUnrelated(first, second);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQDisjTypes second)
        {
            result = this.UnifyUnrelated(first, second);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQAction second)
        {
            result = this.UnifyUnrelated(first, second);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQMapTuple second)
        {
            result = this.UnifyUnrelated(first, second);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQCall second)
        {
            result = this.UnifyUnrelated(first, second);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQSubRoutine second)
        {
            result = this.UnifyUnrelated(first, second);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQSeq second)
        {
            // Composite second trees are not treated as unrelated; sequences, IlrSEQRand and
            // IlrSEQUnif each go to their own base-class helper.
            result = this.UnifySeq(first, second);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQRand second)
        {
            result = this.UnifyRand(first, second);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQUnif second)
        {
            result = this.UnifyUnif(first, second);
        }
    }
}
