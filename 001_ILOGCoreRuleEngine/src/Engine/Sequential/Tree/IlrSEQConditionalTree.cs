/*
 * Abstract base for tree nodes with two branches, a true tree and a false tree, which subclasses
 * pass in through the constructor or set through the setters. Either branch may be null, since the
 * parameterless constructor leaves both unset.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree {
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;

[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public abstract class IlrSEQConditionalTree : IlrSEQTree {
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private IlrSEQTree trueTree;
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private IlrSEQTree falseTree;

    /// <summary>
    /// Both branches start as null here and stay null until a setter fills them.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected internal IlrSEQConditionalTree() : this((IlrSEQTree) null, (IlrSEQTree) null) {
    }

    /// <summary>
    /// The branches are stored by reference, not copied, so a subtree can be shared with other
    /// nodes.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected internal IlrSEQConditionalTree(IlrSEQTree trueTree_0, IlrSEQTree falseTree_1) {
        trueTree = trueTree_0;
        falseTree = falseTree_1;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public IlrSEQTree GetTrueTree() {
        return trueTree;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public void SetTrueTree(IlrSEQTree tree) {
        trueTree = tree;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public IlrSEQTree GetFalseTree() {
        return falseTree;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public void SetFalseTree(IlrSEQTree tree) {
        falseTree = tree;
    }
}
}
