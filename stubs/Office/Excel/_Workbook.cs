// Stands in for the Excel host's object model (Microsoft.Office.Interop.Excel), in memory.
namespace Microsoft.Office.Interop.Excel
{
	/// <summary>The workbook interface, as reached through a cast.</summary>
	public interface _Workbook
	{
		bool Saved { get; set; }
	}
}
