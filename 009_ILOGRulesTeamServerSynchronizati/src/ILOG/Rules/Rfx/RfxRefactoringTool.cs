using System.Xml;
using ILOG.Rules.Refactor;

namespace ILOG.Rules.Rfx
{
  /// <summary>
  /// Refactors ruleflows: their texts in the business action language.
  /// </summary>
  public class RfxRefactoringTool : RefactoringTool
  {
    public RfxRefactoringTool(RefactoringEngine engine)
      : base(engine)
    {
    }

    public override string NamespaceURI
    {
      get { return "http://schemas.ilog.com/Rules/7.0/Ruleflow"; }
    }

    public override string ArtifactTag
    {
      get { return "Ruleflow"; }
    }

    protected override bool IsRuleText(XmlElement artifact, XmlElement element)
    {
      // Any element qualifies. One without a Language attribute gives an empty string and never
      // matches, and the comparison is case-sensitive.
      return element.GetAttribute("Language") == "bal";
    }
  }
}
