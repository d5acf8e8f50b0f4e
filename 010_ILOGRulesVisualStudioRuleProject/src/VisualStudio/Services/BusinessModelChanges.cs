using System;

namespace ILOG.Rules.VisualStudio.Services
{
	/// <summary>
	/// What changed in a business object model.
	/// </summary>
	[Flags]
	public enum BusinessModelChanges
	{
		None = 0,
		/// <summary>Types or members were added, removed or renamed.</summary>
		Structure = 1,
		/// <summary>Only the verbalization changed.</summary>
		Verbalization = 2
	}
}
