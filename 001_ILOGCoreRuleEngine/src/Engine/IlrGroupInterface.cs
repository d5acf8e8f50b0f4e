/*
 * Anything that exposes a name as a string through GetName implements this interface.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine
{
	[EditorBrowsable(EditorBrowsableState.Never)] public interface IlrGroupInterface
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		System.String GetName();
	}
}
