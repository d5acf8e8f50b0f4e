

namespace ILOG.CoreRuleEngine.Jit.Code
{
/// <summary>
/// Push the current scope.
/// </summary>
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public class SolbevanJITPushScope : SolbevanJITCode
{

  /// <summary>
  /// Construct a new PushScope instruction.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITPushScope()
  {
  }

  /// <summary>
  /// Construct a new PushScope instruction followed by the specified next
  /// instruction.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITPushScope(ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCode next) : 
      base(next)
  {
  }

  /// <summary>
  /// This instruction carries no operand; the current scope is resolved by whatever visits it.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public override 
      void Accept(ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCodeVisitor visitor)
  {
    visitor.Visit(this);
  }
}
}
