// Stands in for the VSTO add-in runtime (Microsoft.Office.Tools), in memory.
namespace Microsoft.Office.Tools.Ribbon
{
	/// <summary>Creates the designer ribbons of an add-in; the add-ins here build theirs from ribbon XML, so it makes none.</summary>
	public class RibbonFactory
	{
	}
}
