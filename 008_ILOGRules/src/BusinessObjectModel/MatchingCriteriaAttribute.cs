using System;

namespace ILOG.Rules.BusinessObjectModel
{
	/// <summary>
	/// Marks an extender method that tells how objects of the extended type are matched; its
	/// category comes from the method's signature when the extender is imported.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
	public class MatchingCriteriaAttribute : ExtenderMethodAttribute
	{
		public MatchingCategory Category { get; set; }
	}
}
