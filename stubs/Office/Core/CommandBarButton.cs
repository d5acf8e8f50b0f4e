// Stands in for the Office host's core object model (Microsoft.Office.Core), in memory.
namespace Microsoft.Office.Core
{
	/// <summary>Raised when a command bar button is clicked.</summary>
	public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);

	/// <summary>A command bar button.</summary>
	public class CommandBarButton : CommandBarControl
	{
		public event _CommandBarButtonEvents_ClickEventHandler Click;

		public int FaceId { get; set; }

		public stdole.IPictureDisp Picture { get; set; }

		public MsoButtonState State { get; set; }

		/// <summary>Raises Click, as a click by the user does.</summary>
		public override void Execute()
		{
			bool cancel = false;
			if (Enabled && Click != null)
			{
				Click(this, ref cancel);
			}
		}
	}
}
