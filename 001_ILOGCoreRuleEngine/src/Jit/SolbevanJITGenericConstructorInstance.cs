/*
 * Views a generic constructor through one particular instantiation of its declaring type. The
 * parameter types are worked out once, in the constructor, using the declaring type's
 * substitution.
 */
namespace ILOG.CoreRuleEngine.Jit
{
    /// Generic representation of a constructor element.

    public class SolbevanJITGenericConstructorInstance : SolbevanJITGenericFunctionInstance
            , SolbevanJITConstructor
    {
        private SolbevanJITConstructor constructor;

        private SolbevanJITGenericConstructorInstance() : base()
        {
            this.constructor = null;
        }

        public SolbevanJITGenericConstructorInstance(SolbevanJITGenericTypeInstance declaringType, SolbevanJITConstructor constructor)
            : base(declaringType, constructor)
        {
            this.constructor = constructor;
            // Runs after the base constructor has stored the declaring type and function, because
            // filling in the parameter types reads both of them through GetTypeSubstitution.
            InitializeParameterTypes();
        }

        public SolbevanJITConstructor GetGenericConstructor()
        {
            return constructor;
        }

        /// <summary>
        /// A constructor has no type parameters of its own, so it uses the declaring type's
        /// substitution.
        /// </summary>
        public override SolbevanJITTypeSubstitution GetTypeSubstitution()
        {
            return GetDeclaringType().GetTypeSubstitution();
        }
    }
}
