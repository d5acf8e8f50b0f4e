/*
 * Runner for rule tasks. Beyond IlrTaskRunner, it chooses active rules through SelectActiveRules,
 * a RuleBase array or a name array, and it runs the body with or without an object array; each
 * RunBody returns an int.
 */
namespace ILOG.CoreRuleEngine.Engine
{
    using System.ComponentModel;
	using ILOG.Rules;
	
	using INotNull = System.Object;
	
	[EditorBrowsable(EditorBrowsableState.Never)] public interface IlrRuleTaskRunner:IlrTaskRunner
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  SelectActiveRules();
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  SetActiveRules(RuleBase[] rules);
		[EditorBrowsable(EditorBrowsableState.Never)]
		int RunBody();
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  SetActiveRules(System.String[] names);
		[EditorBrowsable(EditorBrowsableState.Never)]
		int RunBody(object[] objects);
	}
}
