using System;
using System.Collections.Generic;
using ILOG.J2CsMapping.Collections;
using ILOG.Rules.Brl.Parsing.Parser.Prediction;
using ILOG.Rules.Vocabulary.Model;
using ILOG.Rules.Vocabulary.Model.Helper;

namespace ILOG.Rules.Brl.Parsing
{
	/// <summary>
	/// Gathers the predictions of a parse under the settings of a prediction configuration:
	/// the word being completed, the modes and the filters.
	/// </summary>
	public class IlrBRLPredictionEngine
	{
		/// <summary>
		/// Chooses the predictions kept.
		/// </summary>
		public interface PredictionFilter
		{
			bool Accept(IlrParserPrediction prediction);
		}

		private readonly IlrBRLPredictionConfigurationDef _configuration;
		private readonly string _prefix;
		private readonly ISet _predictions;
		private readonly HashSet<string> _proposals = new HashSet<string>();

		/// <param name="configuration">The prediction configuration.</param>
		/// <param name="prefix">The start of the word being completed, or an empty text.</param>
		public IlrBRLPredictionEngine(IlrBRLPredictionConfigurationDef configuration, string prefix)
		{
			_configuration = configuration;
			_prefix = prefix ?? string.Empty;
			_predictions = configuration.GetPredictions() ?? new IlrBRLPredictions();
		}

		public ISet GetPredictions()
		{
			return _predictions;
		}

		/// <summary>
		/// Adds a prediction unless the settings or filters leave it out, or a prediction of the same
		/// proposal was added: the parse gives one prediction per path, and each proposal is listed once.
		/// </summary>
		public bool Add(IlrParserPrediction prediction)
		{
			if (!prediction.GetProposal().StartsWith(_prefix, StringComparison.OrdinalIgnoreCase))
				return false;
			IlrParserPrediction.Kind kind = prediction.GetKind();
			if (_configuration.ValuesAndConstantsOnly() && kind != IlrParserPrediction.Kind.Value && kind != IlrParserPrediction.Kind.PlaceHolder)
				return false;
			if (kind == IlrParserPrediction.Kind.PlaceHolder && !_configuration.IsAcceptingPlaceHolders())
				return false;
			if (prediction.GetElement() != null && _configuration.GetGlobalSemanticFilter() != null
				&& !_configuration.GetGlobalSemanticFilter().Accept(prediction.GetElement()))
				return false;
			IlrConcept[] expected = _configuration.GetExpectedConcepts();
			if (expected != null && prediction.GetConcept() != null
				&& Array.Find(expected, c => IlrVocabularyHelper.IsSubConceptOf(prediction.GetConcept(), c, c.GetVocabulary())) == null)
				return false;
			foreach (PredictionFilter filter in _configuration.GetPredictableFilters())
				if (!filter.Accept(prediction))
					return false;
			foreach (PredictionFilter filter in _configuration.GetPredictionFilters())
				if (!filter.Accept(prediction))
					return false;
			return _proposals.Add(prediction.GetProposal()) && _predictions.Add(prediction);
		}
	}
}
