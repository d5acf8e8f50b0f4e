// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
using System;
using System.Reflection;

namespace ILOG.J2CsMapping.Reflect
{
	/// <summary>
	/// Generics reflection: type arguments, type parameters and their constraints, binding.
	/// </summary>
	public interface IFramework20Reflect
	{
		bool HasGenericArguments(Type type);
		bool HasGenericArguments(MethodBase method);
		Type[] GetGenericArguments(Type type);
		Type[] GetGenericArguments(MethodBase method);
		bool IsGenericParameter(Type type);
		bool ContainsGenericParameters(Type type);
		Type[] GetGenericParameterConstraints(Type type);
		Type GetGenericTypeDefinition(Type type);
		Type Bind(Type genericType, Type[] arguments);
		MethodInfo Bind(MethodInfo genericMethod, Type[] arguments);
	}
}
