using System.Collections.Generic;
using ILOG.J2CsMapping.Collections;
using ILOG.Rules.Brl.Semantic;
using ILOG.Rules.Vocabulary.Model;

namespace ILOG.Rules.Brl.Parsing
{
	/// <summary>
	/// What a prediction is asked for: the offset, the modes, the filters and the set the
	/// predictions go to.
	/// </summary>
	public interface IlrBRLPredictionConfigurationDef
	{
		/// <summary>The concepts the predicted expressions must be of; null for any.</summary>
		IlrConcept[] GetExpectedConcepts();

		IlrBRLSemanticFilter GetGlobalSemanticFilter();

		IList<IlrBRLPredictionEngine.PredictionFilter> GetPredictableFilters();

		IList<IlrBRLPredictionEngine.PredictionFilter> GetPredictionFilters();

		int GetPredictionOffset();

		/// <summary>The set the predictions (<see cref="Parser.Prediction.IlrParserPrediction"/>) are added to.</summary>
		ISet GetPredictions();

		bool IsAcceptingPlaceHolders();

		/// <summary>When set, the word the offset is in is completed.</summary>
		bool IsCompletionMode();

		bool IsFilteringUnreachableSentences();

		/// <summary>When set, whole phrases are predicted, not only their next word.</summary>
		bool IsFullMode();

		/// <summary>When set, placeholders are predicted for the expressions.</summary>
		bool IsTemplateMode();

		bool ValuesAndConstantsOnly();
	}
}
