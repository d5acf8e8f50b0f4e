// Stands in for the Office host's core object model (Microsoft.Office.Core), in memory.
namespace Microsoft.Office.Core
{
	public enum MsoCustomXMLNodeType
	{
		msoCustomXMLNodeElement = 1,
		msoCustomXMLNodeAttribute = 2,
		msoCustomXMLNodeText = 3,
		msoCustomXMLNodeCData = 4,
		msoCustomXMLNodeProcessingInstruction = 7,
		msoCustomXMLNodeComment = 8,
		msoCustomXMLNodeDocument = 9,
	}
}
