/*
 * Base for elements whose annotations come from a native source: subclasses supply
 * GetDeclaredAnnotations, and the general annotation accessors forward to native-specific ones.
 */
namespace ILOG.CoreRuleEngine.Jit
{
    public abstract class SolbevanJITNativeAnnotatedElement : SolbevanJITTransientPropertyMap, SolbevanJITAnnotatedElement {

        /// <summary>
        /// Filled from GetDeclaredAnnotations by InitializeAnnotations, and null until then.
        /// </summary>
        private SolbevanJITNativeAnnotation[] annotations;

        protected internal abstract SolbevanJITNativeAnnotation[] GetDeclaredAnnotations();

        protected internal SolbevanJITNativeAnnotatedElement() {
            annotations = null;
        }

        /// <summary>
        /// Delegates to the native count, which always throws SolbevanJITCSharpException, so this also
        /// always throws.
        /// </summary>
        public int GetDeclaredAnnotationCount() {
            return GetDeclaredNativeAnnotationCount();
        }

        /// <summary>
        /// Forwards to the native accessor, which throws SolbevanJITCSharpException for any index.
        /// </summary>
        public SolbevanJITAnnotation GetDeclaredAnnotationAt(int index) {
            return GetDeclaredNativeAnnotationAt(index);
        }

        public int GetDeclaredNativeAnnotationCount() {
            throw new SolbevanJITCSharpException();
        }

        public SolbevanJITNativeAnnotation GetDeclaredNativeAnnotationAt(int index) {
            throw new SolbevanJITCSharpException();
        }

        /// <summary>
        /// The null check means the subclass is asked at most once per element, unless it returns
        /// null, in which case it is asked again on the next call.
        /// </summary>
        private void InitializeAnnotations() {
            if (annotations == null) {
                annotations = GetDeclaredAnnotations();
            }
        }
    }
}
