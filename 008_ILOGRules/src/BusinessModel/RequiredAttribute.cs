using System;

namespace ILOG.Rules.BusinessModel
{
	/// <summary>
	/// Marks a property that must have a value.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
	public sealed class RequiredAttribute : Attribute
	{
	}
}
