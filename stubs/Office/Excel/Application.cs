// Stands in for the Excel host's object model (Microsoft.Office.Interop.Excel), in memory.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
	/// <summary>
	/// The Excel application, in memory. The host example creates it; its events are raised by the
	/// stand-in's own methods (Workbooks.Open raises WorkbookOpen, Range.Select raises SheetSelectionChange...).
	/// </summary>
	public class Application
	{
		private readonly Dictionary<MsoFileDialogType, FileDialog> _fileDialogs = new Dictionary<MsoFileDialogType, FileDialog>();
		private Workbook _activeWorkbook;
		private System.Windows.Forms.Form _window;

		public Application()
		{
			Workbooks = new Workbooks(this);
			CommandBars = new CommandBars();
			LanguageSettings = new LanguageSettings();
			Assistance = new Microsoft.Office.Core.Assistance();
			Dialogs = new Dialogs();
			ActiveWindow = new Window(this);
			ScreenUpdating = true;
			DisplayAlerts = true;
			Visible = true;
			Cursor = XlMousePointer.xlDefault;
			UserName = System.Environment.UserName;
			Caption = "Microsoft Excel";
			International = new Dictionary<XlApplicationInternational, object>
			{
				{ XlApplicationInternational.xlListSeparator, CultureInfo.CurrentCulture.TextInfo.ListSeparator },
				{ XlApplicationInternational.xlDecimalSeparator, CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator },
				{ XlApplicationInternational.xlThousandsSeparator, CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator },
				{ XlApplicationInternational.xlGeneralFormatName, "General" }
			};
		}

		public event AppEvents_WorkbookOpenEventHandler WorkbookOpen;
		public event AppEvents_WorkbookActivateEventHandler WorkbookActivate;
		public event AppEvents_WorkbookDeactivateEventHandler WorkbookDeactivate;
		public event AppEvents_WorkbookBeforeSaveEventHandler WorkbookBeforeSave;
		public event AppEvents_WorkbookBeforeCloseEventHandler WorkbookBeforeClose;
		public event AppEvents_SheetActivateEventHandler SheetActivate;
		public event AppEvents_SheetDeactivateEventHandler SheetDeactivate;
		public event AppEvents_SheetSelectionChangeEventHandler SheetSelectionChange;
		public event AppEvents_SheetBeforeRightClickEventHandler SheetBeforeRightClick;
		public event AppEvents_SheetChangeEventHandler SheetChange;
		public event AppEvents_AfterCalculateEventHandler AfterCalculate;

		public Workbooks Workbooks { get; private set; }

		public Workbook ActiveWorkbook
		{
			get { return _activeWorkbook; }
		}

		public object ActiveSheet
		{
			get { return _activeWorkbook == null ? null : _activeWorkbook.ActiveSheet; }
		}

		public Window ActiveWindow { get; private set; }

		public Sheets Worksheets
		{
			get { return _activeWorkbook == null ? null : _activeWorkbook.Worksheets; }
		}

		public Sheets Sheets
		{
			get { return Worksheets; }
		}

		/// <summary>The selected range of the active sheet.</summary>
		public object Selection
		{
			get { return ActiveWindow.RangeSelection; }
		}

		public XlCutCopyMode CutCopyMode { get; set; }

		/// <summary>The range last copied or cut, while CutCopyMode is set.</summary>
		public Range ClipboardRange { get; internal set; }

		public bool DisplayAlerts { get; set; }

		public bool ScreenUpdating { get; set; }

		public bool Visible { get; set; }

		public object StatusBar { get; set; }

		public XlMousePointer Cursor { get; set; }

		/// <summary>The handle of the application's main window: a hidden window of its own, made on first use.</summary>
		public int Hwnd
		{
			get
			{
				if (_window == null)
				{
					_window = new System.Windows.Forms.Form();
				}
				return _window.Handle.ToInt32();
			}
		}

		public IDictionary<XlApplicationInternational, object> International { get; private set; }

		public Dialogs Dialogs { get; private set; }

		public string UserName { get; set; }

		public Microsoft.Office.Core.IAssistance Assistance { get; private set; }

		public string Version
		{
			get { return "14.0"; }
		}

		public string Caption { get; set; }

		public CommandBars CommandBars { get; private set; }

		public LanguageSettings LanguageSettings { get; private set; }

		/// <summary>The host's file dialog of the given kind (the same one each time, so that a test can choose its items).</summary>
		public FileDialog get_FileDialog(MsoFileDialogType fileDialogType)
		{
			FileDialog dialog;
			if (!_fileDialogs.TryGetValue(fileDialogType, out dialog))
			{
				dialog = new FileDialog(fileDialogType);
				_fileDialogs.Add(fileDialogType, dialog);
			}
			return dialog;
		}

		/// <summary>The union of up to thirty ranges of one sheet.</summary>
		public Range Union(Range Arg1, Range Arg2, object Arg3 = null, object Arg4 = null, object Arg5 = null, object Arg6 = null, object Arg7 = null, object Arg8 = null, object Arg9 = null, object Arg10 = null,
			object Arg11 = null, object Arg12 = null, object Arg13 = null, object Arg14 = null, object Arg15 = null, object Arg16 = null, object Arg17 = null, object Arg18 = null, object Arg19 = null, object Arg20 = null,
			object Arg21 = null, object Arg22 = null, object Arg23 = null, object Arg24 = null, object Arg25 = null, object Arg26 = null, object Arg27 = null, object Arg28 = null, object Arg29 = null, object Arg30 = null)
		{
			object[] more = { Arg3, Arg4, Arg5, Arg6, Arg7, Arg8, Arg9, Arg10, Arg11, Arg12, Arg13, Arg14, Arg15, Arg16, Arg17, Arg18, Arg19, Arg20, Arg21, Arg22, Arg23, Arg24, Arg25, Arg26, Arg27, Arg28, Arg29, Arg30 };
			return Range.Union(new[] { Arg1, Arg2 }.Concat(more.OfType<Range>()).ToArray());
		}

		/// <summary>Undoes the last change: the stand-in keeps no undo history, so nothing changes.</summary>
		public void Undo()
		{
		}

		/// <summary>Recalculates and raises AfterCalculate.</summary>
		public void Calculate()
		{
			if (AfterCalculate != null)
			{
				AfterCalculate();
			}
		}

		/// <summary>A right click on a range, as the user's: raises SheetBeforeRightClick; true when the add-in cancelled the host's menu.</summary>
		public bool RightClick(Range target)
		{
			bool cancel = false;
			target.Select();
			if (SheetBeforeRightClick != null)
			{
				SheetBeforeRightClick(target.Worksheet, target, ref cancel);
			}
			return cancel;
		}

		/// <summary>Makes a new workbook active; an opened one is active when WorkbookOpen is raised, before WorkbookActivate, as in Excel.</summary>
		internal void OnWorkbookAdded(Workbook workbook, bool opened)
		{
			Activate(workbook, opened);
		}

		internal void Activate(Workbook workbook, bool opened = false)
		{
			if (_activeWorkbook == workbook)
			{
				return;
			}
			if (_activeWorkbook != null && WorkbookDeactivate != null)
			{
				WorkbookDeactivate(_activeWorkbook);
			}
			_activeWorkbook = workbook;
			if (opened && WorkbookOpen != null)
			{
				WorkbookOpen(workbook);
			}
			if (workbook != null && WorkbookActivate != null)
			{
				WorkbookActivate(workbook);
			}
		}

		internal bool BeforeSave(Workbook workbook, bool saveAsUI)
		{
			bool cancel = false;
			if (WorkbookBeforeSave != null)
			{
				WorkbookBeforeSave(workbook, saveAsUI, ref cancel);
			}
			return !cancel;
		}

		internal bool BeforeClose(Workbook workbook)
		{
			bool cancel = false;
			if (WorkbookBeforeClose != null)
			{
				WorkbookBeforeClose(workbook, ref cancel);
			}
			return !cancel;
		}

		internal void OnSheetActivated(Worksheet sheet, Worksheet previous)
		{
			if (previous != null && SheetDeactivate != null)
			{
				SheetDeactivate(previous);
			}
			if (SheetActivate != null)
			{
				SheetActivate(sheet);
			}
		}

		internal void OnSelectionChanged(Range target)
		{
			if (SheetSelectionChange != null)
			{
				SheetSelectionChange(target.Worksheet, target);
			}
		}

		internal void OnSheetChanged(Range target)
		{
			if (SheetChange != null)
			{
				SheetChange(target.Worksheet, target);
			}
		}
	}
}
