// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
using System;
using System.Reflection;

namespace ILOG.J2CsMapping.Reflect
{
	/// <summary>
	/// IFramework20Reflect over the generics support of System.Type and MethodInfo.
	/// </summary>
	public class Framework20Reflect : IFramework20Reflect
	{
		/// <summary>True for a generic type, open or constructed.</summary>
		public bool HasGenericArguments(Type type)
		{
			return type.IsGenericType;
		}

		public bool HasGenericArguments(MethodBase method)
		{
			return method.IsGenericMethod;
		}

		public Type[] GetGenericArguments(Type type)
		{
			return type.GetGenericArguments();
		}

		public Type[] GetGenericArguments(MethodBase method)
		{
			return method.GetGenericArguments();
		}

		public bool IsGenericParameter(Type type)
		{
			return type.IsGenericParameter;
		}

		public bool ContainsGenericParameters(Type type)
		{
			return type.ContainsGenericParameters;
		}

		public Type[] GetGenericParameterConstraints(Type type)
		{
			return type.IsGenericParameter ? type.GetGenericParameterConstraints() : Type.EmptyTypes;
		}

		public Type GetGenericTypeDefinition(Type type)
		{
			return type.GetGenericTypeDefinition();
		}

		public Type Bind(Type genericType, Type[] arguments)
		{
			return genericType.MakeGenericType(arguments);
		}

		public MethodInfo Bind(MethodInfo genericMethod, Type[] arguments)
		{
			return genericMethod.MakeGenericMethod(arguments);
		}
	}
}
