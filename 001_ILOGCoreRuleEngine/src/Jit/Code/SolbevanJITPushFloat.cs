

namespace ILOG.CoreRuleEngine.Jit.Code
{

/// <summary>
/// Push a float.
/// </summary>
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public class SolbevanJITPushFloat : SolbevanJITCode
{
  /// <summary>
  /// Value of the pushed float.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] private System.Single value_ren;

  /// <summary>
  /// Construct a new PushFloat instruction with a default value of 0.0f.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITPushFloat()
  {
    // The default instruction pushes positive zero in single precision (0.0f).
    value_ren = 0.0f;
  }

  /// <summary>
  /// Construct a new PushFloat instruction with a specified value.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITPushFloat(System.Single value_ren)
  {
    this.value_ren = value_ren;
  }

  /// <summary>
  /// Construct a new PushFloat instruction followed by the specified next
  /// instruction and with a specified value.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITPushFloat(System.Single value_ren, ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCode
      next) : 
      base(next)
  {
    this.value_ren = value_ren;
  }

  /// <summary>
  /// Returns the value as last set; SetFloat after construction changes what a later visit sees.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public 
      System.Single GetFloat()
  {
    return value_ren;
  }

  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public 
      void SetFloat(System.Single value_ren)
  {
    this.value_ren = value_ren;
  }

  /// <summary>
  /// This override lets the visitor's float-specific Visit overload be chosen from the static type
  /// of this.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public override 
      void Accept(ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCodeVisitor visitor)
  {
    visitor.Visit(this);
  }
}
}
