/*
 * Compiles a rule's conditions into nodes of a matching network and returns the node that
 * represents the whole rule. AddToNetwork is the entry point: it picks either a lazy build (one
 * iterated node fed by a right node per condition) or a standard build (an alpha node for the
 * first condition, then one join per later condition). The helpers share three mutable fields
 * while a rule is built. father is the current tail of the chain, rule is the rule in progress,
 * and lastConditionOptimResult holds the optimizer result for the condition just handled. Because
 * of that shared state, rules must be added one at a time.
 */
namespace ILOG.CoreRuleEngine.Engine
{
    using System.ComponentModel;

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class IlrNetworkBuilder
    {
        /// <summary>
        /// Source of the message writer and the optimizer context, and the input to the
        /// static-agenda analysis; it is taken from the network in the constructor.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.Rules.RuleSetBase ruleset;

        /// <summary>
        /// Factory and owner of the class, rule, join and beta nodes created here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrNetwork network;

        /// <summary>
        /// Rule being compiled; set at the start of each build and cleared to null once the
        /// returned node exists. The watch-node path reads it for its own rule node.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.Rules.RuleBase rule;

        /// <summary>
        /// Left node that the next join attaches to. It is null at the start of every build and
        /// advances to each alpha, beta or watch node as conditions are added.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrLeftNode father;

        /// <summary>
        /// Optimizer result of the latest CreateDiscNode call. Each call overwrites it, so it must
        /// be read before the next condition is processed; the join methods clear it once its
        /// hasher data is used.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrNetworkOptimizer.Result lastConditionOptimResult;

        /// <summary>
        /// Built on the first static-agenda request, then reused for every later rule.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Engine.Analysis.IlrRulesetAnalysis rulesetAnalysis;

        /// <summary>
        /// Binds the builder to one network and reuses that network's ruleset.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrNetworkBuilder(IlrNetwork network_0)
        {
            this.network = network_0;
            this.ruleset = network_0.ruleset;
        }

        /// <summary>
        /// Under a static agenda, rejects rules the analysis does not support by throwing, and
        /// routes rules whose iteratedRule property is true (default false) to the lazy build.
        /// Every other case, including all rules when no static agenda is used, takes the standard
        /// build.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrRuleNode AddToNetwork(ILOG.Rules.RuleBase rule_0)
        {
            if (this.network.UseStaticAgenda())
            {
                if (this.rulesetAnalysis == null)
                {
                    this.rulesetAnalysis = new ILOG.CoreRuleEngine.Engine.Analysis.IlrRulesetAnalysis(this.ruleset);
                }
                if (!this.rulesetAnalysis.SupportStaticAgenda(rule_0))
                {
                    throw new ILOG.J2CsMapping.RuntimeException();
                }
                bool iterated = rule_0.properties.GetBoolean("ilog.rules.engine.iteratedRule", false);
                if (iterated)
                {
                    return AddToNetworkLazy(rule_0);
                }
            }
            return AddToNetworkStandard(rule_0);
        }

        /// <summary>
        /// Builds one iterated node with no left chain: father stays null, so finder enum nodes get
        /// no parent. Each condition must be a class condition. Slot i of hashingInfos stays null
        /// unless the disc node hashes and the optimizer's leftRightTestKind is 2. For example,
        /// with three conditions where only the second qualifies, the array is {null, info, null}.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrIteratedRuleNode AddToNetworkLazy(ILOG.Rules.RuleBase rule_0)
        {
            this.father = null;
            this.rule = rule_0;
            int count = rule_0.conditions.Count;
            IlrRightNode[] rightNodes = new IlrRightNode[count];
            IlrIteratedRuleNode.HashingInfo[] hashingInfos = new IlrIteratedRuleNode.HashingInfo[count];
            for (int index = 0; index < count; index++)
            {
                ILOG.CoreRuleEngine.Engine.Base.IlrRtClassCondition cond = (ILOG.CoreRuleEngine.Engine.Base.IlrRtClassCondition)rule_0.conditions[index];
                IlrDiscNode discNode = CreateDiscNode(cond, true);
                if (discNode.IsHasherNode() && this.lastConditionOptimResult != null && this.lastConditionOptimResult.leftRightTestKind == 2)
                {
                    hashingInfos[index] = new IlrIteratedRuleNode.HashingInfo(this.lastConditionOptimResult.matchingLeftValues, this.lastConditionOptimResult.GetHasher(), this.lastConditionOptimResult.matchingTests);
                }
                // The flag passed to CreateDiscNode is true, so hashing disc nodes are possible
                // for every condition, including the first.
                rightNodes[index] = discNode.CreateRightNode();
            }
            IlrIteratedRuleNode iteratedNode = this.network.CreateIteratedRuleNode(rightNodes, rule_0, hashingInfos);
            this.rule = null;
            return iteratedNode;
        }

        /// <summary>
        /// For conditions [A, not B] this builds alpha(A, kind 0), then join(alpha, right(B)) with
        /// beta type 1, and hangs the rule node on that beta. The first condition must be a class
        /// condition; later ones may be time conditions.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrRuleNode AddToNetworkStandard(ILOG.Rules.RuleBase rule_0)
        {
            this.father = null;
            this.rule = rule_0;
            ILOG.J2CsMapping.Collections.IIterator iterator = new ILOG.J2CsMapping.Collections.IteratorAdapter(rule_0.conditions.GetEnumerator());
            CreateAlphaNode((ILOG.CoreRuleEngine.Engine.Base.IlrRtClassCondition)iterator.Next());
            while (iterator.HasNext())
            {
                CreateJoinNode((ILOG.CoreRuleEngine.Engine.Base.IlrRtCondition)iterator.Next());
            }
            IlrRuleNode agendaNode = this.network.CreateRuleNode(this.father, rule_0);
            this.rule = null;
            return agendaNode;
        }

        /// <summary>
        /// Runs the optimizer first; its result both picks the node shape and is kept in
        /// lastConditionOptimResult for the caller. A finder result always wraps cond.enumerator in
        /// an enum node under the current father. Without any result, an enum node is made only
        /// when the condition has an enumerator.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrDiscNode CreateDiscNode(ILOG.CoreRuleEngine.Engine.Base.IlrRtClassCondition cond, bool rightDiscNode)
        {
            this.lastConditionOptimResult = IlrNetworkOptimizer.OptimizeCondition(this.ruleset.GetMessageWriter(), cond, this.ruleset);
            IlrClassNode classNode = this.network.CreateClassNode(cond.clazz, cond.eventCondition);
            IlrDiscNode discNode = null;
            if (this.lastConditionOptimResult != null)
            {
                if (this.lastConditionOptimResult.IsFinder())
                {
                    IlrEnumNode enumNode = new IlrEnumNode(this.network, this.father, cond.clause, cond.enumerator);
                    discNode = classNode.CreateDiscNode(enumNode, cond.discs);
                }
                else if (rightDiscNode)
                {
                    // A right-side condition gets a second disc node on top of the plain one,
                    // keyed by the optimizer's hasher and matchingRightValues.
                    IlrDiscNode baseDiscNode = classNode.CreateDiscNode(null, cond.discs);
                    discNode = baseDiscNode.CreateDiscNode(this.network, this.lastConditionOptimResult.GetHasher(), this.lastConditionOptimResult.matchingRightValues);
                }
                else
                {
                    discNode = classNode.CreateDiscNode(null, cond.discs);
                }
            }
            else
            {
                IlrEnumNode en = null;
                if (cond.enumerator != null)
                {
                    en = new IlrEnumNode(this.network, this.father, cond.clause, cond.enumerator);
                }
                discNode = classNode.CreateDiscNode(en, cond.discs);
            }
            return discNode;
        }

        /// <summary>
        /// Passes false, so the first condition never gets the hashing disc node. Each alpha node
        /// becomes the new father; a condition of any other subclass creates no alpha node and
        /// leaves father unchanged.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void CreateAlphaNode(ILOG.CoreRuleEngine.Engine.Base.IlrRtClassCondition arg)
        {
            IlrDiscNode rightDiscNode = CreateDiscNode(arg, false);
            if (arg is ILOG.CoreRuleEngine.Engine.Base.IlrSimpleClassCondition)
            {
                CreateAlpha((ILOG.CoreRuleEngine.Engine.Base.IlrSimpleClassCondition)arg, rightDiscNode);
                return;
            }
            if (arg is ILOG.CoreRuleEngine.Engine.Base.IlrNotClassCondition)
            {
                CreateAlpha((ILOG.CoreRuleEngine.Engine.Base.IlrNotClassCondition)arg, rightDiscNode);
                return;
            }
            if (arg is ILOG.CoreRuleEngine.Engine.Base.IlrExistsClassCondition)
            {
                CreateAlpha((ILOG.CoreRuleEngine.Engine.Base.IlrExistsClassCondition)arg, rightDiscNode);
                return;
            }
            if (arg is ILOG.CoreRuleEngine.Engine.Base.IlrCollectClassCondition)
            {
                CreateAlpha((ILOG.CoreRuleEngine.Engine.Base.IlrCollectClassCondition)arg, rightDiscNode);
                return;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void CreateAlpha(ILOG.CoreRuleEngine.Engine.Base.IlrSimpleClassCondition cond, IlrDiscNode discNode)
        {
            // Alpha kind codes used here are 0 for simple, 1 for not and 2 for exists;
            // CreateJoinNode passes the same codes to CreateBetaNode.
            int kind = 0;
            IlrAlphaNode alphaNode = discNode.CreateAlphaNode(kind);
            this.father = alphaNode;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void CreateAlpha(ILOG.CoreRuleEngine.Engine.Base.IlrNotClassCondition cond, IlrDiscNode discNode)
        {
            int kind = 1;
            IlrAlphaNode alphaNode = discNode.CreateAlphaNode(kind);
            this.father = alphaNode;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void CreateAlpha(ILOG.CoreRuleEngine.Engine.Base.IlrExistsClassCondition cond, IlrDiscNode discNode)
        {
            int kind = 2;
            IlrAlphaNode alphaNode = discNode.CreateAlphaNode(kind);
            this.father = alphaNode;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void CreateAlpha(ILOG.CoreRuleEngine.Engine.Base.IlrCollectClassCondition cond, IlrDiscNode discNode)
        {
            // Collect conditions pass their collector and collect tests instead of a kind code.
            this.father = discNode.CreateAlphaNode(cond.collector, cond.collectTests);
        }

        /// <summary>
        /// Dispatches one non-first condition. Time conditions recurse through CreateJoin; class
        /// conditions get a right-side disc node and a beta node type matching the alpha kinds. Any
        /// other condition type adds nothing.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void CreateJoinNode(ILOG.CoreRuleEngine.Engine.Base.IlrRtCondition arg)
        {
            if (arg is ILOG.CoreRuleEngine.Engine.Base.IlrRtTimeCondition)
            {
                CreateJoin((ILOG.CoreRuleEngine.Engine.Base.IlrRtTimeCondition)arg);
                return;
            }
            if (arg is ILOG.CoreRuleEngine.Engine.Base.IlrRtClassCondition)
            {
                ILOG.CoreRuleEngine.Engine.Base.IlrRtClassCondition cond = (ILOG.CoreRuleEngine.Engine.Base.IlrRtClassCondition)arg;
                IlrDiscNode discNode = CreateDiscNode(cond, true);
                if (cond is ILOG.CoreRuleEngine.Engine.Base.IlrSimpleClassCondition)
                {
                    CreateJoin(cond, discNode, 0);
                    return;
                }
                if (cond is ILOG.CoreRuleEngine.Engine.Base.IlrNotClassCondition)
                {
                    CreateJoin(cond, discNode, 1);
                    return;
                }
                if (cond is ILOG.CoreRuleEngine.Engine.Base.IlrExistsClassCondition)
                {
                    CreateJoin(cond, discNode, 2);
                    return;
                }
                if (cond is ILOG.CoreRuleEngine.Engine.Base.IlrCollectClassCondition)
                {
                    CreateJoin((ILOG.CoreRuleEngine.Engine.Base.IlrCollectClassCondition)cond, discNode);
                    return;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void CreateJoin(ILOG.CoreRuleEngine.Engine.Base.IlrRtTimeCondition cond)
        {
            // The watch node becomes father before the nested conditions, so they chain below it;
            // endNode then records the tail of that nested chain.
            IlrWatchNode watchNode = new IlrWatchNode(this.network, this.father);
            this.father = watchNode;
            ILOG.J2CsMapping.Collections.IIterator iterator = new ILOG.J2CsMapping.Collections.IteratorAdapter(cond.conditions.GetEnumerator());
            while (iterator.HasNext())
            {
                CreateJoinNode((ILOG.CoreRuleEngine.Engine.Base.IlrRtCondition)iterator.Next());
            }
            // father is left at the nested tail, so conditions after the time condition join onto
            // that tail rather than onto the watch node.
            watchNode.endNode = this.father;
            watchNode.hard = cond.hard;
            watchNode.until = cond.until;
            watchNode.timeValue = cond.timeValue;
            watchNode.bindings = cond.bindings;
            // Without actions, the watch node gets no rule node of its own.
            if (cond.actions == null)
            {
                return;
            }
            // A separate rule node for the same rule, carrying the time condition's bindings and
            // actions.
            IlrRuleNode ruleNode = new IlrRuleNode(this.network, watchNode, this.rule);
            watchNode.ruleNode = ruleNode;
            ruleNode.AddBindings(cond.bindings);
            {
                for (int n = cond.actions.Length, i = 0; i < n; i++)
                {
                    ruleNode.AddAction(cond.actions[i]);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void CreateJoin(ILOG.CoreRuleEngine.Engine.Base.IlrRtClassCondition cond, IlrDiscNode discNode, int type)
        {
            // Reads father before it is replaced, so the join's left input is the previous tail
            // and the new beta node becomes the tail.
            IlrLeftNode leftAddr = this.father;
            IlrRightNode rightAddr = discNode.CreateRightNode();
            IlrJoinNode j = this.network.CreateJoinNode(leftAddr, rightAddr, cond.joins);
            this.father = this.network.CreateBetaNode(j, type);
            // lastConditionOptimResult still belongs to this condition, because CreateJoinNode
            // called CreateDiscNode just before this. Clearing it stops the same hasher data from
            // reaching a later join.
            if (discNode.IsHasherNode() && this.lastConditionOptimResult != null)
            {
                j.SetHasherInfo(this.lastConditionOptimResult.matchingLeftValues, this.lastConditionOptimResult.leftRightTestKind, this.lastConditionOptimResult.GetHasher());
                this.lastConditionOptimResult = null;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void CreateJoin(ILOG.CoreRuleEngine.Engine.Base.IlrCollectClassCondition cond, IlrDiscNode discNode)
        {
            // Same order as the typed join above; only the beta node differs, being built from the
            // collector and collect tests.
            IlrLeftNode leftAddr = this.father;
            IlrRightNode rightAddr = discNode.CreateRightNode();
            IlrJoinNode j = this.network.CreateJoinNode(leftAddr, rightAddr, cond.joins);
            this.father = this.network.CreateBetaNode(j, cond.collector, cond.collectTests);
            if (discNode.IsHasherNode() && this.lastConditionOptimResult != null)
            {
                j.SetHasherInfo(this.lastConditionOptimResult.matchingLeftValues, this.lastConditionOptimResult.leftRightTestKind, this.lastConditionOptimResult.GetHasher());
                this.lastConditionOptimResult = null;
            }
        }
    }
}
