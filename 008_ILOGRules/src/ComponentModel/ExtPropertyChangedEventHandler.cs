namespace ILOG.Rules.ComponentModel
{
	/// <summary>
	/// Handler signature for events raised with ExtPropertyChangedEventArgs.
	/// </summary>
	public delegate void ExtPropertyChangedEventHandler(object sender, ExtPropertyChangedEventArgs e);
}
