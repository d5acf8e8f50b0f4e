/*
 * Obtains a RuleParser for a BOM, a rule model, a culture and a parser definition from the shared
 * RuleParserCache and hands it back locked. GetRuleParser subscribes NewRuleParser to the cache
 * only while GetAndLock runs, so on a cache miss the cache asks this instance to create the
 * parser. The lock handle is kept in a field, and Release must be called to unlock it. The
 * parser's variable provider is either the one a newly created parser brought or one built lazily
 * from the rule model's parameters.
 */
namespace ILOG.Rules.TeamServer.Office2007
{
    using System;
    using System.Globalization;

    using ILOG.Rules.BusinessModel;
    using ILOG.Rules.Model;
    using ILOG.Rules.Parser;
    using ILOG.Rules.Parser.Caching;
    using ILOG.Rules.Brl.Brldf;

    internal class RuleParserEnvironment
    {
        #region Fields

        private readonly BomModel _bomModel;

        private readonly CultureInfo _culture;

        private readonly KeyGenerator _generator;

        private readonly RuleModel _ruleModel;

        private readonly string _definition;

        private LockHandle _lockHandle;

        private IlrBRLVariableProvider _variableProvider;

        private bool _parserLocked;

        #endregion

        #region Constructors and Destructors

        public RuleParserEnvironment(BomModel bomModel, RuleModel ruleModel, CultureInfo culture)
            : this(bomModel, ruleModel, culture, "ILOG/Rules/Brl/Bal60/bal")
        {
        }

        public RuleParserEnvironment(BomModel bomModel, RuleModel ruleModel, CultureInfo culture, string definition)
        {
            _bomModel = bomModel;
            _ruleModel = ruleModel;
            _culture = culture;
            _definition = definition;
            // The cache key comes from this generator, which is bound to the BOM and culture,
            // applied to the definition.
            _generator = new KeyGenerator(_bomModel, _culture);
        }

        #endregion

        #region Public Methods

        public RuleParser GetRuleParser()
        {
            // The delegate is kept in a local so that exactly the same instance is removed in
            // finally, even if GetAndLock throws.
            EventHandler<NewRuleParserEventArgs> handler = NewRuleParser;
            RuleParserCache.DefaultCache.NewRuleParser += handler;
            RuleParser result;
            try
            {
                result = RuleParserCache.DefaultCache.GetAndLock(_generator.GetUniqueID(_definition), out _lockHandle);
            }
            finally
            {
                RuleParserCache.DefaultCache.NewRuleParser -= handler;
            }
            // After a cache miss, _variableProvider already holds the new parser's provider; after
            // a hit, it is built from the rule model's parameters.
            result.VariableProvider = GetVariableProvider();
            _parserLocked = true;
            return result;
        }

        public void Release()
        {
            // The flag makes Release do nothing when GetRuleParser failed or when Release has
            // already run.
            if (_parserLocked)
            {
                RuleParserCache.DefaultCache.Unlock(_lockHandle);
                _parserLocked = false;
            }
        }

        #endregion

        #region Methods

        private IlrBRLVariableProvider GetVariableProvider()
        {
            if (_variableProvider == null)
            {
                _variableProvider = new RuleSetParameterVariableProvider(_ruleModel.Parameters);
            }

            return _variableProvider;
        }

        private void NewRuleParser(object sender, NewRuleParserEventArgs e)
        {
            CultureInfo cultureInfo = null;
            var resetLocalizable = false;
            // A BOM that is not localizable is made localizable with this culture only while the
            // parser is created, and its old flag and language are then restored.
            if (!_bomModel.Localizable)
            {
                _bomModel.Localizable = true;
                cultureInfo = _bomModel.Language;
                _bomModel.Language = _culture;
                resetLocalizable = true;
            }

            RuleParser parser = RuleParser.Create(_bomModel, _ruleModel, _culture, _definition);
            if (resetLocalizable)
            {
                _bomModel.Localizable = false;
                _bomModel.Language = cultureInfo;
            }

            // A null parser leaves e.RuleParser unset, so the cache gets nothing from this
            // handler.
            if (parser != null)
            {
                e.RuleParser = parser;
                _variableProvider = parser.VariableProvider;
            }
        }

        #endregion
    }
}
