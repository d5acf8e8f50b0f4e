// Stands in for the Word host's object model (Microsoft.Office.Interop.Word), in memory.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
	/// <summary>The Word application interface, as reached through a cast.</summary>
	public interface _Application
	{
		CommandBars CommandBars { get; }
	}
}
