

namespace ILOG.CoreRuleEngine.Jit.Code
{
/// <summary>
/// Return from subroutine.
/// </summary>
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public class SolbevanJITRet : SolbevanJITLocalCode
{

  /// <summary>
  /// Construct a new Ret instruction with no specific local.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITRet() : 
      base()
  {
  }

  /// <summary>
  /// Construct a new Ret instruction with a specified local.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITRet(ILOG.CoreRuleEngine.Jit.SolbevanJITLocal local) : 
      base(local)
  {
  }

  /// <summary>
  /// Construct a new Ret instruction followed by the specified next
  /// instruction and with a specified local.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITRet(ILOG.CoreRuleEngine.Jit.SolbevanJITLocal local, ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCode
      next) : 
      base(local, next)
  {
  }

  /// <summary>
  /// The local is held by the base class; the override keeps Ret distinct from other local
  /// instructions when visited.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public override 
      void Accept(ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCodeVisitor visitor)
  {
    visitor.Visit(this);
  }
}
}
