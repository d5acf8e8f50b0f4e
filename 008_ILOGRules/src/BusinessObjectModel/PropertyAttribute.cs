using System;

namespace ILOG.Rules.BusinessObjectModel
{
	/// <summary>
	/// Marks an extender method GetX or SetX that becomes the accessor of a property X of the
	/// extended type.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
	public class PropertyAttribute : ExtenderMethodAttribute
	{
	}
}
