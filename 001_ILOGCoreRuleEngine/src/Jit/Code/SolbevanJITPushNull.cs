

namespace ILOG.CoreRuleEngine.Jit.Code
{
/// <summary>
/// Push a null address.
/// </summary>
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public class SolbevanJITPushNull : SolbevanJITCode
{

  /// <summary>
  /// Construct a new PushNull instruction.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITPushNull()
  {
  }

  /// <summary>
  /// Construct a new PushNull instruction followed by the specified next
  /// instruction.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITPushNull(ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCode next) : 
      base(next)
  {
  }

  /// <summary>
  /// This instruction carries no operand; the override exists so the visitor can tell a null push
  /// apart from other pushes.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public override 
      void Accept(ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCodeVisitor visitor)
  {
    visitor.Visit(this);
  }
}
}
