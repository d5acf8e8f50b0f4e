namespace ILOG.Rules.Windows.Forms
{
	/// <summary>
	/// The kind of value a <see cref="TextControlValidator"/> expects in a text control.
	/// </summary>
	public enum DataTypeConstants
	{
		None,
		String,
		StringType = String
	}
}
