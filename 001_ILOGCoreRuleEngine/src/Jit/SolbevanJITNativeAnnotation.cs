/*
 * Pairs an annotation type with an arbitrary value object; the protected internal constructor
 * leaves both null.
 */
using System;

namespace ILOG.CoreRuleEngine.Jit
{
     public class SolbevanJITNativeAnnotation : SolbevanJITAnnotation {

        private SolbevanJITType type;
        private Object value;

        protected internal SolbevanJITNativeAnnotation() {
            type = null;
            value = null;
        }

        public SolbevanJITNativeAnnotation(SolbevanJITType type, Object value) {
            this.type = type;
            this.value = value;
        }

        /// <summary>
        /// When called through this class, this hides Object.GetType and returns the stored
        /// annotation type rather than the runtime type.
        /// </summary>
        public SolbevanJITType GetType() {
            return type;
        }

        public Object GetValue() {
            return value;
        }
    }
}
