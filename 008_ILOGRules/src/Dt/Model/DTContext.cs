using ILOG.Rules.Dt.Error;
using ILOG.Rules.Dt.Model.Expression;
using ILOG.Rules.Vocabulary.Model;

namespace ILOG.Rules.Dt.Model
{
	/// <summary>
	/// What the expressions of a decision table are parsed and checked with: its rule element,
	/// environment and managers.
	/// </summary>
	public interface DTContext
	{
		IlrDTRuleElement GetDTRuleElement();

		IlrDTEnvironment GetDTEnvironment();

		/// <summary>The vocabulary the expressions are written in.</summary>
		IlrVocabulary GetVocabulary();

		IlrDTExpressionManager GetExpressionManager();

		IlrDTVariableManager GetVariableManager();

		IlrDTErrorManager GetErrorManager();

		IlrDTResourceManager GetResourceManager();

		object GetCompatibilityExpressionManager();
	}
}
