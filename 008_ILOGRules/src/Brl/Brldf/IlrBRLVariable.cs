using ILOG.Rules.Brl.Semantic;
using ILOG.Rules.Brl.SyntaxTree;

namespace ILOG.Rules.Brl.Brldf
{
	/// <summary>
	/// A variable a rule text can use without defining it (a ruleset parameter, an automatic
	/// variable). Its type, when known, is given by <see cref="IlrTypeInfo"/>.
	/// </summary>
	public interface IlrBRLVariable
	{
		/// <summary>Called when the variable is used by a node of a parsed text.</summary>
		void Apply(IlrBRLSemanticContext context, IlrSyntaxTree.Node node);

		int GetAvailabilityOffset();

		int GetLength();

		string GetName();

		/// <summary>Offset of the definition in the text; -1 for external variables.</summary>
		int GetOffset();

		object GetProperty(string key);

		bool IsAssignable();

		bool IsAutomatic();

		bool IsExternal();

		bool IsImplicit();

		bool IsRulesetParameter();

		bool IsRulesetVariable();
	}
}
