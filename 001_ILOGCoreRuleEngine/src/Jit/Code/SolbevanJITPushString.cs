

namespace ILOG.CoreRuleEngine.Jit.Code
{

/// <summary>
/// Push a String.
/// </summary>
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public class SolbevanJITPushString : SolbevanJITCode
{
  /// <summary>
  /// Value of the pushed string.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] private System.String value_ren;

  /// <summary>
  /// Construct a new PushString instruction with a default value of null.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITPushString()
  {
    // The default value is null rather than an empty string; a visitor must handle a null value
    // here.
    value_ren = null;
  }

  /// <summary>
  /// Construct a new PushString instruction with a specified value.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITPushString(System.String value_ren)
  {
    // The reference is stored as given, and null is accepted without any check.
    this.value_ren = value_ren;
  }

  /// <summary>
  /// Construct a new PushString instruction followed by the specified next
  /// instruction and with a specified value.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITPushString(System.String value_ren, ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCode
      next) : 
      base(next)
  {
    this.value_ren = value_ren;
  }

  /// <summary>
  /// May return null, either from the default constructor or from SetString(null).
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public 
      System.String GetString()
  {
    return value_ren;
  }

  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public 
      void SetString(System.String value_ren)
  {
    this.value_ren = value_ren;
  }

  /// <summary>
  /// This override lets the visitor's string-specific Visit overload be chosen from the static type
  /// of this.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public override 
      void Accept(ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCodeVisitor visitor)
  {
    visitor.Visit(this);
  }
}
}
