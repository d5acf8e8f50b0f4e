using ILOG.Rules.Vocabulary.Model.Event;

namespace ILOG.Rules.Vocabulary.Model.Impl
{
	/// <summary>
	/// A change notification. Event types: <see cref="ADD"/>, <see cref="REMOVE"/>, <see cref="SET"/>.
	/// </summary>
	public class IlrNotificationImpl : IlrNotification
	{
		/// <summary>
		/// Listeners tell features apart by GetFeatureID, for example TERMS is 121 and LABEL is
		/// 131.
		/// </summary>
		public const int ADD = 1;
		public const int REMOVE = 3;
		public const int SET = 5;

		private readonly object _notifier;
		private readonly int _featureId;
		private readonly int _eventType;
		private readonly object _oldValue;
		private readonly object _newValue;

		/// <summary>
		/// For ADD the old value is null. For SET both the old and the new value are given.
		/// </summary>
		public IlrNotificationImpl(object notifier, int featureId, int eventType, object oldValue, object newValue)
		{
			_notifier = notifier;
			_featureId = featureId;
			_eventType = eventType;
			_oldValue = oldValue;
			_newValue = newValue;
		}

		public object GetNotifier()
		{
			return _notifier;
		}

		public int GetFeatureID()
		{
			return _featureId;
		}

		public int GetEventType()
		{
			return _eventType;
		}

		public object GetOldValue()
		{
			return _oldValue;
		}

		public object GetNewValue()
		{
			return _newValue;
		}
	}
}
