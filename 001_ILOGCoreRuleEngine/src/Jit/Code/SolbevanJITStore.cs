

namespace ILOG.CoreRuleEngine.Jit.Code
{
/// <summary>
/// Store the value on the top of the stack into a local.
/// </summary>
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public class SolbevanJITStore : SolbevanJITLocalCode
{

  /// <summary>
  /// Construct a new Store instruction with no specific local.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITStore() : 
      base()
  {
  }

  /// <summary>
  /// Construct a new Store instruction with a specified local.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITStore(ILOG.CoreRuleEngine.Jit.SolbevanJITLocal local) : 
      base(local)
  {
  }

  /// <summary>
  /// Construct a new Store instruction followed by the specified next
  /// instruction and with a specified local.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITStore(ILOG.CoreRuleEngine.Jit.SolbevanJITLocal local, ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCode
      next) : 
      base(local, next)
  {
  }

  /// <summary>
  /// The local is held by the base class; the override keeps Store distinct from PushLocal, which
  /// uses the same base.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public override 
      void Accept(ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCodeVisitor visitor)
  {
    visitor.Visit(this);
  }
}
}
