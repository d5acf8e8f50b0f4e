/*
 * Answers native annotation queries for types, constructors, fields, methods, parameters and
 * properties, but each lookup, GetRepository and GetCSharpReflect included, returns null, and
 * neither constructor keeps any state.
 */
using System;
using System.Reflection;

namespace ILOG.CoreRuleEngine.Jit.Vm
{
    class SolbevanJITCSharpNativeAnnotationFinder : SolbevanJITNativeAnnotationFinder
    {

        /// <summary>
        /// The lookups below return null, not this zero-length array, so callers must check for
        /// null before indexing.
        /// </summary>
        static readonly SolbevanJITNativeAnnotation[] NO_ANNOTATIONS = new SolbevanJITNativeAnnotation[0];

        SolbevanJITCSharpNativeAnnotationFinder()
        {
        }

        /// <summary>
        /// The repository argument is not stored, so GetRepository and GetCSharpReflect still
        /// return null after this constructor runs.
        /// </summary>
        public SolbevanJITCSharpNativeAnnotationFinder(SolbevanJITReflect repository)
        {
        }

        public SolbevanJITCSharpAnnotationRepository GetRepository()
        {
            return null;
        }

        public SolbevanJITCSharpReflect GetCSharpReflect()
        {
            return null;
        }

        public SolbevanJITNativeAnnotation[] GetDeclaredAnnotations(Type clazz)
        {
            return null;
        }

        public SolbevanJITNativeAnnotation[] GetDeclaredAnnotations(ConstructorInfo constructor)
        {
            return null;
        }

        /// <summary>
        /// Returns null rather than a jagged array with one entry per parameter, so a caller cannot
        /// index the result by parameter position.
        /// </summary>
        public SolbevanJITNativeAnnotation[][] GetDeclaredParameterAnnotations(ConstructorInfo constructor)
        {
            return null;
        }

        public SolbevanJITNativeAnnotation[] GetDeclaredAnnotations(FieldInfo field)
        {
            return null;
        }

        public SolbevanJITNativeAnnotation[] GetDeclaredAnnotations(MethodInfo method)
        {
            return null;
        }

        public SolbevanJITNativeAnnotation[][] GetDeclaredParameterAnnotations(MethodInfo method)
        {
            return null;
        }

        public SolbevanJITNativeAnnotation[] GetDeclaredAnnotations(SolbevanJITNativeProperty property)
        {
            return null;
        }
    }
}
