/*
 * Looks up Jit annotations on .NET reflection objects, and finds the enum fields a type declares.
 */
using System;
using System.Reflection;

namespace ILOG.CoreRuleEngine.Jit
{
	public interface SolbevanJITNativeAnnotationFinder
	{

		SolbevanJITNativeAnnotation[] GetDeclaredAnnotations(Type clazz);

		SolbevanJITNativeAnnotation[] GetDeclaredAnnotations(ConstructorInfo constructor);
		/// <summary>
		/// Returns a jagged array, so each inner array can hold a different number of annotations.
		/// </summary>
		SolbevanJITNativeAnnotation[][] GetDeclaredParameterAnnotations(ConstructorInfo constructor);
		SolbevanJITNativeAnnotation[] GetDeclaredAnnotations(FieldInfo field);
		SolbevanJITNativeAnnotation[] GetDeclaredAnnotations(MethodInfo method);
		SolbevanJITNativeAnnotation[][] GetDeclaredParameterAnnotations(MethodInfo method);
		SolbevanJITNativeAnnotation[] GetDeclaredAnnotations(SolbevanJITNativeProperty property);
	}

	public interface SolbevanJITNativeEnumFieldFinder
	{
		bool IsDeclaredEnumField(FieldInfo field);
		FieldInfo[] GetDeclaredEnumFields(Type clazz);
	}
}
