using System;
using System.Reflection;

namespace ILOG.Rules.BusinessModel
{
	/// <summary>
	/// Where rule extensions are looked for: the assemblies loaded in the application domain.
	/// </summary>
	public class RuleExtensionContext
	{
		public static readonly RuleExtensionContext Instance = new RuleExtensionContext();

		public virtual Assembly[] GetAssemblies()
		{
			return AppDomain.CurrentDomain.GetAssemblies();
		}
	}
}
