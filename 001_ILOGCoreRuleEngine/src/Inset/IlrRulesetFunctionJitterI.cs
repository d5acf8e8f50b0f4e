/*
 * Generates a class for ruleset functions, optionally from a string, a function array and two
 * dictionaries, and NewInstance yields an IlrJittedFunctionCaller for a RuleEngineBase.
 */
using System;
using System.Collections;
using ILOG.CoreRuleEngine.Engine;

namespace ILOG.CoreRuleEngine.Inset
{
	public interface IlrRulesetFunctionJitterI
	{
		void GenerateClass();
		void GenerateClass(String str);
		void GenerateClass(String str, ILOG.CoreRuleEngine.Engine.IlrFunction[] funcs, IDictionary thisExpr, IDictionary bindingsReplacement);
		IlrJittedFunctionCaller NewInstance(ILOG.Rules.RuleEngineBase ilrcontext);
	}
}
