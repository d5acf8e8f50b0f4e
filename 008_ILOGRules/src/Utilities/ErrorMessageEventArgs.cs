using System;

namespace ILOG.Rules.Utilities
{
	/// <summary>
	/// Carries one error message to the handlers of an error event.
	/// </summary>
	public class ErrorMessageEventArgs : EventArgs
	{
		private readonly ErrorMessage _message;

		public ErrorMessageEventArgs(ErrorMessage message)
		{
			_message = message;
		}

		public ErrorMessage Message
		{
			get { return _message; }
		}
	}
}
