using ILOG.Rules.Dt.Error;
using ILOG.Rules.Dt.Model;

namespace ILOG.Rules.Dt.Expression
{
	/// <summary>
	/// An error found in a decision table expression. Severities: 0 fatal, 1 warning, 2 error.
	/// </summary>
	public class ExpressionError : IlrDTError
	{
		public const int FATAL = 0;
		public const int WARNING = 1;
		public const int ERROR = 2;

		private readonly int _severity;
		private readonly string _message;
		private readonly string _location;

		public ExpressionError(int severity, string message, string location)
		{
			_severity = severity;
			_message = message;
			_location = location;
		}

		public int GetSeverity()
		{
			return _severity;
		}

		/// <summary>The message, followed by the text it is about when asked for the location.</summary>
		public string GetFormattedMessage(DTContext context, bool withLocation)
		{
			return withLocation && _location != null ? _message + " (" + _location + ")" : _message;
		}

		public override string ToString()
		{
			return _message;
		}
	}
}
