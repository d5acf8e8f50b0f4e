// Stands in for the Word host's object model (Microsoft.Office.Interop.Word), in memory.
namespace Microsoft.Office.Interop.Word
{
	/// <summary>The view of a window: print layout unless set.</summary>
	public class View
	{
		public View()
		{
			Type = WdViewType.wdPrintView;
		}

		public WdViewType Type { get; set; }
	}
}
