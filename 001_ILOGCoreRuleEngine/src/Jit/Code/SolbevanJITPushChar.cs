

namespace ILOG.CoreRuleEngine.Jit.Code
{

/// <summary>
/// Push a char.
/// </summary>
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public class SolbevanJITPushChar : SolbevanJITCode
{
  /// <summary>
  /// Value of the pushed char.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] private System.Char value_ren;

  /// <summary>
  /// Construct a new PushChar instruction with a default value of 0.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITPushChar()
  {
    // The default instruction pushes the NUL character ('\0'), so an unset instance still yields a
    // definite value.
    value_ren = '\0';
  }

  /// <summary>
  /// Construct a new PushChar instruction with a specified value.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITPushChar(System.Char value_ren)
  {
    this.value_ren = value_ren;
  }

  /// <summary>
  /// Construct a new PushChar instruction followed by the specified next
  /// instruction and with a specified value.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITPushChar(System.Char value_ren, ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCode
      next) : 
      base(next)
  {
    this.value_ren = value_ren;
  }

  /// <summary>
  /// Returns the value as last set; a visitor reads it at visit time, so a SetChar call before the
  /// visit changes what gets pushed.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public 
      System.Char GetChar()
  {
    return value_ren;
  }

  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public 
      void SetChar(System.Char value_ren)
  {
    this.value_ren = value_ren;
  }

  /// <summary>
  /// Every subclass overrides Accept so that the overload of Visit is picked from this concrete
  /// type; without the override the visitor would receive the base type.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public override 
      void Accept(ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCodeVisitor visitor)
  {
    visitor.Visit(this);
  }
}
}
