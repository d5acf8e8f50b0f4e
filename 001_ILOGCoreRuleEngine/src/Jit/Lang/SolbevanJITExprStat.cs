
/*
 * Statement node wrapping one expression, which stays null after the parameterless constructor
 * until SetExpression is called. Its sealed Accept hands itself to the statement visitor.
 */
namespace ILOG.CoreRuleEngine.Jit.Lang
{
public class SolbevanJITExprStat : SolbevanJITStat
{
  private SolbevanJITExpr expression;

  public SolbevanJITExprStat()
  {
    this.expression = null;
  }

  public SolbevanJITExprStat(SolbevanJITExpr expression)
  {
    this.expression = expression;
  }

  public SolbevanJITExpr GetExpression()
  {
    return expression;
  }

  public void SetExpression(SolbevanJITExpr expression)
  {
    this.expression = expression;
  }

  #region Member SolbevanJITStat

  public sealed override void Accept(SolbevanJITStatVisitor visitor)
  {
    visitor.Visit(this);
  }

  #endregion

}
}
