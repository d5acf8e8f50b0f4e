using System;
using ILOG.CoreRuleEngine.Parser;
using System.IO;
namespace ILOG.Rules
{
	/// <summary>
	/// Defines an exception thrown during the loading of rule sets.
	/// </summary>
	public class ParsingException : Exception
	{
		/// <summary>
		/// Identifies the exception generated when loading rules
		/// written in the Rule Language.
		/// </summary>
		private ParsingErrorCollection errors;
		private string errorMessage;

		/// <summary>
		/// Constructs a new parsing exception.
		/// The specific exception must pass errors to its mother class.
		/// </summary>
		public ParsingException(string message, IlrParserError [] errors) : base (message)
		{
			this.errors = new ParsingErrorCollection(errors);
		}

		/// <summary>
		/// Constructs a new parsing exception.
		/// The specific exception must pass errors to its mother class.
		/// </summary>
		public ParsingException(string message, IlrParserError [] errors, TextWriter errorsMessage) : base (message)
		{
			this.errors = new ParsingErrorCollection(errors);
			// Keeps the writer's text, which then replaces the per-error listing in Message.
			errorMessage = errorsMessage.ToString();
		}

		/// <summary>
		/// Gets the collection of parsing errors.
		/// </summary>
		public ParsingErrorCollection ErrorsMessage
		{
			get
			{
				return this.errors;
			}
		}

		/// <summary>
		/// Gets the collection of parsing errors as formatted messages.
		/// </summary>
		public override string Message
		{
			// The message is rebuilt on every read from the current errors. It starts with the
			// error count, then adds either the writer text or one line per formatted error.
			get
			{
				int nbErrors = this.ErrorsMessage.Count;
				string message = "Parsing failed, " +nbErrors+ " error(s) found : ";
				if (errorMessage!=null)
				{
					message += errorMessage;
				}
				else
				{
					for (int i=0; i<nbErrors; i++)
					{
						message = message + "\n" + ErrorsMessage[i];
					}
				}
				return message;
			}
		}


	}
}
