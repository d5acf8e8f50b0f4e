/*
 * An empty step in a sequential code chain that only links to its successor, and IlrSEQNopRemover
 * unlinks such nodes by pointing predecessors and jump targets past them.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Code
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQNop : IlrSEQCode
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQNop() : this((IlrSEQCode) (null))
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQNop(IlrSEQCode nextCode) : base(nextCode)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Accept(IlrSEQCodeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
