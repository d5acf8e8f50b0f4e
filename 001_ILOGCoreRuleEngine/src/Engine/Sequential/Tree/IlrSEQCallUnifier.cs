/*
 * Unifies a call node with any other sequential tree node by double dispatch. UnifyCall parks the
 * call in a field and asks the other node to Accept this visitor. The Visit overload picked by
 * that node's runtime type stores the combined tree in result, which UnifyCall then returns. Most
 * node kinds are combined through the inherited UnifyUnrelated, and sequence, rand and unif
 * containers go to their own inherited helpers. Only a call meeting another call gets special
 * handling of their subroutines.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree {
using ILOG.J2CsMapping.Util;
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public class IlrSEQCallUnifier : IlrSEQSecondTreeUnifier {
    /// <summary>
    /// The call on the left-hand side; it is meaningful only while UnifyCall is running, and every
    /// Visit overload reads it as the first operand.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private IlrSEQCall first;
    /// <summary>
    /// Output slot written by whichever Visit overload the second node dispatches to, and read by
    /// UnifyCall once Accept returns.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private IlrSEQTree result;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private IlrSEQCallUnifier() : this((IlrSEQTreeUnifier) null) {
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public IlrSEQCallUnifier(IlrSEQTreeUnifier mainUnifier) : base(mainUnifier) {
        first = null;
        result = null;
    }

    /// <summary>
    /// Saves the current first before replacing it, so a nested UnifyCall on this same instance
    /// during Accept works on its own call and the outer call is put back afterwards.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public IlrSEQTree UnifyCall(IlrSEQCall first_0, IlrSEQTree second) {
        IlrSEQCall save_1_ = first;
        try {
            first = first_0;
            // Accept calls back the Visit overload matching second's runtime type, and that
            // overload sets result.
            second.Accept(this);
        } finally {
            // Restoring in finally keeps first correct even when the visit throws.
            first = save_1_;
        }
        return result;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed override void Visit(IlrSEQMemoryForeach second) {
        // A call and a memory foreach have no shared structure to merge, so the base class
        // combines them as unrelated trees; every overload below that calls UnifyUnrelated follows
        // the same rule.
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

    /// <summary>
    /// Merging two calls depends on how many calls each one's subroutine has.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed override void Visit(IlrSEQCall second) {
        IlrSEQSubRoutine subRoutine = first.GetSubRoutine();
        IlrSEQSubRoutine otherSubRoutine = second.GetSubRoutine();
        int callCount = subRoutine.GetCallCount();
        int otherCallCount = otherSubRoutine.GetCallCount();
        // The subroutine bodies are unified only when each subroutine has exactly one call: counts
        // 1 and 1 take this branch, while counts 1 and 2 go to the else branch. The result of
        // Unify is cast back to a subroutine, so Unify of two subroutines must yield one.
        if (callCount == 1 && otherCallCount == 1) {
            IlrSEQSubRoutine newSubRoutine = (IlrSEQSubRoutine) Unify(subRoutine, otherSubRoutine);
            // A fresh call is built for the merged subroutine instead of reusing either original
            // call.
            IlrSEQCall newCall = new IlrSEQCall(newSubRoutine);
            newSubRoutine.AddCall(newCall);
            result = newCall;
        } else {
            // Otherwise the two calls themselves are combined as unrelated trees, leaving their
            // subroutines as they are. That combination becomes the body of a new subroutine
            // reached through one new call.
            IlrSEQTree tree = UnifyUnrelated(first, second);
            IlrSEQSubRoutine newSubRoutine = new IlrSEQSubRoutine(tree);
            IlrSEQCall newCall = new IlrSEQCall(newSubRoutine);
            // Links the new subroutine to its single new call, as in the branch above.
            newSubRoutine.AddCall(newCall);
            result = newCall;
        }
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed override void Visit(IlrSEQSubRoutine second) {
        // A bare subroutine node is not matched against the call's subroutine; the subroutine
        // merging above runs only for a call against a call.
        result = UnifyUnrelated(first, second);
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed override void Visit(IlrSEQSeq second) {
        // Sequence, rand and unif nodes use dedicated inherited helpers that take the call as the
        // first operand.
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
