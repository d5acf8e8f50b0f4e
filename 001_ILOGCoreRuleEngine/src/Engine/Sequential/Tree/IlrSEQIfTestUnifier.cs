/*
 * Merges a conditional node that branches on one test with a second tree, giving one tree that
 * does the work of both. UnifyIfTest stores the conditional node in a field and calls Accept on
 * the second tree. The Visit overload for that tree's node kind then writes the merged tree into
 * the result field, and UnifyIfTest returns it. Most node kinds go to UnifyUnrelated, and
 * sequence, rand and unif nodes go to base helpers. A second single test, or a list of disjoint
 * tests, is merged by comparing tests with GetRelationKind, whose kinds 1 to 5 choose how the
 * branches pair up, with sub-merges done through Unify.
 */
using System.ComponentModel;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
    /// <summary>
    /// Visitor over the second operand; the conditional operand and the merged tree pass between
    /// UnifyIfTest and the Visit overload it triggers through instance fields rather than through
    /// parameters or return values.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQIfTestUnifier : IlrSEQSecondTreeUnifier
    {
        /// <summary>
        /// Conditional node currently being merged; UnifyIfTest sets it for the length of one call,
        /// and every Visit overload reads it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQIfTest first;

        /// <summary>
        /// Merged tree written by whichever Visit overload Accept selects and read back by
        /// UnifyIfTest; it is not cleared between calls, so it holds the last merge until the next
        /// visit overwrites it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQTree result;

        /// <summary>
        /// Parameterless constructor chains to the public one with no main unifier.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQIfTestUnifier()
            : this(null)
        {
        }

        /// <summary>
        /// Both fields start null; UnifyIfTest must set first before any Visit overload runs, since
        /// each of them reads it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQIfTestUnifier(IlrSEQTreeUnifier mainUnifier)
            : base(mainUnifier)
        {
            this.first = null;
            this.result = null;
        }

        /// <summary>
        /// Entry point for a merge: returns the single tree that combines first with second, as
        /// chosen by the Visit overload for second's node kind.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQTree UnifyIfTest(IlrSEQIfTest first, IlrSEQTree second)
        {
            // The previous operand is saved and restored in finally, so a nested UnifyIfTest on
            // this same instance, reached through Unify during a visit, leaves the outer operand
            // intact, including when a visit throws.
            IlrSEQIfTest ifTest = this.first;
            try
            {
                this.first = first;
                // Double dispatch: second calls back the Visit overload for its own node kind, and
                // that overload sets result.
                second.Accept(this);
            }
            finally
            {
                this.first = ifTest;
            }
            // Read after first is restored; the visit that returned last wrote it, so any nested
            // call's result has already been replaced.
            return this.result;
        }

        /// <summary>
        /// This and the other node kinds that carry no test to compare with first's test are merged
        /// by UnifyUnrelated.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQMemoryForeach second)
        {
            this.result = this.UnifyUnrelated(this.first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQMemoryAdd second)
        {
            this.result = this.UnifyUnrelated(this.first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQStoreForeach second)
        {
            this.result = this.UnifyUnrelated(this.first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQLoadValue second)
        {
            this.result = this.UnifyUnrelated(this.first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQValueForeach second)
        {
            this.result = this.UnifyUnrelated(this.first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQStoreCollect second)
        {
            this.result = this.UnifyUnrelated(this.first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQMemoryCollect second)
        {
            this.result = this.UnifyUnrelated(this.first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQValueCollect second)
        {
            this.result = this.UnifyUnrelated(this.first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQCollectorAdd second)
        {
            this.result = this.UnifyUnrelated(this.first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQStoreFind second)
        {
            this.result = this.UnifyUnrelated(this.first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQMemoryFind second)
        {
            this.result = this.UnifyUnrelated(this.first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQValueFind second)
        {
            this.result = this.UnifyUnrelated(this.first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQFound second)
        {
            this.result = this.UnifyUnrelated(this.first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQIfFound second)
        {
            this.result = this.UnifyUnrelated(this.first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQIfNull second)
        {
            this.result = this.UnifyUnrelated(this.first, second);
        }

        /// <summary>
        /// Both nodes branch on a test; GetRelationKind of first's test against second's test
        /// decides how the two pairs of branches combine, and any kind other than 1 to 5 falls back
        /// to UnifyUnrelated.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQIfTest second)
        {
            ILOG.CoreRuleEngine.Engine.Base.IlrRtTest test = this.first.GetTest();
            IlrSEQTree trueTree = this.first.GetTrueTree();
            IlrSEQTree falseTree = this.first.GetFalseTree();
            ILOG.CoreRuleEngine.Engine.Base.IlrRtTest test2 = second.GetTest();
            int baseRelationKind = this.GetRelationKind(test, test2);
            int num = baseRelationKind;
            switch (num)
            {
                // Kind 1 yields a disjoint-test list: first's test leads to first's true tree
                // merged with second's false tree, second's test leads to first's false tree
                // merged with second's true tree, and both false trees merged form the default.
                // The same kind sends a list entry to UnifyDISJOINT.
                case 1:
                    {
                        IlrSEQTree trueTree2 = second.GetTrueTree();
                        IlrSEQTree falseTree2 = second.GetFalseTree();
                        IlrSEQTree tree = this.Unify(trueTree, falseTree2);
                        IlrSEQTree tree2 = this.Unify(falseTree, trueTree2);
                        IlrSEQTree tree3 = this.Unify(falseTree, falseTree2);
                        IlrSEQDisjTests ilrSEQDisjTests = new IlrSEQDisjTests();
                        ilrSEQDisjTests.AddEntry(test, tree);
                        ilrSEQDisjTests.AddEntry(test2, tree2);
                        ilrSEQDisjTests.SetFalseTree(tree3);
                        this.result = ilrSEQDisjTests;
                        return;
                    }
                // Kind 2 keeps only first's test: its true branch is merged with second's false
                // branch and its false branch with second's true branch, so second's test is not
                // evaluated again. UnifyCOMPLEMENT pairs a list entry the same way.
                case 2:
                    {
                        IlrSEQTree trueTree3 = second.GetTrueTree();
                        IlrSEQTree falseTree3 = second.GetFalseTree();
                        IlrSEQTree tree4 = this.Unify(trueTree, falseTree3);
                        IlrSEQTree tree5 = this.Unify(falseTree, trueTree3);
                        IlrSEQIfTest ilrSEQIfTest = new IlrSEQIfTest(test, tree4, tree5);
                        this.result = ilrSEQIfTest;
                        return;
                    }
                // Kind 3 places all of second, still testing its own condition, under first's true
                // branch, while first's false branch is merged only with second's false branch.
                case 3:
                    {
                        IlrSEQTree falseTree4 = second.GetFalseTree();
                        IlrSEQTree tree6 = this.Unify(trueTree, second);
                        IlrSEQTree tree7 = this.Unify(falseTree, falseTree4);
                        IlrSEQIfTest ilrSEQIfTest2 = new IlrSEQIfTest(test, tree6, tree7);
                        this.result = ilrSEQIfTest2;
                        return;
                    }
                // Kind 4 pairs branches directly, true with true and false with false, under
                // first's test alone.
                case 4:
                    {
                        IlrSEQTree tree6b = second.GetTrueTree();
                        IlrSEQTree falseTreeB = second.GetFalseTree();
                        IlrSEQTree b1Tree = this.Unify(trueTree, tree6b);
                        IlrSEQTree b2Tree = this.Unify(falseTree, falseTreeB);
                        IlrSEQIfTest ilrSEQIfTestB = new IlrSEQIfTest(test, b1Tree, b2Tree);
                        this.result = ilrSEQIfTestB;
                        return;
                    }
                // Kind 5 mirrors kind 3 with second's test on top: all of first, including its own
                // test, goes under second's true branch, and first's false branch meets second's
                // false branch.
                case 5:
                    {
                        IlrSEQTree trueTreeC = second.GetTrueTree();
                        IlrSEQTree falseTreeC = second.GetFalseTree();
                        IlrSEQTree c1Tree = this.Unify(this.first, trueTreeC);
                        IlrSEQTree c2Tree = this.Unify(falseTree, falseTreeC);
                        IlrSEQIfTest ilrSEQIfTestC = new IlrSEQIfTest(test2, c1Tree, c2Tree);
                        this.result = ilrSEQIfTestC;
                        return;
                    }
                default:
                    this.result = this.UnifyUnrelated(this.first, second);
                    return;
            }
        }

        /// <summary>
        /// Classifies every entry against first's test. Kinds 2, 4 and 5 stop at the first such
        /// entry and pass the iterator, still on that entry, to a dedicated merge; kind 1 is
        /// counted; kind 3 marks the entry's index; any other kind falls back to UnifyUnrelated at
        /// once. Kinds [1, 3, 3] give num = 1 and bits {1, 2}, leading to UnifySUPERTEST; kinds [1,
        /// 1] give num = 2 = entryCount and UnifyDISJOINT.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQDisjTests second)
        {
            ILOG.CoreRuleEngine.Engine.Base.IlrRtTest test = this.first.GetTest();
            int entryCount = second.GetEntryCount();
            // Number of entries of kind 1 seen so far.
            int num = 0;
            // Marks, by position, the entries of kind 3 for UnifySUPERTEST.
            BitSet bitSet = new BitSet(entryCount);
            for (IlrSEQDisjTests.Iterator iterator = second.GetIterator(); iterator.HasEntry(); iterator.Next())
            {
                IlrSEQDisjTests.Entry entry = iterator.GetEntry();
                ILOG.CoreRuleEngine.Engine.Base.IlrRtTest test2 = entry.GetTest();
                int baseRelationKind = this.GetRelationKind(test, test2);
                int num2 = baseRelationKind;
                switch (num2)
                {
                    default:
                        this.result = this.UnifyUnrelated(this.first, second);
                        return;
                    case 1:
                        num++;
                        continue;
                    case 2:
                        this.result = this.UnifyCOMPLEMENT(this.first, second, iterator);
                        return;
                    case 3:
                        bitSet.Set(iterator.GetIndex());
                        continue;
                    case 4:
                        this.result = this.UnifyEQUIVALENT(this.first, second, iterator);
                        return;
                    case 5:
                        this.result = this.UnifySUBTEST(this.first, second, iterator);
                        return;
                }
            }
            // Also true for a list with no entries (0 == 0), which is then merged by
            // UnifyDISJOINT.
            if (num == entryCount)
            {
                this.result = this.UnifyDISJOINT(this.first, second);
                return;
            }
            // Reached only when every entry had kind 1 or 3 and at least one had kind 3; the kind
            // 1 entries stay unmarked.
            this.result = this.UnifySUPERTEST(this.first, second, bitSet);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQIfType second)
        {
            this.result = this.UnifyUnrelated(this.first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQDisjTypes second)
        {
            this.result = this.UnifyUnrelated(this.first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQAction second)
        {
            this.result = this.UnifyUnrelated(this.first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQMapTuple second)
        {
            this.result = this.UnifyUnrelated(this.first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQCall second)
        {
            this.result = this.UnifyUnrelated(this.first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQSubRoutine second)
        {
            this.result = this.UnifyUnrelated(this.first, second);
        }

        /// <summary>
        /// Sequence, rand and unif nodes are merged by base helpers instead of by comparing tests.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQSeq second)
        {
            this.result = this.UnifySeq(this.first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQRand second)
        {
            this.result = this.UnifyRand(this.first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQUnif second)
        {
            this.result = this.UnifyUnif(this.first, second);
        }

        /// <summary>
        /// Used when every entry of second has kind 1 against first's test.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQTree UnifyDISJOINT(IlrSEQIfTest first, IlrSEQDisjTests second)
        {
            ILOG.CoreRuleEngine.Engine.Base.IlrRtTest test = first.GetTest();
            IlrSEQTree trueTree = first.GetTrueTree();
            IlrSEQTree falseTree = first.GetFalseTree();
            IlrSEQTree falseTree2 = second.GetFalseTree();
            // With no false branch on first, a copy of second made by the IlrSEQDisjTests(second)
            // constructor gets one more entry: first's test, leading to first's true tree merged
            // with second's false tree.
            if (falseTree == null)
            {
                falseTree2 = this.Unify(trueTree, falseTree2);
                IlrSEQDisjTests ilrSEQDisjTests = new IlrSEQDisjTests(second);
                ilrSEQDisjTests.AddEntry(test, falseTree2);
                return ilrSEQDisjTests;
            }
            // Whichever disjoint test fires, first's test is false there. So every entry is merged
            // with first's false tree, while first's true tree is merged with second's false tree
            // on its own new entry.
            IlrSEQTree tree = this.Unify(falseTree, falseTree2);
            IlrSEQDisjTests ilrSEQDisjTests2 = new IlrSEQDisjTests();
            for (IlrSEQDisjTests.Iterator iterator = second.GetIterator(); iterator.HasEntry(); iterator.Next())
            {
                IlrSEQDisjTests.Entry entry = iterator.GetEntry();
                ILOG.CoreRuleEngine.Engine.Base.IlrRtTest test2 = entry.GetTest();
                IlrSEQTree trueTree2 = entry.GetTrueTree();
                IlrSEQTree tree2 = this.Unify(falseTree, trueTree2);
                ilrSEQDisjTests2.AddEntry(test2, tree2);
            }
            // first's own entry comes after all of second's entries.
            ilrSEQDisjTests2.AddEntry(test, this.Unify(trueTree, falseTree2));
            ilrSEQDisjTests2.SetFalseTree(tree);
            return ilrSEQDisjTests2;
        }

        /// <summary>
        /// Used when the entry at iterator has kind 4. Builds a list with every entry of second in
        /// order: the matching entry is merged with first's true tree, all others with first's
        /// false tree, and the default is both false trees merged. iterator must point at an entry
        /// of this same list, because a fresh iterator is walked with Reaches until it gets to that
        /// position.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQTree UnifyEQUIVALENT(IlrSEQIfTest first, IlrSEQDisjTests second, IlrSEQDisjTests.Iterator iterator)
        {
            IlrSEQDisjTests ilrSEQDisjTests = new IlrSEQDisjTests();
            IlrSEQTree trueTree = first.GetTrueTree();
            IlrSEQTree falseTree = first.GetFalseTree();
            IlrSEQTree falseTree2 = second.GetFalseTree();
            IlrSEQTree tree = this.Unify(falseTree, falseTree2);
            IlrSEQDisjTests.Iterator iterator2 = second.GetIterator();
            // Entries before the matching one.
            while (!iterator2.Reaches(iterator))
            {
                IlrSEQDisjTests.Entry entry = iterator2.GetEntry();
                ILOG.CoreRuleEngine.Engine.Base.IlrRtTest test = entry.GetTest();
                IlrSEQTree trueTree2 = entry.GetTrueTree();
                IlrSEQTree tree2 = this.Unify(falseTree, trueTree2);
                ilrSEQDisjTests.AddEntry(test, tree2);
                iterator2.Next();
            }
            // The matching entry takes first's true tree.
            IlrSEQDisjTests.Entry entry2 = iterator2.GetEntry();
            ILOG.CoreRuleEngine.Engine.Base.IlrRtTest test2 = entry2.GetTest();
            IlrSEQTree trueTree3 = entry2.GetTrueTree();
            IlrSEQTree tree3 = this.Unify(trueTree, trueTree3);
            ilrSEQDisjTests.AddEntry(test2, tree3);
            iterator2.Next();
            // Entries after the matching one.
            while (iterator2.HasEntry())
            {
                IlrSEQDisjTests.Entry entry3 = iterator2.GetEntry();
                ILOG.CoreRuleEngine.Engine.Base.IlrRtTest test3 = entry3.GetTest();
                IlrSEQTree trueTree4 = entry3.GetTrueTree();
                IlrSEQTree tree4 = this.Unify(falseTree, trueTree4);
                ilrSEQDisjTests.AddEntry(test3, tree4);
                iterator2.Next();
            }
            ilrSEQDisjTests.SetFalseTree(tree);
            return ilrSEQDisjTests;
        }

        /// <summary>
        /// Used for kind 2, mirroring UnifyEQUIVALENT with the branches swapped: the matching entry
        /// is merged with first's false tree, while every other entry and the default are merged
        /// with first's true tree. The same precondition on iterator holds, since a fresh iterator
        /// is walked with Reaches to its position.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQTree UnifyCOMPLEMENT(IlrSEQIfTest first, IlrSEQDisjTests second, IlrSEQDisjTests.Iterator iterator)
        {
            IlrSEQDisjTests ilrSEQDisjTests = new IlrSEQDisjTests();
            IlrSEQTree trueTree = first.GetTrueTree();
            IlrSEQTree falseTree = first.GetFalseTree();
            IlrSEQTree falseTree2 = second.GetFalseTree();
            IlrSEQTree tree = this.Unify(trueTree, falseTree2);
            IlrSEQDisjTests.Iterator iterator2 = second.GetIterator();
            while (!iterator2.Reaches(iterator))
            {
                IlrSEQDisjTests.Entry entry = iterator2.GetEntry();
                ILOG.CoreRuleEngine.Engine.Base.IlrRtTest test = entry.GetTest();
                IlrSEQTree trueTree2 = entry.GetTrueTree();
                IlrSEQTree tree2 = this.Unify(trueTree, trueTree2);
                ilrSEQDisjTests.AddEntry(test, tree2);
                iterator2.Next();
            }
            IlrSEQDisjTests.Entry entry2 = iterator2.GetEntry();
            ILOG.CoreRuleEngine.Engine.Base.IlrRtTest test2 = entry2.GetTest();
            IlrSEQTree trueTree3 = entry2.GetTrueTree();
            IlrSEQTree tree3 = this.Unify(falseTree, trueTree3);
            ilrSEQDisjTests.AddEntry(test2, tree3);
            iterator2.Next();
            while (iterator2.HasEntry())
            {
                IlrSEQDisjTests.Entry entry3 = iterator2.GetEntry();
                ILOG.CoreRuleEngine.Engine.Base.IlrRtTest test3 = entry3.GetTest();
                IlrSEQTree trueTree4 = entry3.GetTrueTree();
                IlrSEQTree tree4 = this.Unify(trueTree, trueTree4);
                ilrSEQDisjTests.AddEntry(test3, tree4);
                iterator2.Next();
            }
            ilrSEQDisjTests.SetFalseTree(tree);
            return ilrSEQDisjTests;
        }

        /// <summary>
        /// Used for kind 5. The matching entry keeps its test and receives all of first, and the
        /// entries before and after it keep their order.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQTree UnifySUBTEST(IlrSEQIfTest first, IlrSEQDisjTests second, IlrSEQDisjTests.Iterator iterator)
        {
            IlrSEQDisjTests ilrSEQDisjTests = new IlrSEQDisjTests();
            // first's test fails wherever the matching entry does not hold, so first's false tree
            // comes before the other entries and the false tree.
            IlrSEQTree firstFalseTree = first.GetFalseTree();
            IlrSEQTree falseTree = this.Unify(firstFalseTree, second.GetFalseTree());
            IlrSEQDisjTests.Iterator iterator2 = second.GetIterator();
            while (!iterator2.Reaches(iterator))
            {
                IlrSEQDisjTests.Entry entry = iterator2.GetEntry();
                ilrSEQDisjTests.AddEntry(entry.GetTest(), this.Unify(firstFalseTree, entry.GetTrueTree()));
                iterator2.Next();
            }
            IlrSEQDisjTests.Entry entry2 = iterator2.GetEntry();
            ILOG.CoreRuleEngine.Engine.Base.IlrRtTest test = entry2.GetTest();
            IlrSEQTree trueTree = entry2.GetTrueTree();
            // Merged with the whole node rather than its true tree, so first's test is still
            // evaluated inside this entry.
            IlrSEQTree tree = this.Unify(first, trueTree);
            ilrSEQDisjTests.AddEntry(test, tree);
            iterator2.Next();
            while (iterator2.HasEntry())
            {
                IlrSEQDisjTests.Entry entry3 = iterator2.GetEntry();
                ilrSEQDisjTests.AddEntry(entry3.GetTest(), this.Unify(firstFalseTree, entry3.GetTrueTree()));
                iterator2.Next();
            }
            ilrSEQDisjTests.SetFalseTree(falseTree);
            return ilrSEQDisjTests;
        }

        /// <summary>
        /// Used for a mix of kind 1 and kind 3 entries, with superIndexes marking the kind 3 ones
        /// by position.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQTree UnifySUPERTEST(IlrSEQIfTest first, IlrSEQDisjTests second, BitSet superIndexes)
        {
            int count = this.GetCount(superIndexes, true);
            // With nothing marked there is nothing to place under first's true branch, so the
            // trees are merged as unrelated.
            if (count == 0)
            {
                return this.UnifyUnrelated(first, second);
            }
            ILOG.CoreRuleEngine.Engine.Base.IlrRtTest test = first.GetTest();
            IlrSEQTree trueTree = first.GetTrueTree();
            IlrSEQTree falseTree = first.GetFalseTree();
            int entryCount = second.GetEntryCount();
            // If every entry implies first's test, the entire disjunction sits under first's true
            // branch, and first's false branch is merged with second's false tree.
            if (count == entryCount)
            {
                IlrSEQTree tree = this.Unify(trueTree, second);
                IlrSEQIfTest ilrSEQIfTest = new IlrSEQIfTest(test, tree, this.Unify(falseTree, second.GetFalseTree()));
                return ilrSEQIfTest;
            }
            IlrSEQTree falseTree2 = second.GetFalseTree();
            System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
            System.Collections.ArrayList arrayList2 = new System.Collections.ArrayList();
            for (IlrSEQDisjTests.Iterator iterator = second.GetIterator(); iterator.HasEntry(); iterator.Next())
            {
                IlrSEQDisjTests.Entry entry = iterator.GetEntry();
                int index = iterator.GetIndex();
                if (superIndexes.Get(index))
                {
                    ILOG.J2CsMapping.Collections.Collections.Add(arrayList, entry);
                }
                else
                {
                    ILOG.J2CsMapping.Collections.Collections.Add(arrayList2, entry);
                }
            }
            // Each half is rebuilt by MakeDisjTests with second's false tree as its default, so
            // that false tree is present in both halves; marked entries go under first's true
            // branch and unmarked under its false branch. Entries A, B and C with bits {0, 2} give
            // [A, C] under true and [B] under false.
            IlrSEQTree leftTree = this.MakeDisjTests(arrayList, falseTree2);
            IlrSEQTree rightTree = this.MakeDisjTests(arrayList2, falseTree2);
            IlrSEQTree tree2 = this.Unify(trueTree, leftTree);
            IlrSEQTree tree3 = this.Unify(falseTree, rightTree);
            IlrSEQIfTest ilrSEQIfTest2 = new IlrSEQIfTest(test, tree2, tree3);
            return ilrSEQIfTest2;
        }
    }
}
