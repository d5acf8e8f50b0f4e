using System;
using System.Collections.Generic;

namespace ILOG.Rules.Utilities
{
	/// <summary>
	/// Collects messages and passes each one on to its handlers and to the
	/// <see cref="MessageEvent"/> listeners as it is added.
	/// </summary>
	[Serializable]
	public class ErrorMessageLog
	{
		private readonly List<ErrorMessage> _messages = new List<ErrorMessage>();
		[NonSerialized]
		private List<IErrorMessageHandler> _handlers = new List<IErrorMessageHandler>();

		public event EventHandler<ErrorMessageEventArgs> MessageEvent;

		public IList<ErrorMessage> Messages
		{
			get { return _messages.AsReadOnly(); }
		}

		public void Add(IErrorMessageHandler handler)
		{
			if (_handlers == null)
			{
				_handlers = new List<IErrorMessageHandler>();
			}
			_handlers.Add(handler);
		}

		public void Add(object sender, ErrorMessage message)
		{
			_messages.Add(message);
			ErrorMessageEventArgs args = new ErrorMessageEventArgs(message);
			if (_handlers != null)
			{
				foreach (IErrorMessageHandler handler in _handlers)
				{
					handler.MessageAdded(sender, args);
				}
			}
			if (MessageEvent != null)
			{
				MessageEvent(sender, args);
			}
		}

		public void Clear()
		{
			_messages.Clear();
		}
	}
}
