
/*
 * Constant expression holding a float. It answers the queries for its own kind directly: IsFloat
 * is always true and GetFloat returns the stored value. Every other range test and conversion is
 * routed through the native interpreter obtained from the base class, so those results depend on
 * that interpreter. The value can be changed later through SetFloat.
 */
namespace ILOG.CoreRuleEngine.Jit.Lang
{
public class SolbevanJITFloatExpr : SolbevanJITConstantExpr
{
  private float value;

  /// <summary>
  /// Calls the base class's parameterless constructor and leaves the value at the C# default of 0.
  /// </summary>
  protected internal SolbevanJITFloatExpr()
  {
  }

  public SolbevanJITFloatExpr(SolbevanJITType type) : base(type)
  {
    // With only a type given, the starting value comes from the interpreter's GetDefaultFloat
    // rather than the C# default.
    this.value = GetNativeInterpreter().GetDefaultFloat();
  }

  public SolbevanJITFloatExpr(float value, SolbevanJITType type): base(type)
  {
    this.value = value;
  }

  #region Member SolbevanJITConstantExpr

  public sealed override bool IsByte()
  {
    // This method and each Is or Get method below, except IsFloat and GetFloat, pass the stored
    // float to the interpreter method of the same name.
    return GetNativeInterpreter().IsByte(value);
  }

  public sealed override bool IsShort()
  {
    return GetNativeInterpreter().IsShort(value);
  }

  public sealed override bool IsInt()
  {
    return GetNativeInterpreter().IsInt(value);
  }

  public sealed override bool IsLong()
  {
    return GetNativeInterpreter().IsLong(value);
  }

  public sealed override bool IsSByte()
  {
    return GetNativeInterpreter().IsSByte(value);
  }

  public sealed override bool IsUShort()
  {
    return GetNativeInterpreter().IsUShort(value);
  }

  public sealed override bool IsUInt()
  {
    return GetNativeInterpreter().IsUInt(value);
  }

  public sealed override bool IsULong()
  {
    return GetNativeInterpreter().IsULong(value);
  }

  public sealed override bool IsFloat()
  {
    return true;
  }

  public sealed override bool IsDouble()
  {
    return GetNativeInterpreter().IsDouble(value);
  }

  public sealed override bool IsDecimal()
  {
    return GetNativeInterpreter().IsDecimal(value);
  }

  public sealed override bool IsChar()
  {
    return GetNativeInterpreter().IsChar(value);
  }

  public sealed override byte GetByte()
  {
    return GetNativeInterpreter().GetByte(value);
  }

  public sealed override short GetShort()
  {
    return GetNativeInterpreter().GetShort(value);
  }

  public sealed override int GetInt()
  {
    return GetNativeInterpreter().GetInt(value);
  }

  public sealed override long GetLong()
  {
    return GetNativeInterpreter().GetLong(value);
  }

  public sealed override sbyte GetSByte()
  {
    return GetNativeInterpreter().GetSByte(value);
  }

  public sealed override ushort GetUShort()
  {
    return GetNativeInterpreter().GetUShort(value);
  }

  public sealed override uint GetUInt()
  {
    return GetNativeInterpreter().GetUInt(value);
  }

  public sealed override ulong GetULong()
  {
    return GetNativeInterpreter().GetULong(value);
  }

  public sealed override float GetFloat()
  {
    return value;
  }

  public sealed override double GetDouble()
  {
    return GetNativeInterpreter().GetDouble(value);
  }

  public sealed override decimal GetDecimal()
  {
    return GetNativeInterpreter().GetDecimal(value);
  }

  public sealed override char GetChar()
  {
    return GetNativeInterpreter().GetChar(value);
  }

  public void SetFloat(float value)
  {
    // Only the stored value changes; the type given at construction is left as it was.
    this.value = value;
  }

  #endregion

  #region Member SolbevanJITExpr

  public sealed override void Accept(SolbevanJITExprVisitor visitor)
  {
    visitor.Visit(this);
  }

  #endregion

}
}
