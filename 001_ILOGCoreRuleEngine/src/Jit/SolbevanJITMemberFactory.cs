namespace ILOG.CoreRuleEngine.Jit
{
    /// <summary>
    /// Base for class members that carry an optional declaring class and a set of modifier flags
    /// stored as a single int.
    /// </summary>
    public abstract class SolbevanJITMemberFactory : SolbevanJITReflectElementFactory, SolbevanJITMember, SolbevanJITFactory
    {
        private SolbevanJITClassFactory declaringClass;

        private int modifiers;

        public abstract void Accept(SolbevanJITFactoryVisitor visitor);

        /// <summary>
        /// Leaves both the reflect context and the declaring class null.
        /// </summary>
        protected internal SolbevanJITMemberFactory()
        {
            declaringClass = null;
            modifiers = 0;
        }

        protected internal SolbevanJITMemberFactory(SolbevanJITReflect reflect)
                :
                base(reflect)
        {
            declaringClass = null;
            modifiers = 0;
        }

        /// <summary>
        /// Takes the reflect context from the declaring class. declaringClass_0 must not be null,
        /// because it is dereferenced before the body runs.
        /// </summary>
        protected internal SolbevanJITMemberFactory(SolbevanJITClassFactory declaringClass_0)
                :
                base(declaringClass_0.GetReflect())
        {
            declaringClass = declaringClass_0;
            modifiers = 0;
        }

        /// <summary>
        /// Only the modifiers are reset here. Subclasses can override this to reset their own state
        /// too.
        /// </summary>
        public virtual void Clear()
        {
            modifiers = 0;
        }

        /// <summary>
        /// Exposes the declaring class through the general type interface; GetDeclaringClass
        /// returns the same object.
        /// </summary>
        public SolbevanJITType GetDeclaringType()
        {
            return declaringClass;
        }

        public SolbevanJITClassFactory GetDeclaringClass()
        {
            return declaringClass;
        }

        public int GetModifiers()
        {
            return modifiers;
        }

        public void SetModifiers(int modifiers_0)
        {
            modifiers = modifiers_0;
        }

        /// <summary>
        /// The flag test is delegated to SolbevanJITModifier.ContainsModifiers, applied to the stored
        /// flags and the given set.
        /// </summary>
        public bool ContainsModifiers(int modifiers_0)
        {
            return SolbevanJITModifier.ContainsModifiers(modifiers, modifiers_0);
        }

        /// <summary>
        /// Delegates to SolbevanJITModifier.ExistsModifiers, with the same argument order as
        /// ContainsModifiers.
        /// </summary>
        public bool ExistsModifiers(int modifiers_0)
        {
            return SolbevanJITModifier.ExistsModifiers(modifiers, modifiers_0);
        }

        public void ClearModifiers()
        {
            modifiers = 0;
        }

        /// <summary>
        /// Flags are merged through SolbevanJITModifier and the result replaces the stored value.
        /// </summary>
        public void AddModifiers(int modifiers_0)
        {
            modifiers = SolbevanJITModifier.AddModifiers(modifiers, modifiers_0);

        }

        /// <summary>
        /// Flags are removed through SolbevanJITModifier and the result replaces the stored value.
        /// </summary>
        public void RemoveModifiers(int modifiers_0)
        {
            modifiers = SolbevanJITModifier.RemoveModifiers(modifiers, modifiers_0);

        }
    }

}
