/*
 * Optimizer contract: Init takes an Assembly, a RuleEngineBase and a flag, and IsInitialized
 * returns a bool. GenerateTests builds an IlrJoinTester from an ArrayList, optionally with an int,
 * and JitFunctions returns an IlrJittedFunctionCaller. Unlike the interface itself, its methods
 * carry no EditorBrowsable attribute.
 */
namespace ILOG.CoreRuleEngine.Engine
{
	using System.ComponentModel;
    using System.Reflection;
	using IlrJittedFunctionCaller = ILOG.CoreRuleEngine.Inset.IlrJittedFunctionCaller;
	using IlrJoinTester = ILOG.CoreRuleEngine.Inset.IlrJoinTester;
	using System.Collections;
	using ILOG.Rules;
	
	using INotNull = System.Object;
	
	[EditorBrowsable(EditorBrowsableState.Never)] public interface IlrOptimizer
	{	
		void  Init(Assembly classloader, RuleEngineBase ilrruleset, bool flag);
		bool IsInitialized();
        IlrJoinTester GenerateTests(ArrayList arraylist);
		IlrJoinTester GenerateTests(ArrayList arraylist, int i);
		IlrJittedFunctionCaller JitFunctions();
	}
}
