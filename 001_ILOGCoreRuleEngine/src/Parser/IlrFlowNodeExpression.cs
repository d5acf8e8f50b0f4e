/*
 * Base for parsed flow nodes, keeping each node's keyword, optional label and formatted name,
 * owning flow, enclosing split node, index and nesting level. Subclasses supply their output
 * nodes, and the type tests let callers tell node kinds apart. During exploration a node links its
 * statement upward to the enclosing split's statement and forward to its outputs' statements,
 * exploring any of them that have no statement yet. Both exploration helpers use this node's
 * statement, so it must be set before they are called.
 */
using System;

using ILOG.CoreRuleEngine;
using ILOG.CoreRuleEngine.Factory;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Parser{
[EditorBrowsable(EditorBrowsableState.Never)]
public abstract class IlrFlowNodeExpression : IlrActionExpression{
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal String name;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IlrFlowNodeStatement statement;
    /// <summary>
    /// Nearest enclosing split node; following scope links from node to node walks outward through
    /// every enclosing split until null.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IlrSplitNodeExpression scope;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal int flowIndex;
    /// <summary>
    /// Nesting depth, 1 at construction and reset to the scope's level plus one once the scope is
    /// explored.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal int flowLevel;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IlrFlowDefinition flow;
    /// <summary>
    /// Label tokens, which stay null when the constructor without a label is used.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Token[] tname ;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Token keyword;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal abstract void AddOutputNode(IlrFlowNodeExpression node);
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal abstract IlrFlowNodeExpression[] GetOutputNodes();

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IlrFlowNodeExpression(IlrFlowDefinition flow, Token keyword)
    {
        this.flowLevel = 1;
        this.flowIndex = 0;
        this.flow = flow;
        this.keyword = keyword;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IlrFlowNodeExpression(IlrFlowDefinition flow, Token keyword, Token[] tlabel)
    {
        this.flowLevel = 1;
        this.flowIndex = 0;
        this.flow = flow;
        this.keyword = keyword;

        this.tname = tlabel;
        // The display name is derived from the label tokens, so name and tname always come from
        // the same tokens.
        this.name = IlrArtifactDefinition.FormatName(tlabel);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal String GetName()
    {
        return this.name;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void SetFlowIndex(int index)
    {
        this.flowIndex = index;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal bool IsForkNode()
    {
        return this is IlrTaskForkNodeExpression ;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal bool IsIfNode()
    {
        return this is IlrTaskIfNodeExpression ;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal bool IsSwitchNode()
    {
        return this is IlrTaskSwitchNodeExpression ;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal bool IsJoinNode()
    {
        return this is IlrTaskJoinNodeExpression ;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal bool IsWhileNode()
    {
        return this is IlrTaskWhileNodeExpression ;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal bool IsSplitNode()
    {
        return this is IlrSplitNodeExpression;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IlrTaskForkNodeExpression GetForkNode()
    {
        IlrTaskForkNodeExpression node = null;

        // The search starts at the enclosing scope, so the node itself is never returned even if
        // it is a fork.
        for (IlrSplitNodeExpression s = this.scope ; s != null ; s = s.scope)
        {
            if ( s.IsForkNode() )
            {
                node = (IlrTaskForkNodeExpression) s;
                break;
            }
        }

        return node;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal virtual IlrTaskWhileNodeExpression GetWhileNode()
    {
        IlrTaskWhileNodeExpression node = null;

        // Returns the nearest enclosing while node, or null when the scope chain holds none.
        for (IlrSplitNodeExpression s = this.scope ; s != null ; s = s.scope)
        {
            if ( s.IsWhileNode() )
            {
                node = (IlrTaskWhileNodeExpression) s;
                break;
            }
        }

        return node;
    }


    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void ExploreScopeNode(IlrRuleExplorer explorer)
    {
        //resolve splits
        if (this.scope != null && this.scope.statement == null)
            this.scope.Explore(explorer);
        //connect nodes' statements
        if (this.scope != null )
        {
            this.statement.SetScope( (IlrSplitNodeStatement) this.scope.statement );
            // For example, a scope at level 1 puts this node at level 2, and one nested split
            // deeper gives level 3.
            this.flowLevel = this.scope.flowLevel + 1;
        }
    }


    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void ExploreOutputNodes(IlrRuleExplorer explorer)
    {
        //resolve splits
        IlrFlowNodeExpression[] nodes = GetOutputNodes() ;
        // A null output array, as a subclass may return, is treated as having no outputs.
        if (nodes != null)
            for (int cpt = nodes.Length, i = 0; i < cpt; i++)
        {
            // Only outputs without a statement are explored, so an output already reached by
            // another path is not explored a second time.
            if (nodes[i].statement == null) nodes[i].Explore(explorer);
            ConnectStatementNodes(nodes[i], i);
        }
    }

    /// <summary>
    /// The base version ignores the output's position; an output with no statement leaves the
    /// next-node link unset.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal virtual void ConnectStatementNodes(IlrFlowNodeExpression node, int index)
    {
        //connect nodes' statements, can be a def (not a statement)
        if (node.statement != null) statement.SetNextNode(node.statement);
    }
}
}
