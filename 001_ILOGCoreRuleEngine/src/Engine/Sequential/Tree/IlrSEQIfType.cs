/*
 * Conditional tree node carrying an integer index and an IlrReflectClass alongside the true and
 * false subtrees kept by IlrSEQConditionalTree; both values can be replaced after construction,
 * and Accept sends a visitor to its IlrSEQIfType overload.
 */
using System.ComponentModel;
using ILOG.CoreRuleEngine.Factory;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQIfType : IlrSEQConditionalTree
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int index;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrReflectClass type;

        /// <summary>
        /// Defaults to index -1, no class and no subtrees.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQIfType()
            : this(-1, null)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQIfType(int index, IlrReflectClass type)
            : this(index, type, null, null)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQIfType(int index, IlrReflectClass type, IlrSEQTree trueTree, IlrSEQTree falseTree)
            : base(trueTree, falseTree)
        {
            this.index = index;
            this.type = type;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetIndex()
        {
            return this.index;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetIndex(int index)
        {
            this.index = index;
        }

        /// <summary>
        /// This parameterless GetType hides object.GetType, so it returns the reflected class only
        /// when called through an IlrSEQIfType reference; through object or a base type the runtime
        /// Type is returned.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass GetType()
        {
            return this.type;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetType(IlrReflectClass type)
        {
            this.type = type;
        }

        /// <summary>
        /// Double dispatch: the visitor's IlrSEQIfType overload handles this node.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Accept(IlrSEQTreeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
