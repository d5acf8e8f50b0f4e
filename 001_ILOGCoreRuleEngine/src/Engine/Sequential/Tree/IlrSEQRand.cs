/*
 * N-ary tree node that keeps its children through IlrSEQNaryTree. It can be built empty, as a copy
 * of all of another n-ary tree's children, or from the children in positions begin to end-1, and
 * Accept routes it to the visitor's IlrSEQRand overload.
 */
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQRand : IlrSEQNaryTree
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQRand()
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQRand(IlrSEQNaryTree tree)
            : base(tree)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQRand(IlrSEQNaryTree tree, int begin, int end)
            : base(tree, begin, end)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Accept(IlrSEQTreeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
