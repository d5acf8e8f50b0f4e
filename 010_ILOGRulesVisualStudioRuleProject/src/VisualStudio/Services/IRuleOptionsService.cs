using System;
using System.Runtime.InteropServices;

namespace ILOG.Rules.VisualStudio.Services
{
	/// <summary>
	/// The user's options of the rule tools.
	/// </summary>
	[ComVisible(true)]
	[Guid("3F1C2A6E-8B4D-4E09-9C7A-1D2E3F405A64")]
	public interface IRuleOptionsService
	{
		/// <summary>The value of an option, or <paramref name="defaultValue"/> when it is not set.</summary>
		object GetOption(string name, Type type, object defaultValue);
	}
}
