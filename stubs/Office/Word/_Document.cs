// Stands in for the Word host's object model (Microsoft.Office.Interop.Word), in memory.
namespace Microsoft.Office.Interop.Word
{
	/// <summary>The document interface, as reached through a cast.</summary>
	public interface _Document
	{
		void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
	}
}
