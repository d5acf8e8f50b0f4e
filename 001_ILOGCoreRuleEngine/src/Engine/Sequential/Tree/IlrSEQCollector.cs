/*
 * Plain mutable holder pairing a runtime value with an action tree. The getters return whatever
 * the constructor or the setters last stored. The parameterless constructor leaves both fields
 * null, so they read as null until set.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree {
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.J2CsMapping.Util;
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public class IlrSEQCollector {
    /// <summary>
    /// Runtime value held by the collector; stored by reference and may be null.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private IlrRtValue value_ren;
    /// <summary>
    /// Tree tied to the value; it can be replaced at any time through SetActionTree.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    private IlrSEQTree actionTree;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public IlrSEQCollector() : this((IlrRtValue) null, (IlrSEQTree) null) {
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public IlrSEQCollector(IlrRtValue value_ren, IlrSEQTree tree) {
        this.value_ren = value_ren;
        this.actionTree = tree;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public IlrRtValue GetValue() {
        return value_ren;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public void SetValue(IlrRtValue value_ren) {
        this.value_ren = value_ren;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public IlrSEQTree GetActionTree() {
        return actionTree;
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public void SetActionTree(IlrSEQTree tree) {
        actionTree = tree;
    }
}
}
