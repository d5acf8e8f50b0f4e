using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Jit.Code
{
    /// <summary>
    /// A checked cast whose single target type is held by SolbevanJITTypeCode.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class SolbevanJITCheckCast : SolbevanJITTypeCode
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SolbevanJITCheckCast() : base()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public SolbevanJITCheckCast(SolbevanJITType type) : base(type)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public SolbevanJITCheckCast(SolbevanJITType type, SolbevanJITCode next) : base(type, next)
        {
        }

        /// <summary>
        /// This override must stay in this class so the SolbevanJITCheckCast overload of Visit is
        /// selected rather than a base one.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Accept(SolbevanJITCodeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
