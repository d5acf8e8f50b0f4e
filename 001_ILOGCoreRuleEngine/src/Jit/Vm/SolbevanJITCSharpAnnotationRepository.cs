/*
 * Defines the abstract lookups for annotations declared on reflected types, constructors, methods
 * and fields, and for the per-parameter annotations of constructors and methods. Each lookup
 * returns native annotation objects, and a C# reflect object is tied to each repository.
 */
using System.Reflection;


namespace ILOG.CoreRuleEngine.Jit.Vm
{

	internal abstract class SolbevanJITCSharpAnnotationRepository
	{
		private static SolbevanJITNativeAnnotation[] NO_ANNOTATIONS =
		  new SolbevanJITNativeAnnotation[0];
		private static SolbevanJITNativeAnnotation[][] NO_PARAMETER_ANNOTATIONS =
		  new SolbevanJITNativeAnnotation[0][];

		abstract internal SolbevanJITCSharpReflect GetCSharpReflect ();

		abstract internal void Clear ();

		/// <summary>
		/// Takes the single type to clear for, where the parameterless overload takes none.
		/// </summary>
		abstract internal void Clear (System.Type clazz);

		abstract internal SolbevanJITNativeAnnotation[] GetDeclaredAnnotations (
		  System.Type clazz);

		abstract internal SolbevanJITNativeAnnotation[] GetDeclaredAnnotations (
		  ConstructorInfo constructor);

		abstract internal SolbevanJITNativeAnnotation[][]
		  GetDeclaredParameterAnnotations (ConstructorInfo constructor);

		abstract internal SolbevanJITNativeAnnotation[] GetDeclaredAnnotations (
		  MethodInfo method);

		abstract internal SolbevanJITNativeAnnotation[][]
		  GetDeclaredParameterAnnotations (MethodInfo method);

		abstract internal SolbevanJITNativeAnnotation[] GetDeclaredAnnotations (
		  FieldInfo field);
	}
}
