// Stands in for a pane of the IDE's output window (EnvDTE.OutputWindowPane, and the shell's IVsOutputWindowPane
// a build writes to): it keeps the text written to it.
using System;
using System.Text;
using EnvDTE;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using static VisualStudioHost.StandIn;

namespace VisualStudioHost
{
	/// <summary>
	/// A pane of the output window.
	/// </summary>
	public class OutputWindowPaneStandIn : OutputWindowPane, IVsOutputWindowPane
	{
		private readonly OutputWindowStandIn _collection;
		private readonly string _name;
		private readonly string _guid = System.Guid.NewGuid().ToString("B");
		private readonly StringBuilder _text = new StringBuilder();

		public OutputWindowPaneStandIn(OutputWindowStandIn collection, string name)
		{
			_collection = collection;
			_name = name;
		}

		/// <summary>The text written to the pane since it was last cleared.</summary>
		public string Text
		{
			get { return _text.ToString(); }
		}

		public string Name { get { return _name; } }
		public DTE DTE { get { return _collection.DTE; } }
		public OutputWindowPanes Collection { get { return _collection; } }
		public string Guid { get { return _guid; } }
		public void OutputString(string Text) { _text.Append(Text); }
		public void Activate() { _collection.ActivePane = this; }
		public void Clear() { _text.Length = 0; }
		public TextDocument TextDocument { get { throw NotHeld(); } }
		public void ForceItemsToTaskList() { throw NotHeld(); }
		public void OutputTaskItemString(string Text, vsTaskPriority Priority, string SubCategory, vsTaskIcon Icon, string FileName, int Line, string Description, bool Force) { throw NotHeld(); }

		int IVsOutputWindowPane.OutputString(string pszOutputString) { OutputString(pszOutputString); return VSConstants.S_OK; }
		int IVsOutputWindowPane.OutputStringThreadSafe(string pszOutputString) { OutputString(pszOutputString); return VSConstants.S_OK; }
		int IVsOutputWindowPane.Activate() { Activate(); return VSConstants.S_OK; }
		int IVsOutputWindowPane.Clear() { Clear(); return VSConstants.S_OK; }
		int IVsOutputWindowPane.GetName(ref string pbstrPaneName) { pbstrPaneName = _name; return VSConstants.S_OK; }
		int IVsOutputWindowPane.SetName(string pszPaneName) { throw NotHeld(); }
		int IVsOutputWindowPane.Hide() { throw NotHeld(); }
		int IVsOutputWindowPane.FlushToTaskList() { throw NotHeld(); }
		int IVsOutputWindowPane.OutputTaskItemString(string pszOutputString, VSTASKPRIORITY nPriority, VSTASKCATEGORY nCategory, string pszSubcategory, int nBitmap, string pszFilename, uint nLineNum, string pszTaskItemText) { throw NotHeld(); }
		int IVsOutputWindowPane.OutputTaskItemStringEx(string pszOutputString, VSTASKPRIORITY nPriority, VSTASKCATEGORY nCategory, string pszSubcategory, int nBitmap, string pszFilename, uint nLineNum, string pszTaskItemText, string pszLookupKwd) { throw NotHeld(); }
	}
}
