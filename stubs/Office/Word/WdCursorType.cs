// Stands in for the Word host's object model (Microsoft.Office.Interop.Word), in memory.
namespace Microsoft.Office.Interop.Word
{
	public enum WdCursorType
	{
		wdCursorWait = 0,
		wdCursorIBeam = 1,
		wdCursorNormal = 2,
		wdCursorNorthwestArrow = 3,
	}
}
