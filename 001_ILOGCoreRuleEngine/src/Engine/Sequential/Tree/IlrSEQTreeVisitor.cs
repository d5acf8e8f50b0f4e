/*
 * Declares a visitor over the sequential tree nodes that are later turned into code. The nodes
 * come in families: iteration over memories, stores and values; collection into collectors; find
 * and found checks; null, test and type conditions, including disjunctions; actions, tuple
 * mapping, calls and subroutines; and sequence-style combinators.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
    /// <summary>
    /// No overload has a default body. Every visitor must handle all node kinds, and any new node
    /// kind forces a change to each implementer.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public interface IlrSEQTreeVisitor
    {
        /// <summary>
        /// Memory, store and value each have matching Foreach, Collect and Find overloads, so a
        /// visitor that treats the three sources alike still has to implement all of them
        /// separately.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQMemoryAdd tree);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQMemoryForeach tree);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQStoreForeach tree);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQLoadValue tree);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQValueForeach tree);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQStoreCollect tree);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQMemoryCollect tree);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQValueCollect tree);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQCollectorAdd tree);

        /// <summary>
        /// The find overloads are followed by IlrSEQFound and IlrSEQIfFound, which are separate
        /// node kinds with their own methods.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQStoreFind tree);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQMemoryFind tree);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQValueFind tree);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQFound tree);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQIfFound tree);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQIfNull tree);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQIfTest tree);

        /// <summary>
        /// Single tests and types each have a disjunction overload next to them. A visitor handling
        /// IfTest or IfType usually needs matching logic for IlrSEQDisjTests and IlrSEQDisjTypes.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQDisjTests tree);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQIfType tree);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQDisjTypes tree);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQAction tree);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQMapTuple tree);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQCall tree);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQSubRoutine tree);

        /// <summary>
        /// Seq, Rand and Unif are separate overloads. The interface itself says nothing about how
        /// their children are ordered or chosen.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQSeq tree);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQRand tree);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQUnif tree);

    }
}
