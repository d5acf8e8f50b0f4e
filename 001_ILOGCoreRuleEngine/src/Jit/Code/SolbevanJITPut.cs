

namespace ILOG.CoreRuleEngine.Jit.Code
{
/// <summary>
/// Put a field.
/// </summary>
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public class SolbevanJITPut : SolbevanJITFieldCode
{

  /// <summary>
  /// Construct a new Put instruction with no specific field.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITPut() : 
      base()
  {
  }

  /// <summary>
  /// Construct a new Put instruction with a specified field.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITPut(ILOG.CoreRuleEngine.Jit.SolbevanJITField field) : 
      base(field)
  {
  }

  /// <summary>
  /// Construct a new Put instruction followed by the specified next
  /// instruction and with a specified field.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITPut(ILOG.CoreRuleEngine.Jit.SolbevanJITField field, ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCode
      next) : 
      base(field, next)
  {
  }

  /// <summary>
  /// The field is held by the base class; this override routes the visitor to its Put overload.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public override 
      void Accept(ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCodeVisitor visitor)
  {
    visitor.Visit(this);
  }
}
}
