namespace ILOG.Rules.Vocabulary.Model.Event
{
	/// <summary>
	/// Receives the notifications of the notifiers it listens to.
	/// </summary>
	public interface IlrListener
	{
		void NotifyChanged(IlrNotification notification);
	}
}
