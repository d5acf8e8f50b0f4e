using System;
using System.Collections.Generic;
using System.Reflection;

namespace ILOG.Rules.Utilities
{
	public static class ReflectionUtilities
	{
		/// <summary>
		/// Loads a type by assembly-qualified name; null if it cannot be loaded.
		/// </summary>
		public static Type LoadType(string typeName)
		{
			try
			{
				return Type.GetType(typeName, false);
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Creates an instance through a constructor taking args (public only, unless nonPublic);
		/// null if it fails.
		/// </summary>
		public static object CreateInstance(Type type, object[] args, bool nonPublic)
		{
			BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | (nonPublic ? BindingFlags.NonPublic : 0);
			try
			{
				return Activator.CreateInstance(type, flags, null, args, null);
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// True for the named values of an enum, false for its value__ field.
		/// </summary>
		public static bool IsEnumField(FieldInfo field)
		{
			return field.IsLiteral && field.IsStatic;
		}

		/// <summary>
		/// True if the property has a public get or set method.
		/// </summary>
		public static bool IsPublic(PropertyInfo property)
		{
			MethodInfo getter = property.GetGetMethod(false);
			MethodInfo setter = property.GetSetMethod(false);
			return getter != null || setter != null;
		}

		public static bool IsPropertyMethod(MethodInfo method)
		{
			if (!method.IsSpecialName)
			{
				return false;
			}
			string name = method.Name;
			if (!name.StartsWith("get_", StringComparison.Ordinal) && !name.StartsWith("set_", StringComparison.Ordinal))
			{
				return false;
			}
			BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
			foreach (PropertyInfo property in method.DeclaringType.GetProperties(flags))
			{
				if (property.GetGetMethod(true) == method || property.GetSetMethod(true) == method)
				{
					return true;
				}
			}
			return false;
		}

		public static bool IsEventMethod(MethodInfo method)
		{
			if (!method.IsSpecialName)
			{
				return false;
			}
			BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
			foreach (EventInfo e in method.DeclaringType.GetEvents(flags))
			{
				if (e.GetAddMethod(true) == method || e.GetRemoveMethod(true) == method || e.GetRaiseMethod(true) == method)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The interfaces that a type names itself, without those it gets from its base type or
		/// from other interfaces (unless all).
		/// </summary>
		public static Type[] GetDirectInterfaces(Type type, bool excludeInherited)
		{
			Type[] all = type.GetInterfaces();
			if (!excludeInherited)
			{
				return all;
			}
			HashSet<Type> inherited = new HashSet<Type>();
			if (type.BaseType != null)
			{
				inherited.UnionWith(type.BaseType.GetInterfaces());
			}
			foreach (Type i in all)
			{
				inherited.UnionWith(i.GetInterfaces());
			}
			List<Type> direct = new List<Type>();
			foreach (Type i in all)
			{
				if (!inherited.Contains(i))
				{
					direct.Add(i);
				}
			}
			return direct.ToArray();
		}
	}
}
