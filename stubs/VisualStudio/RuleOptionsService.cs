// Stands in for the rule tools' options page (the IRuleOptionsService the package asks the host for).
using System;
using System.Collections.Generic;
using ILOG.Rules.VisualStudio.Services;

namespace VisualStudioHost
{
	/// <summary>
	/// The user's options, by name.
	/// </summary>
	public class RuleOptionsService : IRuleOptionsService
	{
		private readonly Dictionary<string, object> _options = new Dictionary<string, object>();

		public void SetOption(string name, object value)
		{
			_options[name] = value;
		}

		public object GetOption(string name, Type type, object defaultValue)
		{
			object value;
			return _options.TryGetValue(name, out value) && type.IsInstanceOfType(value) ? value : defaultValue;
		}
	}
}
