/*
 * Merges an IlrSEQValueFind node with another tree through the visitor pattern. UnifyValueFind
 * parks the find node in first, lets second.Accept pick the matching Visit overload, and returns
 * what that overload left in result. A second IlrSEQValueFind is merged only when its index
 * matches and AreEquivalent accepts its collection. In that case the bodies and the action trees
 * are each unified, and the registers of both nodes are concatenated. Sequence, Rand and Unif
 * trees use their own base helpers, and every other kind goes to UnifyUnrelated.
 */
using System.ComponentModel;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
    /// <summary>
    /// <faminutes>
    /// An unifier for IlrSEQVALUEFIND
    /// </faminutes>
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQValueFindUnifier : IlrSEQSecondTreeUnifier
    {
        /// <summary>
        /// The find node being unified. It is valid only during UnifyValueFind and is shared by all
        /// Visit overloads.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQValueFind first;

        /// <summary>
        /// Filled by the Visit overload selected by dispatch, and returned by UnifyValueFind.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQTree result;


        /// <summary>
        /// Private constructor that delegates with a null main unifier.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQValueFindUnifier()
            : this(null)
        {
        }

        /// <summary>
        /// The base class receives the main unifier, and the working fields stay null until a
        /// unification starts.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQValueFindUnifier(IlrSEQTreeUnifier mainUnifier)
            : base(mainUnifier)
        {
            first = null;
            result = null;
        }


        /// <summary>
        /// Unifies first_0 with second, choosing the rule by the runtime type of second.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQTree UnifyValueFind(IlrSEQValueFind first_0,
            IlrSEQTree second)
        {
            // The outer left operand is kept and restored in finally. A reentrant call on this
            // instance during Accept, or an exception from Accept, then still leaves first as it
            // was before this call.
            IlrSEQValueFind tmp_valueFind = first;
            try
            {
                this.first = first_0;
                second.Accept(this);
                // Taken straight after dispatch, before any further Visit on this instance can
                // replace it.
                return result;
            }
            finally
            {
                first = tmp_valueFind;
            }
        }

        //
        // Override methods from IlrSEQTreeVisitor
        //

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQMemoryForeach second)
        {
            // Find nodes merge only with another find node or with sequence, Rand and Unif trees.
            // This kind, like each other kind, is passed to UnifyUnrelated.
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

        /// <summary>
        /// Unlike the value-collect rule, there is no single flag to compare here. Only the index
        /// and the collection decide whether the two find nodes can merge.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQValueFind second)
        {
            int index1 = first.GetIndex();
            int index2 = second.GetIndex();
            if (index1 != index2)
            {
                result = UnifyUnrelated(first, second);
                return;
            }
            IlrRtValue col1 = first.GetCollection();
            IlrRtValue col2 = second.GetCollection();
            // A collection rejected by AreEquivalent sends the pair to UnifyUnrelated; when it is
            // accepted, only col1 is stored in the merged node.
            if (!AreEquivalent(col1, col2))
            {
                result = UnifyUnrelated(first, second);
                return;
            }
            int length1 = first.GetRegisterCount();
            int length2 = second.GetRegisterCount();
            IlrSEQTree tree1 = first.GetBody();
            IlrSEQTree tree2 = second.GetBody();
            IlrSEQTree tree3 = first.GetActionTree();
            IlrSEQTree tree4 = second.GetActionTree();
            // The body and the action tree are unified separately, so body parts of one node are
            // only paired with body parts of the other, and action parts with action parts.
            IlrSEQTree tree5 = Unify(tree1, tree2);
            IlrSEQTree tree6 = Unify(tree3, tree4);
            // This constructor chains with a null action tree, so SetActionTree must follow to
            // install the unified action.
            IlrSEQValueFind newSeq = new IlrSEQValueFind(index1, col1, tree5);
            newSeq.SetActionTree(tree6);
            // Registers are appended, first's before second's, with nothing dropped. For example,
            // 1 register from first and 2 from second give 3 on the new node.
            for (int i = 0; i < length1; i++)
            {
                IlrSEQFindRegister register = first.GetRegister(i);
                newSeq.AddRegister(register);
            }
            for (int i = 0; i < length2; i++)
            {
                IlrSEQFindRegister register = second.GetRegister(i);
                newSeq.AddRegister(register);
            }
            // Memories of both inputs are added, in the same first-then-second order as the
            // registers.
            newSeq.AddMemories(first);
            newSeq.AddMemories(second);
            // Assigned only after both Unify calls, so a nested dispatch into this instance during
            // them cannot replace the merged node.
            result = newSeq;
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
            // A sequence, Rand or Unif tree on the right is delegated to its base helper with the
            // find node as the left operand.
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
