/*
 * Merges two sequential trees into one by double dispatch. UnifyAux puts the second tree in a
 * field and has the first tree accept this visitor. The Visit overload for the first tree's kind
 * then passes both trees to a per-kind helper, and its answer lands in the result field. Trees
 * that cannot be unified are chained into a sequence, or, in trying mode, raise an exception that
 * makes TryUnify return null. While trying, nested Unify and TryUnify calls build IlrSEQUnif pairs
 * instead of recursing. Per-call state lives in fields, so calls on one instance must not overlap
 * across threads.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
    using System.ComponentModel;
    using ILOG.J2CsMapping;
    using ILOG.CoreRuleEngine.Engine.Sequential.Test;
    using ILOG.CoreRuleEngine.Bom;
    using ILOG.CoreRuleEngine.Engine.Base;
    using ILOG.CoreRuleEngine.Factory;
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQTreeUnifier : IlrSEQTreeVisitor
    {
        /// <summary>
        /// Read only by AreEquivalent for runtime values. When it is null, each value's own
        /// IsEquivalentTo decides instead.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrRtValueEquivalenceSet valueEquivalenceSet;

        /// <summary>
        /// The same computer is handed to the comparator, so both test GetRelationKind paths give
        /// the same answers.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrRtTestRelationKindComputer testRelationKindComputer;

        /// <summary>
        /// Each per-kind helper field below is created in the public constructor and given this
        /// unifier. The matching Visit overload is its only caller in this class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQMemoryForeachUnifier MemoryForeachUnifier;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQMemoryAddUnifier MemoryAddUnifier;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQStoreForeachUnifier StoreForeachUnifier;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQLoadValueUnifier LoadValueUnifier;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQValueForeachUnifier ValueForeachUnifier;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQStoreCollectUnifier StoreCollectUnifier;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQMemoryCollectUnifier MemoryCollectUnifier;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQValueCollectUnifier ValueCollectUnifier;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQCollectorAddUnifier CollectorAddUnifier;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQStoreFindUnifier StoreFindUnifier;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQMemoryFindUnifier MemoryFindUnifier;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQValueFindUnifier ValueFindUnifier;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQFoundUnifier FoundUnifier;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQIfFoundUnifier IfFoundUnifier;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQIfNullUnifier IfNullUnifier;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQIfTestUnifier IfTestUnifier;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQDisjTestsUnifier DisjTestsUnifier;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQIfTypeUnifier IfTypeUnifier;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQDisjTypesUnifier DisjTypesUnifier;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQMapTupleUnifier MapTupleUnifier;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQCallUnifier CallUnifier;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQSubRoutineUnifier SubRoutineUnifier;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQSeqFirstUnifier SeqFirstUnifier;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQSeqSecondUnifier SeqSecondUnifier;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQRandFirstUnifier RandFirstUnifier;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQRandSecondUnifier RandSecondUnifier;

        /// <summary>
        /// Used only by IsBetterUnificationThan, to rank candidate unifications.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQTreeUnificationComparator treeUnificationComparator;

        /// <summary>
        /// A single instance is allocated per unifier and reused for every throw. It only carries
        /// control from UnifyUnrelated back to TryUnify, never data.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQTreeUnifier.UnrelatedException unrelatedException;

        /// <summary>
        /// True only for the duration of the outermost TryUnify. It switches Unify, TryUnify and
        /// UnifyUnrelated into their deferring or throwing behaviour, and is reset in a finally
        /// block even when an exception escapes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool isTrying;

        /// <summary>
        /// Accept passes only the first tree, so the Visit methods read the partner tree from here.
        /// UnifyAux saves and restores it around each call, so a helper's nested unification cannot
        /// leave the outer call looking at the wrong partner.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQTree second;

        /// <summary>
        /// Not saved or restored. A nested call may overwrite it, but each Visit assigns it only
        /// after its helper returns, so UnifyAux reads the outer call's own value right after
        /// Accept.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQTree result;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQTreeUnifier()
        {
            valueEquivalenceSet = null;
            testRelationKindComputer = null;
            MemoryForeachUnifier = null;
            MemoryAddUnifier = null;
            StoreForeachUnifier = null;
            LoadValueUnifier = null;
            ValueForeachUnifier = null;
            StoreCollectUnifier = null;
            MemoryCollectUnifier = null;
            ValueCollectUnifier = null;
            CollectorAddUnifier = null;
            StoreFindUnifier = null;
            MemoryFindUnifier = null;
            ValueFindUnifier = null;
            FoundUnifier = null;
            IfFoundUnifier = null;
            IfNullUnifier = null;
            IfTestUnifier = null;
            DisjTestsUnifier = null;
            IfTypeUnifier = null;
            DisjTypesUnifier = null;
            MapTupleUnifier = null;
            CallUnifier = null;
            SubRoutineUnifier = null;
            SeqFirstUnifier = null;
            SeqSecondUnifier = null;
            RandFirstUnifier = null;
            RandSecondUnifier = null;
            treeUnificationComparator = null;
            unrelatedException = null;
            isTrying = false;
            second = null;
            result = null;
        }

        /// <summary>
        /// Without an equivalence set, value comparison falls back to IlrRtValue.IsEquivalentTo.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQTreeUnifier(IlrRtTestRelationKindComputer testRelationKindComputer_0)
            : this((IlrRtValueEquivalenceSet)null, testRelationKindComputer_0)
        {
        }

        /// <summary>
        /// All helpers, the comparator and the exception are created eagerly here, so each Visit
        /// can rely on its helper field being set.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQTreeUnifier(IlrRtValueEquivalenceSet valueEquivalenceSet_0, IlrRtTestRelationKindComputer testRelationKindComputer_1)
        {
            valueEquivalenceSet = valueEquivalenceSet_0;
            testRelationKindComputer = testRelationKindComputer_1;
            MemoryForeachUnifier = new IlrSEQMemoryForeachUnifier(this);
            MemoryAddUnifier = new IlrSEQMemoryAddUnifier(this);
            StoreForeachUnifier = new IlrSEQStoreForeachUnifier(this);
            LoadValueUnifier = new IlrSEQLoadValueUnifier(this);
            ValueForeachUnifier = new IlrSEQValueForeachUnifier(this);
            StoreCollectUnifier = new IlrSEQStoreCollectUnifier(this);
            MemoryCollectUnifier = new IlrSEQMemoryCollectUnifier(this);
            ValueCollectUnifier = new IlrSEQValueCollectUnifier(this);
            CollectorAddUnifier = new IlrSEQCollectorAddUnifier(this);
            StoreFindUnifier = new IlrSEQStoreFindUnifier(this);
            MemoryFindUnifier = new IlrSEQMemoryFindUnifier(this);
            ValueFindUnifier = new IlrSEQValueFindUnifier(this);
            FoundUnifier = new IlrSEQFoundUnifier(this);
            IfFoundUnifier = new IlrSEQIfFoundUnifier(this);
            IfNullUnifier = new IlrSEQIfNullUnifier(this);
            IfTestUnifier = new IlrSEQIfTestUnifier(this);
            DisjTestsUnifier = new IlrSEQDisjTestsUnifier(this);
            IfTypeUnifier = new IlrSEQIfTypeUnifier(this);
            DisjTypesUnifier = new IlrSEQDisjTypesUnifier(this);
            MapTupleUnifier = new IlrSEQMapTupleUnifier(this);
            CallUnifier = new IlrSEQCallUnifier(this);
            SubRoutineUnifier = new IlrSEQSubRoutineUnifier(this);
            SeqFirstUnifier = new IlrSEQSeqFirstUnifier(this);
            SeqSecondUnifier = new IlrSEQSeqSecondUnifier(this);
            RandFirstUnifier = new IlrSEQRandFirstUnifier(this);
            RandSecondUnifier = new IlrSEQRandSecondUnifier(this);
            treeUnificationComparator = new IlrSEQTreeUnificationComparator(testRelationKindComputer_1);
            unrelatedException = new IlrSEQTreeUnifier.UnrelatedException();
            isTrying = false;
            second = null;
            result = null;
        }

        /// <summary>
        /// Outside trying mode this does a full unification. Inside it, nothing is examined: a null
        /// side yields the other tree, and two non-null trees are wrapped unchanged in an
        /// IlrSEQUnif. Nested pairs therefore never reach UnifyUnrelated, and only the outermost
        /// pair can make a try fail.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQTree Unify(IlrSEQTree first, IlrSEQTree second_0)
        {
            if (isTrying)
            {
                if (first == null)
                {
                    return second_0;
                }
                if (second_0 == null)
                {
                    return first;
                }
                IlrSEQUnif unifNode = new IlrSEQUnif(first, second_0);
                return unifNode;
            }
            return UnifyAux(first, second_0);
        }

        /// <summary>
        /// A null on either side returns the other tree, so UnifyAux(null, null) gives null.
        /// Otherwise a non-unifiable tree goes to UnifyUnrelated, and unifiable pairs are
        /// dispatched to the visitor.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQTree UnifyAux(IlrSEQTree first, IlrSEQTree second_0)
        {
            if (first == null)
            {
                return second_0;
            }
            if (second_0 == null)
            {
                return first;
            }
            // Either side reporting itself non-unifiable is enough to skip every helper.
            if (!first.IsUnifiable() || !second_0.IsUnifiable())
            {
                return UnifyUnrelated(first, second_0);
            }
            // The previous partner is kept because helpers call back into Unify while this call is
            // still in progress.
            IlrSEQTree save = this.second;
            try
            {
                this.second = second_0;
                // Overload resolution on the first tree's runtime type picks the Visit method.
                // That method pairs the first tree with this.second and writes result.
                first.Accept(this);
                return result;
            }
            finally
            {
                this.second = save;
            }
        }

        /// <summary>
        /// Returns the unified tree, or null when the top-level pair is unrelated. If a try is
        /// already running, for example when a helper calls this, it just pairs the trees in an
        /// IlrSEQUnif and leaves isTrying as it was.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQTree TryUnify(IlrSEQTree first, IlrSEQTree second_0)
        {
            if (isTrying)
            {
                IlrSEQUnif unifNode = new IlrSEQUnif(first, second_0);
                return unifNode;
            }
            // Set before UnifyAux so that UnifyUnrelated throws rather than building a sequence,
            // and so that nested Unify calls defer.
            isTrying = true;
            try
            {
                return UnifyAux(first, second_0);
            }
            catch (IlrSEQTreeUnifier.UnrelatedException)
            {
                // Null also comes back from UnifyAux when both inputs are null, so a caller cannot
                // tell that case apart from an unrelated pair by the return value alone.
                return null;
            }
            finally
            {
                // Only the outermost try gets here, because nested calls return early. Clearing
                // the flag restores normal Unify behaviour for later calls.
                isTrying = false;
            }
        }

        /// <summary>
        /// Result codes, as in IlrRtTestRelation: 4 means equal classes, 3 means first is a
        /// supertype of second, 5 means first is a subtype of second, and 1 means unrelated.
        /// Equality is checked first because a class is assignable from itself and would otherwise
        /// give 3.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetRelationKind(IlrReflectClass first, IlrReflectClass second_0)
        {
            if (((object)first).Equals(second_0))
            {
                return 4;
            }
            if (((IlrType)first).IsAssignableFrom(second_0))
            {
                return 3;
            }
            if (((IlrType)second_0).IsAssignableFrom(first))
            {
                return 5;
            }
            return 1;
        }

        /// <summary>
        /// Plain equality only. A subclass and its base class are not equivalent here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool AreEquivalent(IlrReflectClass first, IlrReflectClass second_0)
        {
            return ((object)first).Equals(second_0);
        }

        /// <summary>
        /// Note the argument order: true when first is a subtype of second. It is also true for
        /// equal classes, which GetRelationKind reports as 4 rather than 5.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsSubTypeOf(IlrReflectClass first, IlrReflectClass second_0)
        {
            return ((IlrType)second_0).IsAssignableFrom(first);
        }

        /// <summary>
        /// When an equivalence set was supplied, it alone decides, and the values' own
        /// IsEquivalentTo is not consulted.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool AreEquivalent(IlrRtValue first, IlrRtValue second_0)
        {
            if (valueEquivalenceSet == null)
            {
                return first.IsEquivalentTo(second_0, -1);
            }
            return valueEquivalenceSet.IsEquivalentTo(first, second_0);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetRelationKind(IlrRtTest first, IlrRtTest second_0)
        {
            return testRelationKindComputer.GetRelationKind(first, second_0);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsBetterUnificationThan(IlrSEQTree first, IlrSEQTree second_0)
        {
            return treeUnificationComparator.IsBetterUnificationThan(first, second_0);
        }

        /// <summary>
        /// The overload is picked by static argument types. A sequence in the first position goes
        /// to SeqSecondUnifier and one in the second position to SeqFirstUnifier, and the Rand
        /// overloads below are paired the same crosswise way.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQTree UnifySeq(IlrSEQSeq first, IlrSEQTree second_0)
        {
            return SeqSecondUnifier.UnifySeq(first, second_0);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQTree UnifySeq(IlrSEQTree first, IlrSEQSeq second_0)
        {
            return SeqFirstUnifier.UnifySeq(first, second_0);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQTree UnifyRand(IlrSEQRand first, IlrSEQTree second_0)
        {
            return RandSecondUnifier.UnifyRand(first, second_0);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQTree UnifyRand(IlrSEQTree first, IlrSEQRand second_0)
        {
            return RandFirstUnifier.UnifyRand(first, second_0);
        }

        /// <summary>
        /// The node's two halves are merged first, then the merge is unified with the other tree.
        /// With first = Unif(A, B) and second C, outside trying this is Unify(Unify(A, B), C).
        /// Inside trying, Unify(A, B) just builds Unif(A, B), so the answer is Unif(Unif(A, B), C).
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQTree UnifyUnif(IlrSEQUnif first, IlrSEQTree second_0)
        {
            IlrSEQTree firstFirst = first.GetFirstTree();
            IlrSEQTree firstCs = first.GetSecondTree();
            IlrSEQTree unionFirstCs = Unify(firstFirst, firstCs);
            IlrSEQTree result = Unify(unionFirstCs, second_0);
            return result;
        }

        /// <summary>
        /// Mirror of the overload above: for first A and second Unif(B, C), this computes Unify(A,
        /// Unify(B, C)).
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQTree UnifyUnif(IlrSEQTree first, IlrSEQUnif second_0)
        {
            IlrSEQTree secondFirst = second_0.GetFirstTree();
            IlrSEQTree secondCs = second_0.GetSecondTree();
            IlrSEQTree unionSecondCs = Unify(secondFirst, secondCs);
            IlrSEQTree result = Unify(first, unionSecondCs);
            return result;
        }

        /// <summary>
        /// In trying mode the shared exception unwinds every frame up to TryUnify, which returns
        /// null. Otherwise both trees are kept in a new sequence, first before second, so unifying
        /// unrelated A and B yields Seq[A, B].
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQTree UnifyUnrelated(IlrSEQTree first, IlrSEQTree second_0)
        {
            if (isTrying)
            {
                throw unrelatedException;
            }
            IlrSEQSeq seq = new IlrSEQSeq();
            seq.AddTree(first);
            seq.AddTree(second_0);
            return seq;
        }

        /// <summary>
        /// Each Visit below forwards its node and the current partner from this.second to the
        /// matching helper or method, and stores the answer in result for UnifyAux to return.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQMemoryForeach first)
        {
            result = MemoryForeachUnifier.UnifyMemoryForeach(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQMemoryAdd first)
        {
            result = MemoryAddUnifier.UnifyMemoryAdd(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQStoreForeach first)
        {
            result = StoreForeachUnifier.UnifyStoreForeach(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQLoadValue first)
        {
            result = LoadValueUnifier.UnifyLoadValue(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQValueForeach first)
        {
            result = ValueForeachUnifier.UnifyValueForeach(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQStoreCollect first)
        {
            result = StoreCollectUnifier.UnifyStoreCollect(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQMemoryCollect first)
        {
            result = MemoryCollectUnifier.UnifyMemoryCollect(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQValueCollect first)
        {
            result = ValueCollectUnifier.UnifyValueCollect(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQCollectorAdd first)
        {
            result = CollectorAddUnifier.UnifyCollectorAdd(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQStoreFind first)
        {
            result = StoreFindUnifier.UnifyStoreFind(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQMemoryFind first)
        {
            result = MemoryFindUnifier.UnifyMemoryFind(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQValueFind first)
        {
            result = ValueFindUnifier.UnifyValueFind(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQFound first)
        {
            result = FoundUnifier.UnifyFound(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQIfFound first)
        {
            result = IfFoundUnifier.UnifyIfFound(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQIfNull first)
        {
            result = IfNullUnifier.UnifyIfNull(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQIfTest first)
        {
            result = IfTestUnifier.UnifyIfTest(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQDisjTests first)
        {
            result = DisjTestsUnifier.UnifyDisjTests(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQIfType first)
        {
            result = IfTypeUnifier.UnifyIfType(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQDisjTypes first)
        {
            result = DisjTypesUnifier.UnifyDisjTypes(first, second);
        }

        /// <summary>
        /// Actions never merge with anything. Whatever the partner, they go through UnifyUnrelated,
        /// which gives a sequence or, while trying, a failed try.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQAction first)
        {
            result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQMapTuple first)
        {
            result = MapTupleUnifier.UnifyMapTuple(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQCall first)
        {
            result = CallUnifier.UnifyCall(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQSubRoutine first)
        {
            result = SubRoutineUnifier.UnifySubRoutine(first, second);
        }

        /// <summary>
        /// Sequences, random groups and unification pairs are handled by this class's own overloads
        /// rather than directly by a helper field. The Seq and Rand overloads then reach their
        /// helpers.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQSeq first)
        {
            result = UnifySeq(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQRand first)
        {
            result = UnifyRand(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Visit(IlrSEQUnif first)
        {
            result = UnifyUnif(first, second);
        }

        /// <summary>
        /// Used purely as a control-flow signal between UnifyUnrelated and TryUnify. It carries no
        /// message or state, so one instance per unifier can be rethrown repeatedly.
        /// </summary>
        [System.Serializable]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public class UnrelatedException : RuntimeException
        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            public UnrelatedException()
                : base()
            {
            }
        }
    }
}
