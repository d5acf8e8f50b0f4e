// Stands in for the VSTO add-in runtime (Microsoft.VisualStudio.Tools.Applications.Runtime), in memory.
using System;

namespace Microsoft.VisualStudio.Tools.Applications.Runtime
{
	/// <summary>Marks the class the runtime creates to start an add-in.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class StartupObjectAttribute : Attribute
	{
		public StartupObjectAttribute(int index)
		{
			Index = index;
		}

		public int Index { get; private set; }
	}
}
