/*
 * Finds the names of rules whose network path passes through the node of a given discrimination or
 * join memory. A short-lived collector holds the target node in its discNode or joinNode field and
 * walks every rule memory of the engine. For each rule node it climbs the father links to test for
 * the target. The target fields are set only for the span of one scan and reset in finally, so the
 * Match methods give meaningful results only while a scan is running.
 */
using System;
using System.Collections;
using ILOG.Rules;
namespace ILOG.CoreRuleEngine.Engine
{
    /// <exclude/>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal class IlrRuleCollector
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrDiscNode discNode;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrJoinNode joinNode;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrRuleCollector()
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal static String[] CollectRuleNames(IlrDiscMem arg)
        {
            // A fresh collector per call keeps target fields from being shared between scans.
            IlrRuleCollector collector = new IlrRuleCollector();
            return collector.ToNames(collector.CollectRules(arg));
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal static String[] CollectRuleNames(IlrJoinMem arg)
        {
            IlrRuleCollector collector = new IlrRuleCollector();
            return collector.ToNames(collector.CollectRules(arg));
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Collections.ArrayList CollectRules(IlrDiscMem arg)
        {
            try
            {
                discNode = arg.discNode;
                joinNode = null;
                System.Collections.ArrayList list = new System.Collections.ArrayList(5);
                ScanAllRules(arg.engine.context, list);
                return list;
            }
            finally
            {
                // Both targets are reset even when the scan throws, so no node reference outlives
                // the call.
                discNode = null;
                joinNode = null;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Collections.ArrayList CollectRules(IlrJoinMem arg)
        {
            try
            {
                discNode = null;
                joinNode = arg.joinNode;
                System.Collections.ArrayList list = new System.Collections.ArrayList(5);
                ScanAllRules(arg.engine.context, list);
                return list;
            }
            finally
            {
                discNode = null;
                joinNode = null;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void ScanAllRules(RuleEngineBase context, System.Collections.ArrayList list)
        {
            // Rules are visited in rule-memory order, and each matching rule node is added once
            // per rule memory. The returned names follow that order.
            IlrVector v = context.engine.ruleMems;
            int size = v.Size();
            for (int i = 0; i < size; i++)
            {
                IlrRuleNode node = ((IlrRuleMem)v.ElementAt(i)).ruleNode;
                if (MatchRuleNode(node))
                {
                    list.Add(node);
                }
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private System.String[] ToNames(System.Collections.ArrayList list)
        {
            int length = list.Count;
            System.String[] ret = new System.String[length];
            for (int i = 0; i < length; i++)
            {
                // Names are read in list order, so the array runs parallel to the collected nodes.
                // An empty list gives an empty array.
                ret[i] = ((IlrRuleNode)list[i]).rule.name;
            }
            return ret;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal bool MatchAlphaNode(IlrAlphaNode arg)
        {
            return arg.discNode == discNode;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal bool MatchRightNode(IlrRightNode arg)
        {
            return arg.discNode == discNode;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal bool MatchJoinNode(IlrJoinNode arg)
        {
            // A join matches if its right input comes from the target disc node, or if anything
            // above it on the left matches. This makes the search recurse up the left chain.
            return MatchRightNode(arg.right) || MatchLeftNode(arg.left);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal bool MatchBetaNode(IlrBetaNode arg)
        {
            // Example: with target join J, a beta node whose father is J matches at once. A beta
            // node whose father is another join K matches only if K's right or left input leads
            // back to the target.
            return arg.father == joinNode || MatchJoinNode(arg.father);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal bool MatchWatchNode(IlrWatchNode arg)
        {
            return MatchLeftNode(arg.father);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal bool MatchLeftNode(IlrLeftNode arg)
        {
            // Left nodes are dispatched by runtime type. A kind not listed here never matches,
            // which ends the climb.
            if (arg is IlrAlphaNode)
                return MatchAlphaNode((IlrAlphaNode)arg);
            if (arg is IlrBetaNode)
                return MatchBetaNode((IlrBetaNode)arg);
            if (arg is IlrWatchNode)
                return MatchWatchNode((IlrWatchNode)arg);
            return false;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal bool MatchRuleNode(IlrRuleNode arg)
        {
            // Example: rule node, then beta B, then join J whose right node reads disc node D. A
            // scan targeting D fails B's father check but matches through J's right input.
            return MatchLeftNode(arg.father);
        }
    }
}
