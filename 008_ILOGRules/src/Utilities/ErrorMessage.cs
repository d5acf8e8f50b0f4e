using System;
using System.Globalization;

namespace ILOG.Rules.Utilities
{
	/// <summary>
	/// A message about an error or warning: its severity, caption, text and where it applies
	/// (origin, line, column, URL).
	/// </summary>
	[Serializable]
	public class ErrorMessage
	{
		public ErrorMessage()
		{
			Severity = ErrorMessageSeverity.Error;
			Line = -1;
			Column = -1;
		}

		public ErrorMessage(ErrorMessageSeverity severity, string caption, string message)
			: this()
		{
			Severity = severity;
			Caption = caption;
			MessageText = message;
		}

		public ErrorMessageSeverity Severity { get; set; }

		public string Caption { get; set; }

		public string MessageText { get; set; }

		/// <summary>
		/// Where in its document the message applies, such as an XPath.
		/// </summary>
		public string Origin { get; set; }

		public int Line { get; set; }

		public int Column { get; set; }

		public string Url { get; set; }

		/// <summary>
		/// The length of the text the message applies to, from Line and Column.
		/// </summary>
		public int Length { get; set; }

		/// <summary>
		/// A number that identifies the kind of message.
		/// </summary>
		public int Code { get; set; }

		/// <summary>
		/// The exception that caused this message, if any.
		/// </summary>
		[field: NonSerialized]
		public Exception Exception { get; set; }

		public override string ToString()
		{
			string location = string.IsNullOrEmpty(Url) ? string.Empty : Url;
			if (Line >= 0)
			{
				location += string.Format(CultureInfo.InvariantCulture, "({0},{1})", Line, Column);
			}
			string text = string.IsNullOrEmpty(Caption) ? MessageText : Caption + ": " + MessageText;
			return location.Length == 0
				? string.Format(CultureInfo.InvariantCulture, "{0}: {1}", Severity, text)
				: string.Format(CultureInfo.InvariantCulture, "{0}: {1}: {2}", location, Severity, text);
		}
	}
}
