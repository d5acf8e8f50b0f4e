

namespace ILOG.CoreRuleEngine.Jit.Code
{
/// <summary>
/// Throw within method.
/// </summary>
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public class SolbevanJITThrow : SolbevanJITTypeCode
{

  /// <summary>
  /// Construct a new Throw instruction with no specific type.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITThrow() : 
      base()
  {
  }

  /// <summary>
  /// Construct a new Throw instruction with a specified type.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITThrow(ILOG.CoreRuleEngine.Jit.SolbevanJITType type) : 
      base(type)
  {
  }

  /// <summary>
  /// Construct a new Throw instruction followed by the specified next
  /// instruction and with a specified type.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITThrow(ILOG.CoreRuleEngine.Jit.SolbevanJITType type, ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCode
      next) : 
      base(type, next)
  {
  }

  /// <summary>
  /// The type is held by the base class; the override routes the visitor to its Throw overload.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public override 
      void Accept(ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCodeVisitor visitor)
  {
    visitor.Visit(this);
  }
}
}
