namespace ILOG.Rules.ComponentModel
{
	/// <summary>
	/// Signature of the handlers of PropertyChanging events raised by sender.
	/// </summary>
	public delegate void PropertyChangingEventHandler(object sender, PropertyChangingEventArgs e);
}
