using System;
using System.Reflection;

namespace ILOG.Rules.BusinessObjectModel
{
	/// <summary>
	/// Base of the attributes that mark the static methods of an extender class. The method takes
	/// the extended object first, after the rule engine and the rule instance with UseRuleContext.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
	public abstract class ExtenderMethodAttribute : Attribute
	{
		/// <summary>
		/// The unique name of the marked method, set when the extender is imported.
		/// </summary>
		public string MethodName { get; set; }

		public bool UseRuleContext { get; set; }

		/// <summary>
		/// The attribute on a method, or null.
		/// </summary>
		public static ExtenderMethodAttribute Get(MethodInfo method)
		{
			return (ExtenderMethodAttribute)GetCustomAttribute(method, typeof(ExtenderMethodAttribute), false);
		}
	}
}
