// Stands in for the IDE's output window (EnvDTE.OutputWindow and its OutputWindowPanes): its panes, by
// name, and the pane last activated.
using System;
using System.Collections;
using System.Collections.Generic;
using EnvDTE;
using static VisualStudioHost.StandIn;

namespace VisualStudioHost
{
	/// <summary>
	/// The output window: its panes.
	/// </summary>
	public class OutputWindowStandIn : OutputWindow, OutputWindowPanes
	{
		private readonly DteWindow _parent;
		private readonly List<OutputWindowPaneStandIn> _panes = new List<OutputWindowPaneStandIn>();

		public OutputWindowStandIn(DteWindow parent)
		{
			_parent = parent;
		}

		public DTE DTE { get { return _parent.DTE; } }
		Window OutputWindow.Parent { get { return _parent; } }
		OutputWindow OutputWindowPanes.Parent { get { return this; } }
		public OutputWindowPanes OutputWindowPanes { get { return this; } }
		public OutputWindowPane ActivePane { get; internal set; }
		public int Count { get { return _panes.Count; } }

		public OutputWindowPane Add(string Name)
		{
			OutputWindowPaneStandIn pane = new OutputWindowPaneStandIn(this, Name);
			_panes.Add(pane);
			return pane;
		}

		/// <summary>A pane by position (from 1) or by name.</summary>
		public OutputWindowPane Item(object index)
		{
			if (index is int)
			{
				return _panes[(int)index - 1];
			}
			OutputWindowPaneStandIn pane = _panes.Find(p => p.Name == (string)index);
			if (pane == null)
			{
				throw new ArgumentException("No pane " + index);
			}
			return pane;
		}

		public IEnumerator GetEnumerator() { return _panes.GetEnumerator(); }
	}
}
