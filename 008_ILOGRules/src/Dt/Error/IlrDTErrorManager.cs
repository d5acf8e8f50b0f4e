using System.Collections;

namespace ILOG.Rules.Dt.Error
{
	/// <summary>
	/// The errors found in an expression of a decision table.
	/// </summary>
	public interface IlrDTErrorManager
	{
		/// <summary>The errors, as <see cref="IlrDTError"/>s.</summary>
		IList GetErrors();

		bool IsEmpty();
	}
}
