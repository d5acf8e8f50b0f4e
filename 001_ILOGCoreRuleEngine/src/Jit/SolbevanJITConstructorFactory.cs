namespace ILOG.CoreRuleEngine.Jit
{
    /// Interface representing a constructor element.
    /// <p>
    /// Structurally, a constructor is identical to a method. The only
    /// difference is that a constructor does not have any return type.
    public class SolbevanJITConstructorFactory : SolbevanJITFunctionFactory
            , SolbevanJITConstructor
    {
        private SolbevanJITConstructorFactory() : base()
        {
        }

        public SolbevanJITConstructorFactory(SolbevanJITClassFactory declaringClass)
            : base(declaringClass)
        {
        }

        public sealed override void Accept(SolbevanJITFactoryVisitor visitor)
        {
            visitor.Visit(this);
        }

        public override SolbevanJITTypeSubstitution GetTypeSubstitution()
        {
            return null;
        }
    }
}
