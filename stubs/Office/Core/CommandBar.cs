// Stands in for the Office host's core object model (Microsoft.Office.Core), in memory.
namespace Microsoft.Office.Core
{
	/// <summary>A command bar: a context menu or a floating window, with its controls and position.</summary>
	public class CommandBar
	{
		internal CommandBar(string name)
		{
			Name = name;
			Controls = new CommandBarControls();
			Width = 300;
			Height = 400;
		}

		public string Name { get; private set; }

		public CommandBarControls Controls { get; private set; }

		public int Left { get; set; }

		public int Top { get; set; }

		public int Width { get; set; }

		public int Height { get; set; }

		/// <summary>The first control matching every criterion given.</summary>
		public CommandBarControl FindControl(object Type = null, object Id = null, object Tag = null, object Visible = null, object Recursive = null)
		{
			return Controls.Find(Type, Id, Tag, Visible, Recursive is bool && (bool)Recursive);
		}
	}
}
