/*
 * Contract for the Rete network that holds a ruleset. It sets the initial rule, declares and
 * defines functions, adds and removes rules, defines the taskset, receives ruleset variables from
 * an IlrRulesetFactory and tracks its attached contexts as plain objects. It also exposes switches
 * and queries for sharing, metadata, the static agenda and the default Rete task algorithm, and
 * OptimizeRuleset takes two flags and returns a bool.
 */
namespace ILOG.CoreRuleEngine.Engine
{
    using System.Collections;
    using System.ComponentModel;
	using ILOG.CoreRuleEngine.Factory;
	using ILOG.Rules;
	
	using INotNull = System.Object;
	
	[EditorBrowsable(EditorBrowsableState.Never)] public interface IlrReteNetwork
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  SetSharing(bool flag);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  SetInitialRule(RuleBase initialRule);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  ClearRuleset();
		/// <summary>
		/// Declaring and defining a function are two separate calls that take the same IlrFunction
		/// type.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  DeclareFunction(IlrFunction function);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  DefineFunction(IlrFunction function);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  AddRule(RuleBase rule);
		/// <summary>
		/// AddRuleInternal takes two flags named contextsNotified and contextDispatcherNotified,
		/// which AddRule does not.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  AddRuleInternal(RuleBase rule, bool contextsNotified, bool contextDispatcherNotified);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  RemoveRule(RuleBase rule);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  DefineTaskset();
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  NotifyRulesetVariables(IlrRulesetFactory factory);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  NotifyRulesetVariablesCalculation();
		/// <summary>
		/// GetAllContexts and SetAllContexts handle the whole list as an IList, while AddContext,
		/// RemoveContext and ContainContext work on a single untyped object.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		IList  GetAllContexts();
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  SetAllContexts(IList vect);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  AddContext(object context);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  RemoveContext(object context);
		[EditorBrowsable(EditorBrowsableState.Never)]
		bool ContainContext(object context);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  CutMetadata();
		[EditorBrowsable(EditorBrowsableState.Never)]
		bool HasMetadata();
		[EditorBrowsable(EditorBrowsableState.Never)]
		bool UseStaticAgenda();
		[EditorBrowsable(EditorBrowsableState.Never)]
		bool UseDefaultReteTaskAlgo();
		/// <summary>
		/// The two flags are named wmModifiedByCode and hasherGeneration, and the bool result is
		/// the only value returned.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		bool OptimizeRuleset(bool wmModifiedByCode, bool hasherGeneration);
	}
}
