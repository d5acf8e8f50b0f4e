/*
 * Supplies rule parsers for two distinct cultures, a source and a target, each paired with its own
 * business object model, while both share one rule model. The constructor validates the cultures
 * and registers the same BAL parser builder in two separate providers. GetRuleParser then picks
 * the provider and model by the requested culture's LCID. The properties report only the target
 * side as the current culture and model.
 */
namespace ILOG.Rules.TeamServer.Synchronization
{
  using System.Globalization;
  using ILOG.Rules.Parser;
  using ILOG.Rules.BusinessModel;
  using ILOG.Rules.Model;
  using ILOG.Rules.Brl.Brldf;
  using ILOG.Rules.Xml;

  internal class RefactoringParserEnvironment: ILoaderEnvironment
  {
    private BomModel _sourceBomModel;
    private BomModel _targetBomModel;
    private CultureInfo _sourceCulture;
    private CultureInfo _targetCulture;
    private readonly RuleParserProvider _sourceParserProvider = new RuleParserProvider();
    private readonly RuleParserProvider _targetParserProvider = new RuleParserProvider();
    private RuleModel _ruleModel;

    public RefactoringParserEnvironment(BomModel sourceBomModel, BomModel targetBomModel, RuleModel ruleModel,
      CultureInfo sourceCulture, CultureInfo targetCulture)
    {
      CheckCulture("sourceCulture", sourceCulture);
      CheckCulture("targetCulture", targetCulture);
      // Cultures are told apart by LCID alone, so equal LCIDs would leave the target provider
      // unreachable in GetRuleParser.
      if (sourceCulture.LCID == targetCulture.LCID)
        throw new System.ArgumentException("Source and target cultures must be distinct.");
      this._sourceBomModel = sourceBomModel;
      this._targetBomModel = targetBomModel;
      this._ruleModel = ruleModel;
      this._sourceCulture = sourceCulture;
      this._targetCulture = targetCulture;
      // Both providers need the builder under the same key so either side can resolve a BAL
      // definition.
      _sourceParserProvider.RegisterRuleParserBuilder("ILOG/Rules/Brl/Bal60/bal", new BalParserBuilder());
      _targetParserProvider.RegisterRuleParserBuilder("ILOG/Rules/Brl/Bal60/bal", new BalParserBuilder());
    }

    private static void CheckCulture(string s, CultureInfo culture)
    {
      if (culture == null)
      {
        throw new System.ArgumentNullException(s, "Culture is null");
      }

      // Invariant culture is rejected by LCID comparison, so any culture sharing its LCID also
      // fails.
      if (culture.LCID == CultureInfo.InvariantCulture.LCID)
        throw new System.ArgumentOutOfRangeException(s, "Culture is invarriant.");
    }

    public CultureInfo CurrentCulture
    {
      get { return _targetCulture; }
    }

    public BomModel BusinessObjectModel
    {
      get { return _targetBomModel; }
    }

    public RuleParser GetRuleParser(CultureInfo ci, string definition)
    {
      // A null culture raises ArgumentOutOfRangeException here, not ArgumentNullException.
      if (ci == null || (ci.LCID != _sourceCulture.LCID && ci.LCID != _targetCulture.LCID))
        throw new System.ArgumentOutOfRangeException("ci", "Asked culture for parser is not in prefidefined culture.");
      // With source fr-FR and target en-US, asking for en-US uses the target provider and target
      // model, and fr-FR uses the source ones.
      var parser = ci.LCID == _sourceCulture.LCID ?
        _sourceParserProvider.GetParser(_sourceBomModel, _ruleModel, ci, definition) :
        _targetParserProvider.GetParser(_targetBomModel, _ruleModel, ci, definition);
      return parser;
    }

    public RuleModel RuleModel
    {
      get { return _ruleModel; }
    }

    private class BalParserBuilder : IRuleParserBuilder
    {
      public RuleParser CreateRuleParser(BomModel bomModel, RuleModel ruleModel, CultureInfo culture)
      {
        return RuleParser.Create(bomModel, ruleModel, culture, "ILOG/Rules/Brl/Bal60/bal");
      }
      
      /// <summary>
      /// Replaces the parser's variable provider in place; no new parser is created.
      /// </summary>
      public void UpdateVariableProvider(RuleParser parser, IlrBRLVariableProvider variableProvider)
      {
        parser.VariableProvider = variableProvider;
      }
    }
  }
}
