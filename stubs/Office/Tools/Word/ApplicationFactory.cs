// Stands in for the VSTO add-in runtime (Microsoft.Office.Tools), in memory.
namespace Microsoft.Office.Tools.Word
{
	/// <summary>The factory the runtime hands a Word add-in.</summary>
	public interface ApplicationFactory : Factory
	{
		Ribbon.RibbonFactory GetRibbonFactory();
	}
}
