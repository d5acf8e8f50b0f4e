/*
 * Abstract base for JIT code nodes that carry a single SolbevanJITType operand, such as a checked
 * cast. Subclasses choose a constructor to set that type, optionally passing a following node to
 * the SolbevanJITCode base. They can read the type later through GetType and replace it through
 * SetType.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Jit.Code
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class SolbevanJITTypeCode : SolbevanJITCode
    {
        /// <summary>
        /// This field is null after the parameterless constructor, and SetType also accepts null,
        /// so GetType can return null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITType type;

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal SolbevanJITTypeCode()
        {
            this.type = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal SolbevanJITTypeCode(SolbevanJITType type)
        {
            this.type = type;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal SolbevanJITTypeCode(SolbevanJITType type, SolbevanJITCode next) : base(next)
        {
            this.type = type;
        }

        /// <summary>
        /// This hides object.GetType(). Through a reference of this type or a subclass, the call
        /// returns the carried SolbevanJITType, not the runtime System.Type.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SolbevanJITType GetType()
        {
            return type;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetType(SolbevanJITType type)
        {
            this.type = type;
        }
    }
}
