namespace ILOG.Rules.Windows
{
	/// <summary>
	/// Indexes of the window data written by <see cref="Win32.SetWindowLong"/>.
	/// </summary>
	public enum WindowLongFlags
	{
		GWL_WNDPROC = -4
	}
}
