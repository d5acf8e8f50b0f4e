using System.Xml;
using ILOG.Rules.Refactor;

namespace ILOG.Rules.Dtx
{
  /// <summary>
  /// Refactors decision tables: the texts of their column definitions.
  /// </summary>
  public class DtxRefactoringTool : RefactoringTool
  {
    public DtxRefactoringTool(RefactoringEngine engine)
      : base(engine)
    {
    }

    public override string NamespaceURI
    {
      get { return "http://schemas.ilog.com/Rules/7.0/DecisionTable"; }
    }

    public override string ArtifactTag
    {
      get { return "DecisionTable"; }
    }

    protected override bool IsRuleText(XmlElement artifact, XmlElement element)
    {
      // Text counts at any depth as long as its parent is an ExpressionDefinition. Names are
      // compared without their namespace.
      return element.LocalName == "Text" && element.ParentNode.LocalName == "ExpressionDefinition";
    }
  }
}
