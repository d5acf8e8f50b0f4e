/*
 * Holds the declaring type for a wrapped member, along with the member itself. Modifiers are
 * forwarded to the member, which is also passed up as the reflect element.
 */
namespace ILOG.CoreRuleEngine.Jit
{
    /// Generic representation of a member element.

    public abstract class SolbevanJITGenericMemberInstance : SolbevanJITGenericReflectElementInstance
            , SolbevanJITMember
    {
        private SolbevanJITType declaringType;

        private SolbevanJITMember member;

        protected internal SolbevanJITGenericMemberInstance() : base()
        {
            this.declaringType = null;
            this.member = null;
        }

        /// <summary>
        /// The member is passed up as the reflect element, so reflect and annotation queries go to
        /// it.
        /// </summary>
        protected internal SolbevanJITGenericMemberInstance(SolbevanJITType declaringType, SolbevanJITMember member)
            : base(member)
        {
            this.declaringType = declaringType;
            this.member = member;
        }

        public SolbevanJITMember GetGenericMember()
        {
            return member;
        }

        public SolbevanJITType GetDeclaringType()
        {
            return declaringType;
        }

        /// <summary>
        /// Modifiers always come from the wrapped generic member.
        /// </summary>
        public int GetModifiers()
        {
            return member.GetModifiers();
        }
    }
}
