/*
 * Callback Updated that receives the RuleEngineBase in which an update is reported.
 */
namespace ILOG.CoreRuleEngine.Engine
{
    using System.ComponentModel;
	using ILOG.Rules;
	
	using INotNull = System.Object;
	
	[EditorBrowsable(EditorBrowsableState.Never)] public interface IlrUpdateDemon
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  Updated(RuleEngineBase context);
	}
}
