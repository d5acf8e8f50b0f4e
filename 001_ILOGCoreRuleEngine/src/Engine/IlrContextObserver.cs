/*
 * Declares an internal, hidden callback that receives one bool flag through UpdateContext.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal interface IlrContextObserver
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		void UpdateContext(bool flag);
	}
}
