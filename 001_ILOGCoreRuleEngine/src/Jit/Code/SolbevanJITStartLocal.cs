

namespace ILOG.CoreRuleEngine.Jit.Code
{
/// <summary>
/// Start a local.
/// </summary>
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public class SolbevanJITStartLocal : SolbevanJITLocalCode
{

  /// <summary>
  /// Construct a new StartLocal instruction with no specific local.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITStartLocal() : 
      base()
  {
  }

  /// <summary>
  /// Construct a new StartLocal instruction with a specified local.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITStartLocal(ILOG.CoreRuleEngine.Jit.SolbevanJITLocal local) : 
      base(local)
  {
  }

  /// <summary>
  /// Construct a new StartLocal instruction followed by the specified next
  /// instruction and with a specified local.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITStartLocal(ILOG.CoreRuleEngine.Jit.SolbevanJITLocal local, ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCode
      next) : 
      base(local, next)
  {
  }

  /// <summary>
  /// The local is held by the base class; the override routes the visitor to its StartLocal
  /// overload.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public override 
      void Accept(ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCodeVisitor visitor)
  {
    visitor.Visit(this);
  }
}
}
