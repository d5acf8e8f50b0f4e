/*
 * Abstract base for tree nodes with two child slots, with get and set access to each; subclasses
 * supply Accept and their own meaning for the two children.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{// Begin class IlrSEQBinaryTree
[EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public abstract class IlrSEQBinaryTree : IlrSEQTree
    {
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private IlrSEQTree firstTree;
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private IlrSEQTree secondTree;

	/// <summary>
	/// Leaves both children null so they can be set later through the setters.
	/// </summary>
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        protected internal IlrSEQBinaryTree():this(null, null) {}
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        protected internal IlrSEQBinaryTree(IlrSEQTree firstTree, IlrSEQTree secondTree):base()
        {
            this.firstTree = firstTree;
            this.secondTree = secondTree;
        }
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public IlrSEQTree GetFirstTree()
        {
            return this.firstTree;
        }
	/// <summary>
	/// The setters replace the child reference without any check, so null is accepted.
	/// </summary>
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public void SetFirstTree(IlrSEQTree tree)
        {
            this.firstTree = tree;
        }
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public IlrSEQTree GetSecondTree()
        {
            return this.secondTree;
        }
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public void SetSecondTree(IlrSEQTree tree)
        {
            this.secondTree = tree;
        }
    }// End class IlrSEQBinaryTree
}
