using Microsoft.VisualStudio.Shell.Interop;

namespace ILOG.Rules.VisualStudio.Hierarchy
{
	/// <summary>
	/// The hierarchy property IDs the framework reads and writes.
	/// </summary>
	public enum VsHierarchyPropID
	{
		Caption = __VSHPROPID.VSHPROPID_Caption,
		EditLabel = __VSHPROPID.VSHPROPID_EditLabel,
		FirstChild = __VSHPROPID.VSHPROPID_FirstChild,
		NextSibling = __VSHPROPID.VSHPROPID_NextSibling,
		Parent = __VSHPROPID.VSHPROPID_Parent,
		Name = __VSHPROPID.VSHPROPID_Name,
		SaveName = __VSHPROPID.VSHPROPID_SaveName,
		/// <summary>The framework's own item object.</summary>
		Object = -1300
	}
}
