

namespace ILOG.CoreRuleEngine.Jit.Code
{

/// <summary>
/// Push a double.
/// </summary>
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public class SolbevanJITPushDouble : SolbevanJITCode
{
  /// <summary>
  /// Value of the pushed double.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] private System.Double value_ren;

  /// <summary>
  /// Construct a new PushDouble instruction with a default value of 0.0.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITPushDouble()
  {
    // The default instruction pushes positive zero (0.0).
    value_ren = 0.0;
  }

  /// <summary>
  /// Construct a new PushDouble instruction with a specified value.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITPushDouble(System.Double value_ren)
  {
    this.value_ren = value_ren;
  }

  /// <summary>
  /// Construct a new PushDouble instruction followed by the specified next
  /// instruction and with a specified value.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITPushDouble(System.Double value_ren, ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCode
      next) : 
      base(next)
  {
    this.value_ren = value_ren;
  }

  /// <summary>
  /// Returns the value as last set; SetDouble after construction changes what a later visit sees.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public 
      System.Double GetDouble()
  {
    return value_ren;
  }

  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public 
      void SetDouble(System.Double value_ren)
  {
    this.value_ren = value_ren;
  }

  /// <summary>
  /// This override lets the visitor's double-specific Visit overload be chosen from the static type
  /// of this.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public override 
      void Accept(ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCodeVisitor visitor)
  {
    visitor.Visit(this);
  }
}
}
