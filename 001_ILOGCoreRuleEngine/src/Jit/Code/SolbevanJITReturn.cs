

namespace ILOG.CoreRuleEngine.Jit.Code
{
/// <summary>
/// Return from method.
/// </summary>
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public class SolbevanJITReturn : SolbevanJITTypeCode
{

  /// <summary>
  /// Construct a new Return instruction with no specific type.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITReturn() : 
      base()
  {
  }

  /// <summary>
  /// Construct a new Return instruction with a specified type.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITReturn(ILOG.CoreRuleEngine.Jit.SolbevanJITType type) : 
      base(type)
  {
  }

  /// <summary>
  /// Construct a new Return instruction followed by the specified next
  /// instruction and with a specified type.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITReturn(ILOG.CoreRuleEngine.Jit.SolbevanJITType type, ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCode
      next) : 
      base(type, next)
  {
  }

  /// <summary>
  /// The type is held by the base class; the override routes the visitor to its Return overload.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public override 
      void Accept(ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCodeVisitor visitor)
  {
    visitor.Visit(this);
  }
}
}
