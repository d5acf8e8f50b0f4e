/*
 * Declares a hidden event contract whose only member returns a long time value.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IlrEvent
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		long Time();
	}
}
