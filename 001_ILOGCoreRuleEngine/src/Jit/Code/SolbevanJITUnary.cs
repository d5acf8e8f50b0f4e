

namespace ILOG.CoreRuleEngine.Jit.Code
{

/// <summary>
/// Unary operator.
/// </summary>
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public class SolbevanJITUnary : SolbevanJITCode
{
  /// <summary>
  /// Illegal operator code.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public const System.Int32 ILLEGAL = - 1;
  /// <summary>
  /// Identity.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public const System.Int32 POS = 0;
  /// <summary>
  /// Negative.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public const System.Int32 NEG = 1;
  /// <summary>
  /// Not.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public const System.Int32 NOT = 2;

  /// <summary>
  /// Unary operator.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] private System.Int32 oper;
  /// <summary>
  /// Type of operand.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] private
      ILOG.CoreRuleEngine.Jit.SolbevanJITType type;

  /// <summary>
  /// Construct a new Unary instruction with ILLEGAL unary operator and no
  /// operand type.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITUnary()
  {
    // ILLEGAL (-1) marks an operator that has not been set. The constructor does not check
    // operator values, so any int can be stored.
    oper = ILLEGAL;
    type = null;
  }

  /// <summary>
  /// Construct a new Unary instruction with given unary operator and operand
  /// type.
  /// </summary>
  /// <param name="oper">
  /// Unary operator.
  /// </param>
  /// <param name="type">
  /// Operand type.
  /// </param>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITUnary(System.Int32 oper, ILOG.CoreRuleEngine.Jit.SolbevanJITType type)
  {
    // The value is not checked against ILLEGAL, POS, NEG or NOT, and null is accepted as the type.
    this.oper = oper;
    this.type = type;
  }

  /// <summary>
  /// Construct a new Unary instruction followed by the specified next
  /// instruction and with given unary operator and operand type.
  /// </summary>
  /// <param name="oper">
  /// Unary operator.
  /// </param>
  /// <param name="type">
  /// Operand type.
  /// </param>
  /// <param name="next">
  /// Next instruction.
  /// </param>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      SolbevanJITUnary(System.Int32 oper, ILOG.CoreRuleEngine.Jit.SolbevanJITType type, ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCode
      next) : 
      base(next)
  {
    this.oper = oper;
    this.type = type;
  }

  /// <summary>
  /// Return the unary operator.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      System.Int32 GetOperator()
  {
    // Returns one of the constant codes, or whatever int was stored.
    return oper;
  }

  /// <summary>
  /// Set the unary operator.
  /// </summary>
  /// <param name="oper">
  /// New unary operator.
  /// </param>
  /// <seealso cref="Code.SolbevanJITUnary.ILLEGAL">
  /// </seealso>
  /// <seealso cref="Code.SolbevanJITUnary.POS">
  /// </seealso>
  /// <seealso cref="Code.SolbevanJITUnary.NEG">
  /// </seealso>
  /// <seealso cref="Code.SolbevanJITUnary.NOT">
  /// </seealso>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public 
      void SetOperator(System.Int32 oper)
  {
    // Any int is accepted without a check.
    this.oper = oper;
  }

  /// <summary>
  /// Returns the type of source.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public
      ILOG.CoreRuleEngine.Jit.SolbevanJITType GetType()
  {
    // This returns the operand type, not the runtime type of this object.
    return type;
  }

  /// <summary>
  /// Set the type of source.
  /// </summary>
  /// <param name="type">
  /// Type of a source.
  /// </param>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public 
      void SetType(ILOG.CoreRuleEngine.Jit.SolbevanJITType type)
  {
    this.type = type;
  }

  /// <summary>
  /// This override routes the visitor to its Unary overload.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] public override 
      void Accept(ILOG.CoreRuleEngine.Jit.Code.SolbevanJITCodeVisitor visitor)
  {
    visitor.Visit(this);
  }
}
}
