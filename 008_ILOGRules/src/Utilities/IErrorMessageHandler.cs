namespace ILOG.Rules.Utilities
{
	/// <summary>
	/// Receives the messages added to an <see cref="ErrorMessageLog"/>.
	/// </summary>
	public interface IErrorMessageHandler
	{
		void MessageAdded(object sender, ErrorMessageEventArgs args);
	}
}
