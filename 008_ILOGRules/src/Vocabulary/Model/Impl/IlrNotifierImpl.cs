using System.Collections;

using ILOG.Rules.Vocabulary.Model.Event;

namespace ILOG.Rules.Vocabulary.Model.Impl
{
	/// <summary>
	/// Base of the model objects that notify listeners of their changes.
	/// </summary>
	public abstract class IlrNotifierImpl : IlrNotifier
	{
		private readonly ArrayList _listeners = new ArrayList();

		public IList GetListeners()
		{
			// Returns a read-only copy, so callers cannot change the listeners through it.
			return ArrayList.ReadOnly(new ArrayList(_listeners));
		}

		public void AddListener(IlrListener listener)
		{
			// A listener is held once. Adding it again has no effect.
			if (!_listeners.Contains(listener))
			{
				_listeners.Add(listener);
			}
		}

		public void RemoveListener(IlrListener listener)
		{
			_listeners.Remove(listener);
		}

		public void Notify(IlrNotification notification)
		{
			// Iterates over a copy, so a listener may add or remove listeners while it is being
			// notified.
			foreach (IlrListener listener in new ArrayList(_listeners))
			{
				listener.NotifyChanged(notification);
			}
		}
	}
}
