using System;
using System.Globalization;
using ILOG.Rules.BusinessModel;
using ILOG.Rules.Model;
using ILOG.Rules.Parser;

namespace ILOG.Rules.Xml
{
    /// <summary>
    /// A loader environment over a business object model and a rule model; it keeps one rule
    /// parser per culture and definition.
    /// </summary>
    public class LoaderEnvironment : ILoaderEnvironment
    {
        private readonly BomModel _bomModel;
        private readonly RuleModel _ruleModel;
        private readonly CultureInfo _culture;
        private readonly RuleParserProvider _parsers = new RuleParserProvider();

        /// <summary>
        /// The culture is read once, here, from the constructing thread; later changes to that
        /// thread's culture do not reach this environment.
        /// </summary>
        public LoaderEnvironment(BomModel bomModel, RuleModel ruleModel)
            : this(bomModel, ruleModel, CultureInfo.CurrentCulture)
        {
        }

        public LoaderEnvironment(BomModel bomModel, RuleModel ruleModel, CultureInfo culture)
        {
            _bomModel = bomModel;
            _ruleModel = ruleModel;
            _culture = culture;
        }

        public CultureInfo CurrentCulture
        {
            get { return _culture; }
        }

        public BomModel BusinessObjectModel
        {
            get { return _bomModel; }
        }

        public RuleModel RuleModel
        {
            get { return _ruleModel; }
        }

        /// <summary>
        /// The culture argument, not CurrentCulture, picks the parser, so callers may parse in a
        /// culture other than the environment's.
        /// </summary>
        public RuleParser GetRuleParser(CultureInfo ci, string definition)
        {
            return _parsers.GetParser(_bomModel, _ruleModel, ci, definition);
        }
    }
}
