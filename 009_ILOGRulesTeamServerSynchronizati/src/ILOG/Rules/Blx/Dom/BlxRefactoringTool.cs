using System.Xml;
using ILOG.Rules.Refactor;

namespace ILOG.Rules.Blx.Dom
{
  /// <summary>
  /// Refactors rules: their bodies.
  /// </summary>
  public class BlxRefactoringTool : RefactoringTool
  {
    public BlxRefactoringTool(RefactoringEngine engine)
      : base(engine)
    {
    }

    public override string NamespaceURI
    {
      get { return "http://schemas.ilog.com/Rules/7.0/RuleLanguage"; }
    }

    public override string ArtifactTag
    {
      get { return "Rule"; }
    }

    protected override bool IsRuleText(XmlElement artifact, XmlElement element)
    {
      // Only a Body directly under the artifact counts, and a Body nested deeper is left alone.
      // The namespace is not checked.
      return element.LocalName == "Body" && element.ParentNode == artifact;
    }
  }
}
