using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
    /// <summary>Unifies two trees.</summary>

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQUnif : IlrSEQBinaryTree
    {

        /// <summary>Constructs an empty unif.</summary>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQUnif()
        {
        }

        /// <summary>Constructs a unif of two subtrees.</summary>
        /// <param name="firstTree">The first subtree</param>
        /// <param name="secondTree">The second subtree</param>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQUnif(IlrSEQTree firstTree, IlrSEQTree secondTree) : base(firstTree, secondTree)
        {
        }

        /// <seealso cref="IlrSEQTree.Accept(IlrSEQTreeVisitor)"> </seealso>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Accept(IlrSEQTreeVisitor visitor)
        {
            // Sealed so that subclasses keep dispatching to the unif overload of the visitor.
            visitor.Visit(this);
        }
    }

}
