namespace ILOG.Rules.Windows
{
	/// <summary>
	/// The kinds of hook a <see cref="WindowsHook"/> installs (the WH_* values).
	/// </summary>
	public enum WindowsHookType
	{
		GetMessage = 3,
		CallWndProc = 4,
		KeyboardDll = 13,
		MouseDll = 14
	}
}
