// Stands in for the Word host's object model (Microsoft.Office.Interop.Word), in memory.
namespace Microsoft.Office.Interop.Word
{
	public enum WdContentControlType
	{
		wdContentControlRichText = 0,
		wdContentControlText = 1,
		wdContentControlPicture = 2,
		wdContentControlComboBox = 3,
		wdContentControlDropdownList = 4,
		wdContentControlBuildingBlockGallery = 5,
		wdContentControlDate = 6,
		wdContentControlGroup = 7,
	}
}
