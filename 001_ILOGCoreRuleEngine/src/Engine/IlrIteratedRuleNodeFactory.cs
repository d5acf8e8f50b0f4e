/*
 * Builds an iterated rule node and, for each condition level taken as the head, the data its
 * matching walk needs: the order in which the other levels are visited, the join tests to run at
 * each level, and optional hash-based lookups. CreateRuleNode first builds a ConditionInfo for
 * every level, then attaches the supplied hashing info and searches for more in a second pass. The
 * second pass has to wait for the first because it edits the join test lists held by every other
 * head. Hash lookups come from PairFinder, a test visitor that collects equality tests linking a
 * head condition to a target condition through a hasher's members. TargetMemberFinder matches the
 * target side of each such test to one of those members.
 */
namespace ILOG.CoreRuleEngine.Engine
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using ILOG.CoreRuleEngine;
    using ILOG.CoreRuleEngine.Engine.Base;
    using ILOG.CoreRuleEngine.Engine.Util;
    using ILOG.CoreRuleEngine.Factory;
    using ILOG.CoreRuleEngine.Inset;
    using ILOG.J2CsMapping.Collections;
    using ILOG.Rules;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class IlrIteratedRuleNodeFactory
    {
        /// <summary>
        /// Reused for every hash search. SearchPair fills its context fields and Reset clears them,
        /// so searches through one factory must not overlap.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal PairFinder pairFinder;

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrIteratedRuleNodeFactory()
            : base()
        {
            this.pairFinder = new PairFinder();
        }

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrIteratedRuleNode CreateRuleNode(
            IlrNetwork network,
            IlrRightNode[] fathers,
            RuleBase rule,
            IlrIteratedRuleNode.HashingInfo[] levelToHashingInfos)
        {
            // ruleNode.level serves as the number of condition levels in both loops below.
            IlrIteratedRuleNode ruleNode =
                new IlrIteratedRuleNode(
                    network,
                    fathers,
                    rule);
            for (int i = 0; i < ruleNode.level; i++)
            {
                this.InitConditionInfo(ruleNode, i);
            }
            // This loop runs only after every ConditionInfo exists, because
            // InitConditionHashingInfo edits the join test lists held by the other heads' infos.
            for (int i = 0; i < ruleNode.level; i++)
            {
                this.InitConditionHashingInfo(ruleNode, i, levelToHashingInfos);
                // Does its own search only when InitConditionHashingInfo left no supplied hashing
                // info at this level.
                this.OptimizeConditionHashingInfo(ruleNode, i, network, fathers);
            }
            return ruleNode;
        }

        /// <summary>
        /// Builds the info used when the condition at the given level is the head. The head goes
        /// first in the walk order, and the other levels follow ixbelix order. For example, with 4
        /// conditions and level 2, indexToLevel is {2, 0, 1, 3}.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void InitConditionInfo(IlrIteratedRuleNode ruleNode, int level)
        {
            IlrIteratedRuleNode.ConditionInfo conditionInfo =
                new IlrIteratedRuleNode.ConditionInfo(
                    ruleNode.level);
            // Position 0 is taken by the head, so the other levels start filling at position 1.
            int pos = 1;
            conditionInfo.indexToLevel[0] = level;
            for (int i = 0; i < ruleNode.level; i++)
            {
                IlrRtClassCondition condition =
                    (IlrRtClassCondition)ruleNode.rule.GetConditionAt(i);
                if (i == level)
                {
                    // The head's own join tests are filed under the level just before it. They are
                    // appended when an earlier pass of this loop already created that list. For
                    // example, with head 2, the joins of condition 2 are added after those of
                    // condition 1 in levelToJoinTests[1].
                    if (condition.joins.Count != 0)
                    {
                        int cond2 = level - 1;
                        if (conditionInfo.levelToJoinTests[cond2] == null)
                        {
                            conditionInfo.levelToJoinTests[cond2] =
                                new ArrayList(condition.joins);
                        }
                        else
                        {
                            conditionInfo.levelToJoinTests[cond2].AddRange(
                                condition.joins);
                        }
                    }
                    // Records whether the head condition itself carries join tests.
                    conditionInfo.hasJoinTest = !condition.joins.Count.Equals
                        (0);
                }
                else
                {
                    // Non-head levels take the next free position ixbelix order, so positions 1 to
                    // level-1 keep their relative order.
                    conditionInfo.indexToLevel[pos] = i;
                    // Each non-head level keeps its joins in a fresh ArrayList copy, so later
                    // removals in InitConditionHashingInfo leave the rule's condition untouched.
                    if (condition.joins.Count != 0)
                    {
                        conditionInfo.levelToJoinTests[i] =
                            new ArrayList(condition.joins);
                    }
                    pos++;
                }
            }
            // Stored by head level, so conditionInfos[k] describes the walk when level k is the
            // head.
            ruleNode.conditionInfos[level] = conditionInfo;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void InitConditionHashingInfo(
            IlrIteratedRuleNode ruleNode,
            int level,
            IlrIteratedRuleNode.HashingInfo[] levelToHashingInfos)
        {
            IlrIteratedRuleNode.ConditionInfo conditionInfo =
                ruleNode.conditionInfos[level];
            IlrIteratedRuleNode.HashingInfo hashingInfo =
                levelToHashingInfos[level];
            // The supplied entry is attached as it is, including null. A null entry lets
            // OptimizeConditionHashingInfo search for hashers of its own later.
            conditionInfo.hashingInfo = hashingInfo;
            // Only an accurate hasher lets the tests it matches be dropped. When it is accurate,
            // every other head's join list for this level loses each test in matchingTests.
            // ArrayList.Remove drops the first equal entry and does nothing when the test is
            // absent. A null list, meaning that level has no joins under that head, is skipped.
            if (hashingInfo != null
                && hashingInfo.hasher.IsAccurate())
            {
                for (int i = 0; i < ruleNode.level; i++)
                {
                    if (i != level)
                    {
                        IlrIteratedRuleNode.ConditionInfo headCondition =
                            ruleNode.conditionInfos[i];
                        ArrayList tests =
                            (ArrayList)
                            headCondition.levelToJoinTests[level];
                        if (tests != null)
                        {
                            for (int j = 0;
                                 j < hashingInfo.matchingTests.Length;
                                 j++)
                            {
                                tests.Remove(hashingInfo.matchingTests[j]);
                            }
                        }
                    }
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void OptimizeConditionHashingInfo(
            IlrIteratedRuleNode ruleNode,
            int level,
            IlrNetwork network,
            IlrRightNode[] fathers)
        {
            IlrIteratedRuleNode.ConditionInfo conditionInfo =
                ruleNode.conditionInfos[level];
            // Runs only when no hashing info was supplied for this level. A supplied one
            // suppresses the search, whether or not it is accurate.
            if (conditionInfo.hashingInfo == null)
            {
                IlrRtTestCondition targetCondition =
                    (IlrRtTestCondition)ruleNode.rule.GetConditionAt(level);
                ArrayList hashers = new ArrayList();
                // Fills hashers with the ruleset's hashers for the target condition's class. When
                // there are none, nothing is attached.
                network.ruleset.GetHashers(
                    targetCondition.clazz,
                    hashers);
                if (hashers.Count != 0)
                {
                    // Only heads at later levels are tried, so the last level never gains entries
                    // here. For each such head, the first hasher that covers all of its members
                    // wins, and the break skips the rest.
                    for (int i = level + 1; i < ruleNode.level; i++)
                    {
                        IlrRtTestCondition headCondition =
                            (IlrRtTestCondition)ruleNode.rule.GetConditionAt(
                                i);
                        for (int j = 0; j < hashers.Count; j++)
                        {
                            IlrRtHasher hasher = (IlrRtHasher)hashers[j];
                            HeadHashingInfo headInfo =
                                this.OptimizeHeadToConditionHashing(
                                    headCondition,
                                    targetCondition,
                                    hasher);
                            if (headInfo != null)
                            {
                                // The disc node is built from the father at the target level and
                                // keyed by the target-side values. The head-side values go into
                                // the HashingInfo instead.
                                IlrDiscNode discNode =
                                    fathers[level].discNode.CreateDiscNode(
                                        network,
                                        headInfo.hasher,
                                        headInfo.rightKeyValues);
                                IlrIteratedRuleNode.HashingInfo hashingInfo =
                                    new IlrIteratedRuleNode.HashingInfo(
                                        headInfo.leftKeyValues,
                                        headInfo.hasher,
                                        headInfo.rtTests
                                        ,
                                        discNode);
                                // Stored under the head's level, so each later head can have its
                                // own lookup into this target level.
                                conditionInfo.headLevelToHashingInfo[i] =
                                    hashingInfo;
                                break;
                            }
                        }
                    }
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private HeadHashingInfo OptimizeHeadToConditionHashing(
            IlrRtTestCondition headCondition,
            IlrRtTestCondition targetCondition,
            IlrRtHasher hasher)
        {
            HeadHashingInfo hashingInfo = null;
            // Collects candidate pairs, then clears the finder's context. The returned list stays
            // usable because Reset only drops the finder's own reference to it.
            ArrayList pairs =
                this.pairFinder.SearchPair(
                    headCondition,
                    targetCondition,
                    hasher.GetFieldMapping());
            this.pairFinder.Reset();
            int hasherMemberNumber = hasher.GetArgumentNumber();
            // Fewer pairs than hasher members cannot cover them all, so hashingInfo stays null.
            // Otherwise each member needs a pair, matched by reference, and the first matching
            // pair fills slot i. For example, with members a and b and pairs for a, b and a again,
            // slot 0 takes the first a pair and slot 1 takes the b pair. With two pairs that are
            // both for a, the count check passes, but b is not found and null is returned.
            if (pairs.Count >= hasherMemberNumber)
            {
                hashingInfo = new HeadHashingInfo(hasher);
                for (int i = 0; i < hasherMemberNumber; i++)
                {
                    IlrReflectMember hasherMember =
                        hasher.GetFieldMapping()[i];
                    bool found = false;
                    for (int j = 0; j < pairs.Count; j++)
                    {
                        Pair pair = (Pair)pairs[j];
                        if (pair.hasherMember == hasherMember)
                        {
                            hashingInfo.leftKeyValues[i] = pair.leftValue;
                            hashingInfo.rightKeyValues[i] = pair.rightValue;
                            hashingInfo.rtTests[i] = pair.test;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        return null;
                    }
                }
            }
            return hashingInfo;
        }

        /// <summary>
        /// One equality test linking the two conditions. leftValue reads only the head condition,
        /// rightValue reads only the target condition, and hasherMember is the hasher member the
        /// right side resolves to.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private class Pair
        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal IlrRtTest test;
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal IlrRtValue leftValue;
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal IlrRtValue rightValue;
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal IlrReflectMember hasherMember;

            [EditorBrowsable(EditorBrowsableState.Never)]
            internal Pair(
                IlrRtTest test_0,
                IlrRtValue leftValue_1,
                IlrRtValue rightValue_2,
                IlrReflectMember hasherMember_3)
            {
                this.test = test_0;
                this.leftValue = leftValue_1;
                this.rightValue = rightValue_2;
                this.hasherMember = hasherMember_3;
            }
        }

        /// <summary>
        /// Its arrays are sized to the hasher's argument count. Slot i lines up with entry i of the
        /// hasher's field mapping.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private class HeadHashingInfo
        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal IlrRtValue[] leftKeyValues;
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal IlrRtValue[] rightKeyValues;
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal IlrRtTest[] rtTests;
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal IlrRtHasher hasher;

            [EditorBrowsable(EditorBrowsableState.Never)]
            internal HeadHashingInfo(IlrRtHasher hasher_0)
            {
                this.hasher = hasher_0;
                this.leftKeyValues =
                    new IlrRtValue[hasher_0.GetArgumentNumber()];
                this.rightKeyValues =
                    new IlrRtValue[hasher_0.GetArgumentNumber()];
                this.rtTests =
                    new IlrRtTest[hasher_0.GetArgumentNumber()];
            }
        }

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public class PairFinder : IlrDefaultTestExplorer
        {
            /// <summary>
            /// Gathers the conditions a value refers to. ProcessEquality resets it at the end of
            /// every call, so each test starts with an empty collector.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal IlrRtConditionCollector collector;
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal TargetMemberFinder memberFinder;
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal ArrayList pairs;
            /// <summary>
            /// headCondition, targetCondition and hasherMembers form the search context. SearchPair
            /// sets it, the explore overloads read it while the head's tests are visited, and Reset
            /// clears it.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal IlrRtTestCondition headCondition;
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal IlrRtTestCondition targetCondition;
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal IlrReflectMember[] hasherMembers;

            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public PairFinder()
                : base()
            {
                this.memberFinder = new TargetMemberFinder();
                this.collector = new IlrRtConditionCollector();
            }

            /// <include file="documentation/docapi.xml"
            /// path="ILOG.CoreRuleEngine.Engine.PairFinder.SearchPair/doc/*"
            /// />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public ArrayList SearchPair(
                IlrRtTestCondition headCondition_0,
                IlrRtTestCondition targetCondition_1,
                IlrReflectMember[] hasherMembers_2)
            {
                this.headCondition = headCondition_0;
                this.targetCondition = targetCondition_1;
                this.hasherMembers = hasherMembers_2;
                this.pairs = new ArrayList();
                // A class condition is searched through its join tests, and any other test
                // condition through its tests.
                ArrayList tests =
                    headCondition_0 is IlrRtClassCondition
                    ? ((IlrRtClassCondition)headCondition_0).joins
                    : headCondition_0.tests;
                int size = tests.Count;
                for (int i = 0; i < size; i++)
                {
                    IlrRtTest test = (IlrRtTest)tests[i];
                    // Each test dispatches back to one of the ExploreTest overloads below. Test
                    // kinds without an override here go to the base explorer.
                    test.ExploreTest(this);
                }
                return this.pairs;
            }

            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public void Reset()
            {
                this.pairs = null;
                this.headCondition = null;
                this.targetCondition = null;
                this.hasherMembers = null;
            }

            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override object ExploreTest(IlrTrueTest test_0)
            {
                // A true test counts only when its value is a call to an equality method. The
                // receiver and the first argument are then compared as the two sides.
                if (test_0.value_ren is IlrMethodValue)
                {
                    IlrMethodValue methodValue =
                        (IlrMethodValue)test_0.value_ren;
                    if (methodValue.method.IsEqualsMethod())
                    {
                        this.ProcessEquality(
                            test_0,
                            methodValue.objectValue,
                            methodValue.arguments[0]);
                    }
                }
                return null;
            }

            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override object ExploreTest(IlrRtBinaryTest test_0)
            {
                // Only binary tests whose tester kind is 2 are passed on as equalities. Other
                // binary tests add no pair.
                if (test_0.tester.GetKind() == 2)
                {
                    this.ProcessEquality(
                        test_0,
                        test_0.first,
                        test_0.second);
                }
                return null;
            }

            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public void ProcessEquality(
                IlrRtTest test_0,
                IlrRtValue firstArg,
                IlrRtValue secondArg)
            {
                // A pair is kept only when one side reads just the head, the other reads just the
                // target, and the target side resolves to a hasher member. The first branch
                // handles head-then-target order. The second handles target-then-head and swaps
                // the arguments, so leftValue is always the head side.
                this.collector.CollectValue(firstArg);
                if (this.IsHeadLeftValue())
                {
                    this.collector.Reset();
                    this.collector.CollectValue(secondArg);
                    if (this.IsTargetRightValue())
                    {
                        IlrReflectMember rightMember =
                            this.memberFinder.
                            SearchHasherMember(secondArg, this.hasherMembers);
                        if (rightMember != null)
                        {
                            this.pairs.Add(
                                new Pair(
                                    test_0,
                                    firstArg,
                                    secondArg,
                                    rightMember));
                        }
                    }
                }
                else
                {
                    // The collector still holds the first argument's conditions here, so this
                    // check needs no reset before it.
                    if (this.IsTargetRightValue())
                    {
                        IlrReflectMember rightMember2 =
                            this.memberFinder.
                            SearchHasherMember(firstArg, this.hasherMembers);
                        if (rightMember2 != null)
                        {
                            this.collector.Reset();
                            this.collector.CollectValue(secondArg);
                            if (this.IsHeadLeftValue())
                            {
                                this.pairs.Add(
                                    new Pair(
                                        test_0,
                                        secondArg,
                                        firstArg,
                                        rightMember2));
                            }
                        }
                    }
                }
                // Cleared on every path, so the next test starts with an empty collector.
                this.collector.Reset();
            }

            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public bool IsHeadLeftValue()
            {
                // True only when the collected value refers to exactly one condition and that
                // condition is the head. A value reading both conditions, or none, fails.
                return this.collector.Size().Equals(1)
                       && this.collector.GetLastCondition() == this.
                       headCondition;
            }

            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public bool IsTargetRightValue()
            {
                return this.collector.Size().Equals(1)
                       && this.collector.GetLastCondition() == this.
                       targetCondition;
            }
        }

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public class TargetMemberFinder : IlrDefaultValueExplorer
        {
            /// <summary>
            /// Set only while SearchHasherMember runs, and read by SearchMember.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal IlrReflectMember[] hasherMembers;

            /// <include file="documentation/doctechapi.xml"
            /// path="ILOG.CoreRuleEngine.Engine.TargetMemberFinder.SearchHasherMember/doc/*"
            /// />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public IlrReflectMember SearchHasherMember(
                IlrRtValue rtValue,
                IlrReflectMember[] hasherMembers_0)
            {
                this.hasherMembers = hasherMembers_0;
                // ExploreValue dispatches to the overloads below. The result is the matching
                // hasher member, or null.
                IlrReflectMember result =
                    (IlrReflectMember)rtValue.ExploreValue(this);
                this.hasherMembers = null;
                return result;
            }

            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public IlrReflectMember SearchMember(IlrReflectMember member)
            {
                // Matches by reference. Returns the member itself, or null when it is not among
                // the hasher's members.
                for (int i = 0; i < this.hasherMembers.Length; i++)
                {
                    if (member == this.hasherMembers[i])
                    {
                        return member;
                    }
                }
                return null;
            }

            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override object ExploreValue(IlrRtFieldValue value_ren)
            {
                return this.SearchMember(value_ren.field);
            }

            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override object ExploreValue(
                IlrRtComponentPropertyValue arg)
            {
                return this.SearchMember(arg.property);
            }

            /// <exclude />
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override object ExploreValue(
                IlrVariableBinding value_ren)
            {
                // A variable binding is looked through to the value it binds, so a field reached
                // through a binding still matches.
                return value_ren.value_ren.ExploreValue(this);
            }
        }
    }
}
