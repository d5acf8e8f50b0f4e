using ILOG.Rules.Brl.SyntaxTree;

namespace ILOG.Rules.Parser
{
  [System.Diagnostics.CodeAnalysis.SuppressMessage ("Microsoft.UsageRules", "CA2214:DoNotCallOverridableMethodsInConstructors")]
  public class RulePlaceHolder : RuleTextRegion
  {
    private readonly IlrSyntaxTree.Node _node;

    /// <summary>
    /// Initializes a new instance of the <see cref="RulePlaceHolder" /> class.
    /// </summary>
    /// <param name="node">The node.</param>
    public RulePlaceHolder(IlrSyntaxTree.Node node) : base(node.GetOffset(), node.GetLength())
    {
      _node = node;
    }

    public IlrSyntaxTree.Node Node
    {
      get
      {
        return _node;
      }
    }
  }
}
