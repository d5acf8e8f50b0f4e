using System.Collections.Generic;
using ILOG.J2CsMapping.Collections;
using ILOG.Rules.Brl.Semantic;
using ILOG.Rules.Vocabulary.Model;

namespace ILOG.Rules.Brl.Parsing
{
	/// <summary>
	/// A prediction configuration holding its settings.
	/// </summary>
	public class IlrBRLDefaultPredictionConfiguration : IlrBRLPredictionConfigurationDef
	{
		private readonly int _offset;
		/// <summary>
		/// The array is stored and returned as is; changes the caller makes to it show here.
		/// </summary>
		private readonly IlrConcept[] _expectedConcepts;
		private readonly bool _fullMode;
		private readonly bool _templateMode;
		private readonly bool _completionMode;
		private readonly bool _valuesAndConstantsOnly;
		private readonly List<IlrBRLPredictionEngine.PredictionFilter> _predictableFilters = new List<IlrBRLPredictionEngine.PredictionFilter>();
		private readonly List<IlrBRLPredictionEngine.PredictionFilter> _predictionFilters = new List<IlrBRLPredictionEngine.PredictionFilter>();
		/// <summary>
		/// Starts as an empty IlrBRLPredictions until SetPredictions replaces it. The filter lists
		/// are returned live for callers to fill.
		/// </summary>
		private ISet _predictions = new IlrBRLPredictions();
		/// <summary>
		/// Null until SetGlobalSemanticFilter is called.
		/// </summary>
		private IlrBRLSemanticFilter _globalSemanticFilter;

		public IlrBRLDefaultPredictionConfiguration(int offset, IlrConcept[] expectedConcepts, bool fullMode,
			bool templateMode, bool completionMode, bool valuesAndConstantsOnly)
		{
			_offset = offset;
			_expectedConcepts = expectedConcepts;
			_fullMode = fullMode;
			_templateMode = templateMode;
			_completionMode = completionMode;
			_valuesAndConstantsOnly = valuesAndConstantsOnly;
		}

		public IlrConcept[] GetExpectedConcepts()
		{
			return _expectedConcepts;
		}

		public IlrBRLSemanticFilter GetGlobalSemanticFilter()
		{
			return _globalSemanticFilter;
		}

		public void SetGlobalSemanticFilter(IlrBRLSemanticFilter filter)
		{
			_globalSemanticFilter = filter;
		}

		public IList<IlrBRLPredictionEngine.PredictionFilter> GetPredictableFilters()
		{
			return _predictableFilters;
		}

		public IList<IlrBRLPredictionEngine.PredictionFilter> GetPredictionFilters()
		{
			return _predictionFilters;
		}

		public int GetPredictionOffset()
		{
			return _offset;
		}

		public ISet GetPredictions()
		{
			return _predictions;
		}

		/// <summary>Makes the predictions go to that set.</summary>
		public void SetPredictions(IlrBRLPredictions predictions)
		{
			// Only an IlrBRLPredictions can be set, though GetPredictions returns it as ISet.
			_predictions = predictions;
		}

		public bool IsAcceptingPlaceHolders()
		{
			// Fixed settings without setters: placeholders are always accepted and unreachable
			// sentences never filtered.
			return true;
		}

		public bool IsCompletionMode()
		{
			return _completionMode;
		}

		public bool IsFilteringUnreachableSentences()
		{
			return false;
		}

		public bool IsFullMode()
		{
			return _fullMode;
		}

		public bool IsTemplateMode()
		{
			return _templateMode;
		}

		public bool ValuesAndConstantsOnly()
		{
			return _valuesAndConstantsOnly;
		}
	}
}
