// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace ILOG.J2CsMapping.Reflect
{
	/// <summary>
	/// Java-style reflection over System.Reflection: load by name, look up, invoke.
	/// </summary>
	public static class Helper
	{
		/// <summary>
		/// Resolves a type by its full name: Type.GetType first, then every loaded assembly.
		/// Java nested names (Outer$Inner) are accepted. Throws TypeLoadException when not found.
		/// </summary>
		public static Type GetNativeType(string name)
		{
			if (name == null)
				throw new ArgumentNullException("name");
			string clrName = name.Replace('$', '+');
			Type type = Type.GetType(clrName, false);
			if (type != null)
				return type;
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				type = assembly.GetType(clrName, false);
				if (type != null)
					return type;
			}
			throw new TypeLoadException("Type not found: " + name);
		}

		/// <summary>
		/// Public method by name and parameter types (Java Class.getMethod); a miss throws
		/// AmbiguousMatchException, which stands for NoSuchMethodException in the callers.
		/// </summary>
		public static MethodInfo GetMethod(Type type, string name, Type[] parameterTypes)
		{
			MethodInfo method = type.GetMethod(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static,
				null, parameterTypes ?? Type.EmptyTypes, null);
			if (method == null)
				throw new AmbiguousMatchException("No method " + type.FullName + "." + name);
			return method;
		}

		/// <summary>
		/// Public constructor by parameter types (Java Class.getConstructor); a miss throws
		/// AmbiguousMatchException.
		/// </summary>
		public static ConstructorInfo GetConstructor(Type type, Type[] parameterTypes)
		{
			ConstructorInfo constructor = type.GetConstructor(parameterTypes ?? Type.EmptyTypes);
			if (constructor == null)
				throw new AmbiguousMatchException("No constructor for " + type.FullName);
			return constructor;
		}

		/// <summary>
		/// Calls a method; an exception thrown by the method itself is rethrown as it is.
		/// </summary>
		public static object Invoke(MethodInfo method, object target, object[] args)
		{
			try
			{
				return method.Invoke(target, args);
			}
			catch (TargetInvocationException e) when (e.InnerException != null)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		/// <summary>
		/// Creates an object through a constructor; an exception thrown by the constructor is
		/// rethrown as it is.
		/// </summary>
		public static object Invoke(ConstructorInfo constructor, object[] args)
		{
			try
			{
				return constructor.Invoke(args);
			}
			catch (TargetInvocationException e) when (e.InnerException != null)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}
	}
}
