/*
 * Base for factory elements that carry a SolbevanJITReflect. The value is set once in the
 * constructor and returned by GetReflect. The parameterless constructor leaves it null.
 */
namespace ILOG.CoreRuleEngine.Jit
{
    public abstract class SolbevanJITReflectElementFactory : SolbevanJITAnnotatedElementFactory, SolbevanJITReflectElement
    {
        private SolbevanJITReflect reflect;
        protected internal SolbevanJITReflectElementFactory()
            : this((SolbevanJITReflect)null)
        {
        }

        protected internal SolbevanJITReflectElementFactory(SolbevanJITReflect reflect_0)
        {
            reflect = reflect_0;
        }

        public SolbevanJITReflect GetReflect()
        {
            return reflect;
        }
    }
}
