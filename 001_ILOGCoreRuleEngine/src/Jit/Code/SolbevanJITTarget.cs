

namespace ILOG.CoreRuleEngine.Jit.Code
{
/// <summary>
/// This instruction marks the targeted instructions.
/// </summary>
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public class SolbevanJITTarget : SolbevanJITCode
{

  /// <summary>
  /// Construct a new Target instruction.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITTarget()
  {
  }

  /// <summary>
  /// Construct a new Target instruction followed by the specified next
  /// instruction.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITTarget(ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCode next) : 
      base(next)
  {
  }

  /// <summary>
  /// Switch cases and table entries refer to Target instances, so this marker is compared by
  /// reference.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public override 
      void Accept(ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCodeVisitor visitor)
  {
    visitor.Visit(this);
  }
}
}
