using System;

namespace ILOG.Rules.BusinessObjectModel
{
	/// <summary>
	/// Marks an extender method that becomes a method of the extended type.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
	public class MethodAttribute : ExtenderMethodAttribute
	{
	}
}
