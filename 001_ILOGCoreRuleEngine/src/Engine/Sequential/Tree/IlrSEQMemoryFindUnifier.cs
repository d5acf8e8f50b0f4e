/*
 * Merges a memory-find loop with another sequential tree by double dispatch. UnifyMemoryFind holds
 * the find loop in first while the second tree's Accept selects a Visit overload, and that
 * overload leaves its tree in result. Only another IlrSEQMemoryFind with the same index and an
 * equivalent memory is fused. The fused loop unifies the bodies and the action trees separately
 * and concatenates both loops' registers and memories. Sequence, IlrSEQRand and IlrSEQUnif second
 * trees use the base-class helpers, and the remaining kinds use UnifyUnrelated.
 */
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQMemoryFindUnifier : IlrSEQSecondTreeUnifier
    {
        /// <summary>
        /// Find loop on the left of the current unification; it is only meaningful inside
        /// UnifyMemoryFind.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQMemoryFind first;
        /// <summary>
        /// Written by whichever Visit overload the second tree selects, then returned by
        /// UnifyMemoryFind.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQTree result;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQMemoryFindUnifier() :
            this(null)
        {
        }
        /// <summary>
        /// Begins with no pending find loop and no result, and passes mainUnifier to the base
        /// class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQMemoryFindUnifier(IlrSEQTreeUnifier mainUnifier)
            : base(mainUnifier)
        {
            this.first = null;
            this.result = null;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQTree UnifyMemoryFind(
            IlrSEQMemoryFind first, IlrSEQTree second)
        {
            // Saving and restoring first lets unification nest on one instance: after an inner
            // call finishes, the outer Visit still sees its own loop, and the finally block also
            // restores it on an exception.
            IlrSEQMemoryFind save = this.first;
            try
            {
                this.first = first;
                // Accept routes back to the Visit overload matching the second tree's concrete
                // type.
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
            // A memory-find loop is never merged with a node of another kind; UnifyUnrelated
            // receives both trees unchanged.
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
            // Differing indices end the attempt at once; index 0 against index 1 yields
            // UnifyUnrelated and the memories are never compared.
            int index1 = first.GetIndex();
            int index2 = second.GetIndex();
            if (index1 != index2)
            {
                result = this.UnifyUnrelated(first, second);
                return;
            }
            IlrSEQMemory memory1 = first.GetMemory();
            IlrSEQMemory memory2 = second.GetMemory();
            // Memories are compared by IsEquivalentTo, so separate but equivalent memory objects
            // still allow fusion; memory1 is the one kept.
            if (!memory1.IsEquivalentTo(memory2))
            {
                result = this.UnifyUnrelated(first, second);
                return;
            }
            // Despite their names, these hold the register counts of the two loops.
            int collectorCount1 = first.GetRegisterCount();
            int collectorCount2 = second.GetRegisterCount();
            IlrSEQTree body1 = first.GetBody();
            IlrSEQTree body2 = second.GetBody();
            // Either action may be null when its loop was built without one.
            IlrSEQTree action1 = first.GetActionTree();
            IlrSEQTree action2 = second.GetActionTree();
            IlrSEQTree body = Unify(body1, body2);
            // Bodies and actions are unified as two independent pairs, so the body of one loop is
            // never matched against the action of the other.
            IlrSEQTree action = Unify(action1, action2);
            // The three-argument constructor leaves the action null, which is why the unified
            // action is set on the next line.
            IlrSEQMemoryFind loop = new IlrSEQMemoryFind(
                index1, memory1, body);
            loop.SetActionTree(action);
            // Registers are concatenated in order, first's then second's, with no duplicate check;
            // registers [R1] and [R2, R3] give [R1, R2, R3].
            for (int i = 0;i < collectorCount1; i++)
            {
                IlrSEQFindRegister register = first.GetRegister(i);
                loop.AddRegister(register);
            }
            for (int i = 0;i < collectorCount2; i++)
            {
                IlrSEQFindRegister register = second.GetRegister(i);
                loop.AddRegister(register);
            }
            // The memories of both source loops are attached, first's before second's.
            loop.AddMemories(first);
            loop.AddMemories(second);
            result = loop;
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
            // Composite second trees go to the base-class helpers for sequences, IlrSEQRand and
            // IlrSEQUnif instead of UnifyUnrelated.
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
