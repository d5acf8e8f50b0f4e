/*
 * Base for flow nodes that fan out into several branches and are closed by a join node. Outputs
 * are kept in the order they are added. Two counts are computed lazily and cached, with -1 meaning
 * not yet computed: the number of branches and the total statement length of all branches.
 * ComputeBranchLength walks one branch through next links, skipping join nodes, counting each
 * nested split as its own branches plus one, and stopping when a node leaves this split's scope.
 * GetStatementCount adds one for the split itself, and subclasses decide the route in ComputeNext.
 */
using System;
using System.Collections;

using ILOG.CoreRuleEngine.Engine;
using ILOG.J2CsMapping.Collections;
using IlrActionKey = ILOG.CoreRuleEngine.Data.IlrActionKey;


namespace ILOG.CoreRuleEngine.Inset
{
    /// <summary> 
    /// Root class of all nodes such as <code>IlrExecTaskForkNode</code>
    /// <code>IlrExecTaskIfNode</code> that may have several output
    /// nodes and a single input node. 
    /// </summary> 
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public abstract class IlrExecSplitNode : IlrExecControlNode
    {
        /// <summary>
        /// Branch index i in ComputeBranchLength is position i in this list.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IList outputNodes;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrExecTaskJoinNode joinNode;
        /// <summary>
        /// Once computed, this is never recomputed, so outputs added after the first GetNbBranches
        /// call are not counted.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal int nbBranches;
        /// <summary>
        /// Cached sum of all branch lengths, with the same once-only rule as nbBranches.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal int branchLengths;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public abstract void ComputeNext(IlrMatchContext env, 
                                         IlrWorkItem item);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrExecSplitNode() : base()
        {
            branchLengths = - 1;
            nbBranches = - 1;
            outputNodes = new ArrayList(5);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override bool IsSplitNode()
        {
            return true;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void AddOutputNode(IlrExecFlowNode node)
        {
            outputNodes.Add(node);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetJoinNode(IlrExecTaskJoinNode joinNode_0)
        {
            joinNode = joinNode_0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int GetNbBranches()
        {
            if (nbBranches == - 1)
            {
                IList nodes = outputNodes;
                nbBranches = nodes.Count;
            }
            return nbBranches;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int ComputeBranchLengths()
        {
            if (branchLengths == - 1)
            {
                int length = 0;
                // Example: two branches of lengths 2 and 3 give branchLengths 5, and
                // GetStatementCount then returns 6.
                for (int i = 0; i < GetNbBranches(); i++)
                    length += ComputeBranchLength(i);
                branchLengths = length;
            }
            return branchLengths;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Int32 ComputeBranchLength(int index)
        {
            // An index greater than the branch count yields -1.
            if (index > GetNbBranches()) return - 1;
            IList nodes = outputNodes;
            IlrExecFlowNode node = (IlrExecFlowNode) nodes[index];
            int length = 0;
            // Only nodes whose scope is this split belong to the branch; reaching a node of
            // another scope, or null, ends the count.
            while (node != null && node.scope == this)
            {
                // Join nodes add no length; the walk follows their outputNode until it reaches a
                // real statement.
                while (node != null && node.IsJoinNode())
                {
                    node = ((IlrExecTaskJoinNode) node).outputNode;
                }
                if (node == null || node.scope != this)
                    break;
                if (! node.IsSplitNode())
                {
                    length++;
                    node = node.next;
                }
                else
                {
                    IlrExecSplitNode sNode = (IlrExecSplitNode) node;
                    // A nested split counts as itself plus all its branches, and the walk jumps to
                    // its join node so those branches are not walked again. Example: a statement,
                    // a nested split with branches of 1 and 1, then another statement gives 1 + 3
                    // + 1 = 5.
                    length += sNode.ComputeBranchLengths() + 1;
                    node = sNode.joinNode;
                }
            }
            return length;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override Int32 GetStatementCount()
        {
            // The extra 1 counts the split node itself on top of its branches.
            return ComputeBranchLengths() + 1;
        }
    }
}
