// Stands in for the Office host's core object model (Microsoft.Office.Core), in memory.
namespace Microsoft.Office.Core
{
	public enum MsoCTPDockPositionRestrict
	{
		msoCTPDockPositionRestrictNone = 0,
		msoCTPDockPositionRestrictNoChange = 1,
		msoCTPDockPositionRestrictNoHorizontal = 2,
		msoCTPDockPositionRestrictNoVertical = 3,
	}
}
