// Stands in for the Office host's core object model (Microsoft.Office.Core), in memory.
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Core
{
	/// <summary>The command bars (context menus, floating pane windows) of the host, by name; a bar asked for by name exists.</summary>
	public class CommandBars : _CommandBars
	{
		private readonly Dictionary<string, CommandBar> _bars = new Dictionary<string, CommandBar>();
		private readonly Dictionary<string, bool> _visibleMso = new Dictionary<string, bool>();

		public CommandBar this[object Index]
		{
			get
			{
				string name = (string)Index;
				CommandBar bar;
				if (!_bars.TryGetValue(name, out bar))
				{
					bar = new CommandBar(name);
					_bars.Add(name, bar);
				}
				return bar;
			}
		}

		/// <summary>The stand-in has no Office image library: every id is rejected, as the host rejects an unknown one.</summary>
		public stdole.IPictureDisp GetImageMso(string idMso, int Width, int Height)
		{
			throw new COMException("No image for '" + idMso + "'.");
		}

		/// <summary>Whether a built-in control is visible; the host example may hide one with SetVisibleMso.</summary>
		public bool GetVisibleMso(string idMso)
		{
			bool visible;
			return !_visibleMso.TryGetValue(idMso, out visible) || visible;
		}

		public bool GetEnabledMso(string idMso)
		{
			return GetVisibleMso(idMso);
		}

		public void SetVisibleMso(string idMso, bool visible)
		{
			_visibleMso[idMso] = visible;
		}
	}
}
