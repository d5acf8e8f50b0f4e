/*
 * Defines a single jump whose Accept selects the visitor's IlrSEQJsr overload. Unlike IlrSEQJump,
 * the simplifier keeps both its target and its next code reachable, so the code after it is not
 * dropped.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Code
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQJsr : IlrSEQSingleJump
    {
        /// <summary>
        /// Both links start null and must be set through SetTargetCode and SetNextCode.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQJsr()
            : this((IlrSEQCode)null)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQJsr(IlrSEQCode targetCode)
            : this(targetCode, (IlrSEQCode)null)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQJsr(IlrSEQCode targetCode, IlrSEQCode nextCode)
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
