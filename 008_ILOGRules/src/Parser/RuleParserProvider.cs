/*
 * Caches rule parsers and creates missing ones on demand. GetParser first looks for a cached
 * parser with the same culture LCID and definition name. On a miss it builds one through the
 * builder registered for that definition, or otherwise through RuleParser.Create, and caches any
 * non-null result. UpdateVariableProvider pushes one variable provider to every cached parser,
 * letting a registered builder adapt it first. The Clear overloads drop all cached parsers, or
 * only those for one definition name or one culture.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using ILOG.Rules.Brl.Brldf;
using ILOG.Rules.BusinessModel;
using ILOG.Rules.Model;


using ILOG.Rules.Rf.Parsing;

namespace ILOG.Rules.Parser
{
    /// <summary>
    /// A service for the management of rule parsers.
    /// </summary>
    public sealed class RuleParserProvider : IEnumerable<RuleParser>
    {
        /// <summary>
        /// Keyed by definition name. A definition with a builder here is created and updated
        /// through that builder instead of RuleParser.Create and plain provider assignment.
        /// </summary>
        private readonly Dictionary<string, IRuleParserBuilder> _builders
            = new Dictionary<string, IRuleParserBuilder>();

        private class SelectParserBuilder : IRuleParserBuilder 
        {
            public RuleParser CreateRuleParser(BomModel bomModel, RuleModel ruleModel, CultureInfo culture)
            {
                // The merge goes into a new BomModel holding the caller's model, the runtime model
                // derived from both inputs and the boot vocabulary for the culture.
                var model = new BomModel();
                model.MergeModel(bomModel);
                model.MergeModel(RuntimeModel.GetModel(bomModel, ruleModel));
                BomUtilities.ImportBootVocabulary(model, culture);

                var parser = RuleParser.Create(model, ruleModel, culture, "ILOG/Rules/Rf/Balselect/select");
                parser.VariableProvider = IlrRFParsingHelper.BuildSelectVariableProvider(parser.VariableProvider, "ILOG.Rules.Rule");
                return parser;
            }

            /// <summary>
            /// Applies the same wrapping as CreateRuleParser, so providers pushed later match the
            /// kind installed at creation.
            /// </summary>
            public void UpdateVariableProvider(RuleParser parser, IlrBRLVariableProvider variableProvider)
            {
                parser.VariableProvider = IlrRFParsingHelper.BuildSelectVariableProvider(variableProvider,
                                                                                         "ILOG.Rules.Rule");
            }
        }

        /// <summary>
        /// A list, not a map: Add and the enumerable constructor can store several parsers for the
        /// same culture and definition, and TryGetParser then returns the first one.
        /// </summary>
        private ICollection<RuleParser> _parsers = new List<RuleParser>();

        public RuleParserProvider()
        {
            // The select definition gets its builder by default; RegisterRuleParserBuilder can
            // replace it, because indexer assignment overwrites.
            RegisterRuleParserBuilder("ILOG/Rules/Rf/Balselect/select", new SelectParserBuilder());
        }

        public RuleParserProvider(IEnumerable<RuleParser> parsers)
            : this()
        {
            // The source sequence is enumerated once here into a new list, so later changes to it
            // do not show.
            _parsers = parsers.ToList();
        }

        public void Clear()
        {
            _parsers.Clear();
        }

        public void Clear(string definition)
        {
            // The list is rebuilt rather than edited in place, so an enumerator already taken
            // keeps walking the old list.
            _parsers = (from p in _parsers
                        where p.BrlParser.GetDefinition().GetName() != definition
                        select p).ToList();
        }

        public void Clear(CultureInfo culture)
        {
            // Cultures match by LCID, so distinct CultureInfo objects with the same LCID count as
            // the same culture.
            _parsers = (from p in _parsers
                        where p.Culture.LCID != culture.LCID
                        select p).ToList();
        }

        public void Add(RuleParser parser)
        {
            _parsers.Add(parser);
        }

        public bool TryGetParser(CultureInfo culture, string definition, out RuleParser parser)
        {
            // Returns false with a null parser when nothing matches both the LCID and the
            // definition name.
            parser = (from p in _parsers where p.Culture.LCID == culture.LCID
                      && p.BrlParser.GetDefinition().GetName() == definition
                      select p).FirstOrDefault();
            return parser != null;
        }

        public RuleParser GetParser(BomModel model, RuleModel ruleModel, 
            CultureInfo culture, string definition)
        {
            RuleParser parser;
            // On a cache hit, model and ruleModel are ignored. The first call for a culture and
            // definition builds and caches a parser, and a later call with other models gets that
            // same parser back.
            if (!TryGetParser(culture, definition, out parser))
            {
                IRuleParserBuilder builder;
                if (_builders.TryGetValue(definition, out builder))
                {
                    parser = builder.CreateRuleParser(model, ruleModel, culture);
                }
                else
                {
                    parser = RuleParser.Create(model, ruleModel, culture, definition);
                }
                // A null result is not cached, so the next call tries to create it again.
                if (parser != null)
                    _parsers.Add(parser);
            }
            return parser;
        }

        public void UpdateVariableProvider(IlrBRLVariableProvider variableProvider)
        {
            foreach (var parser in _parsers)
            {
                IRuleParserBuilder builder;
                if (_builders.TryGetValue(parser.BrlParser.GetDefinition().GetName(), out builder))
                {
                    builder.UpdateVariableProvider(parser, variableProvider);
                }
                else
                {
                    parser.VariableProvider = variableProvider;
                }
            }
        }

        public void RegisterRuleParserBuilder(string definition, IRuleParserBuilder builder)
        {
            // Replacing a builder does not rebuild parsers already cached for that definition.
            _builders[definition] = builder;
        }

        public void UnregisterRuleParserBuilder(string definition)
        {
            _builders.Remove(definition);
        }

        #region IEnumerable Members

        public IEnumerator<RuleParser> GetEnumerator()
        {
            return _parsers.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _parsers.GetEnumerator();
        }

        #endregion
    }
}
