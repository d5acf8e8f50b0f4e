// Stands in for a pane of the IDE's output window (EnvDTE.OutputWindowPane): it keeps the text written to it.
using System;
using System.Text;
using EnvDTE;
using static VisualStudioHost.StandIn;

namespace VisualStudioHost
{
	/// <summary>
	/// A pane of the output window.
	/// </summary>
	public class OutputWindowPaneStandIn : OutputWindowPane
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
	}
}
