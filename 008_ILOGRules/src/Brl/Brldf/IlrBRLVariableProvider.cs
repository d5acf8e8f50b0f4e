using ILOG.Rules.Vocabulary.Model;

namespace ILOG.Rules.Brl.Brldf
{
	/// <summary>
	/// Gives the variables a rule text can use without defining them.
	/// </summary>
	public interface IlrBRLVariableProvider
	{
		/// <summary>The variable of that name, or null.</summary>
		IlrBRLVariable GetVariable(IlrVocabulary vocabulary, string name);

		/// <summary>Visits every variable; returns false when the visitor stopped.</summary>
		bool Visit(IlrVocabulary vocabulary, IlrBRLVariableProvider_Constants.Visitor visitor);
	}
}
