using System;

namespace ILOG.Rules.BusinessModel
{
	/// <summary>
	/// Marks a .NET property of a BOM class as a property shown with the BOM elements.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
	public sealed class BomMemberAttribute : Attribute
	{
		public bool Browsable { get; set; }
	}
}
