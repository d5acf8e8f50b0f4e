using System.Collections;

namespace ILOG.Rules.Vocabulary.Model.Event
{
	/// <summary>
	/// An object that notifies its listeners of its changes.
	/// </summary>
	public interface IlrNotifier
	{
		IList GetListeners();

		void AddListener(IlrListener listener);

		void RemoveListener(IlrListener listener);

		void Notify(IlrNotification notification);
	}
}
