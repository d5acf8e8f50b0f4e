/*
 * A node with nothing beyond its successor link, which dispatches visitors to
 * Visit(IlrSEQPopStore), where IlrSEQNopRemover only redirects its successor past Nops.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Code
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQPopStore : IlrSEQCode
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQPopStore() : this((IlrSEQCode) (null))
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQPopStore(IlrSEQCode nextCode) : base(nextCode)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Accept(IlrSEQCodeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
