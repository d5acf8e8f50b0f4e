// Stands in for the VSTO add-in runtime (Microsoft.Office.Tools), in memory.
namespace Microsoft.Office.Tools.Excel
{
	/// <summary>The factory the runtime hands an Excel add-in.</summary>
	public interface ApplicationFactory : Factory
	{
		Ribbon.RibbonFactory GetRibbonFactory();
	}
}
