// Stands in for the Word host's object model (Microsoft.Office.Interop.Word), in memory.
namespace Microsoft.Office.Interop.Word
{
	/// <summary>The host's system settings (Application.System): the mouse cursor.</summary>
	public class SystemInfo
	{
		public SystemInfo()
		{
			Cursor = WdCursorType.wdCursorNormal;
		}

		public WdCursorType Cursor { get; set; }
	}
}
