using ILOG.Rules.Brl.Brldf;
using ILOG.Rules.Brl.SyntaxTree;
using ILOG.Rules.Vocabulary.Model;

namespace ILOG.Rules.Brl.Value.Descriptor
{
	/// <summary>
	/// Turns the values of a concept into rule text and back: the text a rule shows for a value
	/// in a language definition, and the invariant text a value is stored as.
	/// </summary>
	public interface IlrValueDescriptor
	{
		IlrConcept GetConcept();

		/// <summary>The pattern a value is written with, the value concept between braces
		/// (for example <c>"{ilog.rules.brl.String}"</c>).</summary>
		string GetParsableRepresentation(IlrBRLDefinition definition);

		/// <summary>The text of the default value, or null.</summary>
		string GetDefaultValue(IlrBRLDefinition definition);

		/// <summary>The value of a rule text in the definition's locale.</summary>
		object GetValue(string text, IlrBRLDefinition definition);

		/// <summary>The value of an invariant (stored) text.</summary>
		object GetValue(string text);

		/// <summary>Whether the value is acceptable at the node.</summary>
		bool CheckValue(IlrSyntaxTree.Node node, object value);

		/// <summary>The invariant text a value is stored as.</summary>
		string GetPersistentText(object value);

		/// <summary>The rule text of a value in the definition's locale.</summary>
		string GetLocalizedText(object value, IlrBRLDefinition definition);
	}
}
