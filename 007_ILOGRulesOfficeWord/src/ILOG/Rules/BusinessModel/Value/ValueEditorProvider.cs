using System;
using System.Collections.Generic;
using System.Reflection;

namespace ILOG.Rules.BusinessModel.Value
{
	/// <summary>
	/// Gives the value editors that the vocabulary names (by type name), created from the
	/// assemblies of a rule extension context.
	/// </summary>
	public class ValueEditorProvider
	{
		private readonly RuleExtensionContext _context;
		private readonly Dictionary<string, object> _editors = new Dictionary<string, object>();

		/// <param name="context">Where the editor types are looked for; none, the application domain.</param>
		public ValueEditorProvider(RuleExtensionContext context)
		{
			_context = context ?? RuleExtensionContext.Instance;
		}

		/// <summary>
		/// The editor of the given type name, or null when no such type is found. The editor is
		/// shared by the callers unless a new instance is asked for.
		/// </summary>
		public object GetValueEditor(string valueEditor, bool newInstance)
		{
			if (string.IsNullOrEmpty(valueEditor))
			{
				return null;
			}
			object editor;
			if (!newInstance && _editors.TryGetValue(valueEditor, out editor))
			{
				return editor;
			}
			Type type = FindType(valueEditor);
			editor = type != null ? Activator.CreateInstance(type) : null;
			if (!newInstance)
			{
				_editors[valueEditor] = editor;
			}
			return editor;
		}

		private Type FindType(string typeName)
		{
			Type type = Type.GetType(typeName, false);
			if (type != null)
			{
				return type;
			}
			foreach (Assembly assembly in _context.GetAssemblies())
			{
				type = assembly.GetType(typeName, false);
				if (type != null)
				{
					return type;
				}
			}
			return null;
		}
	}
}
