

namespace ILOG.CoreRuleEngine.Jit.Code
{

/// <summary>
/// Push a long.
/// </summary>
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public class SolbevanJITPushLong : SolbevanJITCode
{
  /// <summary>
  /// Value of the pushed long.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] private System.Int64 value_ren;

  /// <summary>
  /// Construct a new PushLong instruction with a default value of 0L.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITPushLong()
  {
    // The default instruction pushes 0L.
    value_ren = 0L;
  }

  /// <summary>
  /// Construct a new PushLong instruction with a specified value.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITPushLong(System.Int64 value_ren)
  {
    this.value_ren = value_ren;
  }

  /// <summary>
  /// Construct a new PushLong instruction followed by the specified next
  /// instruction and with a specified value.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITPushLong(System.Int64 value_ren, ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCode
      next) : 
      base(next)
  {
    this.value_ren = value_ren;
  }

  /// <summary>
  /// Returns the value as last set; SetLong after construction changes what a later visit sees.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public 
      System.Int64 GetLong()
  {
    return value_ren;
  }

  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public 
      void SetLong(System.Int64 value_ren)
  {
    this.value_ren = value_ren;
  }

  /// <summary>
  /// This override lets the visitor's long-specific Visit overload be chosen from the static type
  /// of this.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public override 
      void Accept(ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCodeVisitor visitor)
  {
    visitor.Visit(this);
  }
}
}
