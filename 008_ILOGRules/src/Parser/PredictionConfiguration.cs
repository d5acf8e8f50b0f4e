/*
 * Wraps a BRL prediction configuration so that full, template and completion modes can be
 * overridden locally while every other setting is read from the wrapped source. Each mode has a
 * value and an overridden flag: until its setter runs, reads go to the source; after that the
 * stored value wins until Reset. The interface methods for the three modes route through the
 * properties, so overrides reach any code handed this object in place of the source.
 */
using ILOG.Rules.Brl.Parsing;
using ILOG.Rules.Brl.Semantic;
using ILOG.Rules.Vocabulary.Model;
using System;
using System.Collections.Generic;
using ILOG.J2CsMapping.Collections;
using ILOG.Rules.Brl.Parsing.Parser.Prediction;

namespace ILOG.Rules.Parser
{
    /// <summary>
    /// Filter the prediction to override the source info.
    /// </summary>
    public class PredictionConfiguration : IlrBRLPredictionConfigurationDef
    {
        /// <summary>
        /// Wrapped configuration; never null, as the constructor checks.
        /// </summary>
        readonly IlrBRLPredictionConfigurationDef _source;

        bool _fullMode;
        bool _templateMode;
        bool _completionMode;

        /// <summary>
        /// Set by each mode setter; while false the matching getter asks the source instead of the
        /// stored value.
        /// </summary>
        bool _fullModeOverriden;
        bool _templateModeOverriden;
        bool _completionModeOverriden;

        /// <summary>
        /// PredictionConfiguration constructor.
        /// </summary>
        /// <param name="source">The source configuration.</param>
        public PredictionConfiguration(IlrBRLPredictionConfigurationDef source)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            _source = source;
        }

        public bool FullMode
        {
            get
            {
                // For example, with a source in full mode, setting FullMode to false makes this
                // return false; after Reset it returns true again.
                return !_fullModeOverriden ? _source.IsFullMode() : _fullMode;
            }
            set
            {
                // Both value and flag are set, so even assigning the value the source already has
                // pins it against later source changes.
                _fullMode = value;
                _fullModeOverriden = true;
            }
        }

        public bool TemplateMode
        {
            get
            {
                return !_templateModeOverriden ? _source.IsTemplateMode() : _templateMode;
            }
            set
            {
                _templateMode = value;
                _templateModeOverriden = true;
            }
        }

        public bool CompletionMode
        {
            get
            {
                return !_completionModeOverriden ? _source.IsCompletionMode() : _completionMode;
            }
            set
            {
                _completionMode = value;
                _completionModeOverriden = true;
            }
        }

        /// <summary>
        /// Reset to the initial object state.
        /// </summary>
        public void Reset()
        {
            // Only the flags are cleared; stored values stay but are ignored until the next setter
            // call replaces them.
            _fullModeOverriden = false;
            _templateModeOverriden =false;
            _completionModeOverriden = false;
        }

        /// <summary>
        /// Proxify API
        /// </summary>
        public IlrConcept[] GetExpectedConcepts()
        {
            // Forwarded unchanged; only the three modes are ever overridden.
            return _source.GetExpectedConcepts();
        }

        /// <summary>
        /// Proxify API
        /// </summary>
        public IlrBRLSemanticFilter GetGlobalSemanticFilter()
        {
            return _source.GetGlobalSemanticFilter();
        }

        /// <summary>
        /// Proxify API
        /// </summary>
        public IList<IlrBRLPredictionEngine.PredictionFilter> GetPredictableFilters()
        {
            return _source.GetPredictableFilters();
        }

        /// <summary>
        /// Proxify API
        /// </summary>
        public IList<IlrBRLPredictionEngine.PredictionFilter> GetPredictionFilters()
        {
            return _source.GetPredictionFilters();
        }

        /// <summary>
        /// Proxify API
        /// </summary>
        /// <returns></returns>
        public int GetPredictionOffset()
        {
            return _source.GetPredictionOffset();
        }

        /// <summary>
        /// Proxify API
        /// </summary>
        public ISet GetPredictions()
        {
            return _source.GetPredictions();
        }

        /// <summary>
        /// Proxify API
        /// </summary>
        public bool IsAcceptingPlaceHolders()
        {
            return _source.IsAcceptingPlaceHolders();
        }

        public bool IsCompletionMode()
        {
            // Goes through the property so a local override takes precedence over the source.
            return this.CompletionMode;
        }

        /// <summary>
        /// Proxify API
        /// </summary>
        public bool IsFilteringUnreachableSentences()
        {
            return _source.IsFilteringUnreachableSentences();
        }

        /// <summary>
        /// Proxify API
        /// </summary>
        public bool IsFullMode()
        {
            return this.FullMode;
        }

        /// <summary>
        /// Proxify API
        /// </summary>
        public bool IsTemplateMode()
        {
            return this.TemplateMode;
        }

        /// <summary>
        /// Proxify API
        /// </summary>
        public bool ValuesAndConstantsOnly()
        {
            return _source.ValuesAndConstantsOnly();
        }
    }
}
