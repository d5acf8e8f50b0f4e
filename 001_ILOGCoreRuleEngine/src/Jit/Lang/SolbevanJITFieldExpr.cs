
/*
 * Expression node for field access that holds an optional receiver expression and the field. The
 * writer prints a null receiver as static access through the declaring type. The node's type is
 * the field's type, so GetType throws NullReferenceException while no field has been set. Accept
 * always routes through the mutable-expression visitor's overload.
 */
namespace ILOG.CoreRuleEngine.Jit.Lang
{
public class SolbevanJITFieldExpr : SolbevanJITExpr, SolbevanJITObjectExpr, SolbevanJITMutableExpr
{
  private SolbevanJITExpr obj0;
  private SolbevanJITField field;

  public SolbevanJITFieldExpr() : this(null, null)
  {
  }

  public SolbevanJITFieldExpr(SolbevanJITField field) : this(null, field)
  {
  }

  public SolbevanJITFieldExpr(SolbevanJITExpr obj0, SolbevanJITField field)
  {
    this.obj0 = obj0;
    this.field = field;
  }

  public sealed override SolbevanJITType GetType()
  {
    return field.GetType();
  }

  public SolbevanJITExpr GetObject()
  {
    return obj0;
  }

  public void SetObject(SolbevanJITExpr obj0)
  {
    this.obj0 = obj0;
  }

  public SolbevanJITField GetField()
  {
    return field;
  }

  public void SetField(SolbevanJITField field)
  {
    this.field = field;
  }

  #region Member SolbevanJITExpr

  /// <summary>
  /// The visitor must also implement SolbevanJITMutableExprVisitor, otherwise the cast throws an
  /// InvalidCastException.
  /// </summary>
  public sealed override void Accept(SolbevanJITExprVisitor visitor)
  {
    ((SolbevanJITMutableExprVisitor)visitor).Visit(this);
  }

  #endregion

  #region Member SolbevanJITMutableExpr

  public void Accept(SolbevanJITMutableExprVisitor visitor)
  {
    visitor.Visit(this);
  }

  #endregion

}
}
