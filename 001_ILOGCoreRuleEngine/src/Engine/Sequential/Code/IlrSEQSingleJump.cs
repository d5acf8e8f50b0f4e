/*
 * Defines the abstract base for every code with exactly one branch target besides its inherited
 * next code. Subclasses decide through their visitor overload whether the next code is also
 * reachable. For IlrSEQJump the simplifier skips it; for the others it keeps it.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Code
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class IlrSEQSingleJump : IlrSEQCode
    {
        /// <summary>
        /// May be null. The simplifier overwrites it with the end of any IlrSEQJump chain, so after
        /// simplification it never points at an IlrSEQJump unless a jump cycle exists.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQCode targetCode;

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrSEQSingleJump()
            : this((IlrSEQCode)null)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrSEQSingleJump(IlrSEQCode targetCode_0)
            : this(targetCode_0, (IlrSEQCode)null)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrSEQSingleJump(IlrSEQCode targetCode_0, IlrSEQCode nextCode)
            : base(nextCode)
        {
            targetCode = targetCode_0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQCode GetTargetCode()
        {
            return targetCode;
        }

        /// <summary>
        /// Changes only the branch link; the next-code chain is left as it was.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetTargetCode(IlrSEQCode code)
        {
            targetCode = code;
        }
    }
}
