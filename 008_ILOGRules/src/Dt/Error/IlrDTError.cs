using ILOG.Rules.Dt.Model;

namespace ILOG.Rules.Dt.Error
{
	/// <summary>
	/// An error found in an expression of a decision table. Severity: 0 fatal, 1 warning,
	/// 2 error.
	/// </summary>
	public interface IlrDTError
	{
		int GetSeverity();

		/// <summary>
		/// The message, with the names of the table's elements as the context shows them.
		/// </summary>
		string GetFormattedMessage(DTContext context, bool withLocation);
	}
}
