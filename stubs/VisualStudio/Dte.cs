// Stands in for the IDE's automation object (EnvDTE.DTE, asked for as a service): its windows (the main
// window and the output window with its panes) and the commands run through it. Members the package
// never calls fail with NotSupportedException.
using System;
using System.Collections.Generic;
using EnvDTE;
using static VisualStudioHost.StandIn;

namespace VisualStudioHost
{
	/// <summary>
	/// The IDE's automation object.
	/// </summary>
	public class Dte : DTE, _DTE
	{
		private readonly DteWindows _windows;
		private readonly List<string> _commands = new List<string>();

		public Dte()
		{
			_windows = new DteWindows(this);
		}

		/// <summary>The commands run so far, with their arguments ("File.SaveAll ").</summary>
		public IList<string> ExecutedCommands
		{
			get { return _commands; }
		}

		/// <summary>The output window's object.</summary>
		public OutputWindowStandIn OutputWindow
		{
			get { return (OutputWindowStandIn)_windows.Item(Constants.vsWindowKindOutput).Object; }
		}

		public EnvDTE.Windows Windows { get { return _windows; } }
		public Window MainWindow { get { return _windows.Item(1); } }
		public DTE DTE { get { return this; } }
		public DTE Application { get { return this; } }
		public string Name { get { return "Microsoft Visual Studio"; } }

		public void ExecuteCommand(string CommandName, string CommandArgs)
		{
			// The command is only recorded with its arguments and never run here, whereas the
			// IDE's ExecuteCommand runs it and throws when the command is unknown or not
			// available.
			_commands.Add(CommandName + " " + CommandArgs);
		}

		public string FileName { get { throw NotHeld(); } }
		public string Version { get { throw NotHeld(); } }
		public object CommandBars { get { throw NotHeld(); } }
		public Events Events { get { throw NotHeld(); } }
		public AddIns AddIns { get { throw NotHeld(); } }
		public Window ActiveWindow { get { throw NotHeld(); } }
		public vsDisplay DisplayMode { get { throw NotHeld(); } set { throw NotHeld(); } }
		public Solution Solution { get { throw NotHeld(); } }
		public Commands Commands { get { throw NotHeld(); } }
		public Properties get_Properties(string Category, string Page) { throw NotHeld(); }
		public SelectedItems SelectedItems { get { throw NotHeld(); } }
		public string CommandLineArguments { get { throw NotHeld(); } }
		public bool get_IsOpenFile(string ViewKind, string FileName) { throw NotHeld(); }
		public int LocaleID { get { throw NotHeld(); } }
		public WindowConfigurations WindowConfigurations { get { throw NotHeld(); } }
		public Documents Documents { get { throw NotHeld(); } }
		public Document ActiveDocument { get { throw NotHeld(); } }
		public Globals Globals { get { throw NotHeld(); } }
		public EnvDTE.StatusBar StatusBar { get { throw NotHeld(); } }
		public string FullName { get { throw NotHeld(); } }
		public bool UserControl { get { throw NotHeld(); } set { throw NotHeld(); } }
		public ObjectExtenders ObjectExtenders { get { throw NotHeld(); } }
		public Find Find { get { throw NotHeld(); } }
		public vsIDEMode Mode { get { throw NotHeld(); } }
		public ItemOperations ItemOperations { get { throw NotHeld(); } }
		public UndoContext UndoContext { get { throw NotHeld(); } }
		public Macros Macros { get { throw NotHeld(); } }
		public object ActiveSolutionProjects { get { throw NotHeld(); } }
		public DTE MacrosIDE { get { throw NotHeld(); } }
		public string RegistryRoot { get { throw NotHeld(); } }
		public ContextAttributes ContextAttributes { get { throw NotHeld(); } }
		public SourceControl SourceControl { get { throw NotHeld(); } }
		public bool SuppressUI { get { throw NotHeld(); } set { throw NotHeld(); } }
		public Debugger Debugger { get { throw NotHeld(); } }
		public string Edition { get { throw NotHeld(); } }
		public void Quit() { throw NotHeld(); }
		public object GetObject(string Name) { throw NotHeld(); }
		public Window OpenFile(string ViewKind, string FileName) { throw NotHeld(); }
		public wizardResult LaunchWizard(string VSZFile, ref object[] ContextParams) { throw NotHeld(); }
		public string SatelliteDllPath(string Path, string Name) { throw NotHeld(); }
	}
}
