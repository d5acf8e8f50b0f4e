// Stands in for the VSTO add-in runtime (Microsoft.Office.Tools), in memory.
using System;
using System.Windows.Forms;
using Microsoft.Office.Core;

namespace Microsoft.Office.Tools
{
	/// <summary>A task pane holding an add-in's control; showing, hiding, docking and sizing raise the pane's events.</summary>
	public class CustomTaskPane : IDisposable
	{
		private bool _visible;
		private MsoCTPDockPosition _dockPosition = MsoCTPDockPosition.msoCTPDockPositionRight;

		internal CustomTaskPane(UserControl control, string title)
		{
			Control = control;
			Title = title;
		}

		public event EventHandler VisibleChanged;

		public event EventHandler DockPositionChanged;

		public UserControl Control { get; private set; }

		public string Title { get; private set; }

		public bool Visible
		{
			get { return _visible; }
			set
			{
				if (_visible != value)
				{
					_visible = value;
					// A shown pane hosts its control: the control is created and loads, as in the host.
					if (value) Control.CreateControl();
					if (VisibleChanged != null) VisibleChanged(this, EventArgs.Empty);
				}
			}
		}

		public MsoCTPDockPosition DockPosition
		{
			get { return _dockPosition; }
			set
			{
				if (DockPositionRestrict == MsoCTPDockPositionRestrict.msoCTPDockPositionRestrictNoChange && value != _dockPosition)
				{
					throw new System.Runtime.InteropServices.COMException("The pane's dock position cannot change.");
				}
				if (_dockPosition != value)
				{
					_dockPosition = value;
					if (DockPositionChanged != null) DockPositionChanged(this, EventArgs.Empty);
				}
			}
		}

		public MsoCTPDockPositionRestrict DockPositionRestrict { get; set; }

		public int Width
		{
			get { return Control.Width; }
			set { Control.Width = value; }
		}

		public int Height
		{
			get { return Control.Height; }
			set { Control.Height = value; }
		}

		public void Dispose()
		{
			Control.Dispose();
		}
	}
}
