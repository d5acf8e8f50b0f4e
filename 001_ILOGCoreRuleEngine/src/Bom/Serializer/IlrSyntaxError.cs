namespace ILOG.CoreRuleEngine.Bom.Serializer
{
	using System;
	using System.Collections;

	/// <summary>
	/// Thrown when the text or XML form of an object model cannot be read.
	/// </summary>
	[Serializable]
	public class IlrSyntaxError : Exception
	{
		public IlrSyntaxError(string message) : base(message)
		{
		}

		/// <param name="line">The line of the text where the error is.</param>
		public IlrSyntaxError(int line, string message) : base("line " + line + ": " + message)
		{
		}

		/// <param name="errors">The parse exceptions found; their messages follow the message, one a line.</param>
		public IlrSyntaxError(string message, IList errors) : base(Join(message, errors))
		{
		}

		private static string Join(string message, IList errors)
		{
			foreach (object error in errors)
			{
				message += Environment.NewLine + ((Exception)error).Message;
			}
			return message;
		}
	}
}
