/*
 * Defines the unconditional single jump. The simplifier treats it specially: it follows chains of
 * these nodes to their final non-jump code, and it never marks a jump's own next code as
 * reachable.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Code
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQJump : IlrSEQSingleJump
    {
        /// <summary>
        /// Both links start null until set.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQJump()
            : this((IlrSEQCode)null)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQJump(IlrSEQCode targetCode)
            : this(targetCode, (IlrSEQCode)null)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQJump(IlrSEQCode targetCode, IlrSEQCode nextCode)
            : base(targetCode, nextCode)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Accept(IlrSEQCodeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
