// Stands in for the Office host's core object model (Microsoft.Office.Core), in memory.
namespace Microsoft.Office.Core
{
	/// <summary>A command bar popup: a sub-menu with its own controls.</summary>
	public class CommandBarPopup : CommandBarControl
	{
		internal CommandBarPopup()
		{
			Controls = new CommandBarControls();
		}

		public CommandBarControls Controls { get; private set; }
	}
}
