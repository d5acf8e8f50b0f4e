// Stands in for the VSTO add-in runtime (Microsoft.Office.Tools), in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Microsoft.Office.Tools
{
	/// <summary>The task panes of an add-in.</summary>
	public class CustomTaskPaneCollection : IEnumerable, IDisposable
	{
		private readonly List<CustomTaskPane> _panes = new List<CustomTaskPane>();

		public int Count
		{
			get { return _panes.Count; }
		}

		public CustomTaskPane this[int index]
		{
			get { return _panes[index]; }
		}

		public CustomTaskPane Add(UserControl control, string title)
		{
			CustomTaskPane pane = new CustomTaskPane(control, title);
			_panes.Add(pane);
			return pane;
		}

		public bool Remove(CustomTaskPane customTaskPane)
		{
			customTaskPane.Dispose();
			return _panes.Remove(customTaskPane);
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		public void Dispose()
		{
			foreach (CustomTaskPane pane in _panes.ToArray())
			{
				Remove(pane);
			}
		}

		public IEnumerator GetEnumerator()
		{
			return _panes.GetEnumerator();
		}
	}
}
