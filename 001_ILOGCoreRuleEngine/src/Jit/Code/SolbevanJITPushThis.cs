

namespace ILOG.CoreRuleEngine.Jit.Code
{
/// <summary>
/// Push the this instance address.
/// </summary>
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public class SolbevanJITPushThis : SolbevanJITCode
{

  /// <summary>
  /// Construct a new PushThis instruction.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITPushThis()
  {
  }

  /// <summary>
  /// Construct a new PushThis instruction followed by the specified next
  /// instruction.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITPushThis(ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCode next) : 
      base(next)
  {
  }

  /// <summary>
  /// This instruction carries no operand; the override routes the visitor to its PushThis overload.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public override 
      void Accept(ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCodeVisitor visitor)
  {
    visitor.Visit(this);
  }
}
}
