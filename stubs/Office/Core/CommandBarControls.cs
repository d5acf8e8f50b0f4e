// Stands in for the Office host's core object model (Microsoft.Office.Core), in memory.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
	/// <summary>The controls of a command bar or popup, indexed from 1.</summary>
	public class CommandBarControls : IEnumerable
	{
		private readonly List<CommandBarControl> _controls = new List<CommandBarControl>();
		public int Count
		{
			get { return _controls.Count; }
		}

		public CommandBarControl this[object Index]
		{
			// A caption as Index throws FormatException here, while Office also finds a control by
			// its caption.
			get { return _controls[System.Convert.ToInt32(Index) - 1]; }
		}

		/// <summary>Adds a control; a built-in one keeps its Id.</summary>
		public CommandBarControl Add(object Type = null, object Id = null, object Parameter = null, object Before = null, object Temporary = null)
		{
			MsoControlType type = Type is MsoControlType ? (MsoControlType)Type : MsoControlType.msoControlButton;
			CommandBarControl control = type == MsoControlType.msoControlPopup ? (CommandBarControl)new CommandBarPopup() : new CommandBarButton();
			control.Type = type;
			control.Id = Id is int ? (int)Id : 1;
			int before = Before is int ? (int)Before - 1 : _controls.Count;
			_controls.Insert(System.Math.Min(before, _controls.Count), control);
			return control;
		}

		internal CommandBarControl Find(object type, object id, object tag, object visible, bool recursive)
		{
			foreach (CommandBarControl control in _controls)
			{
				if ((!(type is MsoControlType) || control.Type == (MsoControlType)type) && (!(id is int) || control.Id == (int)id)
					&& (!(tag is string) || control.Tag == (string)tag) && (!(visible is bool) || control.Visible == (bool)visible))
				{
					return control;
				}
				CommandBarPopup popup = control as CommandBarPopup;
				CommandBarControl found = recursive && popup != null ? popup.Controls.Find(type, id, tag, visible, true) : null;
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		public IEnumerator GetEnumerator()
		{
			return _controls.GetEnumerator();
		}
	}
}
