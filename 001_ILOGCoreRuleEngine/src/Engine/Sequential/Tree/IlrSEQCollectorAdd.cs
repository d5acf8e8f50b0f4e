/*
 * Defines an abstract tree node that carries an integer index, defaulting to -1 when none is
 * given, and a concrete collector-add node built on it that also references an IlrSEQCollector.
 * The collector-add node's Accept passes itself to the visitor's Visit overload for its type. That
 * is how unifiers such as the collector-add unifier get routed to the right case.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree {
using ILOG.J2CsMapping.Util;

[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public abstract class IlrSEQIndexTree : IlrSEQTree {
    /// <summary>
    /// Integer slot kept by every indexed node; no range check is made, so -1 and other negative
    /// values are stored exactly as given.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private int index;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected internal IlrSEQIndexTree() : this(-1) {
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected internal IlrSEQIndexTree(int index_0) {
        index = index_0;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public int GetIndex() {
        return index;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public void SetIndex(int index_0) {
        index = index_0;
    }
}
}

namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree {
using ILOG.J2CsMapping.Util;

[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public class IlrSEQCollectorAdd : IlrSEQIndexTree {
    /// <summary>
    /// Collector this node refers to, held by reference, so changes made through the collector's
    /// setters are visible through GetCollector.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private IlrSEQCollector collector;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public IlrSEQCollectorAdd() : this(-1, (IlrSEQCollector) null) {
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public IlrSEQCollectorAdd(int index, IlrSEQCollector collector_0) : base(index) {
        collector = collector_0;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public IlrSEQCollector GetCollector() {
        return collector;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public void SetCollector(IlrSEQCollector collector_0) {
        collector = collector_0;
    }

    /// <summary>
    /// Sealed, so subclasses cannot change the dispatch to Visit(IlrSEQCollectorAdd).
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed override void Accept(IlrSEQTreeVisitor visitor) {
        visitor.Visit(this);
    }
}
}
