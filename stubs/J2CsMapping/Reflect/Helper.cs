// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ILOG.J2CsMapping.Reflect
{
	/// <summary>
	/// Java-style reflection over System.Reflection: load by name, look up, invoke.
	/// </summary>
	public static class Helper
	{
		/// <summary>
		/// Resolves a type by its full name: Type.GetType first, then every loaded assembly and the
		/// assemblies they reference.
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
			// The loaded assemblies first, then the assemblies they reference, loaded on demand.
			Queue<Assembly> pending = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
			HashSet<string> seen = new HashSet<string>();
			foreach (Assembly assembly in pending)
				seen.Add(assembly.FullName);
			while (pending.Count > 0)
			{
				Assembly assembly = pending.Dequeue();
				type = assembly.GetType(clrName, false);
				if (type != null)
					return type;
				foreach (AssemblyName reference in assembly.GetReferencedAssemblies())
				{
					if (!seen.Add(reference.FullName))
						continue;
					try
					{
						pending.Enqueue(Assembly.Load(reference));
					}
					catch (Exception e) when (e is System.IO.IOException || e is BadImageFormatException)
					{
					}
				}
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
		/// Calls a method; an exception thrown by the method itself comes wrapped in a
		/// TargetInvocationException, as callers catch it.
		/// </summary>
		public static object Invoke(MethodInfo method, object target, object[] args)
		{
			return method.Invoke(target, args);
		}

		/// <summary>
		/// Creates an object through a constructor; an exception thrown by the constructor comes
		/// wrapped in a TargetInvocationException, as callers catch it.
		/// </summary>
		public static object Invoke(ConstructorInfo constructor, object[] args)
		{
			return constructor.Invoke(args);
		}
	}
}
