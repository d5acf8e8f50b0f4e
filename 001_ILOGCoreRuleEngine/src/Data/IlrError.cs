/*
 * Declares a hidden error contract with a read-only message string and a bool warning test.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Data
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IlrError
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		string Message
		{
			get;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		bool IsWarning();
	}
}
