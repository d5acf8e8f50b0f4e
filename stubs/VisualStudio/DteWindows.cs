// Stands in for the IDE's window list (EnvDTE.Windows): the main window and the output window.
using System;
using System.Collections;
using System.Collections.Generic;
using EnvDTE;
using static VisualStudioHost.StandIn;

namespace VisualStudioHost
{
	/// <summary>
	/// The windows of the IDE, by position (from 1) or by the kind of object they show.
	/// </summary>
	public class DteWindows : EnvDTE.Windows
	{
		private readonly Dte _dte;
		private readonly List<DteWindow> _windows = new List<DteWindow>();

		public DteWindows(Dte dte)
		{
			_dte = dte;
			_windows.Add(new DteWindow(this, "Microsoft Visual Studio", Constants.vsWindowKindMainWindow, null));
			DteWindow output = new DteWindow(this, "Output", Constants.vsWindowKindOutput, null);
			output.Object = new OutputWindowStandIn(output);
			_windows.Add(output);
		}

		public int Count { get { return _windows.Count; } }
		public DTE DTE { get { return _dte; } }
		public DTE Parent { get { return _dte; } }

		public Window Item(object index)
		{
			if (index is int)
			{
				return _windows[(int)index - 1];
			}
			DteWindow window = _windows.Find(w => string.Equals(w.ObjectKind, (string)index, StringComparison.OrdinalIgnoreCase) || w.Caption == (string)index);
			if (window == null)
			{
				throw new ArgumentException("No window " + index);
			}
			return window;
		}

		public IEnumerator GetEnumerator() { return _windows.GetEnumerator(); }
		public Window CreateToolWindow(AddIn AddInInst, string ProgID, string Caption, string GuidPosition, ref object DocObj) { throw NotHeld(); }
		public Window CreateLinkedWindowFrame(Window Window1, Window Window2, vsLinkedWindowType Link) { throw NotHeld(); }
	}
}
