/*
 * Wraps an annotated element and forwards its annotation queries to it. This is the root of the
 * generic instance classes, and each layer above it keeps its own typed reference to the same
 * wrapped element.
 */
namespace ILOG.CoreRuleEngine.Jit
{
    /// Generic representation of an annotated element.

    public abstract class SolbevanJITGenericAnnotatedElementInstance : SolbevanJITTransientPropertyMap
            , SolbevanJITAnnotatedElement
    {
        private SolbevanJITAnnotatedElement annotatedElement;

        protected internal SolbevanJITGenericAnnotatedElementInstance() : base()
        {
            this.annotatedElement = null;
        }

        /// <summary>
        /// The reflect element is stored as the annotated element, so both annotation queries below
        /// are answered by the wrapped element.
        /// </summary>
        protected internal SolbevanJITGenericAnnotatedElementInstance(SolbevanJITReflectElement annotatedElement) : base()
        {
            this.annotatedElement = annotatedElement;
        }

        public SolbevanJITAnnotatedElement GetGenericAnnotatedElement()
        {
            return annotatedElement;
        }

        /// <summary>
        /// Both queries forward to the wrapped element. With the parameterless constructor it is
        /// null, so they cannot be answered.
        /// </summary>
        public int GetDeclaredAnnotationCount()
        {
            return annotatedElement.GetDeclaredAnnotationCount();
        }

        public SolbevanJITAnnotation GetDeclaredAnnotationAt(int index)
        {
            return annotatedElement.GetDeclaredAnnotationAt(index);
        }
    }
}
