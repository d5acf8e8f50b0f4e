using System;
using System.Collections.Generic;
using System.Reflection;

namespace ILOG.Rules.BusinessModel
{
	/// <summary>
	/// Creates rule extensions from their type names. A name is resolved first as an
	/// assembly-qualified name, then, when searching, by full name and then by simple name in the
	/// assemblies of the context; resolved types are kept by category and name.
	/// </summary>
	public class RuleExtensionLoader
	{
		private readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();

		public object CreateExtension(RuleExtensionCategory category, string name, RuleExtensionContext context, bool search)
		{
			return CreateExtension(category, name, context, null, search);
		}

		/// <summary>
		/// An instance of the named type made with the arguments, or null when the type is not
		/// found.
		/// </summary>
		public object CreateExtension(RuleExtensionCategory category, string name, RuleExtensionContext context, object[] args, bool search)
		{
			Type type = FindType(category, name, context, search);
			return type == null ? null : Activator.CreateInstance(type, args);
		}

		private Type FindType(RuleExtensionCategory category, string name, RuleExtensionContext context, bool search)
		{
			string key = category + ":" + name;
			Type type;
			lock (_types)
			{
				if (_types.TryGetValue(key, out type))
					return type;
			}
			type = Type.GetType(name, false);
			if (type == null && search)
			{
				Assembly[] assemblies = context.GetAssemblies();
				foreach (Assembly assembly in assemblies)
				{
					type = assembly.GetType(name, false);
					if (type != null)
						break;
				}
				for (int i = 0; type == null && i < assemblies.Length; i++)
				{
					Type[] types;
					try { types = assemblies[i].GetTypes(); }
					catch (ReflectionTypeLoadException e) { types = e.Types; }
					type = Array.Find(types, t => t != null && t.Name == name);
				}
			}
			lock (_types)
				_types[key] = type;
			return type;
		}
	}
}
