/*
 * Base for tree unifiers: it declares a Visit method for every tree node kind and leaves each one
 * to subclasses. It also supplies helpers that subclasses use to rebuild trees. The Make helpers
 * share one pattern: a single element is returned in its simplest form, and any other count is
 * wrapped in a new disjunction, sequence or random node that receives the elements in the given
 * order. GetCount counts the bit positions of a BitSet that match a wanted value.
 */
using System.Collections;
using System.ComponentModel;
using ILOG.J2CsMapping.Collections;

using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Engine.Base;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{// Begin class IlrSEQBaseTreeUnifier
[EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public abstract class IlrSEQBaseTreeUnifier : IlrSEQTreeVisitor
    {
	/// <summary>
	/// Each abstract Visit overload must be implemented by a concrete unifier; the node's Accept
	/// picks the overload by the node's type.
	/// </summary>
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public abstract void Visit(IlrSEQMemoryAdd tree);
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public abstract void Visit(IlrSEQMemoryForeach tree);
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public abstract void Visit(IlrSEQStoreForeach tree);
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public abstract void Visit(IlrSEQLoadValue tree);
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public abstract void Visit(IlrSEQValueForeach tree);
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public abstract void Visit(IlrSEQStoreCollect tree);
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public abstract void Visit(IlrSEQMemoryCollect tree);
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public abstract void Visit(IlrSEQValueCollect tree);
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public abstract void Visit(IlrSEQCollectorAdd tree);
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public abstract void Visit(IlrSEQStoreFind tree);
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public abstract void Visit(IlrSEQMemoryFind tree);
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public abstract void Visit(IlrSEQValueFind tree);
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public abstract void Visit(IlrSEQFound tree);
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public abstract void Visit(IlrSEQIfFound tree);
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public abstract void Visit(IlrSEQIfNull tree);
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public abstract void Visit(IlrSEQIfTest tree);
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public abstract void Visit(IlrSEQDisjTests tree);
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public abstract void Visit(IlrSEQIfType tree);
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public abstract void Visit(IlrSEQDisjTypes tree);
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public abstract void Visit(IlrSEQAction tree);
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public abstract void Visit(IlrSEQMapTuple tree);
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public abstract void Visit(IlrSEQCall tree);
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public abstract void Visit(IlrSEQSubRoutine tree);
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public abstract void Visit(IlrSEQSeq tree);
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public abstract void Visit(IlrSEQRand tree);
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public abstract void Visit(IlrSEQUnif tree);
	/// <summary>
	/// Protected internal, so only subclasses or code in the same assembly can create one.
	/// </summary>
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        protected internal IlrSEQBaseTreeUnifier():base()
        {
        }
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        protected internal int GetCount(BitSet bits, bool value)
        {
            // Counts positions from 0 up to bits.Size() whose bit equals value; !(bit ^ value) is
            // true exactly when the two agree. Example: if Size() is 3 and the bits are 1,0,1,
            // value true gives 2 and value false gives 1.
            int count = 0;
            for (int i = 0, size = bits.Size(); i < size; i++)
            {
                bool bit = bits.Get(i);
                if (!(bit ^ value))
                    count++;
            }
            return count;
        }

	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        protected internal IlrSEQTree MakeDisjTests(IList entries, IlrSEQTree falseTree)
        {
            int count = entries.Count;
            // One entry collapses to a plain IlrSEQIfTest built from the entry's test, its true
            // tree and the shared false tree, so no one-branch disjunction node is made.
            if (count == 1)
            {
                IlrSEQDisjTests.Entry entry = (IlrSEQDisjTests.Entry) entries[0];
                IlrRtTest test = (IlrRtTest) entry.GetTest();
                IlrSEQTree trueTree = entry.GetTrueTree();
                IlrSEQIfTest t = new IlrSEQIfTest(test, trueTree, falseTree);
                return t;
            }
            else
            {
                // Two or more entries, and also an empty list, go to an IlrSEQDisjTests that
                // receives the entries in list order and gets falseTree through SetFalseTree.
                IlrSEQDisjTests t = new IlrSEQDisjTests();
                for (int i = 0; i < count; i++)
                {
                    IlrSEQDisjTests.Entry entry = (IlrSEQDisjTests.Entry) entries[i];
                    t.AddEntry(entry);
                }
                t.SetFalseTree(falseTree);
                return t;
            }
        }

	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        protected internal IlrSEQTree MakeDisjTypes(int index, IList entries, IlrSEQTree falseTree)
        {
            int count = entries.Count;
            if (count == 1)
            {
                IlrSEQDisjTypes.Entry entry = (IlrSEQDisjTypes.Entry) entries[0];
                // This is the entry's own GetType returning an IlrReflectClass, not
                // System.Object.GetType.
                IlrReflectClass type = entry.GetType();
                IlrSEQTree trueTree = entry.GetTrueTree();
                // Same collapse as MakeDisjTests, with index passed on to the single IlrSEQIfType.
                IlrSEQIfType t = new IlrSEQIfType(index, type, trueTree, falseTree);
                return t;
            }
            else
            {
                // index is given to the disjunction node itself, so all its entries share it.
                IlrSEQDisjTypes t = new IlrSEQDisjTypes(index);
                for (int i = 0; i < count; i++)
                {
                    IlrSEQDisjTypes.Entry entry = (IlrSEQDisjTypes.Entry) entries[i];
                    t.AddEntry(entry);
                }
                t.SetFalseTree(falseTree);
                return t;
            }
        }

	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        protected internal IlrSEQTree MakeSeq(IList trees)
        {
            int count = trees.Count;
            // A single tree is returned as is rather than wrapped in a one-child IlrSEQSeq; an
            // empty list yields an IlrSEQSeq with no trees.
            if (count == 1)
            {
                IlrSEQTree tree = (IlrSEQTree) trees[0];
                return tree;
            }
            else
            {
                IlrSEQSeq t = new IlrSEQSeq();
                for (int i = 0; i < count; i++)
                {
                    IlrSEQTree tree = (IlrSEQTree) trees[i];
                    t.AddTree(tree);
                }
                return t;
            }
        }

	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        protected internal IlrSEQTree MakeRand(IList trees)
        {
            int count = trees.Count;
            // Same rule as MakeSeq but the wrapper is an IlrSEQRand; an empty list gives an
            // IlrSEQRand with no trees.
            if (count == 1)
            {
                IlrSEQTree tree = (IlrSEQTree) trees[0];
                return tree;
            }
            else
            {
                IlrSEQRand t = new IlrSEQRand();
                for (int i = 0; i < count; i++)
                {
                    IlrSEQTree tree = (IlrSEQTree) trees[i];
                    t.AddTree(tree);
                }
                return t;
            }
        }
    }// End class IlrSEQBaseTreeUnifier
}
