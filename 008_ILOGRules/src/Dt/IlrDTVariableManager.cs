using ILOG.Rules.Brl.Brldf;
using ILOG.Rules.Brl.Semantic;
using ILOG.Rules.Vocabulary.Model;

namespace ILOG.Rules.Dt
{
	/// <summary>
	/// The variables the expressions of a decision table can use: those of the variable provider
	/// of its environment (the ruleset parameters).
	/// </summary>
	public class IlrDTVariableManager
	{
		private readonly IlrDTExpressionManager _expressionManager;

		public IlrDTVariableManager(IlrDTExpressionManager expressionManager)
		{
			_expressionManager = expressionManager;
		}

		/// <summary>The variable of that name, or null.</summary>
		public IlrBRLVariable GetVariable(string name)
		{
			IlrDTEnvironment environment = _expressionManager.GetDTContext().GetDTEnvironment();
			IlrVocabulary vocabulary = _expressionManager.GetDTContext().GetVocabulary();
			IlrBRLVariableProvider provider = environment == null ? null : environment.GetVariableProvider();
			return provider == null || vocabulary == null ? null : provider.GetVariable(vocabulary, name);
		}

		/// <summary>The concept of the variable of that name, or null when there is none or its type is unknown.</summary>
		public IlrConcept GetVariableConcept(string name)
		{
			IlrTypeInfo type = GetVariable(name) as IlrTypeInfo;
			return type == null ? null : type.GetConcept();
		}
	}
}
