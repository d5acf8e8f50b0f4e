namespace ILOG.Rules.Windows
{
	/// <summary>
	/// Window messages watched by the add-in's window procedures.
	/// </summary>
	public enum WindowMessages
	{
		WM_HSCROLL = 0x0114,
		WM_VSCROLL = 0x0115
	}
}
