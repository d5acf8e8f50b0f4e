/*
 * Callback that receives, through Note, a string message together with the RuleEngineBase it
 * concerns.
 */
using System.ComponentModel;

using ILOG.Rules;

namespace ILOG.CoreRuleEngine.Engine
{
	[EditorBrowsable(EditorBrowsableState.Never)] public interface IlrNoteHandler
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
        void Note(RuleEngineBase context, System.String message);
	}
}
