// Stands in for the Excel host's object model (Microsoft.Office.Interop.Excel), in memory.
namespace Microsoft.Office.Interop.Excel
{
	// The events of the Excel application and of a workbook, raised by the stand-in's own methods.
	public delegate void AppEvents_WorkbookOpenEventHandler(Workbook Wb);
	public delegate void AppEvents_WorkbookActivateEventHandler(Workbook Wb);
	public delegate void AppEvents_WorkbookDeactivateEventHandler(Workbook Wb);
	public delegate void AppEvents_WorkbookBeforeSaveEventHandler(Workbook Wb, bool SaveAsUI, ref bool Cancel);
	public delegate void AppEvents_WorkbookBeforeCloseEventHandler(Workbook Wb, ref bool Cancel);
	public delegate void AppEvents_SheetActivateEventHandler(object Sh);
	public delegate void AppEvents_SheetDeactivateEventHandler(object Sh);
	public delegate void AppEvents_SheetSelectionChangeEventHandler(object Sh, Range Target);
	public delegate void AppEvents_SheetBeforeRightClickEventHandler(object Sh, Range Target, ref bool Cancel);
	public delegate void AppEvents_SheetChangeEventHandler(object Sh, Range Target);
	public delegate void AppEvents_AfterCalculateEventHandler();
	public delegate void WorkbookEvents_SheetActivateEventHandler(object Sh);
	public delegate void WorkbookEvents_SheetDeactivateEventHandler(object Sh);
	public delegate void WorkbookEvents_SheetChangeEventHandler(object Sh, Range Target);
	public delegate void WorkbookEvents_SheetCalculateEventHandler(object Sh);
	public delegate void WorkbookEvents_NewSheetEventHandler(object Sh);
}
