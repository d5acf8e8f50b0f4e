/*
 * Callback Retracted that receives the RuleEngineBase in which a retraction is reported.
 */
namespace ILOG.CoreRuleEngine.Engine
{
    using System.ComponentModel;
	using ILOG.Rules;
	
	using INotNull = System.Object;
	
	[EditorBrowsable(EditorBrowsableState.Never)] public interface IlrRetractDemon
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  Retracted(RuleEngineBase context);
	}
}
