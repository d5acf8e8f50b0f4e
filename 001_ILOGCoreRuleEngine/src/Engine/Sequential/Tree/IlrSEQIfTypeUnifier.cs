/*
 * Merges an IlrSEQIfType node, held as the left operand, with any other sequential tree node into
 * one tree, using visitor double dispatch on the right-hand node. UnifyIfType stores the left node
 * in a field, lets the right node's Accept pick a Visit overload, and returns the tree that
 * overload stores in result. Two IlrSEQIfType nodes on the same index are combined according to
 * the kind GetRelationKind returns for their types; a different index, or most other node kinds,
 * fall back to UnifyUnrelated. Against an IlrSEQDisjTypes the entries are classified one by one,
 * and the pair goes to one of the UnifyDISJOINT, UnifyEQUIVALENT, UnifyCOMPLEMENT, UnifySUBTEST or
 * UnifySUPERTEST builders, which rebuild the branches through recursive Unify calls.
 */
using System.Collections;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Factory;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQIfTypeUnifier : IlrSEQSecondTreeUnifier
    {
        /// <summary>
        /// Left-hand node of the merge in progress; it is set only for the duration of UnifyIfType
        /// and then restored, so on a fresh instance it is null outside a call.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrSEQIfType first;
        
        /// <summary>
        /// Output slot written by whichever Visit overload runs; UnifyIfType reads it right after
        /// Accept, and it is never cleared between calls.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrSEQTree result;
        
        /// <summary>
        /// Parameterless form passes a null main unifier to the base.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQIfTypeUnifier() : this(null) {}
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQIfTypeUnifier(IlrSEQTreeUnifier mainUnifier) : base(mainUnifier)
        {
            this.first = null;
            this.result = null;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQTree UnifyIfType(IlrSEQIfType first, IlrSEQTree second)
        {
            // The current left operand is saved so that a nested UnifyIfType on this same
            // instance, reached through the recursive Unify calls inside a Visit, hands it back in
            // the finally block. result needs no such restore, because each Visit assigns it only
            // after its own recursive calls have returned.
            IlrSEQIfType localFirst = this.first;
            try
            {
                this.first = first;
                // Accept calls back the Visit overload matching the right node's runtime class,
                // and that overload stores the merged tree in result.
                second.Accept(this);
            }
            finally
            {
                this.first = localFirst;
            }
            return this.result;
        }
        
        /// <summary>
        /// Every right-hand kind handled from here down, except IlrSEQIfType, IlrSEQDisjTypes and
        /// the Seq, Rand and Unif nodes, is merged through UnifyUnrelated without inspecting its
        /// contents.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQMemoryForeach second)
        {
            this.result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQMemoryAdd second)
        {
            this.result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQStoreForeach second)
        {
            this.result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQLoadValue second)
        {
            this.result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQValueForeach second)
        {
            this.result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQStoreCollect second)
        {
            this.result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQMemoryCollect second)
        {
            this.result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQValueCollect second)
        {
            this.result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQCollectorAdd second)
        {
            this.result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQStoreFind second)
        {
            this.result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQMemoryFind second)
        {
            this.result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQValueFind second)
        {
            this.result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQFound second)
        {
            this.result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQIfFound second)
        {
            this.result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQIfNull second)
        {
            this.result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQIfTest second)
        {
            this.result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQDisjTests second)
        {
            this.result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQIfType second)
        {
            // Nodes on different indexes are never combined structurally; the type relation only
            // matters when both read the same index.
            int firstIndex = this.first.GetIndex();
            int secondIndex = second.GetIndex();
            if (firstIndex != secondIndex)
            {
                this.result = UnifyUnrelated(first, second);
                return;
            }
            // This GetType is the node's own accessor yielding an IlrReflectClass, not the CLR
            // runtime type of the node.
            IlrReflectClass firstType = first.GetType();
            IlrSEQTree firstTrueTree = first.GetTrueTree();
            IlrSEQTree firstFalseTree = first.GetFalseTree();
            IlrReflectClass secondType = second.GetType();
            // Each case rebuilds the branches from what its kind implies; any kind outside 1 to 5
            // falls back to UnifyUnrelated.
            int kind = GetRelationKind(firstType, secondType);
            switch (kind)
            {
                // Kind 1 builds one multi-way node on the shared index: the first type's entry
                // merges the first true tree with the second false tree, the second type's entry
                // mirrors that, and the overall false tree merges both false trees, so a match on
                // one type is treated as a failure of the other node.
                case 1:
                {
                    IlrSEQTree secondTrueTree = second.GetTrueTree();
                    IlrSEQTree secondFalseTree = second.GetFalseTree();
                    IlrSEQTree tree1 = Unify(firstTrueTree, secondFalseTree);
                    IlrSEQTree tree2 = Unify(secondTrueTree, firstFalseTree);
                    IlrSEQTree tree3 = Unify(firstFalseTree, secondFalseTree);
                    IlrSEQDisjTypes disjTypesTest = new IlrSEQDisjTypes(
                        firstIndex);
                    disjTypesTest.AddEntry(firstType, tree1);
                    disjTypesTest.AddEntry(secondType, tree2);
                    disjTypesTest.SetFalseTree(tree3);
                    result = disjTypesTest;
                    return;
                }
                // Kind 2 keeps a single node on the first type whose true branch also takes the
                // second false tree and whose false branch takes the second true tree, reading the
                // second node as the negation of the first.
                case 2:
                {
                    IlrSEQTree secondTrueTree = second.GetTrueTree();
                    IlrSEQTree secondFalseTree = second.GetFalseTree();
                    IlrSEQTree tree1 = Unify(firstTrueTree, secondFalseTree);
                    IlrSEQTree tree2 = Unify(secondTrueTree, firstFalseTree);
                    IlrSEQIfType res = new IlrSEQIfType(firstIndex, firstType,
                            tree1, tree2);
                    result = res;
                    return;
                }
                // Kind 3 nests the whole second node under the first true branch and merges only
                // the two false trees on the other side, so the second node is reached only after
                // the first type has matched.
                case 3:
                {
	                IlrSEQTree secondFalseTree = second.GetFalseTree();
                    IlrSEQTree tree1 = Unify(firstTrueTree, second);
                    IlrSEQTree tree2 = Unify(firstFalseTree, secondFalseTree);
                    IlrSEQIfType res = new IlrSEQIfType(firstIndex, firstType,
                            tree1, tree2);
                    result = res;
                    return;
                }
                // Kind 4 merges the two nodes branch by branch, true with true and false with
                // false, under the first type.
                case 4:
                {
                    IlrSEQTree secondTrueTree = second.GetTrueTree();
                    IlrSEQTree secondFalseTree = second.GetFalseTree();
                    IlrSEQTree execTree1Test = Unify(firstTrueTree, secondTrueTree);
                    IlrSEQTree execTree2Test = Unify(firstFalseTree, secondFalseTree);
                    IlrSEQIfType res = new IlrSEQIfType(firstIndex, firstType,
                            execTree1Test, execTree2Test);
                    result = res;
                    return;
                }
                // Kind 5 mirrors kind 3 with the roles swapped: the node is rebuilt on the second
                // type and the whole first node goes under its true branch.
                case 5:
                {
                    IlrSEQTree secondTrueTree = second.GetTrueTree();
                    IlrSEQTree secondFalseTree = second.GetFalseTree();
                    IlrSEQTree tree1 = Unify(first, secondTrueTree);
                    IlrSEQTree tree2 = Unify(firstFalseTree, secondFalseTree);
                    IlrSEQIfType res = new IlrSEQIfType(firstIndex, secondType,
                            tree1, tree2);
                    result = res;
                    return;
                }
                default:
                {
                    result = UnifyUnrelated(first, second);
                    return;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQDisjTypes second)
        {
            int firstIndex = this.first.GetIndex();
            int secondIndex = second.GetIndex();
            if (firstIndex != secondIndex)
            {
                this.result = UnifyUnrelated(first, second);
                return;
            }
            IlrReflectClass firstType = first.GetType();
            // Entries are scanned in order; kinds 2, 4 and 5, or any unknown kind, end the scan at
            // the first such entry and decide the result alone, so later entries are never
            // classified.
            int entryCount = second.GetEntryCount();
            int subtypeCount = 0;
            // Marks the entries of kind 3 for UnifySUPERTEST; entries of kind 1 are only counted.
            BitSet superIndexes = new BitSet(entryCount);
            for (int i = 0; i < entryCount; ++ i)
            {
                IlrReflectClass secondEntryType = second.GetEntryType(i);
                int kind = GetRelationKind(firstType, secondEntryType);
                switch (kind)
                {
                    case 1:
                        ++subtypeCount;
                        break;
                    case 2:
                        this.result = UnifyCOMPLEMENT(first, second, i);
                        return;
                    case 3:
                        superIndexes.Set(i);
                        break;
                    case 4:
                        this.result = UnifyEQUIVALENT(first, second, i);
                        return;
                    case 5:
                        this.result = UnifySUBTEST(first, second, i);
                        return;
                    default:
                        result = UnifyUnrelated(first, second);
                        return;
                }
            }
            // Only kinds 1 and 3 survive the loop. When all entries are kind 1, including the
            // empty case where 0 equals 0, UnifyDISJOINT runs; otherwise at least one entry is
            // marked. Example: kinds 1, 3, 1 give a count of 2 out of 3 and a mark on entry 1, so
            // UnifySUPERTEST runs.
            if (subtypeCount == entryCount)
            {
                this.result = UnifyDISJOINT(first, second);
                return;
            }
            this.result = UnifySUPERTEST(first, second, superIndexes);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQAction second)
        {
            this.result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQMapTuple second)
        {
            this.result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQCall second)
        {
            this.result = UnifyUnrelated(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQSubRoutine second)
        {
            this.result = UnifyUnrelated(first, second);
        }

        /// <summary>
        /// Sequence, Rand and Unif nodes go to the base helpers instead of UnifyUnrelated.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQSeq second)
        {
            this.result = UnifySeq(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQRand second)
        {
            this.result = UnifyRand(first, second);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Visit(IlrSEQUnif second)
        {
            this.result = UnifyUnif(first, second);
        }
        
        /// <summary>
        /// Builds a multi-way node on the first index: each entry of the second keeps its type and
        /// position with the first false tree merged into its true tree, then the first type is
        /// appended last with the first true tree, and the overall false tree merges both false
        /// trees. Example: second entries A and B with first type T give entries A, B, T.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrSEQTree UnifyDISJOINT(IlrSEQIfType first, IlrSEQDisjTypes second)
        {
            int index = first.GetIndex();
            IlrSEQDisjTypes disjTypesTest = new IlrSEQDisjTypes(index);
            IlrReflectClass firstType = first.GetType();
            IlrSEQTree firstTrueTree = first.GetTrueTree();
            IlrSEQTree firstFalseTree = first.GetFalseTree();
            IlrSEQTree secondFalseTree = second.GetFalseTree();
            IlrSEQTree globalFalseTree = Unify(firstFalseTree, secondFalseTree);
            int entryCount = second.GetEntryCount();
            for (int i = 0; i < entryCount; ++ i)
            {
                IlrSEQDisjTypes.Entry entry = second.GetEntry(i);
                IlrReflectClass type = entry.GetType();
                IlrSEQTree trueTree = entry.GetTrueTree();
                IlrSEQTree tree = Unify(firstFalseTree, trueTree);
                disjTypesTest.AddEntry(type, tree);
            }
            disjTypesTest.AddEntry(firstType, firstTrueTree);
            disjTypesTest.SetFalseTree(globalFalseTree);
            return disjTypesTest;
        }
        
        /// <summary>
        /// Keeps the second node's entries in their order; the entry at index absorbs the first
        /// true tree, while every other entry and the overall false tree absorb the first false
        /// tree, so the first node dissolves into the multi-way node. index must lie within the
        /// entry range, since GetEntry(index) is read unconditionally.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrSEQTree UnifyEQUIVALENT(IlrSEQIfType first, IlrSEQDisjTypes second,
                                    int index)
        {
            int firstIndex = first.GetIndex();
            IlrSEQDisjTypes disjTypesTest = new IlrSEQDisjTypes(firstIndex);
            IlrSEQTree firstTrueTree = first.GetTrueTree();
            IlrSEQTree firstFalseTree = first.GetFalseTree();
            IlrSEQTree secondFalseTree = second.GetFalseTree();
            IlrSEQTree globalFalseTree = Unify(firstFalseTree, secondFalseTree);
            int entryCount = second.GetEntryCount();
            for (int i = 0; i < index; ++ i)
            {
                IlrSEQDisjTypes.Entry entry = second.GetEntry(i);
                IlrReflectClass type = entry.GetType();
                IlrSEQTree trueTree = entry.GetTrueTree();
                IlrSEQTree tree = Unify(firstFalseTree, trueTree);
                disjTypesTest.AddEntry(type, tree);
            }
            IlrSEQDisjTypes.Entry equEntry = second.GetEntry(index);
            IlrReflectClass equType = equEntry.GetType();
            IlrSEQTree equTrueTree = equEntry.GetTrueTree();
            IlrSEQTree tree1 = Unify(firstTrueTree, equTrueTree);
            disjTypesTest.AddEntry(equType, tree1);
            for (int i = index + 1; i < entryCount; ++ i)
            {
                IlrSEQDisjTypes.Entry entry = second.GetEntry(i);
                IlrReflectClass type = entry.GetType();
                IlrSEQTree trueTree = entry.GetTrueTree();
                IlrSEQTree tree = Unify(firstFalseTree, trueTree);
                disjTypesTest.AddEntry(type, tree);
            }
            disjTypesTest.SetFalseTree(globalFalseTree);
            return disjTypesTest;
        }
        
        /// <summary>
        /// Inverse layout of UnifyEQUIVALENT: the entry at index absorbs the first false tree,
        /// while every other entry absorbs the first true tree.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrSEQTree UnifyCOMPLEMENT(IlrSEQIfType first, IlrSEQDisjTypes second,
                                    int index)
        {
            int firstIndex = first.GetIndex();
            IlrSEQDisjTypes disjTypesTest = new IlrSEQDisjTypes(firstIndex);
            IlrSEQTree firstTrueTree = first.GetTrueTree();
            IlrSEQTree firstFalseTree = first.GetFalseTree();
            IlrSEQTree secondFalseTree = second.GetFalseTree();
            // The first true tree, not its false tree, joins the overall false tree, so where no
            // entry matches the result follows the first node's true side.
            IlrSEQTree globalFalseTree = Unify(firstTrueTree, secondFalseTree);
            int entryCount = second.GetEntryCount();
            for (int i = 0; i < index; ++ i)
            {
                IlrSEQDisjTypes.Entry entry = second.GetEntry(i);
                IlrReflectClass type = entry.GetType();
                IlrSEQTree trueTree = entry.GetTrueTree();
                IlrSEQTree tree = Unify(firstTrueTree, trueTree);
                disjTypesTest.AddEntry(type, tree);
            }
            IlrSEQDisjTypes.Entry compEntry = second.GetEntry(index);
            IlrReflectClass compType = compEntry.GetType();
            IlrSEQTree compTrueTree = compEntry.GetTrueTree();
            IlrSEQTree tree1 = Unify(firstFalseTree, compTrueTree);
            disjTypesTest.AddEntry(compType, tree1);
            for (int i = index + 1; i < entryCount; ++ i)
            {
                IlrSEQDisjTypes.Entry entry = second.GetEntry(i);
                IlrReflectClass type = entry.GetType();
                IlrSEQTree trueTree = entry.GetTrueTree();
                IlrSEQTree tree = Unify(firstTrueTree, trueTree);
                disjTypesTest.AddEntry(type, tree);
            }
            disjTypesTest.SetFalseTree(globalFalseTree);
            return disjTypesTest;
        }
        
        /// <summary>
        /// Entries other than index and the global false tree take the first test's false tree;
        /// the entry at index nests the whole first test under its true tree.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrSEQTree UnifySUBTEST(IlrSEQIfType first, IlrSEQDisjTypes second,
                                 int index)
        {
            int firstIndex = first.GetIndex();
            IlrSEQDisjTypes disjTypesTest = new IlrSEQDisjTypes(firstIndex);
            // The first test fails wherever the entry at index does not match, so its false tree
            // is merged into the other entries and the global false tree.
            IlrSEQTree firstFalseTree = first.GetFalseTree();
            IlrSEQTree globalFalseTree = Unify(firstFalseTree, second.GetFalseTree());
            int entryCount = second.GetEntryCount();
            // The entries keep their original order around the entry at index.
            for (int i = 0; i < index; ++ i)
            {
                IlrSEQDisjTypes.Entry entry = second.GetEntry(i);
                disjTypesTest.AddEntry(entry.GetType(), Unify(firstFalseTree, entry.GetTrueTree()));
            }
            IlrSEQDisjTypes.Entry subEntry = second.GetEntry(index);
            IlrReflectClass subType = subEntry.GetType();
            IlrSEQTree subTrueTree = subEntry.GetTrueTree();
            IlrSEQTree tree = Unify(first, subTrueTree);
            disjTypesTest.AddEntry(subType, tree);
            for (int i = index + 1; i < entryCount; ++ i)
            {
                IlrSEQDisjTypes.Entry entry = second.GetEntry(i);
                disjTypesTest.AddEntry(entry.GetType(), Unify(firstFalseTree, entry.GetTrueTree()));
            }
            disjTypesTest.SetFalseTree(globalFalseTree);
            return disjTypesTest;
        }
        
        /// <summary>
        /// Keeps the first node on top and splits the second node's entries between its branches
        /// according to the kind 3 marks in superIndexes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrSEQTree UnifySUPERTEST(IlrSEQIfType first, IlrSEQDisjTypes second,
			BitSet superIndexes)
		{
            // With no marked entry the two nodes are merged as unrelated.
            int superCount = GetCount(superIndexes, true);
            if (superCount == 0)
            {
                return UnifyUnrelated(first, second);
            }
			int firstIndex = first.GetIndex();
			IlrReflectClass firstType = first.GetType();
			IlrSEQTree firstTrueTree = first.GetTrueTree();
			IlrSEQTree firstFalseTree = first.GetFalseTree();
			int secondEntryCount = second.GetEntryCount();
            // When every entry is marked, the whole second test goes under the true branch and the
            // false branch merges both false trees.
            if (superCount == secondEntryCount)
            {
                IlrSEQTree tree1 = Unify(firstTrueTree, second);
                IlrSEQIfType res = new IlrSEQIfType(firstIndex, firstType, tree1,
                        Unify(firstFalseTree, second.GetFalseTree()));
                return res;
            }
            // Otherwise entries are split by mark, each side keeping its relative order, and
            // MakeDisjTypes builds one multi-way node per side, both sharing the second false
            // tree. Marked entries go under the first true branch and unmarked ones under the
            // first false branch. Example: entries A, B, C with A and C marked give
            // Unify(firstTrue, node on A and C) and Unify(firstFalse, node on B).
            IlrSEQTree globalFalseTree = second.GetFalseTree();
            ArrayList superEntries = new ArrayList();
            ArrayList subEntries = new ArrayList();
            for (int i = 0; i < secondEntryCount; ++ i)
            {
                IlrSEQDisjTypes.Entry entry = second.GetEntry(i);
                if (superIndexes.Get(i))
                {
                    superEntries.Add(entry);
                }
                else
                {
                    subEntries.Add(entry);
                }
            }
            
            IlrSEQTree tree3 = MakeDisjTypes(firstIndex, superEntries, globalFalseTree);
            IlrSEQTree tree2 = MakeDisjTypes(firstIndex, subEntries, globalFalseTree);
            IlrSEQTree tree4 = Unify(firstTrueTree, tree3);
            IlrSEQTree tree5 = Unify(firstFalseTree, tree2);
            IlrSEQIfType ifTypeRes = new IlrSEQIfType(firstIndex, firstType, tree4, tree5);
            return ifTypeRes;
        }

    }
}
