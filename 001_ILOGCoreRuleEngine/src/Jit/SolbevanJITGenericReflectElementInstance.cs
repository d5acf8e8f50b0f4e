/*
 * Keeps the wrapped reflect element and supplies its reflect object. The same element is passed
 * down as the annotated element, so annotation queries are answered by it too.
 */
namespace ILOG.CoreRuleEngine.Jit
{
    /// Generic representation of a reflect element.

    public abstract class SolbevanJITGenericReflectElementInstance : SolbevanJITGenericAnnotatedElementInstance
            , SolbevanJITReflectElement
    {
        private SolbevanJITReflectElement reflectElement;

        protected internal SolbevanJITGenericReflectElementInstance() : base()
        {
            this.reflectElement = null;
        }

        /// <summary>
        /// One element serves both as the reflect element here and as the annotated element in the
        /// base class.
        /// </summary>
        protected internal SolbevanJITGenericReflectElementInstance(SolbevanJITReflectElement reflectElement)
            : base(reflectElement)
        {
            this.reflectElement = reflectElement;
        }

        public SolbevanJITReflectElement GetGenericReflectElement()
        {
            return reflectElement;
        }

        /// <summary>
        /// Instances have no reflect object of their own and use the one from the wrapped element.
        /// </summary>
        public SolbevanJITReflect GetReflect()
        {
            return reflectElement.GetReflect();
        }
    }
}
