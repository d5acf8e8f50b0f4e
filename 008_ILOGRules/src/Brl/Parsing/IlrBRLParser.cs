using ILOG.Rules.Brl.Brldf;
using ILOG.Rules.Brl.SyntaxTree;
using ILOG.Rules.Vocabulary.Model;

namespace ILOG.Rules.Brl.Parsing
{
	/// <summary>
	/// A parser of a business rule language definition over a vocabulary.
	/// </summary>
	public interface IlrBRLParser
	{
		IlrBRLDefinition GetDefinition();

		IlrVocabulary GetVocabulary();

		object GetContext();

		/// <summary>Parses a text into a syntax tree (null when it has errors and error recovery
		/// is off); with a prediction configuration, also predicts what may come at its offset.</summary>
		IlrSyntaxTree Parse(IlrBRLParserInput input, IlrBRLParserConfigurationDef configuration,
			IlrBRLPredictionConfigurationDef predictionConfiguration);
	}
}
