/*
 * Represents a cast node in the JIT code model that records a source type and a target type, both
 * SolbevanJITType values. A cast is built either empty, with both types, or with both types plus a
 * following code node that is handed to the SolbevanJITCode base. The types can be read and
 * replaced afterwards through the get and set pairs.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Jit.Code
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class SolbevanJITCast : SolbevanJITCode
    {
        /// <summary>
        /// Source type of the conversion; it stays null after the parameterless constructor until
        /// SetFromType is called, so readers must allow for null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITType from;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITType to;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public SolbevanJITCast()
        {
            from = null;
            to = null;
        }

        /// <summary>
        /// No next node is given here, so the base's parameterless constructor runs implicitly; use
        /// the three-argument overload to pass a following node.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SolbevanJITCast(SolbevanJITType from, SolbevanJITType to)
        {
            this.from = from;
            this.to = to;
        }

        /// <summary>
        /// Only this overload passes a following node to the base constructor; both types are
        /// stored as given, null included.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SolbevanJITCast(SolbevanJITType from, SolbevanJITType to, SolbevanJITCode next) : base(next)
        {
            this.from = from;
            this.to = to;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public SolbevanJITType GetFromType()
        {
            return from;
        }

        /// <summary>
        /// The setters store values without any check, and from and to can be changed independently
        /// of each other after construction.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetFromType(SolbevanJITType from)
        {
            this.from = from;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public SolbevanJITType GetToType()
        {
            return to;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetToType(SolbevanJITType to)
        {
            this.to = to;
        }

        /// <summary>
        /// Passing this from inside the class makes the visitor's SolbevanJITCast overload the one
        /// chosen, giving double dispatch.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Accept(SolbevanJITCodeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
