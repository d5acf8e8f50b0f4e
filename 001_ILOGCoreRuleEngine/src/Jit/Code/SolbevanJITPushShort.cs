

namespace ILOG.CoreRuleEngine.Jit.Code
{

/// <summary>
/// Push a short.
/// </summary>
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public class SolbevanJITPushShort : SolbevanJITCode
{
  /// <summary>
  /// Value of the pushed short.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] private System.Int16 value_ren;

  /// <summary>
  /// Construct a new PushShort instruction with a default value of 0.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITPushShort()
  {
    // The default instruction pushes 0 as a 16-bit value.
    value_ren = 0;
  }

  /// <summary>
  /// Construct a new PushShort instruction with a specified value.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITPushShort(System.Int16 value_ren)
  {
    this.value_ren = value_ren;
  }

  /// <summary>
  /// Construct a new PushShort instruction followed by the specified next
  /// instruction and with a specified value.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITPushShort(System.Int16 value_ren, ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCode
      next) : 
      base(next)
  {
    this.value_ren = value_ren;
  }

  /// <summary>
  /// Returns the value as last set; SetShort after construction changes what a later visit sees.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public 
      System.Int16 GetShort()
  {
    return value_ren;
  }

  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public 
      void SetShort(System.Int16 value_ren)
  {
    this.value_ren = value_ren;
  }

  /// <summary>
  /// This override lets the visitor's short-specific Visit overload be chosen from the static type
  /// of this.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public override 
      void Accept(ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCodeVisitor visitor)
  {
    visitor.Visit(this);
  }
}
}
