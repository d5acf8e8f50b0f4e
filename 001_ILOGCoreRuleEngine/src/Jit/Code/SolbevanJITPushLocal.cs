

namespace ILOG.CoreRuleEngine.Jit.Code
{
/// <summary>
/// Push a local.
/// </summary>
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public class SolbevanJITPushLocal : SolbevanJITLocalCode
{

  /// <summary>
  /// Construct a new PushLocal instruction with no specific local.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITPushLocal() : 
      base()
  {
  }

  /// <summary>
  /// Construct a new PushLocal instruction with a specified local.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITPushLocal(ILOG.CoreRuleEngine.Jit.SolbevanJITLocal local) : 
      base(local)
  {
  }

  /// <summary>
  /// Construct a new PushLocal instruction followed by the specified next
  /// instruction and with a specified local.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITPushLocal(ILOG.CoreRuleEngine.Jit.SolbevanJITLocal local, ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCode
      next) : 
      base(local, next)
  {
  }

  /// <summary>
  /// The local itself is held by the base class; this override only routes the visitor to its
  /// PushLocal overload.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public override 
      void Accept(ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCodeVisitor visitor)
  {
    visitor.Visit(this);
  }
}
}
