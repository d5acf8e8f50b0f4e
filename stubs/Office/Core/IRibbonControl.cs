// Stands in for the Office host's core object model (Microsoft.Office.Core), in memory.
namespace Microsoft.Office.Core
{
	/// <summary>The ribbon control a callback is made for.</summary>
	public interface IRibbonControl
	{
		string Id { get; }

		object Context { get; }

		string Tag { get; }
	}
}
