namespace ILOG.Rules.Windows
{
	/// <summary>
	/// Indexes of the window data read by <see cref="Win32.GetWindowLong"/>.
	/// </summary>
	public enum WindowLongOptions
	{
		GWL_STYLE = -16
	}
}
