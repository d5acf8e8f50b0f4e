/*
 * Base for members that keep a reflect object given at construction; subclasses supply the
 * declaring type and the modifier bits, and the parameterless constructor leaves GetReflect
 * returning null.
 */
namespace ILOG.CoreRuleEngine.Jit
{
     public abstract class SolbevanJITNativeMember : SolbevanJITNativeAnnotatedElement, SolbevanJITMember {

        private SolbevanJITReflect reflect;

        protected internal SolbevanJITNativeMember() {
            reflect = null;
        }

        protected internal SolbevanJITNativeMember(SolbevanJITReflect reflect) {
            this.reflect = reflect;
        }

        public abstract SolbevanJITType GetDeclaringType();

        public SolbevanJITReflect GetReflect() {
            return reflect;
        }

        public abstract int GetModifiers();

    }
}
