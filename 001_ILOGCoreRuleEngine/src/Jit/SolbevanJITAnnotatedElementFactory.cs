/*
 * Keeps an ordered, lazily allocated list of annotations for an element, along with the transient
 * property map it inherits. The list stays null until the first add, and readers treat null as
 * empty: counts report zero and the array getter returns the shared empty array. Indexed access,
 * however, needs a prior add.
 */
using System.Collections.Generic;
using ILOG.J2CsMapping.Collections.Generics;
namespace ILOG.CoreRuleEngine.Jit
{
    /// <summary>
    ///   <para>A convenience class that implements the defaut behaviour o the
    ///   <see cref="T:ILOG.CoreRuleEngine.Jit.SolbevanJITAnnotatedElement"/> interface.</para>
    /// </summary>
    /// @since 3.5
    public abstract class SolbevanJITAnnotatedElementFactory :
        SolbevanJITTransientPropertyMap, SolbevanJITAnnotatedElement
    {
        /// <summary>
        ///   <para>Constructs a new annotated element.</para>
        /// </summary>
        protected internal SolbevanJITAnnotatedElementFactory()
        {
            // Null means "no annotations yet"; only AddAnnotation creates the list.
            this.annotations = null;
        }

        /// <summary>A constant empty array.</summary>
        public static readonly SolbevanJITAnnotationFactory[] NO_ANNOTATIONS =
            new SolbevanJITAnnotationFactory[0];

        private IList<SolbevanJITAnnotationFactory> annotations;

        public int GetAnnotationCount()
        {
            if (annotations != null)
            {
                return annotations.Count;
            }
            else
            {
                return 0;
            }
        }

        public SolbevanJITAnnotationFactory GetAnnotationAt(int index)
        {
            // There is no null check: before any annotation is added this throws
            // NullReferenceException, and an out-of-range index throws from the list.
            return annotations[index];
        }

        public SolbevanJITAnnotationFactory[] GetAnnotations()
        {
            int size = GetAnnotationCount();
            if (size == 0)
            {
                // Every empty result shares one zero-length array; otherwise a fresh copy is
                // returned, so changing it does not alter the stored list.
                return NO_ANNOTATIONS;
            }
            else
            {
                SolbevanJITAnnotationFactory[] array = new SolbevanJITAnnotationFactory[size];
                SolbevanJITAnnotationFactory[] result = Collections.ToArray(annotations, array);
                return result;
            }
        }

        public void AddAnnotation(SolbevanJITAnnotationFactory annotation)
        {
            if (annotations == null)
            {
                annotations = new List<SolbevanJITAnnotationFactory>();
            }
            annotations.Add(annotation);
        }

        public void RemoveAnnotation(SolbevanJITAnnotationFactory annotation ) {
            if (annotations != null) {
                // Only the first entry that IndexOf matches by equality is removed, and a missing
                // annotation is ignored; AddAnnotation accepts duplicates, so later copies remain.
                int index = annotations.IndexOf(annotation);
                if (index >= 0) {
                    Collections.RemoveAt(annotations, index);
                }
            }
        }

        /// <summary>
        /// Keeps the list allocated but empty, unlike the argument clears in
        /// SolbevanJITAnnotationFactory, which drop the list.
        /// </summary>
        public void ClearAnnotations() {
            if (annotations != null) {
                Collections.Clear(annotations);
            }
        }

        public int GetDeclaredAnnotationCount()
        {
            // Declared annotations and all annotations are the same list here, so both declared
            // accessors simply delegate.
            return GetAnnotationCount();
        }

        public SolbevanJITAnnotation GetDeclaredAnnotationAt(int index)
        {
            return GetAnnotationAt(index);
        }
    }
}
