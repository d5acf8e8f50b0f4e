/*
 * Base for tree nodes that hold an ordered list of child trees. The list is created lazily: it
 * stays null until a child is added or copied in, and GetTreeCount reports 0 meanwhile. The copy
 * constructors give the new node its own list that holds the same child objects.
 */
using System.ComponentModel;
using System.Collections;
namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class IlrSEQNaryTree : IlrSEQTree
    {
        /// <summary>
        /// A null list means no children; callers must check GetTreeCount before GetTree or
        /// SetTree, which index the list directly and throw NullReferenceException while it is
        /// null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ArrayList trees;
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrSEQNaryTree()
        {
            trees = null;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrSEQNaryTree(IlrSEQNaryTree other)
        {
            // A source with a null list yields a copy whose list is also null, not an empty one.
            if (other.trees == null)
            {
                trees = null;
            }
            else
            {
                trees = new System.Collections.ArrayList();
                trees.AddRange(other.trees);
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrSEQNaryTree(
            IlrSEQNaryTree other, int begin, int end)
        {
            if (other.trees == null)
            {
                trees = null;
            }
            else
            {
                trees = new System.Collections.ArrayList();
                // Copies positions begin through end-1, so begin 1 and end 3 take children 1 and
                // 2; the bounds are not checked here, and an end past the source count makes the
                // indexer throw.
                for (int i = begin;i < end; i++)
                {
                    ILOG.J2CsMapping.Collections.Collections.Add(trees, other.trees[i]);
                }
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetTreeCount()
        {
            if (trees != null)
                return trees.Count;
            else
                return 0;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQTree GetTree(int index)
        {
            return ((IlrSEQTree)trees[index]);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetTree(int index, IlrSEQTree tree)
        {
            trees[index] = tree;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddTree(IlrSEQTree tree)
        {
            if (trees == null)
            {
                trees = new System.Collections.ArrayList();
            }
            ILOG.J2CsMapping.Collections.Collections.Add(trees, tree);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddTrees(IlrSEQNaryTree tree)
        {
            // Appending a node to itself does nothing, and a source without a list adds nothing
            // and leaves this list null if it was null.
            if (tree != this && tree.trees != null)
            {
                if (trees == null)
                {
                    trees = new System.Collections.ArrayList();
                }
                trees.AddRange(tree.trees);
            }
        }
    }
}
