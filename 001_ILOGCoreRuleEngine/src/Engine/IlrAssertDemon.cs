/*
 * Declares a hidden one-method callback that receives a Rules.RuleEngineBase context.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IlrAssertDemon
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		void Asserted(Rules.RuleEngineBase context);
	}
}
