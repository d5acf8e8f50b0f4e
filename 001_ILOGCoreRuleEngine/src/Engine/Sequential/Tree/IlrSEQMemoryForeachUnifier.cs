/*
 * Merges a memory-foreach loop with another sequential tree by double dispatch. UnifyMemoryForeach
 * parks the loop in first, and the second tree's Accept chooses the Visit overload that stores the
 * answer in result. Two foreach loops fuse only when their indices match and their memories are
 * equivalent; the fused loop carries the unified body and the memories of both inputs. Sequence,
 * IlrSEQRand and IlrSEQUnif second trees go to base-class helpers, and all other kinds go to
 * UnifyUnrelated.
 */
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQMemoryForeachUnifier : IlrSEQSecondTreeUnifier
    {
        /// <summary>
        /// Foreach loop on the left side of the unification, valid only while UnifyMemoryForeach
        /// runs.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQMemoryForeach first;
        /// <summary>
        /// Set by the selected Visit overload and read back by UnifyMemoryForeach after dispatch.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQTree result;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQMemoryForeachUnifier() :
            this(null)
        {
        }
        /// <summary>
        /// Starts empty on both fields and hands mainUnifier to the base class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQMemoryForeachUnifier(IlrSEQTreeUnifier mainUnifier)
            : base(mainUnifier)
        {
            this.first = null;
            this.result = null;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQTree UnifyMemoryForeach(
            IlrSEQMemoryForeach first, IlrSEQTree second)
        {
            // The earlier value is restored in finally, so nested calls on this instance and
            // exceptions thrown during Accept both leave first as it was.
            IlrSEQMemoryForeach save = this.first;
            try
            {
                this.first = first;
                // Dispatches on the second tree's runtime type to the matching Visit overload.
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
            // The index check comes first; loops with indices 4 and 5 become UnifyUnrelated
            // without the memories being compared.
            int index1 = first.GetIndex();
            int index2 = second.GetIndex();
            if (index1 != index2)
            {
                result = this.UnifyUnrelated(first, second);
                return;
            }
            IlrSEQMemory memory1 = first.GetMemory();
            IlrSEQMemory memory2 = second.GetMemory();
            // Fusion needs IsEquivalentTo to accept the two memories, not the same object; memory1
            // is carried into the result.
            if (!memory1.IsEquivalentTo(memory2))
            {
                result = this.UnifyUnrelated(first, second);
                return;
            }
            IlrSEQTree body1 = first.GetBody();
            IlrSEQTree body2 = second.GetBody();
            // The bodies are unified recursively; unlike the collect and find loops, no collectors
            // or registers need merging here.
            IlrSEQTree body = Unify(body1, body2);
            // The fused loop reuses index1, equal to index2 at this point, and memory1.
            IlrSEQMemoryForeach loop = new IlrSEQMemoryForeach(
                index1, memory1, body);
            // Memories from both source loops are added to the fused loop, first's before
            // second's.
            loop.AddMemories(first);
            loop.AddMemories(second);
            result = loop;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Visit(IlrSEQMemoryAdd second)
        {
            // Any non-foreach, non-composite second tree is paired with the loop through
            // UnifyUnrelated.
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
            result = this.UnifyUnrelated(first, second);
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
            // Composite second trees use the dedicated base-class helpers rather than
            // UnifyUnrelated.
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
