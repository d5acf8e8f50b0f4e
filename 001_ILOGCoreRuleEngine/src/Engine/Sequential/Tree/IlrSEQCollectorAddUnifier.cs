/*
 * Unifies a collector-add node with any other sequential tree node by the same double dispatch the
 * call unifier uses. UnifyCollectorAdd stores the node in a field, the second tree's Accept
 * selects a Visit overload, and that overload writes result for UnifyCollectorAdd to return.
 * Unlike calls, two collector-add nodes get no special merge; they are combined as unrelated trees
 * like every other node kind except the three containers. Only sequence, rand and unif nodes go to
 * their dedicated inherited helpers.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree {
using ILOG.J2CsMapping.Util;
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public class IlrSEQCollectorAddUnifier : IlrSEQSecondTreeUnifier {
    /// <summary>
    /// The collector-add node on the left-hand side; it is set only for the duration of
    /// UnifyCollectorAdd and is read by every Visit overload.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private IlrSEQCollectorAdd first;
    /// <summary>
    /// Written by the chosen Visit overload and read after Accept returns. It is not reset between
    /// calls, so each call depends on the dispatched overload to overwrite it.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private IlrSEQTree result;

    /// <summary>
    /// Private no-argument constructor that chains with a null main unifier.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private IlrSEQCollectorAddUnifier() : this((IlrSEQTreeUnifier) null) {
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public IlrSEQCollectorAddUnifier(IlrSEQTreeUnifier mainUnifier) : base(mainUnifier) {
        first = null;
        result = null;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public IlrSEQTree UnifyCollectorAdd(IlrSEQCollectorAdd first_0, IlrSEQTree second) {
        // Saving the previous first lets a re-entrant call during Accept use its own node and then
        // hand the outer one back.
        IlrSEQCollectorAdd save_1_ = this.first;
        try {
            this.first = first_0;
            // Calls back the Visit overload for second's runtime type.
            second.Accept(this);
        } finally {
            // Restored in finally, so an exception from the visit does not leave this unifier
            // holding a stale node.
            this.first = save_1_;
        }
        return result;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed override void Visit(IlrSEQMemoryForeach second) {
        // A collector-add and a memory foreach have nothing in common to merge, so the base class
        // combines them as unrelated trees. The same holds for each overload here that calls
        // UnifyUnrelated.
        result = UnifyUnrelated(first, second);
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed override void Visit(IlrSEQMemoryAdd second) {
        result = UnifyUnrelated(first, second);
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed override void Visit(IlrSEQStoreForeach second) {
        result = UnifyUnrelated(first, second);
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed override void Visit(IlrSEQLoadValue second) {
        result = UnifyUnrelated(first, second);
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed override void Visit(IlrSEQValueForeach second) {
        result = UnifyUnrelated(first, second);
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed override void Visit(IlrSEQStoreCollect second) {
        result = UnifyUnrelated(first, second);
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed override void Visit(IlrSEQMemoryCollect second) {
        result = UnifyUnrelated(first, second);
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed override void Visit(IlrSEQValueCollect second) {
        result = UnifyUnrelated(first, second);
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed override void Visit(IlrSEQCollectorAdd second) {
        // Even two collector-add nodes, whatever their index or collector, are not merged but
        // combined as unrelated trees.
        result = UnifyUnrelated(first, second);
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed override void Visit(IlrSEQStoreFind second) {
        result = UnifyUnrelated(first, second);
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed override void Visit(IlrSEQMemoryFind second) {
        result = UnifyUnrelated(first, second);
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed override void Visit(IlrSEQValueFind second) {
        result = UnifyUnrelated(first, second);
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed override void Visit(IlrSEQFound second) {
        result = UnifyUnrelated(first, second);
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed override void Visit(IlrSEQIfFound second) {
        result = UnifyUnrelated(first, second);
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed override void Visit(IlrSEQIfNull second) {
        result = UnifyUnrelated(first, second);
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed override void Visit(IlrSEQIfTest second) {
        result = UnifyUnrelated(first, second);
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed override void Visit(IlrSEQDisjTests second) {
        result = UnifyUnrelated(first, second);
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed override void Visit(IlrSEQIfType second) {
        result = UnifyUnrelated(first, second);
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed override void Visit(IlrSEQDisjTypes second) {
        result = UnifyUnrelated(first, second);
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed override void Visit(IlrSEQAction second) {
        result = UnifyUnrelated(first, second);
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed override void Visit(IlrSEQMapTuple second) {
        result = UnifyUnrelated(first, second);
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed override void Visit(IlrSEQCall second) {
        // Unlike the call-to-call case of the call unifier, a call on the right-hand side is
        // combined as unrelated here.
        result = UnifyUnrelated(first, second);
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed override void Visit(IlrSEQSubRoutine second) {
        result = UnifyUnrelated(first, second);
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed override void Visit(IlrSEQSeq second) {
        // Sequence, rand and unif nodes use the inherited helpers built for those containers, with
        // the collector-add node as the first operand.
        result = UnifySeq(first, second);
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed override void Visit(IlrSEQRand second) {
        result = UnifyRand(first, second);
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed override void Visit(IlrSEQUnif second) {
        result = UnifyUnif(first, second);
    }
}
}
