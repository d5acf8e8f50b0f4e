using System;
namespace ILOG.Rules
{
	/// <summary>
	/// Defines the data provided by the OnErrorDetected and OnError rule events.
	/// </summary>
	public class ErrorEventArgs : EventArgs
	{
		private string message;

		/// <summary>
		/// Creates a new instance of a detailed error warning.
		/// </summary>
		/// <param name="error_msg">The error</param>
		public ErrorEventArgs(string error_msg)
		{
			message = error_msg;
		}

		/// <summary>
		/// Gets an error warning.
		/// the 'OnError' event of a Rule.
		/// </summary>
		public string Message
		{
			get { return message; }
		}
	}
}
