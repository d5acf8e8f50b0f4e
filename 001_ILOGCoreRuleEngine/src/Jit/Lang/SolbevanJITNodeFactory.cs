/*
 * Builds the nodes of a typed code tree: literals, operators, array and member access, casts,
 * calls, locals and statements. The factory keeps one piece of state, the reflect reference, and
 * every public method is virtual. Literal builders ask reflect for the matching SolbevanJITType
 * and wrap the value in a typed node. The primitive overloads of operators, assignments, locals
 * and returns turn their raw argument into such a literal, then hand off to the overload that
 * takes a node. Unary helpers end in MakeUnary and n-ary ones in MakeNary, so overriding a core
 * builder or a literal builder changes every helper layered on it. Default initial values come
 * from MakeDefaultValue, which maps a type kind to a literal and, for some kinds, asks the native
 * interpreter reached through reflect.
 */
namespace ILOG.CoreRuleEngine.Jit.Lang
{
  public class SolbevanJITNodeFactory
  {
    /// <summary>
    /// Source of the SolbevanJITType values used by the typed literal, array, cast and local
    /// helpers, and the route to the native interpreter. It is internal protected, so subclasses
    /// and code in the same assembly can read or reassign it, and later calls then resolve types
    /// against the new object.
    /// </summary>
    internal protected SolbevanJITReflect reflect;

    /// <summary>
    /// Stores reflect as given, with no check. A null reflect only fails later, with a
    /// NullReferenceException, when a literal builder or GetNativeInterpreter dereferences it.
    /// </summary>
    public SolbevanJITNodeFactory(SolbevanJITReflect reflect)
    {
      this.reflect = reflect;
    }

    /// <summary>
    /// Returns the current field value, so callers resolve types against the same object the
    /// literal builders use here.
    /// </summary>
    public virtual SolbevanJITReflect GetReflect()
    {
      return reflect;
    }

    /// <summary>
    /// Looks the interpreter up through reflect on every call and does not cache it. The SBYTE,
    /// USHORT, UINT, ULONG, DECIMAL and DATE defaults therefore always follow whatever reflect
    /// returns at that moment.
    /// </summary>
    public virtual SolbevanJITNativeInterpreter GetNativeInterpreter()
    {
      return reflect.GetNativeInterpreter();
    }

    /// <summary>
    /// Wraps an opaque code object with a type the caller chooses. Unlike the typed literal
    /// builders it does not consult reflect, so the node's type is exactly the argument passed.
    /// </summary>
    public virtual SolbevanJITCodeExpr MakeExpr(object code, SolbevanJITType type)
    {
      return new SolbevanJITCodeExpr(code, type);
    }

    /// <summary>
    /// Boolean literal typed by reflect.GetBooleanType(). MakeTrue, MakeFalse, the bool operator
    /// overloads, the boolean locals and MakeDefaultValue's BOOLEAN case all reach it.
    /// </summary>
    public virtual SolbevanJITBooleanExpr MakeBoolean(bool value_renamed)
    {
      SolbevanJITType type = reflect.GetBooleanType();
      return new SolbevanJITBooleanExpr(value_renamed, type);
    }

    /// <summary>
    /// Shorthand for MakeBoolean(true), so an override of MakeBoolean also changes what this
    /// returns.
    /// </summary>
    public virtual SolbevanJITBooleanExpr MakeTrue()
    {
      return MakeBoolean(true);
    }

    /// <summary>
    /// Shorthand for MakeBoolean(false). MakeDefaultValue uses it for the BOOLEAN kind.
    /// </summary>
    public virtual SolbevanJITBooleanExpr MakeFalse()
    {
      return MakeBoolean(false);
    }

    /// <summary>
    /// Byte literal typed by reflect.GetByteType(). No operator group has a byte overload, so only
    /// MakeASSIGN, MakeReturn, MakeByteLocal and MakeDefaultValue reach this builder.
    /// </summary>
    public virtual SolbevanJITByteExpr MakeByte(byte value_renamed)
    {
      SolbevanJITType type = reflect.GetByteType();
      return new SolbevanJITByteExpr(value_renamed, type);
    }

    /// <summary>
    /// Short literal. As with byte, only MakeASSIGN, MakeReturn, MakeShortLocal and
    /// MakeDefaultValue build one. A short passed to MakeADD binds to the int overload and becomes
    /// an int literal.
    /// </summary>
    public virtual SolbevanJITShortExpr MakeShort(short value_renamed)
    {
      SolbevanJITType type = reflect.GetShortType();
      return new SolbevanJITShortExpr(value_renamed, type);
    }

    /// <summary>
    /// Int literal typed by reflect.GetIntType(). Many helpers reuse it to turn int operands, array
    /// lengths, indexes and dimensions into nodes. For example, MakeIndex(a, 2, 3) calls it twice
    /// to get its two index nodes.
    /// </summary>
    public virtual SolbevanJITIntExpr MakeInt(int value_renamed)
    {
      SolbevanJITType type = reflect.GetIntType();
      return new SolbevanJITIntExpr(value_renamed, type);
    }

    /// <summary>
    /// Builds an int literal 0 through MakeInt. The zero is typed by reflect.GetIntType() even
    /// though the declared return type is the general SolbevanJITExpr.
    /// </summary>
    public virtual SolbevanJITExpr MakeZero()
    {
      return MakeInt(0);
    }

    /// <summary>
    /// Long literal typed by reflect.GetLongType(). A constant such as 1L passed to an operator
    /// helper binds to that helper's long overload and ends here.
    /// </summary>
    public virtual SolbevanJITLongExpr MakeLong(long value_renamed)
    {
      SolbevanJITType type = reflect.GetLongType();
      return new SolbevanJITLongExpr(value_renamed, type);
    }

    /// <summary>
    /// Float literal. A constant with the f suffix, such as 0.5f, selects the float overloads.
    /// Without the suffix, 0.5 selects the double ones.
    /// </summary>
    public virtual SolbevanJITFloatExpr MakeFloat(float value_renamed)
    {
      SolbevanJITType type = reflect.GetFloatType();
      return new SolbevanJITFloatExpr(value_renamed, type);
    }

    /// <summary>
    /// Double literal typed by reflect.GetDoubleType(). Unsuffixed floating constants passed to the
    /// operator, assignment and return helpers arrive here.
    /// </summary>
    public virtual SolbevanJITDoubleExpr MakeDouble(double value_renamed)
    {
      SolbevanJITType type = reflect.GetDoubleType();
      return new SolbevanJITDoubleExpr(value_renamed, type);
    }

    /// <summary>
    /// Char literal typed by reflect.GetCharType(). The operator groups have no char overload, so a
    /// char passed to MakeEQ or MakeADD converts to int under C# overload rules and becomes an int
    /// literal. Only MakeASSIGN, MakeCharLocal, MakeReturn and MakeDefaultValue build char
    /// literals.
    /// </summary>
    public virtual SolbevanJITCharExpr MakeChar(char value_renamed)
    {
      SolbevanJITType type = reflect.GetCharType();
      return new SolbevanJITCharExpr(value_renamed, type);
    }

    /// <summary>
    /// Null literal typed as reflect's object type wherever it is used. MakeEQNull, MakeNENull,
    /// MakeASSIGNNull, MakeReturnNull, MakeNullLocal, the default of MakeStringLocal and the
    /// reference kinds in MakeDefaultValue all use this one shape.
    /// </summary>
    public virtual SolbevanJITNullExpr MakeNull()
    {
      SolbevanJITType type = reflect.GetObjectType();
      return new SolbevanJITNullExpr(type);
    }

    /// <summary>
    /// String literal typed by reflect.GetStringType(). Nothing here checks the string, so a null
    /// string reaches the node constructor as is, with the string type rather than MakeNull's
    /// object type.
    /// </summary>
    public virtual SolbevanJITStringExpr MakeString(string value_renamed)
    {
      SolbevanJITType type = reflect.GetStringType();
      return new SolbevanJITStringExpr(value_renamed, type);
    }

    /// <summary>
    /// The node's own type is the class type. The SolbevanJITType passed in is the value the node
    /// carries, not its type.
    /// </summary>
    public virtual SolbevanJITTypeExpr MakeType(SolbevanJITType value_renamed)
    {
      SolbevanJITType type = reflect.GetClassType();
      return new SolbevanJITTypeExpr(value_renamed, type);
    }

    /// <summary>
    /// Unlike the other literal builders, this one passes no SolbevanJITType and does not consult
    /// reflect. The node receives only the annotation factory.
    /// </summary>
    public virtual SolbevanJITAnnotationExpr MakeAnnotation(SolbevanJITAnnotationFactory value_renamed)
    {
      return new SolbevanJITAnnotationExpr(value_renamed);
    }

    /// <summary>
    /// Signed byte literal. The operator groups have no sbyte overload; MakeASSIGN, MakeReturn,
    /// MakeSByteLocal and MakeDefaultValue reach it.
    /// </summary>
    public virtual SolbevanJITSByteExpr MakeSByte(System.SByte value_renamed)
    {
      SolbevanJITType type = reflect.GetSByteType();
      return new SolbevanJITSByteExpr(value_renamed, type);
    }

    /// <summary>
    /// Unsigned short literal, built from the same kinds of callers as the sbyte one: assignment,
    /// return, local and default value.
    /// </summary>
    public virtual SolbevanJITUShortExpr MakeUShort(System.UInt16 value_renamed)
    {
      SolbevanJITType type = reflect.GetUShortType();
      return new SolbevanJITUShortExpr(value_renamed, type);
    }

    /// <summary>
    /// Unsigned int literal. A constant with the u suffix, such as 5u, selects the uint overloads
    /// of the operator helpers and ends here.
    /// </summary>
    public virtual SolbevanJITUIntExpr MakeUInt(uint value_renamed)
    {
      SolbevanJITType type = reflect.GetUIntType();
      return new SolbevanJITUIntExpr(value_renamed, type);
    }

    /// <summary>
    /// Unsigned long literal. A constant with the UL suffix selects the ulong overloads, including
    /// those of the shift groups.
    /// </summary>
    public virtual SolbevanJITULongExpr MakeULong(ulong value_renamed)
    {
      SolbevanJITType type = reflect.GetULongType();
      return new SolbevanJITULongExpr(value_renamed, type);
    }

    /// <summary>
    /// Decimal literal. Decimal appears in the arithmetic, comparison and assignment groups but not
    /// in the shift or bitwise ones, so 1m cannot be passed to MakeSHL or MakeAND as a primitive.
    /// </summary>
    public virtual SolbevanJITDecimalExpr MakeDecimal(decimal value_renamed)
    {
      SolbevanJITType type = reflect.GetDecimalType();
      return new SolbevanJITDecimalExpr(value_renamed, type);
    }

    /// <summary>
    /// Date literal typed by reflect.GetDateType(). MakeDefaultValue's DATE case is its only caller
    /// in this class, and no operator or local helper takes a DateTime.
    /// </summary>
    public virtual SolbevanJITDateExpr MakeDate(System.DateTime value_renamed)
    {
      SolbevanJITType type = reflect.GetDateType();
      return new SolbevanJITDateExpr(value_renamed, type);
    }

    /// <summary>
    /// Core binary builder that every operator overload below ends in. oper must be one of the
    /// SolbevanJITBinaryExpr constants, and the operands are stored in the order given, first on the
    /// left.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeBinary(int oper, SolbevanJITExpr first, SolbevanJITExpr second)
    {
      // Because this method is virtual and every helper calls it through this, a subclass override
      // here intercepts all binary node creation, including the compare-to-zero and
      // null-comparison shortcuts.
      return new SolbevanJITBinaryExpr(oper, first, second);
    }

    /// <summary>
    /// Node-taking form. The primitive MakeADD overloads below wrap their second operand and then
    /// delegate here, leaving the first operand untouched.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeADD(SolbevanJITExpr first, SolbevanJITExpr second)
    {
      return MakeBinary(SolbevanJITBinaryExpr.ADD, first, second);
    }

    /// <summary>
    /// Example: MakeADD(x, 1) picks this overload, MakeInt(1) yields an int literal typed by
    /// reflect, and the result is MakeBinary(ADD, x, literal). A byte, short or char argument has
    /// no overload of its own and lands here too under C# overload rules.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeADD(SolbevanJITExpr first, int second)
    {
      SolbevanJITExpr secondExpr = MakeInt(second);
      return MakeADD(first, secondExpr);
    }

    /// <summary>
    /// A long constant such as 1L binds here, giving a long-typed second operand. An unsuffixed 1
    /// would still go to the int overload even when x is long-typed.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeADD(SolbevanJITExpr first, long second)
    {
      SolbevanJITExpr secondExpr = MakeLong(second);
      return MakeADD(first, secondExpr);
    }

    /// <summary>
    /// A suffixed constant such as 0.5f binds here. The suffix alone decides whether the second
    /// operand node is float- or double-typed.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeADD(SolbevanJITExpr first, float second)
    {
      SolbevanJITExpr secondExpr = MakeFloat(second);
      return MakeADD(first, secondExpr);
    }

    /// <summary>
    /// An unsuffixed floating constant such as 0.5 binds here and becomes a double literal through
    /// MakeDouble.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeADD(SolbevanJITExpr first, double second)
    {
      SolbevanJITExpr secondExpr = MakeDouble(second);
      return MakeADD(first, secondExpr);
    }

    /// <summary>
    /// Unsigned form: 1u binds here and 1UL binds to the ulong overload below. An unsuffixed
    /// positive constant like 1 still binds to the int overload.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeADD(SolbevanJITExpr first, uint second)
    {
      SolbevanJITExpr secondExpr = MakeUInt(second);
      return MakeADD(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeADD(SolbevanJITExpr first, ulong second)
    {
      SolbevanJITExpr secondExpr = MakeULong(second);
      return MakeADD(first, secondExpr);
    }

    /// <summary>
    /// Decimal form: 1.5m binds here, producing a decimal literal through MakeDecimal.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeADD(SolbevanJITExpr first, decimal second)
    {
      SolbevanJITExpr secondExpr = MakeDecimal(second);
      return MakeADD(first, secondExpr);
    }

    /// <summary>
    /// The SUB group builds exactly as the ADD group does. Operand order is kept: MakeSUB(x, 1)
    /// stores x first and the literal 1 second.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeSUB(SolbevanJITExpr first, SolbevanJITExpr second)
    {
      return MakeBinary(SolbevanJITBinaryExpr.SUB, first, second);
    }

    /// <summary>
    /// Same wrapping as MakeADD(first, int): the int becomes a literal through MakeInt before the
    /// node-taking MakeSUB is called.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeSUB(SolbevanJITExpr first, int second)
    {
      SolbevanJITExpr secondExpr = MakeInt(second);
      return MakeSUB(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeSUB(SolbevanJITExpr first, long second)
    {
      SolbevanJITExpr secondExpr = MakeLong(second);
      return MakeSUB(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeSUB(SolbevanJITExpr first, float second)
    {
      SolbevanJITExpr secondExpr = MakeFloat(second);
      return MakeSUB(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeSUB(SolbevanJITExpr first, double second)
    {
      SolbevanJITExpr secondExpr = MakeDouble(second);
      return MakeSUB(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeSUB(SolbevanJITExpr first, uint second)
    {
      SolbevanJITExpr secondExpr = MakeUInt(second);
      return MakeSUB(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeSUB(SolbevanJITExpr first, ulong second)
    {
      SolbevanJITExpr secondExpr = MakeULong(second);
      return MakeSUB(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeSUB(SolbevanJITExpr first, decimal second)
    {
      SolbevanJITExpr secondExpr = MakeDecimal(second);
      return MakeSUB(first, secondExpr);
    }

    /// <summary>
    /// The MUL group mirrors ADD overload for overload. The int, long, float, double, uint, ulong
    /// and decimal forms each wrap the value, then pass it to the node-taking form.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeMUL(SolbevanJITExpr first, SolbevanJITExpr second)
    {
      return MakeBinary(SolbevanJITBinaryExpr.MUL, first, second);
    }

    /// <summary>
    /// Example: MakeMUL(x, 2) becomes MakeBinary(MUL, x, MakeInt(2)). Because these methods are
    /// virtual, an override of MakeInt would change the literal built here too.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeMUL(SolbevanJITExpr first, int second)
    {
      SolbevanJITExpr secondExpr = MakeInt(second);
      return MakeMUL(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeMUL(SolbevanJITExpr first, long second)
    {
      SolbevanJITExpr secondExpr = MakeLong(second);
      return MakeMUL(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeMUL(SolbevanJITExpr first, float second)
    {
      SolbevanJITExpr secondExpr = MakeFloat(second);
      return MakeMUL(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeMUL(SolbevanJITExpr first, double second)
    {
      SolbevanJITExpr secondExpr = MakeDouble(second);
      return MakeMUL(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeMUL(SolbevanJITExpr first, uint second)
    {
      SolbevanJITExpr secondExpr = MakeUInt(second);
      return MakeMUL(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeMUL(SolbevanJITExpr first, ulong second)
    {
      SolbevanJITExpr secondExpr = MakeULong(second);
      return MakeMUL(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeMUL(SolbevanJITExpr first, decimal second)
    {
      SolbevanJITExpr secondExpr = MakeDecimal(second);
      return MakeMUL(first, secondExpr);
    }

    /// <summary>
    /// The DIV group has the same overload set. A zero divisor such as MakeDIV(x, 0) is accepted at
    /// build time: it just becomes an int literal 0 as the second operand.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeDIV(SolbevanJITExpr first, SolbevanJITExpr second)
    {
      return MakeBinary(SolbevanJITBinaryExpr.DIV, first, second);
    }

    /// <summary>
    /// The int divisor is wrapped by MakeInt, so the second operand's type comes from
    /// reflect.GetIntType(), not from first.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeDIV(SolbevanJITExpr first, int second)
    {
      SolbevanJITExpr secondExpr = MakeInt(second);
      return MakeDIV(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeDIV(SolbevanJITExpr first, long second)
    {
      SolbevanJITExpr secondExpr = MakeLong(second);
      return MakeDIV(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeDIV(SolbevanJITExpr first, float second)
    {
      SolbevanJITExpr secondExpr = MakeFloat(second);
      return MakeDIV(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeDIV(SolbevanJITExpr first, double second)
    {
      SolbevanJITExpr secondExpr = MakeDouble(second);
      return MakeDIV(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeDIV(SolbevanJITExpr first, uint second)
    {
      SolbevanJITExpr secondExpr = MakeUInt(second);
      return MakeDIV(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeDIV(SolbevanJITExpr first, ulong second)
    {
      SolbevanJITExpr secondExpr = MakeULong(second);
      return MakeDIV(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeDIV(SolbevanJITExpr first, decimal second)
    {
      SolbevanJITExpr secondExpr = MakeDecimal(second);
      return MakeDIV(first, secondExpr);
    }

    /// <summary>
    /// The REM group keeps the full arithmetic overload set, including float, double and decimal,
    /// unlike the shift and bitwise groups.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeREM(SolbevanJITExpr first, SolbevanJITExpr second)
    {
      return MakeBinary(SolbevanJITBinaryExpr.REM, first, second);
    }

    public virtual SolbevanJITBinaryExpr MakeREM(SolbevanJITExpr first, int second)
    {
      SolbevanJITExpr secondExpr = MakeInt(second);
      return MakeREM(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeREM(SolbevanJITExpr first, long second)
    {
      SolbevanJITExpr secondExpr = MakeLong(second);
      return MakeREM(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeREM(SolbevanJITExpr first, float second)
    {
      SolbevanJITExpr secondExpr = MakeFloat(second);
      return MakeREM(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeREM(SolbevanJITExpr first, double second)
    {
      SolbevanJITExpr secondExpr = MakeDouble(second);
      return MakeREM(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeREM(SolbevanJITExpr first, uint second)
    {
      SolbevanJITExpr secondExpr = MakeUInt(second);
      return MakeREM(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeREM(SolbevanJITExpr first, ulong second)
    {
      SolbevanJITExpr secondExpr = MakeULong(second);
      return MakeREM(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeREM(SolbevanJITExpr first, decimal second)
    {
      SolbevanJITExpr secondExpr = MakeDecimal(second);
      return MakeREM(first, secondExpr);
    }

    /// <summary>
    /// The shift groups (SHL, USHR, SHR) drop the float, double and decimal forms that arithmetic
    /// has. They keep only int, long, uint and ulong for the second operand.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeSHL(SolbevanJITExpr first, SolbevanJITExpr second)
    {
      return MakeBinary(SolbevanJITBinaryExpr.SHL, first, second);
    }

    /// <summary>
    /// Example: MakeSHL(x, 3) wraps 3 as an int literal and stores it second, so the node holds x
    /// and 3 in that order.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeSHL(SolbevanJITExpr first, int second)
    {
      SolbevanJITExpr secondExpr = MakeInt(second);
      return MakeSHL(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeSHL(SolbevanJITExpr first, long second)
    {
      SolbevanJITExpr secondExpr = MakeLong(second);
      return MakeSHL(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeSHL(SolbevanJITExpr first, uint second)
    {
      SolbevanJITExpr secondExpr = MakeUInt(second);
      return MakeSHL(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeSHL(SolbevanJITExpr first, ulong second)
    {
      SolbevanJITExpr secondExpr = MakeULong(second);
      return MakeSHL(first, secondExpr);
    }

    /// <summary>
    /// The USHR group has the same four primitive overloads as SHL and differs only in the constant
    /// passed to MakeBinary.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeUSHR(SolbevanJITExpr first, SolbevanJITExpr second)
    {
      return MakeBinary(SolbevanJITBinaryExpr.USHR, first, second);
    }

    public virtual SolbevanJITBinaryExpr MakeUSHR(SolbevanJITExpr first, int second)
    {
      SolbevanJITExpr secondExpr = MakeInt(second);
      return MakeUSHR(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeUSHR(SolbevanJITExpr first, long second)
    {
      SolbevanJITExpr secondExpr = MakeLong(second);
      return MakeUSHR(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeUSHR(SolbevanJITExpr first, uint second)
    {
      SolbevanJITExpr secondExpr = MakeUInt(second);
      return MakeUSHR(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeUSHR(SolbevanJITExpr first, ulong second)
    {
      SolbevanJITExpr secondExpr = MakeULong(second);
      return MakeUSHR(first, secondExpr);
    }

    /// <summary>
    /// The SHR group has the same shape again. Only the SolbevanJITBinaryExpr constant tells the
    /// three shift groups apart.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeSHR(SolbevanJITExpr first, SolbevanJITExpr second)
    {
      return MakeBinary(SolbevanJITBinaryExpr.SHR, first, second);
    }

    public virtual SolbevanJITBinaryExpr MakeSHR(SolbevanJITExpr first, int second)
    {
      SolbevanJITExpr secondExpr = MakeInt(second);
      return MakeSHR(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeSHR(SolbevanJITExpr first, long second)
    {
      SolbevanJITExpr secondExpr = MakeLong(second);
      return MakeSHR(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeSHR(SolbevanJITExpr first, uint second)
    {
      SolbevanJITExpr secondExpr = MakeUInt(second);
      return MakeSHR(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeSHR(SolbevanJITExpr first, ulong second)
    {
      SolbevanJITExpr secondExpr = MakeULong(second);
      return MakeSHR(first, secondExpr);
    }

    /// <summary>
    /// The bitwise groups AND, OR and XOR add a bool overload and have no float, double or decimal
    /// forms. MakeAND(x, true) gives a boolean-typed second operand, while MakeAND(x, 1) gives an
    /// int one.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeAND(SolbevanJITExpr first, SolbevanJITExpr second)
    {
      return MakeBinary(SolbevanJITBinaryExpr.AND, first, second);
    }

    /// <summary>
    /// The bool value goes through MakeBoolean. A constant true is not folded away: the node keeps
    /// both x and the literal.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeAND(SolbevanJITExpr first, bool second)
    {
      SolbevanJITExpr secondExpr = MakeBoolean(second);
      return MakeAND(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeAND(SolbevanJITExpr first, int second)
    {
      SolbevanJITExpr secondExpr = MakeInt(second);
      return MakeAND(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeAND(SolbevanJITExpr first, long second)
    {
      SolbevanJITExpr secondExpr = MakeLong(second);
      return MakeAND(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeAND(SolbevanJITExpr first, uint second)
    {
      SolbevanJITExpr secondExpr = MakeUInt(second);
      return MakeAND(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeAND(SolbevanJITExpr first, ulong second)
    {
      SolbevanJITExpr secondExpr = MakeULong(second);
      return MakeAND(first, secondExpr);
    }

    /// <summary>
    /// The OR group has the same five primitive overloads as AND: bool, int, long, uint and ulong.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeOR(SolbevanJITExpr first, SolbevanJITExpr second)
    {
      return MakeBinary(SolbevanJITBinaryExpr.OR, first, second);
    }

    public virtual SolbevanJITBinaryExpr MakeOR(SolbevanJITExpr first, bool second)
    {
      SolbevanJITExpr secondExpr = MakeBoolean(second);
      return MakeOR(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeOR(SolbevanJITExpr first, int second)
    {
      SolbevanJITExpr secondExpr = MakeInt(second);
      return MakeOR(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeOR(SolbevanJITExpr first, long second)
    {
      SolbevanJITExpr secondExpr = MakeLong(second);
      return MakeOR(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeOR(SolbevanJITExpr first, uint second)
    {
      SolbevanJITExpr secondExpr = MakeUInt(second);
      return MakeOR(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeOR(SolbevanJITExpr first, ulong second)
    {
      SolbevanJITExpr secondExpr = MakeULong(second);
      return MakeOR(first, secondExpr);
    }

    /// <summary>
    /// The XOR group has the same overload set as AND and OR, including the bool form.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeXOR(SolbevanJITExpr first, SolbevanJITExpr second)
    {
      return MakeBinary(SolbevanJITBinaryExpr.XOR, first, second);
    }

    public virtual SolbevanJITBinaryExpr MakeXOR(SolbevanJITExpr first, bool second)
    {
      SolbevanJITExpr secondExpr = MakeBoolean(second);
      return MakeXOR(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeXOR(SolbevanJITExpr first, int second)
    {
      SolbevanJITExpr secondExpr = MakeInt(second);
      return MakeXOR(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeXOR(SolbevanJITExpr first, long second)
    {
      SolbevanJITExpr secondExpr = MakeLong(second);
      return MakeXOR(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeXOR(SolbevanJITExpr first, uint second)
    {
      SolbevanJITExpr secondExpr = MakeUInt(second);
      return MakeXOR(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeXOR(SolbevanJITExpr first, ulong second)
    {
      SolbevanJITExpr secondExpr = MakeULong(second);
      return MakeXOR(first, secondExpr);
    }

    /// <summary>
    /// The binary COND_AND and COND_OR builders accept only a node or a bool as second operand;
    /// there is no numeric overload. The parameterless MakeCOND_AND and MakeCOND_OR further down
    /// build n-ary nodes from SolbevanJITNaryExpr's constants instead.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeCOND_AND(SolbevanJITExpr first, SolbevanJITExpr second)
    {
      return MakeBinary(SolbevanJITBinaryExpr.COND_AND, first, second);
    }

    /// <summary>
    /// Example: MakeCOND_AND(x, false) pairs x with a boolean false literal from MakeBoolean in one
    /// binary node.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeCOND_AND(SolbevanJITExpr first, bool second)
    {
      SolbevanJITExpr secondExpr = MakeBoolean(second);
      return MakeCOND_AND(first, secondExpr);
    }

    /// <summary>
    /// Two-operand COND_OR, kept distinct from the parameterless n-ary MakeCOND_OR by its
    /// arguments.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeCOND_OR(SolbevanJITExpr first, SolbevanJITExpr second)
    {
      return MakeBinary(SolbevanJITBinaryExpr.COND_OR, first, second);
    }

    public virtual SolbevanJITBinaryExpr MakeCOND_OR(SolbevanJITExpr first, bool second)
    {
      SolbevanJITExpr secondExpr = MakeBoolean(second);
      return MakeCOND_OR(first, secondExpr);
    }

    /// <summary>
    /// The EQ group takes bool as well as each numeric form the arithmetic groups take. With no
    /// char, byte or short overload, those arguments bind to the int overload.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeEQ(SolbevanJITExpr first, SolbevanJITExpr second)
    {
      return MakeBinary(SolbevanJITBinaryExpr.EQ, first, second);
    }

    /// <summary>
    /// The bool form lets MakeEQ(x, true) compare against a boolean literal instead of an int one.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeEQ(SolbevanJITExpr first, bool second)
    {
      SolbevanJITExpr secondExpr = MakeBoolean(second);
      return MakeEQ(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeEQ(SolbevanJITExpr first, int second)
    {
      SolbevanJITExpr secondExpr = MakeInt(second);
      return MakeEQ(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeEQ(SolbevanJITExpr first, long second)
    {
      SolbevanJITExpr secondExpr = MakeLong(second);
      return MakeEQ(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeEQ(SolbevanJITExpr first, float second)
    {
      SolbevanJITExpr secondExpr = MakeFloat(second);
      return MakeEQ(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeEQ(SolbevanJITExpr first, double second)
    {
      SolbevanJITExpr secondExpr = MakeDouble(second);
      return MakeEQ(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeEQ(SolbevanJITExpr first, uint second)
    {
      SolbevanJITExpr secondExpr = MakeUInt(second);
      return MakeEQ(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeEQ(SolbevanJITExpr first, ulong second)
    {
      SolbevanJITExpr secondExpr = MakeULong(second);
      return MakeEQ(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeEQ(SolbevanJITExpr first, decimal second)
    {
      SolbevanJITExpr secondExpr = MakeDecimal(second);
      return MakeEQ(first, secondExpr);
    }

    /// <summary>
    /// Example: MakeEQZero(n) calls MakeEQ(n, 0), which picks the int overload, so the zero is
    /// always an int literal whatever n's type is. For a long or double zero, build the literal and
    /// call the node-taking MakeEQ.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeEQZero(SolbevanJITExpr argument)
    {
      return MakeEQ(argument, 0);
    }

    /// <summary>
    /// Compares against MakeNull's object-typed null literal, with the argument first, so the node
    /// stores the argument before the null.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeEQNull(SolbevanJITExpr argument)
    {
      SolbevanJITExpr nullExpr = MakeNull();
      return MakeEQ(argument, nullExpr);
    }

    /// <summary>
    /// The NE group mirrors EQ overload for overload, including the bool and decimal forms.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeNE(SolbevanJITExpr first, SolbevanJITExpr second)
    {
      return MakeBinary(SolbevanJITBinaryExpr.NE, first, second);
    }

    public virtual SolbevanJITBinaryExpr MakeNE(SolbevanJITExpr first, bool second)
    {
      SolbevanJITExpr secondExpr = MakeBoolean(second);
      return MakeNE(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeNE(SolbevanJITExpr first, int second)
    {
      SolbevanJITExpr secondExpr = MakeInt(second);
      return MakeNE(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeNE(SolbevanJITExpr first, long second)
    {
      SolbevanJITExpr secondExpr = MakeLong(second);
      return MakeNE(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeNE(SolbevanJITExpr first, float second)
    {
      SolbevanJITExpr secondExpr = MakeFloat(second);
      return MakeNE(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeNE(SolbevanJITExpr first, double second)
    {
      SolbevanJITExpr secondExpr = MakeDouble(second);
      return MakeNE(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeNE(SolbevanJITExpr first, uint second)
    {
      SolbevanJITExpr secondExpr = MakeUInt(second);
      return MakeNE(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeNE(SolbevanJITExpr first, ulong second)
    {
      SolbevanJITExpr secondExpr = MakeULong(second);
      return MakeNE(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeNE(SolbevanJITExpr first, decimal second)
    {
      SolbevanJITExpr secondExpr = MakeDecimal(second);
      return MakeNE(first, secondExpr);
    }

    /// <summary>
    /// Same int-zero rule as MakeEQZero: MakeNE(argument, 0) binds to the int overload.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeNEZero(SolbevanJITExpr argument)
    {
      return MakeNE(argument, 0);
    }

    /// <summary>
    /// Pairs the argument with the object-typed null from MakeNull, in the same order as
    /// MakeEQNull.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeNENull(SolbevanJITExpr argument)
    {
      SolbevanJITExpr nullExpr = MakeNull();
      return MakeNE(argument, nullExpr);
    }

    /// <summary>
    /// The ordering groups LT, LE, GT and GE have the arithmetic overload set but, unlike EQ and
    /// NE, no bool form.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeLT(SolbevanJITExpr first, SolbevanJITExpr second)
    {
      return MakeBinary(SolbevanJITBinaryExpr.LT, first, second);
    }

    public virtual SolbevanJITBinaryExpr MakeLT(SolbevanJITExpr first, int second)
    {
      SolbevanJITExpr secondExpr = MakeInt(second);
      return MakeLT(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeLT(SolbevanJITExpr first, long second)
    {
      SolbevanJITExpr secondExpr = MakeLong(second);
      return MakeLT(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeLT(SolbevanJITExpr first, float second)
    {
      SolbevanJITExpr secondExpr = MakeFloat(second);
      return MakeLT(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeLT(SolbevanJITExpr first, double second)
    {
      SolbevanJITExpr secondExpr = MakeDouble(second);
      return MakeLT(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeLT(SolbevanJITExpr first, uint second)
    {
      SolbevanJITExpr secondExpr = MakeUInt(second);
      return MakeLT(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeLT(SolbevanJITExpr first, ulong second)
    {
      SolbevanJITExpr secondExpr = MakeULong(second);
      return MakeLT(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeLT(SolbevanJITExpr first, decimal second)
    {
      SolbevanJITExpr secondExpr = MakeDecimal(second);
      return MakeLT(first, secondExpr);
    }

    /// <summary>
    /// MakeLTZero(x) builds x and an int 0 under LT through the int overload, so the zero's type is
    /// again fixed to int.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeLTZero(SolbevanJITExpr argument)
    {
      return MakeLT(argument, 0);
    }

    /// <summary>
    /// The LE group repeats LT's overload set, with the LE constant passed to MakeBinary.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeLE(SolbevanJITExpr first, SolbevanJITExpr second)
    {
      return MakeBinary(SolbevanJITBinaryExpr.LE, first, second);
    }

    public virtual SolbevanJITBinaryExpr MakeLE(SolbevanJITExpr first, int second)
    {
      SolbevanJITExpr secondExpr = MakeInt(second);
      return MakeLE(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeLE(SolbevanJITExpr first, long second)
    {
      SolbevanJITExpr secondExpr = MakeLong(second);
      return MakeLE(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeLE(SolbevanJITExpr first, float second)
    {
      SolbevanJITExpr secondExpr = MakeFloat(second);
      return MakeLE(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeLE(SolbevanJITExpr first, double second)
    {
      SolbevanJITExpr secondExpr = MakeDouble(second);
      return MakeLE(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeLE(SolbevanJITExpr first, uint second)
    {
      SolbevanJITExpr secondExpr = MakeUInt(second);
      return MakeLE(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeLE(SolbevanJITExpr first, ulong second)
    {
      SolbevanJITExpr secondExpr = MakeULong(second);
      return MakeLE(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeLE(SolbevanJITExpr first, decimal second)
    {
      SolbevanJITExpr secondExpr = MakeDecimal(second);
      return MakeLE(first, secondExpr);
    }

    /// <summary>
    /// Uses the int overload of MakeLE, so the zero operand is int-typed.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeLEZero(SolbevanJITExpr argument)
    {
      return MakeLE(argument, 0);
    }

    /// <summary>
    /// The GT group has the same overloads as LT and LE.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeGT(SolbevanJITExpr first, SolbevanJITExpr second)
    {
      return MakeBinary(SolbevanJITBinaryExpr.GT, first, second);
    }

    public virtual SolbevanJITBinaryExpr MakeGT(SolbevanJITExpr first, int second)
    {
      SolbevanJITExpr secondExpr = MakeInt(second);
      return MakeGT(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeGT(SolbevanJITExpr first, long second)
    {
      SolbevanJITExpr secondExpr = MakeLong(second);
      return MakeGT(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeGT(SolbevanJITExpr first, float second)
    {
      SolbevanJITExpr secondExpr = MakeFloat(second);
      return MakeGT(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeGT(SolbevanJITExpr first, double second)
    {
      SolbevanJITExpr secondExpr = MakeDouble(second);
      return MakeGT(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeGT(SolbevanJITExpr first, uint second)
    {
      SolbevanJITExpr secondExpr = MakeUInt(second);
      return MakeGT(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeGT(SolbevanJITExpr first, ulong second)
    {
      SolbevanJITExpr secondExpr = MakeULong(second);
      return MakeGT(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeGT(SolbevanJITExpr first, decimal second)
    {
      SolbevanJITExpr secondExpr = MakeDecimal(second);
      return MakeGT(first, secondExpr);
    }

    /// <summary>
    /// The zero operand comes from MakeInt(0) through MakeGT's int overload.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeGTZero(SolbevanJITExpr argument)
    {
      return MakeGT(argument, 0);
    }

    /// <summary>
    /// The GE group completes the four ordering groups with the same overload set.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeGE(SolbevanJITExpr first, SolbevanJITExpr second)
    {
      return MakeBinary(SolbevanJITBinaryExpr.GE, first, second);
    }

    public virtual SolbevanJITBinaryExpr MakeGE(SolbevanJITExpr first, int second)
    {
      SolbevanJITExpr secondExpr = MakeInt(second);
      return MakeGE(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeGE(SolbevanJITExpr first, long second)
    {
      SolbevanJITExpr secondExpr = MakeLong(second);
      return MakeGE(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeGE(SolbevanJITExpr first, float second)
    {
      SolbevanJITExpr secondExpr = MakeFloat(second);
      return MakeGE(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeGE(SolbevanJITExpr first, double second)
    {
      SolbevanJITExpr secondExpr = MakeDouble(second);
      return MakeGE(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeGE(SolbevanJITExpr first, uint second)
    {
      SolbevanJITExpr secondExpr = MakeUInt(second);
      return MakeGE(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeGE(SolbevanJITExpr first, ulong second)
    {
      SolbevanJITExpr secondExpr = MakeULong(second);
      return MakeGE(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeGE(SolbevanJITExpr first, decimal second)
    {
      SolbevanJITExpr secondExpr = MakeDecimal(second);
      return MakeGE(first, secondExpr);
    }

    /// <summary>
    /// The int-zero shortcut for GE, built the same way as the other Zero helpers.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeGEZero(SolbevanJITExpr argument)
    {
      return MakeGE(argument, 0);
    }

    /// <summary>
    /// The ASSIGN group has the widest overload set in this class, including byte, short, char,
    /// sbyte, ushort and string, so each primitive maps to a literal of its own type.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeASSIGN(SolbevanJITExpr first, SolbevanJITExpr second)
    {
      return MakeBinary(SolbevanJITBinaryExpr.ASSIGN, first, second);
    }

    public virtual SolbevanJITBinaryExpr MakeASSIGN(SolbevanJITExpr first, bool second)
    {
      SolbevanJITExpr secondExpr = MakeBoolean(second);
      return MakeASSIGN(first, secondExpr);
    }

    /// <summary>
    /// Example: MakeASSIGN(x, (byte)1) binds here and gives a byte-typed literal. The same value
    /// passed to MakeADD would become an int literal, as MakeADD has no byte overload.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeASSIGN(SolbevanJITExpr first, byte second)
    {
      SolbevanJITExpr secondExpr = MakeByte(second);
      return MakeASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeASSIGN(SolbevanJITExpr first, short second)
    {
      SolbevanJITExpr secondExpr = MakeShort(second);
      return MakeASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeASSIGN(SolbevanJITExpr first, int second)
    {
      SolbevanJITExpr secondExpr = MakeInt(second);
      return MakeASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeASSIGN(SolbevanJITExpr first, long second)
    {
      SolbevanJITExpr secondExpr = MakeLong(second);
      return MakeASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeASSIGN(SolbevanJITExpr first, float second)
    {
      SolbevanJITExpr secondExpr = MakeFloat(second);
      return MakeASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeASSIGN(SolbevanJITExpr first, double second)
    {
      SolbevanJITExpr secondExpr = MakeDouble(second);
      return MakeASSIGN(first, secondExpr);
    }

    /// <summary>
    /// A char value keeps its char type here, because ASSIGN, unlike the comparison groups, has a
    /// char overload.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeASSIGN(SolbevanJITExpr first, char second)
    {
      SolbevanJITExpr secondExpr = MakeChar(second);
      return MakeASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeASSIGN(SolbevanJITExpr first, sbyte second)
    {
      SolbevanJITExpr secondExpr = MakeSByte(second);
      return MakeASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeASSIGN(SolbevanJITExpr first, ushort second)
    {
      SolbevanJITExpr secondExpr = MakeUShort(second);
      return MakeASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeASSIGN(SolbevanJITExpr first, uint second)
    {
      SolbevanJITExpr secondExpr = MakeUInt(second);
      return MakeASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeASSIGN(SolbevanJITExpr first, ulong second)
    {
      SolbevanJITExpr secondExpr = MakeULong(second);
      return MakeASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeASSIGN(SolbevanJITExpr first, decimal second)
    {
      SolbevanJITExpr secondExpr = MakeDecimal(second);
      return MakeASSIGN(first, secondExpr);
    }

    /// <summary>
    /// A string value becomes a string-typed literal through MakeString. MakeASSIGNNull exists for
    /// a null value and uses the object-typed null literal instead.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeASSIGN(SolbevanJITExpr first, string second)
    {
      SolbevanJITExpr secondExpr = MakeString(second);
      return MakeASSIGN(first, secondExpr);
    }

    /// <summary>
    /// Assigns MakeNull's object-typed null literal, whatever first's type is.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeASSIGNNull(SolbevanJITExpr first)
    {
      SolbevanJITExpr secondExpr = MakeNull();
      return MakeASSIGN(first, secondExpr);
    }

    /// <summary>
    /// The compound assignment groups follow the overload sets of their plain operators. ADD_ASSIGN
    /// through REM_ASSIGN match the arithmetic groups, the shift assignments match the shifts, and
    /// the bitwise assignments keep the bool form.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeADD_ASSIGN(SolbevanJITExpr first, SolbevanJITExpr second)
    {
      return MakeBinary(SolbevanJITBinaryExpr.ADD_ASSIGN, first, second);
    }

    /// <summary>
    /// Example: MakeADD_ASSIGN(x, 1) wraps 1 via MakeInt and stores x first, just as MakeADD does,
    /// with only the constant different.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeADD_ASSIGN(SolbevanJITExpr first, int second)
    {
      SolbevanJITExpr secondExpr = MakeInt(second);
      return MakeADD_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeADD_ASSIGN(SolbevanJITExpr first, long second)
    {
      SolbevanJITExpr secondExpr = MakeLong(second);
      return MakeADD_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeADD_ASSIGN(SolbevanJITExpr first, float second)
    {
      SolbevanJITExpr secondExpr = MakeFloat(second);
      return MakeADD_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeADD_ASSIGN(SolbevanJITExpr first, double second)
    {
      SolbevanJITExpr secondExpr = MakeDouble(second);
      return MakeADD_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeADD_ASSIGN(SolbevanJITExpr first, uint second)
    {
      SolbevanJITExpr secondExpr = MakeUInt(second);
      return MakeADD_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeADD_ASSIGN(SolbevanJITExpr first, ulong second)
    {
      SolbevanJITExpr secondExpr = MakeULong(second);
      return MakeADD_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeADD_ASSIGN(SolbevanJITExpr first, decimal second)
    {
      SolbevanJITExpr secondExpr = MakeDecimal(second);
      return MakeADD_ASSIGN(first, secondExpr);
    }

    /// <summary>
    /// SUB_ASSIGN mirrors ADD_ASSIGN; an unsuffixed integer constant still becomes an int literal.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeSUB_ASSIGN(SolbevanJITExpr first, SolbevanJITExpr second)
    {
      return MakeBinary(SolbevanJITBinaryExpr.SUB_ASSIGN, first, second);
    }

    public virtual SolbevanJITBinaryExpr MakeSUB_ASSIGN(SolbevanJITExpr first, int second)
    {
      SolbevanJITExpr secondExpr = MakeInt(second);
      return MakeSUB_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeSUB_ASSIGN(SolbevanJITExpr first, long second)
    {
      SolbevanJITExpr secondExpr = MakeLong(second);
      return MakeSUB_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeSUB_ASSIGN(SolbevanJITExpr first, float second)
    {
      SolbevanJITExpr secondExpr = MakeFloat(second);
      return MakeSUB_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeSUB_ASSIGN(SolbevanJITExpr first, double second)
    {
      SolbevanJITExpr secondExpr = MakeDouble(second);
      return MakeSUB_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeSUB_ASSIGN(SolbevanJITExpr first, uint second)
    {
      SolbevanJITExpr secondExpr = MakeUInt(second);
      return MakeSUB_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeSUB_ASSIGN(SolbevanJITExpr first, ulong second)
    {
      SolbevanJITExpr secondExpr = MakeULong(second);
      return MakeSUB_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeSUB_ASSIGN(SolbevanJITExpr first, decimal second)
    {
      SolbevanJITExpr secondExpr = MakeDecimal(second);
      return MakeSUB_ASSIGN(first, secondExpr);
    }

    /// <summary>
    /// MUL_ASSIGN has the same seven primitive overloads as MUL.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeMUL_ASSIGN(SolbevanJITExpr first, SolbevanJITExpr second)
    {
      return MakeBinary(SolbevanJITBinaryExpr.MUL_ASSIGN, first, second);
    }

    public virtual SolbevanJITBinaryExpr MakeMUL_ASSIGN(SolbevanJITExpr first, int second)
    {
      SolbevanJITExpr secondExpr = MakeInt(second);
      return MakeMUL_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeMUL_ASSIGN(SolbevanJITExpr first, long second)
    {
      SolbevanJITExpr secondExpr = MakeLong(second);
      return MakeMUL_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeMUL_ASSIGN(SolbevanJITExpr first, float second)
    {
      SolbevanJITExpr secondExpr = MakeFloat(second);
      return MakeMUL_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeMUL_ASSIGN(SolbevanJITExpr first, double second)
    {
      SolbevanJITExpr secondExpr = MakeDouble(second);
      return MakeMUL_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeMUL_ASSIGN(SolbevanJITExpr first, uint second)
    {
      SolbevanJITExpr secondExpr = MakeUInt(second);
      return MakeMUL_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeMUL_ASSIGN(SolbevanJITExpr first, ulong second)
    {
      SolbevanJITExpr secondExpr = MakeULong(second);
      return MakeMUL_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeMUL_ASSIGN(SolbevanJITExpr first, decimal second)
    {
      SolbevanJITExpr secondExpr = MakeDecimal(second);
      return MakeMUL_ASSIGN(first, secondExpr);
    }

    /// <summary>
    /// DIV_ASSIGN accepts a zero second operand just as DIV does; it becomes an int literal 0 with
    /// no check.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeDIV_ASSIGN(SolbevanJITExpr first, SolbevanJITExpr second)
    {
      return MakeBinary(SolbevanJITBinaryExpr.DIV_ASSIGN, first, second);
    }

    public virtual SolbevanJITBinaryExpr MakeDIV_ASSIGN(SolbevanJITExpr first, int second)
    {
      SolbevanJITExpr secondExpr = MakeInt(second);
      return MakeDIV_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeDIV_ASSIGN(SolbevanJITExpr first, long second)
    {
      SolbevanJITExpr secondExpr = MakeLong(second);
      return MakeDIV_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeDIV_ASSIGN(SolbevanJITExpr first, float second)
    {
      SolbevanJITExpr secondExpr = MakeFloat(second);
      return MakeDIV_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeDIV_ASSIGN(SolbevanJITExpr first, double second)
    {
      SolbevanJITExpr secondExpr = MakeDouble(second);
      return MakeDIV_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeDIV_ASSIGN(SolbevanJITExpr first, uint second)
    {
      SolbevanJITExpr secondExpr = MakeUInt(second);
      return MakeDIV_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeDIV_ASSIGN(SolbevanJITExpr first, ulong second)
    {
      SolbevanJITExpr secondExpr = MakeULong(second);
      return MakeDIV_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeDIV_ASSIGN(SolbevanJITExpr first, decimal second)
    {
      SolbevanJITExpr secondExpr = MakeDecimal(second);
      return MakeDIV_ASSIGN(first, secondExpr);
    }

    /// <summary>
    /// REM_ASSIGN keeps the float, double and decimal forms of REM.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeREM_ASSIGN(SolbevanJITExpr first, SolbevanJITExpr second)
    {
      return MakeBinary(SolbevanJITBinaryExpr.REM_ASSIGN, first, second);
    }

    public virtual SolbevanJITBinaryExpr MakeREM_ASSIGN(SolbevanJITExpr first, int second)
    {
      SolbevanJITExpr secondExpr = MakeInt(second);
      return MakeREM_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeREM_ASSIGN(SolbevanJITExpr first, long second)
    {
      SolbevanJITExpr secondExpr = MakeLong(second);
      return MakeREM_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeREM_ASSIGN(SolbevanJITExpr first, float second)
    {
      SolbevanJITExpr secondExpr = MakeFloat(second);
      return MakeREM_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeREM_ASSIGN(SolbevanJITExpr first, double second)
    {
      SolbevanJITExpr secondExpr = MakeDouble(second);
      return MakeREM_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeREM_ASSIGN(SolbevanJITExpr first, uint second)
    {
      SolbevanJITExpr secondExpr = MakeUInt(second);
      return MakeREM_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeREM_ASSIGN(SolbevanJITExpr first, ulong second)
    {
      SolbevanJITExpr secondExpr = MakeULong(second);
      return MakeREM_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeREM_ASSIGN(SolbevanJITExpr first, decimal second)
    {
      SolbevanJITExpr secondExpr = MakeDecimal(second);
      return MakeREM_ASSIGN(first, secondExpr);
    }

    /// <summary>
    /// The shift assignment groups offer only int, long, uint and ulong second operands, matching
    /// SHL, USHR and SHR.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeSHL_ASSIGN(SolbevanJITExpr first, SolbevanJITExpr second)
    {
      return MakeBinary(SolbevanJITBinaryExpr.SHL_ASSIGN, first, second);
    }

    public virtual SolbevanJITBinaryExpr MakeSHL_ASSIGN(SolbevanJITExpr first, int second)
    {
      SolbevanJITExpr secondExpr = MakeInt(second);
      return MakeSHL_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeSHL_ASSIGN(SolbevanJITExpr first, long second)
    {
      SolbevanJITExpr secondExpr = MakeLong(second);
      return MakeSHL_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeSHL_ASSIGN(SolbevanJITExpr first, uint second)
    {
      SolbevanJITExpr secondExpr = MakeUInt(second);
      return MakeSHL_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeSHL_ASSIGN(SolbevanJITExpr first, ulong second)
    {
      SolbevanJITExpr secondExpr = MakeULong(second);
      return MakeSHL_ASSIGN(first, secondExpr);
    }

    /// <summary>
    /// USHR_ASSIGN differs from SHL_ASSIGN only in the constant passed to MakeBinary.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeUSHR_ASSIGN(SolbevanJITExpr first, SolbevanJITExpr second)
    {
      return MakeBinary(SolbevanJITBinaryExpr.USHR_ASSIGN, first, second);
    }

    public virtual SolbevanJITBinaryExpr MakeUSHR_ASSIGN(SolbevanJITExpr first, int second)
    {
      SolbevanJITExpr secondExpr = MakeInt(second);
      return MakeUSHR_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeUSHR_ASSIGN(SolbevanJITExpr first, long second)
    {
      SolbevanJITExpr secondExpr = MakeLong(second);
      return MakeUSHR_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeUSHR_ASSIGN(SolbevanJITExpr first, uint second)
    {
      SolbevanJITExpr secondExpr = MakeUInt(second);
      return MakeUSHR_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeUSHR_ASSIGN(SolbevanJITExpr first, ulong second)
    {
      SolbevanJITExpr secondExpr = MakeULong(second);
      return MakeUSHR_ASSIGN(first, secondExpr);
    }

    /// <summary>
    /// SHR_ASSIGN completes the three shift assignment groups with the same four overloads.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeSHR_ASSIGN(SolbevanJITExpr first, SolbevanJITExpr second)
    {
      return MakeBinary(SolbevanJITBinaryExpr.SHR_ASSIGN, first, second);
    }

    public virtual SolbevanJITBinaryExpr MakeSHR_ASSIGN(SolbevanJITExpr first, int second)
    {
      SolbevanJITExpr secondExpr = MakeInt(second);
      return MakeSHR_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeSHR_ASSIGN(SolbevanJITExpr first, long second)
    {
      SolbevanJITExpr secondExpr = MakeLong(second);
      return MakeSHR_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeSHR_ASSIGN(SolbevanJITExpr first, uint second)
    {
      SolbevanJITExpr secondExpr = MakeUInt(second);
      return MakeSHR_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeSHR_ASSIGN(SolbevanJITExpr first, ulong second)
    {
      SolbevanJITExpr secondExpr = MakeULong(second);
      return MakeSHR_ASSIGN(first, secondExpr);
    }

    /// <summary>
    /// AND_ASSIGN keeps AND's bool overload alongside the integer ones.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeAND_ASSIGN(SolbevanJITExpr first, SolbevanJITExpr second)
    {
      return MakeBinary(SolbevanJITBinaryExpr.AND_ASSIGN, first, second);
    }

    public virtual SolbevanJITBinaryExpr MakeAND_ASSIGN(SolbevanJITExpr first, bool second)
    {
      SolbevanJITExpr secondExpr = MakeBoolean(second);
      return MakeAND_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeAND_ASSIGN(SolbevanJITExpr first, int second)
    {
      SolbevanJITExpr secondExpr = MakeInt(second);
      return MakeAND_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeAND_ASSIGN(SolbevanJITExpr first, long second)
    {
      SolbevanJITExpr secondExpr = MakeLong(second);
      return MakeAND_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeAND_ASSIGN(SolbevanJITExpr first, uint second)
    {
      SolbevanJITExpr secondExpr = MakeUInt(second);
      return MakeAND_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeAND_ASSIGN(SolbevanJITExpr first, ulong second)
    {
      SolbevanJITExpr secondExpr = MakeULong(second);
      return MakeAND_ASSIGN(first, secondExpr);
    }

    /// <summary>
    /// OR_ASSIGN mirrors AND_ASSIGN, with a bool form and four integer forms.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeOR_ASSIGN(SolbevanJITExpr first, SolbevanJITExpr second)
    {
      return MakeBinary(SolbevanJITBinaryExpr.OR_ASSIGN, first, second);
    }

    public virtual SolbevanJITBinaryExpr MakeOR_ASSIGN(SolbevanJITExpr first, bool second)
    {
      SolbevanJITExpr secondExpr = MakeBoolean(second);
      return MakeOR_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeOR_ASSIGN(SolbevanJITExpr first, int second)
    {
      SolbevanJITExpr secondExpr = MakeInt(second);
      return MakeOR_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeOR_ASSIGN(SolbevanJITExpr first, long second)
    {
      SolbevanJITExpr secondExpr = MakeLong(second);
      return MakeOR_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeOR_ASSIGN(SolbevanJITExpr first, uint second)
    {
      SolbevanJITExpr secondExpr = MakeUInt(second);
      return MakeOR_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeOR_ASSIGN(SolbevanJITExpr first, ulong second)
    {
      SolbevanJITExpr secondExpr = MakeULong(second);
      return MakeOR_ASSIGN(first, secondExpr);
    }

    /// <summary>
    /// XOR_ASSIGN mirrors the other bitwise assignment groups.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeXOR_ASSIGN(SolbevanJITExpr first, SolbevanJITExpr second)
    {
      return MakeBinary(SolbevanJITBinaryExpr.XOR_ASSIGN, first, second);
    }

    public virtual SolbevanJITBinaryExpr MakeXOR_ASSIGN(SolbevanJITExpr first, bool second)
    {
      SolbevanJITExpr secondExpr = MakeBoolean(second);
      return MakeXOR_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeXOR_ASSIGN(SolbevanJITExpr first, int second)
    {
      SolbevanJITExpr secondExpr = MakeInt(second);
      return MakeXOR_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeXOR_ASSIGN(SolbevanJITExpr first, long second)
    {
      SolbevanJITExpr secondExpr = MakeLong(second);
      return MakeXOR_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeXOR_ASSIGN(SolbevanJITExpr first, uint second)
    {
      SolbevanJITExpr secondExpr = MakeUInt(second);
      return MakeXOR_ASSIGN(first, secondExpr);
    }

    public virtual SolbevanJITBinaryExpr MakeXOR_ASSIGN(SolbevanJITExpr first, ulong second)
    {
      SolbevanJITExpr secondExpr = MakeULong(second);
      return MakeXOR_ASSIGN(first, secondExpr);
    }

    /// <summary>
    /// Like COND_AND, only a node or a bool second operand is offered.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeCOND_AND_ASSIGN(SolbevanJITExpr first, SolbevanJITExpr second)
    {
      return MakeBinary(SolbevanJITBinaryExpr.COND_AND_ASSIGN, first, second);
    }

    public virtual SolbevanJITBinaryExpr MakeCOND_AND_ASSIGN(SolbevanJITExpr first, bool second)
    {
      SolbevanJITExpr secondExpr = MakeBoolean(second);
      return MakeCOND_AND_ASSIGN(first, secondExpr);
    }

    /// <summary>
    /// COND_OR_ASSIGN has the same two overloads as COND_AND_ASSIGN.
    /// </summary>
    public virtual SolbevanJITBinaryExpr MakeCOND_OR_ASSIGN(SolbevanJITExpr first, SolbevanJITExpr second)
    {
      return MakeBinary(SolbevanJITBinaryExpr.COND_OR_ASSIGN, first, second);
    }

    public virtual SolbevanJITBinaryExpr MakeCOND_OR_ASSIGN(SolbevanJITExpr first, bool second)
    {
      SolbevanJITExpr secondExpr = MakeBoolean(second);
      return MakeCOND_OR_ASSIGN(first, secondExpr);
    }

    /// <summary>
    /// Core unary builder. oper must be one of the SolbevanJITUnaryExpr constants. The increment and
    /// decrement forms require an argument that can be assigned to.
    /// </summary>
    public virtual SolbevanJITUnaryExpr MakeUnary(int oper, SolbevanJITExpr argument)
    {
      // Virtual, so overriding it intercepts all seven unary helpers below.
      return new SolbevanJITUnaryExpr(oper, argument);
    }

    /// <summary>
    /// The unary helpers take a node only; there are no primitive overloads as the binary ones
    /// have, so a literal operand must be built first, e.g. MakeNEG(MakeInt(5)).
    /// </summary>
    public virtual SolbevanJITUnaryExpr MakePOS(SolbevanJITExpr argument)
    {
      return MakeUnary(SolbevanJITUnaryExpr.POS, argument);
    }

    /// <summary>
    /// Passes the NEG constant with the argument unchanged. No literal folding happens, so
    /// MakeNEG(MakeInt(5)) stays a unary node around 5.
    /// </summary>
    public virtual SolbevanJITUnaryExpr MakeNEG(SolbevanJITExpr argument)
    {
      return MakeUnary(SolbevanJITUnaryExpr.NEG, argument);
    }

    /// <summary>
    /// NOT node over the argument as given; its type is not checked here.
    /// </summary>
    public virtual SolbevanJITUnaryExpr MakeNOT(SolbevanJITExpr argument)
    {
      return MakeUnary(SolbevanJITUnaryExpr.NOT, argument);
    }

    /// <summary>
    /// The four increment and decrement helpers differ only in the constant passed. The factory
    /// does not check that the argument can be assigned to; the note on MakeUnary leaves that to
    /// callers.
    /// </summary>
    public virtual SolbevanJITUnaryExpr MakePRE_DECR(SolbevanJITExpr argument)
    {
      return MakeUnary(SolbevanJITUnaryExpr.PRE_DECR, argument);
    }

    public virtual SolbevanJITUnaryExpr MakePRE_INCR(SolbevanJITExpr argument)
    {
      return MakeUnary(SolbevanJITUnaryExpr.PRE_INCR, argument);
    }

    public virtual SolbevanJITUnaryExpr MakePOST_DECR(SolbevanJITExpr argument)
    {
      return MakeUnary(SolbevanJITUnaryExpr.POST_DECR, argument);
    }

    public virtual SolbevanJITUnaryExpr MakePOST_INCR(SolbevanJITExpr argument)
    {
      return MakeUnary(SolbevanJITUnaryExpr.POST_INCR, argument);
    }

    /// <summary>
    /// Creates the n-ary node from the operator alone; this factory passes no operands to it.
    /// </summary>
    public virtual SolbevanJITNaryExpr MakeNary(int oper)
    {
      return new SolbevanJITNaryExpr(oper);
    }

    /// <summary>
    /// This overload takes no arguments and is distinct from the two-operand MakeCOND_AND above. It
    /// builds a SolbevanJITNaryExpr with SolbevanJITNaryExpr.COND_AND, a separate constant from the
    /// binary one.
    /// </summary>
    public virtual SolbevanJITNaryExpr MakeCOND_AND()
    {
      return MakeNary(SolbevanJITNaryExpr.COND_AND);
    }

    /// <summary>
    /// The n-ary counterpart of the binary MakeCOND_OR, selected by having no arguments.
    /// </summary>
    public virtual SolbevanJITNaryExpr MakeCOND_OR()
    {
      return MakeNary(SolbevanJITNaryExpr.COND_OR);
    }

    /// <summary>
    /// The array type comes from componentType.GetArrayType() with no rank argument, and no length
    /// is stored; the node receives only that array type.
    /// </summary>
    public virtual SolbevanJITNewFilledArrayExpr MakeNewFilledArray(SolbevanJITType componentType)
    {
      SolbevanJITType type = componentType.GetArrayType();
      return new SolbevanJITNewFilledArrayExpr(type);
    }

    /// <summary>
    /// Single-dimension form: componentType.GetArrayType() gives the array type, and the length
    /// node is passed on as is. MakeNewIntArray and its siblings below supply componentType from
    /// reflect.
    /// </summary>
    public virtual SolbevanJITNewArrayExpr MakeNewArray(SolbevanJITType componentType, SolbevanJITExpr length)
    {
      SolbevanJITType type = componentType.GetArrayType();
      return new SolbevanJITNewArrayExpr(type, length);
    }

    /// <summary>
    /// Example: MakeNewBooleanArray(n) builds an array of reflect's boolean type with the node n as
    /// its length.
    /// </summary>
    public virtual SolbevanJITNewArrayExpr MakeNewBooleanArray(SolbevanJITExpr length)
    {
      SolbevanJITType type = reflect.GetBooleanType();
      return MakeNewArray(type, length);
    }

    public virtual SolbevanJITNewArrayExpr MakeNewByteArray(SolbevanJITExpr length)
    {
      SolbevanJITType type = reflect.GetByteType();
      return MakeNewArray(type, length);
    }

    public virtual SolbevanJITNewArrayExpr MakeNewShortArray(SolbevanJITExpr length)
    {
      SolbevanJITType type = reflect.GetShortType();
      return MakeNewArray(type, length);
    }

    /// <summary>
    /// Same pattern with reflect.GetIntType() as the component type; the length node is not
    /// converted.
    /// </summary>
    public virtual SolbevanJITNewArrayExpr MakeNewIntArray(SolbevanJITExpr length)
    {
      SolbevanJITType type = reflect.GetIntType();
      return MakeNewArray(type, length);
    }

    public virtual SolbevanJITNewArrayExpr MakeNewLongArray(SolbevanJITExpr length)
    {
      SolbevanJITType type = reflect.GetLongType();
      return MakeNewArray(type, length);
    }

    public virtual SolbevanJITNewArrayExpr MakeNewFloatArray(SolbevanJITExpr length)
    {
      SolbevanJITType type = reflect.GetFloatType();
      return MakeNewArray(type, length);
    }

    public virtual SolbevanJITNewArrayExpr MakeNewDoubleArray(SolbevanJITExpr length)
    {
      SolbevanJITType type = reflect.GetDoubleType();
      return MakeNewArray(type, length);
    }

    public virtual SolbevanJITNewArrayExpr MakeNewCharArray(SolbevanJITExpr length)
    {
      SolbevanJITType type = reflect.GetCharType();
      return MakeNewArray(type, length);
    }

    /// <summary>
    /// The signed and unsigned variants follow the same pattern with their own reflect type
    /// getters.
    /// </summary>
    public virtual SolbevanJITNewArrayExpr MakeNewSByteArray(SolbevanJITExpr length)
    {
      SolbevanJITType type = reflect.GetSByteType();
      return MakeNewArray(type, length);
    }

    public virtual SolbevanJITNewArrayExpr MakeNewUShortArray(SolbevanJITExpr length)
    {
      SolbevanJITType type = reflect.GetUShortType();
      return MakeNewArray(type, length);
    }

    public virtual SolbevanJITNewArrayExpr MakeNewUIntArray(SolbevanJITExpr length)
    {
      SolbevanJITType type = reflect.GetUIntType();
      return MakeNewArray(type, length);
    }

    public virtual SolbevanJITNewArrayExpr MakeNewULongArray(SolbevanJITExpr length)
    {
      SolbevanJITType type = reflect.GetULongType();
      return MakeNewArray(type, length);
    }

    public virtual SolbevanJITNewArrayExpr MakeNewDecimalArray(SolbevanJITExpr length)
    {
      SolbevanJITType type = reflect.GetDecimalType();
      return MakeNewArray(type, length);
    }

    /// <summary>
    /// Object and string arrays use reflect.GetObjectType() and GetStringType() as the component
    /// type, the same types MakeNull and MakeString give their literals.
    /// </summary>
    public virtual SolbevanJITNewArrayExpr MakeNewObjectArray(SolbevanJITExpr length)
    {
      SolbevanJITType type = reflect.GetObjectType();
      return MakeNewArray(type, length);
    }

    public virtual SolbevanJITNewArrayExpr MakeNewStringArray(SolbevanJITExpr length)
    {
      SolbevanJITType type = reflect.GetStringType();
      return MakeNewArray(type, length);
    }

    /// <summary>
    /// Example: MakeNewArray(t, 10) wraps 10 via MakeInt, then calls the node form, which asks
    /// t.GetArrayType(). A negative length such as -1 also passes through here unchecked as an int
    /// literal.
    /// </summary>
    public virtual SolbevanJITNewArrayExpr MakeNewArray(SolbevanJITType componentType, int length)
    {
      SolbevanJITExpr lengthExpr = MakeInt(length);
      return MakeNewArray(componentType, lengthExpr);
    }

    /// <summary>
    /// These are the int-length siblings of the node-length helpers. Each picks the component type
    /// from reflect, then goes through MakeNewArray(type, int), so the length always becomes an int
    /// literal.
    /// </summary>
    public virtual SolbevanJITNewArrayExpr MakeNewBooleanArray(int length)
    {
      SolbevanJITType type = reflect.GetBooleanType();
      return MakeNewArray(type, length);
    }

    public virtual SolbevanJITNewArrayExpr MakeNewByteArray(int length)
    {
      SolbevanJITType type = reflect.GetByteType();
      return MakeNewArray(type, length);
    }

    public virtual SolbevanJITNewArrayExpr MakeNewShortArray(int length)
    {
      SolbevanJITType type = reflect.GetShortType();
      return MakeNewArray(type, length);
    }

    public virtual SolbevanJITNewArrayExpr MakeNewIntArray(int length)
    {
      SolbevanJITType type = reflect.GetIntType();
      return MakeNewArray(type, length);
    }

    public virtual SolbevanJITNewArrayExpr MakeNewLongArray(int length)
    {
      SolbevanJITType type = reflect.GetLongType();
      return MakeNewArray(type, length);
    }

    public virtual SolbevanJITNewArrayExpr MakeNewFloatArray(int length)
    {
      SolbevanJITType type = reflect.GetFloatType();
      return MakeNewArray(type, length);
    }

    public virtual SolbevanJITNewArrayExpr MakeNewDoubleArray(int length)
    {
      SolbevanJITType type = reflect.GetDoubleType();
      return MakeNewArray(type, length);
    }

    public virtual SolbevanJITNewArrayExpr MakeNewCharArray(int length)
    {
      SolbevanJITType type = reflect.GetCharType();
      return MakeNewArray(type, length);
    }

    public virtual SolbevanJITNewArrayExpr MakeNewSByteArray(int length)
    {
      SolbevanJITType type = reflect.GetSByteType();
      return MakeNewArray(type, length);
    }

    public virtual SolbevanJITNewArrayExpr MakeNewUShortArray(int length)
    {
      SolbevanJITType type = reflect.GetUShortType();
      return MakeNewArray(type, length);
    }

    public virtual SolbevanJITNewArrayExpr MakeNewUIntArray(int length)
    {
      SolbevanJITType type = reflect.GetUIntType();
      return MakeNewArray(type, length);
    }

    public virtual SolbevanJITNewArrayExpr MakeNewULongArray(int length)
    {
      SolbevanJITType type = reflect.GetULongType();
      return MakeNewArray(type, length);
    }

    public virtual SolbevanJITNewArrayExpr MakeNewDecimalArray(int length)
    {
      SolbevanJITType type = reflect.GetDecimalType();
      return MakeNewArray(type, length);
    }

    /// <summary>
    /// Example: MakeNewObjectArray(4) builds an array of reflect's object type whose length node is
    /// MakeInt(4).
    /// </summary>
    public virtual SolbevanJITNewArrayExpr MakeNewObjectArray(int length)
    {
      SolbevanJITType type = reflect.GetObjectType();
      return MakeNewArray(type, length);
    }

    public virtual SolbevanJITNewArrayExpr MakeNewStringArray(int length)
    {
      SolbevanJITType type = reflect.GetStringType();
      return MakeNewArray(type, length);
    }

    /// <summary>
    /// Single-index form. MakeIndex(array, int) also ends here, while the overloads with several
    /// indexes build an array and use the SolbevanJITExpr[] constructor instead.
    /// </summary>
    public virtual SolbevanJITIndexExpr MakeIndex(SolbevanJITExpr array, SolbevanJITExpr index)
    {
      return new SolbevanJITIndexExpr(array, index);
    }

    /// <summary>
    /// Example: MakeIndex(a, 3) gives an index node over a with the int literal 3.
    /// </summary>
    public virtual SolbevanJITIndexExpr MakeIndex(SolbevanJITExpr array, int value_renamed)
    {
      SolbevanJITExpr indexExpr = MakeInt(value_renamed);
      return MakeIndex(array, indexExpr);
    }

    /// <summary>
    /// Length with no dimension argument; the two-argument MakeLength overloads add a dimension
    /// node.
    /// </summary>
    public virtual SolbevanJITLengthExpr MakeLength(SolbevanJITExpr array)
    {
      return new SolbevanJITLengthExpr(array);
    }

    /// <summary>
    /// The rank-two and rank-three shortcuts pack their length nodes into an array in argument
    /// order and defer to the array form, which takes the rank from that array's size.
    /// </summary>
    public virtual SolbevanJITNewArrayExpr MakeNewArray(SolbevanJITClassFactory classFactory, SolbevanJITType componentType, SolbevanJITExpr length1, SolbevanJITExpr length2)
    {
      SolbevanJITExpr[] lengths = new SolbevanJITExpr[]{length1, length2};
      return MakeNewArray(classFactory, componentType, lengths);
    }

    /// <summary>
    /// Three-length form: the array {length1, length2, length3} gives the array form a rank of 3.
    /// </summary>
    public virtual SolbevanJITNewArrayExpr MakeNewArray(SolbevanJITClassFactory classFactory, SolbevanJITType componentType, SolbevanJITExpr length1, SolbevanJITExpr length2, SolbevanJITExpr length3)
    {
      SolbevanJITExpr[] lengths = new SolbevanJITExpr[]{length1, length2, length3};
      return MakeNewArray(classFactory, componentType, lengths);
    }

    /// <summary>
    /// The rank is lengths.Length, so two lengths lead to componentType.GetArrayType(2). The node
    /// is built first. A component type expression made through classFactory is attached only when
    /// IsComponentTypeRequired says the array type needs one; otherwise classFactory is never
    /// touched. A null lengths array throws at lengths.Length before any node is built.
    /// </summary>
    public virtual SolbevanJITNewArrayExpr MakeNewArray(SolbevanJITClassFactory classFactory, SolbevanJITType componentType, SolbevanJITExpr[] lengths)
    {
      int dimensionSize = lengths.Length;
      SolbevanJITType type = componentType.GetArrayType(dimensionSize);
      SolbevanJITNewArrayExpr expr = new SolbevanJITNewArrayExpr(type, lengths);
      if (SolbevanJITNewArrayExpr.IsComponentTypeRequired(type))
      {
        SolbevanJITExpr componentTypeExpr = this.MakeGetType(classFactory, componentType);
        expr.SetComponentType(componentTypeExpr);
      }
      return expr;
    }

    /// <summary>
    /// Example: MakeNewArray(cf, t, 3, 4) makes int literals 3 and 4, packs them as {3, 4}, and the
    /// array form calls t.GetArrayType(2).
    /// </summary>
    public virtual SolbevanJITNewArrayExpr MakeNewArray(SolbevanJITClassFactory classFactory, SolbevanJITType componentType, int length1, int length2)
    {
      SolbevanJITExpr lengthExpr1 = MakeInt(length1);
      SolbevanJITExpr lengthExpr2 = MakeInt(length2);
      SolbevanJITExpr[] lengths = new SolbevanJITExpr[]{lengthExpr1, lengthExpr2};
      return MakeNewArray(classFactory, componentType, lengths);
    }

    /// <summary>
    /// The three-int form builds three int literals in argument order, so the array form gets rank
    /// 3.
    /// </summary>
    public virtual SolbevanJITNewArrayExpr MakeNewArray(SolbevanJITClassFactory classFactory, SolbevanJITType componentType, int length1, int length2, int length3)
    {
      SolbevanJITExpr lengthExpr1 = MakeInt(length1);
      SolbevanJITExpr lengthExpr2 = MakeInt(length2);
      SolbevanJITExpr lengthExpr3 = MakeInt(length3);
      SolbevanJITExpr[] lengths = new SolbevanJITExpr[]{lengthExpr1, lengthExpr2, lengthExpr3};
      return MakeNewArray(classFactory, componentType, lengths);
    }

    /// <summary>
    /// Converts each int length to an int literal in the same position, so {2, 5, 7} becomes three
    /// nodes and a rank-three array type. An empty array reaches the array form as GetArrayType(0),
    /// and a null array throws at lengths.Length.
    /// </summary>
    public virtual SolbevanJITNewArrayExpr MakeNewArray(SolbevanJITClassFactory classFactory, SolbevanJITType componentType, int[] lengths)
    {
      int dimensionSize = lengths.Length;
      SolbevanJITExpr[] lengthExprs = new SolbevanJITExpr[dimensionSize];
      for (int dimensionIndex = 0; dimensionIndex < dimensionSize; dimensionIndex++)
      {
        int length = lengths[dimensionIndex];
        SolbevanJITExpr lengthExpr = MakeInt(length);
        lengthExprs[dimensionIndex] = lengthExpr;
      }
      return MakeNewArray(classFactory, componentType, lengthExprs);
    }

    /// <summary>
    /// Example: MakeIndex(a, 1, 2) builds literals 1 and 2 and passes them as {1, 2} to the array
    /// overload.
    /// </summary>
    public virtual SolbevanJITIndexExpr MakeIndex(SolbevanJITExpr array, int index1, int index2)
    {
      SolbevanJITExpr indexExpr1 = MakeInt(index1);
      SolbevanJITExpr indexExpr2 = MakeInt(index2);
      SolbevanJITExpr[] indexes = new SolbevanJITExpr[]{indexExpr1, indexExpr2};
      return MakeIndex(array, indexes);
    }

    /// <summary>
    /// The three-int form: three int literals, in argument order, passed through the array
    /// overload.
    /// </summary>
    public virtual SolbevanJITIndexExpr MakeIndex(SolbevanJITExpr array, int index1, int index2, int index3)
    {
      SolbevanJITExpr indexExpr1 = MakeInt(index1);
      SolbevanJITExpr indexExpr2 = MakeInt(index2);
      SolbevanJITExpr indexExpr3 = MakeInt(index3);
      SolbevanJITExpr[] indexes = new SolbevanJITExpr[]{indexExpr1, indexExpr2, indexExpr3};
      return MakeIndex(array, indexes);
    }

    /// <summary>
    /// Mirrors the int[] form of MakeNewArray: each value becomes an int literal in the same
    /// position. An empty array yields an index node with no indexes, and a null array throws at
    /// values.Length.
    /// </summary>
    public virtual SolbevanJITIndexExpr MakeIndex(SolbevanJITExpr array, int[] values)
    {
      int dimensionSize = values.Length;
      SolbevanJITExpr[] indexExprs = new SolbevanJITExpr[dimensionSize];
      for (int dimensionIndex = 0; dimensionIndex < dimensionSize; dimensionIndex++)
      {
        int index = values[dimensionIndex];
        SolbevanJITExpr indexExpr = MakeInt(index);
        indexExprs[dimensionIndex] = indexExpr;
      }
      return MakeIndex(array, indexExprs);
    }

    /// <summary>
    /// Index nodes that are already built are packed in argument order without conversion.
    /// </summary>
    public virtual SolbevanJITIndexExpr MakeIndex(SolbevanJITExpr array, SolbevanJITExpr index1, SolbevanJITExpr index2)
    {
      SolbevanJITExpr[] indexes = new SolbevanJITExpr[]{index1, index2};
      return MakeIndex(array, indexes);
    }

    public virtual SolbevanJITIndexExpr MakeIndex(SolbevanJITExpr array, SolbevanJITExpr index1, SolbevanJITExpr index2, SolbevanJITExpr index3)
    {
      SolbevanJITExpr[] indexes = new SolbevanJITExpr[]{index1, index2, index3};
      return MakeIndex(array, indexes);
    }

    /// <summary>
    /// All multi-index forms end here, handing the index array to the node as built.
    /// </summary>
    public virtual SolbevanJITIndexExpr MakeIndex(SolbevanJITExpr array, SolbevanJITExpr[] indexes)
    {
      return new SolbevanJITIndexExpr(array, indexes);
    }

    /// <summary>
    /// Dimension form. The int overload below wraps the dimension with MakeInt and then calls this
    /// one.
    /// </summary>
    public virtual SolbevanJITLengthExpr MakeLength(SolbevanJITExpr array, SolbevanJITExpr dimension)
    {
      return new SolbevanJITLengthExpr(array, dimension);
    }

    /// <summary>
    /// Example: MakeLength(a, 1) builds MakeInt(1) and passes it as the dimension node.
    /// </summary>
    public virtual SolbevanJITLengthExpr MakeLength(SolbevanJITExpr array, int dimension)
    {
      SolbevanJITExpr dimensionExpr = MakeInt(dimension);
      return MakeLength(array, dimensionExpr);
    }

    /// <summary>
    /// Delegates entirely to the class factory's GetGetClassExpr; reflect is not involved, and the
    /// node's type is whatever that factory returns.
    /// </summary>
    public virtual SolbevanJITExpr MakeGetClass(SolbevanJITClassFactory factory, SolbevanJITType type)
    {
      return factory.GetGetClassExpr(type);
    }

    /// <summary>
    /// Delegates to GetGetTypeExpr. The rank-aware MakeNewArray uses it to produce the component
    /// type expression for array types that require one.
    /// </summary>
    public virtual SolbevanJITExpr MakeGetType(SolbevanJITClassFactory factory, SolbevanJITType type)
    {
      return factory.GetGetTypeExpr(type);
    }

    /// <summary>
    /// Cast node carrying the target type. The typed cast helpers below only choose that type from
    /// reflect.
    /// </summary>
    public virtual SolbevanJITCastExpr MakeCast(SolbevanJITExpr argument, SolbevanJITType type)
    {
      return new SolbevanJITCastExpr(argument, type);
    }

    /// <summary>
    /// Each typed cast helper fetches one type from reflect and calls MakeCast; for example,
    /// MakeIntCast(x) casts x to reflect.GetIntType().
    /// </summary>
    public virtual SolbevanJITCastExpr MakeBooleanCast(SolbevanJITExpr argument)
    {
      SolbevanJITType type = reflect.GetBooleanType();
      return MakeCast(argument, type);
    }

    public virtual SolbevanJITCastExpr MakeByteCast(SolbevanJITExpr argument)
    {
      SolbevanJITType type = reflect.GetByteType();
      return MakeCast(argument, type);
    }

    public virtual SolbevanJITCastExpr MakeShortCast(SolbevanJITExpr argument)
    {
      SolbevanJITType type = reflect.GetShortType();
      return MakeCast(argument, type);
    }

    public virtual SolbevanJITCastExpr MakeIntCast(SolbevanJITExpr argument)
    {
      SolbevanJITType type = reflect.GetIntType();
      return MakeCast(argument, type);
    }

    public virtual SolbevanJITCastExpr MakeLongCast(SolbevanJITExpr argument)
    {
      SolbevanJITType type = reflect.GetLongType();
      return MakeCast(argument, type);
    }

    public virtual SolbevanJITCastExpr MakeFloatCast(SolbevanJITExpr argument)
    {
      SolbevanJITType type = reflect.GetFloatType();
      return MakeCast(argument, type);
    }

    public virtual SolbevanJITCastExpr MakeDoubleCast(SolbevanJITExpr argument)
    {
      SolbevanJITType type = reflect.GetDoubleType();
      return MakeCast(argument, type);
    }

    public virtual SolbevanJITCastExpr MakeCharCast(SolbevanJITExpr argument)
    {
      SolbevanJITType type = reflect.GetCharType();
      return MakeCast(argument, type);
    }

    public virtual SolbevanJITCastExpr MakeSByteCast(SolbevanJITExpr argument)
    {
      SolbevanJITType type = reflect.GetSByteType();
      return MakeCast(argument, type);
    }

    public virtual SolbevanJITCastExpr MakeUShortCast(SolbevanJITExpr argument)
    {
      SolbevanJITType type = reflect.GetUShortType();
      return MakeCast(argument, type);
    }

    public virtual SolbevanJITCastExpr MakeUIntCast(SolbevanJITExpr argument)
    {
      SolbevanJITType type = reflect.GetUIntType();
      return MakeCast(argument, type);
    }

    public virtual SolbevanJITCastExpr MakeULongCast(SolbevanJITExpr argument)
    {
      SolbevanJITType type = reflect.GetULongType();
      return MakeCast(argument, type);
    }

    /// <summary>
    /// Decimal cast, with its target type from reflect.GetDecimalType(), like the other typed
    /// casts.
    /// </summary>
    public virtual SolbevanJITCastExpr MakeDecimalCast(SolbevanJITExpr argument)
    {
      SolbevanJITType type = reflect.GetDecimalType();
      return MakeCast(argument, type);
    }

    public virtual SolbevanJITCastExpr MakeObjectCast(SolbevanJITExpr argument)
    {
      SolbevanJITType type = reflect.GetObjectType();
      return MakeCast(argument, type);
    }

    /// <summary>
    /// Casts to reflect's string type. No literal is involved, so a null argument node is passed
    /// through as given.
    /// </summary>
    public virtual SolbevanJITCastExpr MakeStringCast(SolbevanJITExpr argument)
    {
      SolbevanJITType type = reflect.GetStringType();
      return MakeCast(argument, type);
    }

    /// <summary>
    /// Converts a runtime System.Type into a SolbevanJITType through reflect.GetType before
    /// building the cast. The System.Type overload of MakeInstanceOf does the same.
    /// </summary>
    public virtual SolbevanJITCastExpr MakeClassCast(SolbevanJITExpr argument, System.Type clazz)
    {
      SolbevanJITType type = reflect.GetType(clazz);
      return MakeCast(argument, type);
    }

    /// <summary>
    /// Type-test node from an argument and a target type, built without consulting reflect.
    /// </summary>
    public virtual SolbevanJITInstanceOfExpr MakeInstanceOf(SolbevanJITExpr argument, SolbevanJITType type)
    {
      return new SolbevanJITInstanceOfExpr(argument, type);
    }

    /// <summary>
    /// Example: MakeInstanceOf(x, typeof(string)) resolves the System.Type through reflect, then
    /// calls the SolbevanJITType overload.
    /// </summary>
    public virtual SolbevanJITInstanceOfExpr MakeInstanceOf(SolbevanJITExpr argument, System.Type clazz)
    {
      SolbevanJITType type = reflect.GetType(clazz);
      return MakeInstanceOf(argument, type);
    }

    /// <summary>
    /// Builds the node from the constructor, then appends the arguments in order through
    /// AddArguments. With no arguments, params supplies an empty array and nothing is added; an
    /// explicit null array is skipped.
    /// </summary>
    public virtual SolbevanJITNewExpr MakeNew(SolbevanJITConstructor constructor, params SolbevanJITExpr[] arguments)
    {
      SolbevanJITNewExpr expr = new SolbevanJITNewExpr(constructor);
      AddArguments(expr, arguments);
      return expr;
    }

    /// <summary>
    /// Same as MakeNew, except that the object expression obj0 is passed to the node along with the
    /// constructor.
    /// </summary>
    public virtual SolbevanJITConstructExpr MakeConstruct(SolbevanJITExpr obj0, SolbevanJITConstructor constructor, params SolbevanJITExpr[] arguments)
    {
      SolbevanJITConstructExpr expr = new SolbevanJITConstructExpr(obj0, constructor);
      AddArguments(expr, arguments);
      return expr;
    }

    /// <summary>
    /// Field access without an object expression; the two-argument overload below passes obj0 as
    /// well.
    /// </summary>
    public virtual SolbevanJITFieldExpr MakeField(SolbevanJITField field)
    {
      return new SolbevanJITFieldExpr(field);
    }

    /// <summary>
    /// Field access on obj0; the node receives both values as given.
    /// </summary>
    public virtual SolbevanJITFieldExpr MakeField(SolbevanJITExpr obj0, SolbevanJITField field)
    {
      return new SolbevanJITFieldExpr(obj0, field);
    }

    /// <summary>
    /// Property access without an object expression or index arguments.
    /// </summary>
    public virtual SolbevanJITPropertyExpr MakeProperty(SolbevanJITProperty property)
    {
      return new SolbevanJITPropertyExpr(property);
    }

    /// <summary>
    /// Property access on obj0 without indexes; the overloads below add indexes.
    /// </summary>
    public virtual SolbevanJITPropertyExpr MakeProperty(SolbevanJITExpr obj0, SolbevanJITProperty property)
    {
      return new SolbevanJITPropertyExpr(obj0, property);
    }

    /// <summary>
    /// Builds the property node first, then appends the index nodes as call arguments, so the
    /// property is passed to AddArguments as a SolbevanJITCallExpr. A null indexes array leaves it
    /// with none.
    /// </summary>
    public virtual SolbevanJITPropertyExpr MakeProperty(SolbevanJITProperty property, SolbevanJITExpr[] indexes)
    {
      SolbevanJITPropertyExpr expr = MakeProperty(property);
      AddArguments(expr, indexes);
      return expr;
    }

    /// <summary>
    /// Combines obj0 and index arguments: MakeProperty(obj0, property) first, then each index added
    /// in order.
    /// </summary>
    public virtual SolbevanJITPropertyExpr MakeProperty(SolbevanJITExpr obj0, SolbevanJITProperty property, SolbevanJITExpr[] indexes)
    {
      SolbevanJITPropertyExpr expr = MakeProperty(obj0, property);
      AddArguments(expr, indexes);
      return expr;
    }

    /// <summary>
    /// Shared by MakeNew, MakeConstruct, MakeProperty and the MakeInvoke variants. Arguments are
    /// added one by one in array order, so node positions match the call's argument order. Null
    /// elements inside the array are passed on as they are; only a null array itself is skipped.
    /// </summary>
    public virtual void AddArguments(SolbevanJITCallExpr call, params SolbevanJITExpr[] arguments)
    {
      if (arguments != null)
      {
        foreach (SolbevanJITExpr argument in arguments)
        {
          call.AddArgument(argument);
        }
      }
    }

    /// <summary>
    /// Invocation without an object expression; any arguments are appended after the node is built.
    /// </summary>
    public virtual SolbevanJITInvokeExpr MakeInvoke(SolbevanJITMethod method, params SolbevanJITExpr[] arguments)
    {
      SolbevanJITInvokeExpr expr = new SolbevanJITInvokeExpr(method);
      AddArguments(expr, arguments);
      return expr;
    }

    /// <summary>
    /// Invocation on obj0; the argument list is appended after the node is built, in the order
    /// given.
    /// </summary>
    public virtual SolbevanJITInvokeExpr MakeInvoke(SolbevanJITExpr obj0, SolbevanJITMethod method, params SolbevanJITExpr[] arguments)
    {
      SolbevanJITInvokeExpr expr = new SolbevanJITInvokeExpr(obj0, method);
      AddArguments(expr, arguments);
      return expr;
    }

    /// <summary>
    /// Same as the obj0 form except that the third constructor argument is true; that flag is the
    /// only difference between the two builders.
    /// </summary>
    public virtual SolbevanJITInvokeExpr MakeInvokeSuper(SolbevanJITExpr obj0, SolbevanJITMethod method, params SolbevanJITExpr[] arguments)
    {
      SolbevanJITInvokeExpr expr = new SolbevanJITInvokeExpr(obj0, method, true);
      AddArguments(expr, arguments);
      return expr;
    }

    /// <summary>
    /// The node is built from the function factory passed in, and reflect is not consulted.
    /// </summary>
    public virtual SolbevanJITThisExpr MakeThis(SolbevanJITFunctionFactory function)
    {
      return new SolbevanJITThisExpr(function);
    }

    /// <summary>
    /// Empty conditional expression; the three-part overload fills it in.
    /// </summary>
    public virtual SolbevanJITIfExpr MakeIfExpr()
    {
      return new SolbevanJITIfExpr();
    }

    /// <summary>
    /// Builds an empty conditional through MakeIfExpr(), then sets the test, the then part and the
    /// else part in that order. All three setters are called even when an argument is null.
    /// </summary>
    public virtual SolbevanJITIfExpr MakeIfExpr(SolbevanJITExpr test, SolbevanJITExpr thenPart, SolbevanJITExpr elsePart)
    {
      SolbevanJITIfExpr expr = this.MakeIfExpr();
      expr.SetTest(test);
      expr.SetThen(thenPart);
      expr.SetElse(elsePart);
      return expr;
    }

    /// <summary>
    /// Wraps an opaque code object as a statement. This is the statement counterpart of MakeExpr,
    /// but without a type.
    /// </summary>
    public virtual SolbevanJITCodeStat MakeStat(object code)
    {
      return new SolbevanJITCodeStat(code);
    }

    /// <summary>
    /// Wraps an expression as a statement. The overload is chosen by the static argument type, so a
    /// node held in an object-typed variable would go to MakeStat(object) instead.
    /// </summary>
    public virtual SolbevanJITExprStat MakeStat(SolbevanJITExpr expression)
    {
      return new SolbevanJITExprStat(expression);
    }

    /// <summary>
    /// This only builds the local itself. The MakeLocal overloads that return SolbevanJITLocalStat build
    /// its declaration statement.
    /// </summary>
    public virtual SolbevanJITLocal MakeLocal(int modifiers, SolbevanJITType type, string name)
    {
      return new SolbevanJITLocal(modifiers, type, name);
    }

    /// <summary>
    /// Each call creates a new reference node around the same SolbevanJITLocal, so several
    /// references can share one local.
    /// </summary>
    public virtual SolbevanJITLocalExpr MakeRef(SolbevanJITLocal local)
    {
      return new SolbevanJITLocalExpr(local);
    }

    /// <summary>
    /// Extracts the local from its declaration, so a reference and its declaration share the same
    /// SolbevanJITLocal.
    /// </summary>
    public virtual SolbevanJITLocalExpr MakeRef(SolbevanJITLocalStat declaration)
    {
      SolbevanJITLocal local = declaration.GetLocal();
      return MakeRef(local);
    }

    /// <summary>
    /// Returns the default expression value for the given type.
    /// </summary>
    public virtual SolbevanJITExpr MakeDefaultValue(SolbevanJITType type)
    {
      int kind = type.GetKind();
      switch (kind)
      {

        // The boolean default is the false literal, matching what MakeBooleanLocal(modifiers,
        // name) produces.
        case SolbevanJITType_Constants.BOOLEAN:
          {
            return MakeFalse();
          }

        case SolbevanJITType_Constants.BYTE:
          {
            // Numeric defaults are zero literals of the exact width. For example, the SHORT kind
            // gives a short-typed 0 rather than MakeZero's int 0.
            return MakeByte((byte)0);
          }

        case SolbevanJITType_Constants.SHORT:
          {
            return MakeShort((short)0);
          }

        case SolbevanJITType_Constants.INT:
          {
            return MakeInt(0);
          }

        // The cast makes the zero a long value before MakeLong wraps it, so the literal is
        // long-typed.
        case SolbevanJITType_Constants.LONG:
          {
            return MakeLong(((long)(0)));
          }

        case SolbevanJITType_Constants.FLOAT:
          {
            return MakeFloat(0.0f);
          }

        case SolbevanJITType_Constants.DOUBLE:
          {
            return MakeDouble(0.0);
          }

        // The char default is the zero character, matching MakeCharLocal's default.
        case SolbevanJITType_Constants.CHAR:
          {
            return MakeChar('\x0000');
          }

        // Class, interface and array kinds share the object-typed null literal rather than a null
        // typed as the specific class, interface or array.
        case SolbevanJITType_Constants.INTERFACE:
        case SolbevanJITType_Constants.CLASS:
        case SolbevanJITType_Constants.ARRAY:
          {
            return MakeNull();
          }

        // An enum kind wraps another type, so its default is the default of that underlying type,
        // found by recursion.
        case SolbevanJITType_Constants.ENUM:
          {
            SolbevanJITType underlyingType = type.GetUnderlyingType();
            return MakeDefaultValue(underlyingType);
          }

        // Type variable and void kinds also yield the null literal.
        case SolbevanJITType_Constants.VARIABLE:
        case SolbevanJITType_Constants.VOID:
          {
            return MakeNull();
          }

        // For SBYTE, USHORT, UINT, ULONG, DECIMAL and DATE, the value is asked of the native
        // interpreter instead of written here, so these defaults depend on that interpreter.
        // MakeSByteLocal and its siblings use the same calls.
        case SolbevanJITType_Constants.SBYTE:
          {
            System.SByte value_renamed = GetNativeInterpreter().GetDefaultSByte();
            return MakeSByte(value_renamed);
          }

        case SolbevanJITType_Constants.USHORT:
          {
            System.UInt16 value_renamed = GetNativeInterpreter().GetDefaultUShort();
            return MakeUShort(value_renamed);
          }

        case SolbevanJITType_Constants.UINT:
          {
            uint value_renamed = GetNativeInterpreter().GetDefaultUInt();
            return MakeUInt(value_renamed);
          }

        case SolbevanJITType_Constants.ULONG:
          {
            ulong value_renamed = GetNativeInterpreter().GetDefaultULong();
            return MakeULong(value_renamed);
          }

        case SolbevanJITType_Constants.DECIMAL:
          {
            decimal value_renamed = GetNativeInterpreter().GetDefaultDecimal();
            return MakeDecimal(value_renamed);
          }

        case SolbevanJITType_Constants.DATE:
          {
            // DATE has no fixed literal here; MakeDate wraps whatever the interpreter returns.
            System.DateTime value_renamed = GetNativeInterpreter().GetDefaultDate();
            return MakeDate(value_renamed);
          }

        // Unlisted kinds give null rather than a node. MakeLocal(local) then passes that null on
        // as the declaration's value.
        default:
          return null;

      }
    }

    /// <summary>
    /// Declaration with a default initializer, chosen by MakeDefaultValue from the local's type.
    /// For example, an int-kind local gets MakeInt(0), and a local of an unhandled kind gets null
    /// as its initializer.
    /// </summary>
    public virtual SolbevanJITLocalStat MakeLocal(SolbevanJITLocal local)
    {
      // GetType here returns a SolbevanJITType, since its result is stored as one; it is the
      // local's member, not object.GetType.
      SolbevanJITType type = local.GetType();
      SolbevanJITExpr value_renamed = MakeDefaultValue(type);
      return MakeLocal(local, value_renamed);
    }

    /// <summary>
    /// All declaration builders end here. The local and its initial value are stored together as
    /// given, and nothing here compares the value's type with the local's.
    /// </summary>
    public virtual SolbevanJITLocalStat MakeLocal(SolbevanJITLocal local, SolbevanJITExpr value_renamed)
    {
      return new SolbevanJITLocalStat(local, value_renamed);
    }

    /// <summary>
    /// Creates a fresh SolbevanJITLocal and wraps it in a declaration in one step. MakeRef on the
    /// returned declaration gives a reference that shares that local.
    /// </summary>
    public virtual SolbevanJITLocalStat MakeLocal(int modifiers, SolbevanJITType type, string name, SolbevanJITExpr value_renamed)
    {
      SolbevanJITLocal local = MakeLocal(modifiers, type, name);
      return MakeLocal(local, value_renamed);
    }

    /// <summary>
    /// Takes the local's type from the value node's own GetType, which returns a SolbevanJITType
    /// here. A null value throws at that call before any local is built.
    /// </summary>
    public virtual SolbevanJITLocalStat MakeLocal(int modifiers, string name, SolbevanJITExpr value_renamed)
    {
      SolbevanJITType type = value_renamed.GetType();
      return MakeLocal(modifiers, type, name, value_renamed);
    }

    /// <summary>
    /// Boolean locals: this node form fixes the type to reflect's boolean type, and the other
    /// overloads convert or default the value and end here.
    /// </summary>
    public virtual SolbevanJITLocalStat MakeBooleanLocal(int modifiers, string name, SolbevanJITExpr value_renamed)
    {
      SolbevanJITType type = reflect.GetBooleanType();
      return MakeLocal(modifiers, type, name, value_renamed);
    }

    /// <summary>
    /// MakeTrueLocal and MakeFalseLocal call the bool overload declared below, which wraps the
    /// value with MakeBoolean.
    /// </summary>
    public virtual SolbevanJITLocalStat MakeTrueLocal(int modifiers, string name)
    {
      return MakeBooleanLocal(modifiers, name, true);
    }

    public virtual SolbevanJITLocalStat MakeFalseLocal(int modifiers, string name)
    {
      return MakeBooleanLocal(modifiers, name, false);
    }

    /// <summary>
    /// Trace: MakeBooleanLocal(m, "flag") calls MakeFalseLocal, then MakeBooleanLocal(m, "flag",
    /// false), which builds MakeBoolean(false). That literal goes to the node overload, which ends
    /// in MakeLocal(m, boolean type, "flag", literal).
    /// </summary>
    public virtual SolbevanJITLocalStat MakeBooleanLocal(int modifiers, string name)
    {
      return MakeFalseLocal(modifiers, name);
    }

    public virtual SolbevanJITLocalStat MakeBooleanLocal(int modifiers, string name, bool value_renamed)
    {
      SolbevanJITExpr valueExpr = MakeBoolean(value_renamed);
      return MakeBooleanLocal(modifiers, name, valueExpr);
    }

    /// <summary>
    /// Byte locals: the node form fixes reflect's byte type; the two overloads below supply a byte
    /// literal.
    /// </summary>
    public virtual SolbevanJITLocalStat MakeByteLocal(int modifiers, string name, SolbevanJITExpr value_renamed)
    {
      SolbevanJITType type = reflect.GetByteType();
      return MakeLocal(modifiers, type, name, value_renamed);
    }

    /// <summary>
    /// Casting 0 to byte selects the byte overload, giving a byte-typed 0 literal rather than an
    /// int one.
    /// </summary>
    public virtual SolbevanJITLocalStat MakeByteLocal(int modifiers, string name)
    {
      return MakeByteLocal(modifiers, name, unchecked((byte)0));
    }

    public virtual SolbevanJITLocalStat MakeByteLocal(int modifiers, string name, byte value_renamed)
    {
      SolbevanJITExpr valueExpr = MakeByte(value_renamed);
      return MakeByteLocal(modifiers, name, valueExpr);
    }

    public virtual SolbevanJITLocalStat MakeShortLocal(int modifiers, string name, SolbevanJITExpr value_renamed)
    {
      SolbevanJITType type = reflect.GetShortType();
      return MakeLocal(modifiers, type, name, value_renamed);
    }

    /// <summary>
    /// The short cast likewise selects the short overload, so the default is a short-typed 0.
    /// </summary>
    public virtual SolbevanJITLocalStat MakeShortLocal(int modifiers, string name)
    {
      return MakeShortLocal(modifiers, name, unchecked((short)0));
    }

    public virtual SolbevanJITLocalStat MakeShortLocal(int modifiers, string name, short value_renamed)
    {
      SolbevanJITExpr valueExpr = MakeShort(value_renamed);
      return MakeShortLocal(modifiers, name, valueExpr);
    }

    public virtual SolbevanJITLocalStat MakeIntLocal(int modifiers, string name, SolbevanJITExpr value_renamed)
    {
      SolbevanJITType type = reflect.GetIntType();
      return MakeLocal(modifiers, type, name, value_renamed);
    }

    /// <summary>
    /// The bare 0 is an int constant, so the int overload below is chosen and builds MakeInt(0).
    /// </summary>
    public virtual SolbevanJITLocalStat MakeIntLocal(int modifiers, string name)
    {
      return MakeIntLocal(modifiers, name, 0);
    }

    public virtual SolbevanJITLocalStat MakeIntLocal(int modifiers, string name, int value_renamed)
    {
      SolbevanJITExpr valueExpr = MakeInt(value_renamed);
      return MakeIntLocal(modifiers, name, valueExpr);
    }

    public virtual SolbevanJITLocalStat MakeLongLocal(int modifiers, string name, SolbevanJITExpr value_renamed)
    {
      SolbevanJITType type = reflect.GetLongType();
      return MakeLocal(modifiers, type, name, value_renamed);
    }

    /// <summary>
    /// The default is a long-typed 0 literal, built through the long overload and MakeLong.
    /// </summary>
    public virtual SolbevanJITLocalStat MakeLongLocal(int modifiers, string name)
    {
      return MakeLongLocal(modifiers, name, ((long)(0)));
    }

    public virtual SolbevanJITLocalStat MakeLongLocal(int modifiers, string name, long value_renamed)
    {
      SolbevanJITExpr valueExpr = MakeLong(value_renamed);
      return MakeLongLocal(modifiers, name, valueExpr);
    }

    public virtual SolbevanJITLocalStat MakeFloatLocal(int modifiers, string name, SolbevanJITExpr value_renamed)
    {
      SolbevanJITType type = reflect.GetFloatType();
      return MakeLocal(modifiers, type, name, value_renamed);
    }

    /// <summary>
    /// 0.0f selects the float overload, while the double sibling's 0.0 selects the double one.
    /// </summary>
    public virtual SolbevanJITLocalStat MakeFloatLocal(int modifiers, string name)
    {
      return MakeFloatLocal(modifiers, name, 0.0f);
    }

    public virtual SolbevanJITLocalStat MakeFloatLocal(int modifiers, string name, float value_renamed)
    {
      SolbevanJITExpr valueExpr = MakeFloat(value_renamed);
      return MakeFloatLocal(modifiers, name, valueExpr);
    }

    public virtual SolbevanJITLocalStat MakeDoubleLocal(int modifiers, string name, SolbevanJITExpr value_renamed)
    {
      SolbevanJITType type = reflect.GetDoubleType();
      return MakeLocal(modifiers, type, name, value_renamed);
    }

    public virtual SolbevanJITLocalStat MakeDoubleLocal(int modifiers, string name)
    {
      return MakeDoubleLocal(modifiers, name, 0.0);
    }

    public virtual SolbevanJITLocalStat MakeDoubleLocal(int modifiers, string name, double value_renamed)
    {
      SolbevanJITExpr valueExpr = MakeDouble(value_renamed);
      return MakeDoubleLocal(modifiers, name, valueExpr);
    }

    public virtual SolbevanJITLocalStat MakeCharLocal(int modifiers, string name, SolbevanJITExpr value_renamed)
    {
      SolbevanJITType type = reflect.GetCharType();
      return MakeLocal(modifiers, type, name, value_renamed);
    }

    /// <summary>
    /// Defaults to the zero character through the char overload.
    /// </summary>
    public virtual SolbevanJITLocalStat MakeCharLocal(int modifiers, string name)
    {
      return MakeCharLocal(modifiers, name, '\x0000');
    }

    public virtual SolbevanJITLocalStat MakeCharLocal(int modifiers, string name, char value_renamed)
    {
      SolbevanJITExpr valueExpr = MakeChar(value_renamed);
      return MakeCharLocal(modifiers, name, valueExpr);
    }

    public virtual SolbevanJITLocalStat MakeSByteLocal(int modifiers, string name, SolbevanJITExpr value_renamed)
    {
      SolbevanJITType type = reflect.GetSByteType();
      return MakeLocal(modifiers, type, name, value_renamed);
    }

    /// <summary>
    /// The byte, short, int, long, float, double and char locals write their defaults as literals
    /// here. The sbyte, unsigned and decimal locals instead take theirs from the native
    /// interpreter, the same values MakeDefaultValue uses for those kinds.
    /// </summary>
    public virtual SolbevanJITLocalStat MakeSByteLocal(int modifiers, string name)
    {
      System.SByte value_renamed = GetNativeInterpreter().GetDefaultSByte();
      return MakeSByteLocal(modifiers, name, value_renamed);
    }

    public virtual SolbevanJITLocalStat MakeSByteLocal(int modifiers, string name, System.SByte value_renamed)
    {
      SolbevanJITExpr valueExpr = MakeSByte(value_renamed);
      return MakeSByteLocal(modifiers, name, valueExpr);
    }

    public virtual SolbevanJITLocalStat MakeUShortLocal(int modifiers, string name, SolbevanJITExpr value_renamed)
    {
      SolbevanJITType type = reflect.GetUShortType();
      return MakeLocal(modifiers, type, name, value_renamed);
    }

    /// <summary>
    /// Default from GetDefaultUShort on the native interpreter, looked up again on each call.
    /// </summary>
    public virtual SolbevanJITLocalStat MakeUShortLocal(int modifiers, string name)
    {
      System.UInt16 value_renamed = GetNativeInterpreter().GetDefaultUShort();
      return MakeUShortLocal(modifiers, name, value_renamed);
    }

    public virtual SolbevanJITLocalStat MakeUShortLocal(int modifiers, string name, System.UInt16 value_renamed)
    {
      SolbevanJITExpr valueExpr = MakeUShort(value_renamed);
      return MakeUShortLocal(modifiers, name, valueExpr);
    }

    public virtual SolbevanJITLocalStat MakeUIntLocal(int modifiers, string name, SolbevanJITExpr value_renamed)
    {
      SolbevanJITType type = reflect.GetUIntType();
      return MakeLocal(modifiers, type, name, value_renamed);
    }

    public virtual SolbevanJITLocalStat MakeUIntLocal(int modifiers, string name)
    {
      uint value_renamed = GetNativeInterpreter().GetDefaultUInt();
      return MakeUIntLocal(modifiers, name, value_renamed);
    }

    public virtual SolbevanJITLocalStat MakeUIntLocal(int modifiers, string name, uint value_renamed)
    {
      SolbevanJITExpr valueExpr = MakeUInt(value_renamed);
      return MakeUIntLocal(modifiers, name, valueExpr);
    }

    public virtual SolbevanJITLocalStat MakeULongLocal(int modifiers, string name, SolbevanJITExpr value_renamed)
    {
      SolbevanJITType type = reflect.GetULongType();
      return MakeLocal(modifiers, type, name, value_renamed);
    }

    public virtual SolbevanJITLocalStat MakeULongLocal(int modifiers, string name)
    {
      ulong value_renamed = GetNativeInterpreter().GetDefaultULong();
      return MakeULongLocal(modifiers, name, value_renamed);
    }

    public virtual SolbevanJITLocalStat MakeULongLocal(int modifiers, string name, ulong value_renamed)
    {
      SolbevanJITExpr valueExpr = MakeULong(value_renamed);
      return MakeULongLocal(modifiers, name, valueExpr);
    }

    public virtual SolbevanJITLocalStat MakeDecimalLocal(int modifiers, string name, SolbevanJITExpr value_renamed)
    {
      SolbevanJITType type = reflect.GetDecimalType();
      return MakeLocal(modifiers, type, name, value_renamed);
    }

    /// <summary>
    /// The decimal default also comes from the interpreter, not from a literal 0m written here.
    /// </summary>
    public virtual SolbevanJITLocalStat MakeDecimalLocal(int modifiers, string name)
    {
      decimal value_renamed = GetNativeInterpreter().GetDefaultDecimal();
      return MakeDecimalLocal(modifiers, name, value_renamed);
    }

    public virtual SolbevanJITLocalStat MakeDecimalLocal(int modifiers, string name, decimal value_renamed)
    {
      SolbevanJITExpr valueExpr = MakeDecimal(value_renamed);
      return MakeDecimalLocal(modifiers, name, valueExpr);
    }

    /// <summary>
    /// Object locals have only the node form; there is no default-value or primitive overload.
    /// </summary>
    public virtual SolbevanJITLocalStat MakeObjectLocal(int modifiers, string name, SolbevanJITExpr value_renamed)
    {
      SolbevanJITType type = reflect.GetObjectType();
      return MakeLocal(modifiers, type, name, value_renamed);
    }

    public virtual SolbevanJITLocalStat MakeStringLocal(int modifiers, string name, SolbevanJITExpr value_renamed)
    {
      SolbevanJITType type = reflect.GetStringType();
      return MakeLocal(modifiers, type, name, value_renamed);
    }

    /// <summary>
    /// The default is MakeNull's object-typed null literal, while the local itself gets reflect's
    /// string type.
    /// </summary>
    public virtual SolbevanJITLocalStat MakeStringLocal(int modifiers, string name)
    {
      SolbevanJITExpr value_renamed = MakeNull();
      return MakeStringLocal(modifiers, name, value_renamed);
    }

    /// <summary>
    /// Wraps the string through MakeString. A null string here yields a string-typed literal rather
    /// than MakeNull's object-typed one.
    /// </summary>
    public virtual SolbevanJITLocalStat MakeStringLocal(int modifiers, string name, string value_renamed)
    {
      SolbevanJITExpr valueExpr = MakeString(value_renamed);
      return MakeStringLocal(modifiers, name, valueExpr);
    }

    /// <summary>
    /// Null-initialized local of any type; the initializer is object-typed whatever type is.
    /// </summary>
    public virtual SolbevanJITLocalStat MakeNullLocal(int modifiers, SolbevanJITType type, string name)
    {
      SolbevanJITExpr value_renamed = MakeNull();
      return MakeLocal(modifiers, type, name, value_renamed);
    }

    /// <summary>
    /// Binds the local to value_renamed in the new node, then appends each expression in array
    /// order. With no expressions the let holds only the binding, and a null array is skipped.
    /// </summary>
    public virtual SolbevanJITLetExpr MakeLet(SolbevanJITLocal local, SolbevanJITExpr value_renamed, params SolbevanJITExpr[] expressions)
    {
      SolbevanJITLetExpr expr = new SolbevanJITLetExpr(local, value_renamed);
      if (expressions != null)
      {
        foreach (SolbevanJITExpr expression in expressions)
        {
          expr.AddExpression(expression);
        }
      }
      return expr;
    }

    /// <summary>
    /// Statement-bodied let. This two-argument form passes no body, while the three-argument form
    /// below passes body to the constructor.
    /// </summary>
    public virtual SolbevanJITLetStatExpr MakeLetStat(SolbevanJITLocal local, SolbevanJITExpr value_renamed)
    {
      return new SolbevanJITLetStatExpr(local, value_renamed);
    }

    public virtual SolbevanJITLetStatExpr MakeLetStat(SolbevanJITLocal local, SolbevanJITExpr value_renamed, SolbevanJITStat body)
    {
      return new SolbevanJITLetStatExpr(local, value_renamed, body);
    }

    /// <summary>
    /// Creates an empty block, then appends the statements in order. MakeBlock() with no arguments
    /// gives an empty block, and a null array is skipped.
    /// </summary>
    public virtual SolbevanJITBlockStat MakeBlock(params SolbevanJITStat[] statements)
    {
      SolbevanJITBlockStat statement = new SolbevanJITBlockStat();
      if (statements != null)
      {
        foreach (SolbevanJITStat s in statements)
        {
          statement.AddStatement(s);
        }
      }
      return statement;
    }

    /// <summary>
    /// Empty if statement; the overloads below fill in the parts.
    /// </summary>
    public virtual SolbevanJITIfStat MakeIf()
    {
      return new SolbevanJITIfStat();
    }

    /// <summary>
    /// Sets the test, then part and else part in that order on a fresh statement from MakeIf(). The
    /// two-part overload below never calls SetElse.
    /// </summary>
    public virtual SolbevanJITIfStat MakeIf(SolbevanJITExpr test, SolbevanJITStat thenPart, SolbevanJITStat elsePart)
    {
      SolbevanJITIfStat statement = this.MakeIf();
      statement.SetTest(test);
      statement.SetThen(thenPart);
      statement.SetElse(elsePart);
      return statement;
    }

    public virtual SolbevanJITIfStat MakeIf(SolbevanJITExpr test, SolbevanJITStat thenPart)
    {
      SolbevanJITIfStat statement = this.MakeIf();
      statement.SetTest(test);
      statement.SetThen(thenPart);
      return statement;
    }

    public virtual SolbevanJITSwitchStat MakeSwitch()
    {
      return new SolbevanJITSwitchStat();
    }

    /// <summary>
    /// Case nodes are built apart from the switch; this factory adds them to no
    /// SolbevanJITSwitchStat.
    /// </summary>
    public virtual SolbevanJITSwitchStat.Case MakeCase()
    {
      return new SolbevanJITSwitchStat.Case();
    }

    /// <summary>
    /// The case value and body are passed to the constructor as given; neither is converted or
    /// checked here.
    /// </summary>
    public virtual SolbevanJITSwitchStat.Case MakeCase(SolbevanJITExpr value_renamed, SolbevanJITStat body)
    {
      return new SolbevanJITSwitchStat.Case(value_renamed, body);
    }

    public virtual SolbevanJITWhileStat MakeWhile()
    {
      return new SolbevanJITWhileStat();
    }

    /// <summary>
    /// The test is set before the body on a fresh loop from MakeWhile().
    /// </summary>
    public virtual SolbevanJITWhileStat MakeWhile(SolbevanJITExpr test, SolbevanJITStat body)
    {
      SolbevanJITWhileStat statement = this.MakeWhile();
      statement.SetTest(test);
      statement.SetBody(body);
      return statement;
    }

    public virtual SolbevanJITForStat MakeFor()
    {
      return new SolbevanJITForStat();
    }

    /// <summary>
    /// Single-local form: adds the one declaration, sets the test, adds the one iterator and sets
    /// the body. Unlike the array form it adds no initializer expressions, and it passes the local
    /// and the iterator on even when they are null.
    /// </summary>
    public virtual SolbevanJITForStat MakeFor(SolbevanJITLocalStat local, SolbevanJITExpr test, SolbevanJITExpr iterator, SolbevanJITStat body)
    {
      SolbevanJITForStat statement = this.MakeFor();
      statement.AddLocal(local);
      statement.SetTest(test);
      statement.AddIterator(iterator);
      statement.SetBody(body);
      return statement;
    }

    /// <summary>
    /// Array form: null locals, initializers or iterators arrays are skipped; otherwise each
    /// element is added in order. Locals are added before initializers, and the test and body are
    /// set even when null.
    /// </summary>
    public virtual SolbevanJITForStat MakeFor(SolbevanJITLocalStat[] locals, SolbevanJITExpr[] initializers, SolbevanJITExpr test, SolbevanJITExpr[] iterators, SolbevanJITStat body)
    {
      SolbevanJITForStat statement = this.MakeFor();
      if (locals != null)
      {
        foreach (SolbevanJITLocalStat local in locals)
        {
          statement.AddLocal(local);
        }
      }
      if (initializers != null)
      {
        foreach (SolbevanJITExpr initializer in initializers)
        {
          statement.AddInitializer(initializer);
        }
      }
      statement.SetTest(test);
      if (iterators != null)
      {
        foreach (SolbevanJITExpr iterator in iterators)
        {
          statement.AddIterator(iterator);
        }
      }
      statement.SetBody(body);
      return statement;
    }

    public virtual SolbevanJITForeachStat MakeForeach()
    {
      return new SolbevanJITForeachStat();
    }

    /// <summary>
    /// Sets the local, collection and body on a fresh statement from MakeForeach(), in that order.
    /// </summary>
    public virtual SolbevanJITForeachStat MakeForeach(SolbevanJITLocal local, SolbevanJITExpr collection, SolbevanJITStat body)
    {
      SolbevanJITForeachStat statement = this.MakeForeach();
      statement.SetLocal(local);
      statement.SetCollection(collection);
      statement.SetBody(body);
      return statement;
    }

    public virtual SolbevanJITBreakStat MakeBreak()
    {
      // The explicit cast selects the SolbevanJITStat overload. A null target means the break is not
      // bound to a specific statement.
      return MakeBreak((SolbevanJITStat)null);
    }

    /// <summary>
    /// MakeContinue and MakeTarget have the same pair of overloads, with the parameterless form
    /// passing a null statement.
    /// </summary>
    public virtual SolbevanJITBreakStat MakeBreak(SolbevanJITStat target)
    {
      return new SolbevanJITBreakStat(target);
    }

    public virtual SolbevanJITContinueStat MakeContinue()
    {
      return MakeContinue((SolbevanJITStat)null);
    }

    public virtual SolbevanJITContinueStat MakeContinue(SolbevanJITStat target)
    {
      return new SolbevanJITContinueStat(target);
    }

    public virtual SolbevanJITTargetStat MakeTarget()
    {
      return MakeTarget((SolbevanJITStat)null);
    }

    public virtual SolbevanJITTargetStat MakeTarget(SolbevanJITStat statement)
    {
      return new SolbevanJITTargetStat(statement);
    }

    /// <summary>
    /// Return with an explicit type. MakeReturn() uses this with a null value and reflect's void
    /// type.
    /// </summary>
    public virtual SolbevanJITReturnStat MakeReturn(SolbevanJITExpr value_renamed, SolbevanJITType type)
    {
      return new SolbevanJITReturnStat(value_renamed, type);
    }

    /// <summary>
    /// Method-bound return: the primitive overloads below wrap their value with the matching
    /// literal builder, then call this one. Example: MakeReturn(5, m) binds the int overload,
    /// builds MakeInt(5) and returns a statement from that literal and m.
    /// </summary>
    public virtual SolbevanJITReturnStat MakeReturn(SolbevanJITExpr value_renamed, SolbevanJITMethod method)
    {
      return new SolbevanJITReturnStat(value_renamed, method);
    }

    public virtual SolbevanJITReturnStat MakeReturn(bool value_renamed, SolbevanJITMethod method)
    {
      SolbevanJITExpr valueExpr = MakeBoolean(value_renamed);
      return MakeReturn(valueExpr, method);
    }

    public virtual SolbevanJITReturnStat MakeReturn(byte value_renamed, SolbevanJITMethod method)
    {
      SolbevanJITExpr valueExpr = MakeByte(value_renamed);
      return MakeReturn(valueExpr, method);
    }

    public virtual SolbevanJITReturnStat MakeReturn(short value_renamed, SolbevanJITMethod method)
    {
      SolbevanJITExpr valueExpr = MakeShort(value_renamed);
      return MakeReturn(valueExpr, method);
    }

    public virtual SolbevanJITReturnStat MakeReturn(int value_renamed, SolbevanJITMethod method)
    {
      SolbevanJITExpr valueExpr = MakeInt(value_renamed);
      return MakeReturn(valueExpr, method);
    }

    public virtual SolbevanJITReturnStat MakeReturn(long value_renamed, SolbevanJITMethod method)
    {
      SolbevanJITExpr valueExpr = MakeLong(value_renamed);
      return MakeReturn(valueExpr, method);
    }

    public virtual SolbevanJITReturnStat MakeReturn(float value_renamed, SolbevanJITMethod method)
    {
      SolbevanJITExpr valueExpr = MakeFloat(value_renamed);
      return MakeReturn(valueExpr, method);
    }

    public virtual SolbevanJITReturnStat MakeReturn(double value_renamed, SolbevanJITMethod method)
    {
      SolbevanJITExpr valueExpr = MakeDouble(value_renamed);
      return MakeReturn(valueExpr, method);
    }

    public virtual SolbevanJITReturnStat MakeReturn(char value_renamed, SolbevanJITMethod method)
    {
      SolbevanJITExpr valueExpr = MakeChar(value_renamed);
      return MakeReturn(valueExpr, method);
    }

    public virtual SolbevanJITReturnStat MakeReturn(System.SByte value_renamed, SolbevanJITMethod method)
    {
      SolbevanJITExpr valueExpr = MakeSByte(value_renamed);
      return MakeReturn(valueExpr, method);
    }

    public virtual SolbevanJITReturnStat MakeReturn(System.UInt16 value_renamed, SolbevanJITMethod method)
    {
      SolbevanJITExpr valueExpr = MakeUShort(value_renamed);
      return MakeReturn(valueExpr, method);
    }

    /// <summary>
    /// Declared with System.UInt32, which is the same type as uint, so a value like 5u binds here
    /// and goes through MakeUInt.
    /// </summary>
    public virtual SolbevanJITReturnStat MakeReturn(System.UInt32 value_renamed, SolbevanJITMethod method)
    {
      SolbevanJITExpr valueExpr = MakeUInt(value_renamed);
      return MakeReturn(valueExpr, method);
    }

    public virtual SolbevanJITReturnStat MakeReturn(ulong value_renamed, SolbevanJITMethod method)
    {
      SolbevanJITExpr valueExpr = MakeULong(value_renamed);
      return MakeReturn(valueExpr, method);
    }

    public virtual SolbevanJITReturnStat MakeReturn(decimal value_renamed, SolbevanJITMethod method)
    {
      SolbevanJITExpr valueExpr = MakeDecimal(value_renamed);
      return MakeReturn(valueExpr, method);
    }

    /// <summary>
    /// The string value is wrapped by MakeString. MakeReturnNull uses the object-typed null literal
    /// instead.
    /// </summary>
    public virtual SolbevanJITReturnStat MakeReturn(string value_renamed, SolbevanJITMethod method)
    {
      SolbevanJITExpr valueExpr = MakeString(value_renamed);
      return MakeReturn(valueExpr, method);
    }

    public virtual SolbevanJITReturnStat MakeReturnNull(SolbevanJITMethod method)
    {
      SolbevanJITExpr valueExpr = MakeNull();
      return MakeReturn(valueExpr, method);
    }

    /// <summary>
    /// Return with no value expression, built from the method alone. The constructor overload below
    /// does the same for a constructor.
    /// </summary>
    public virtual SolbevanJITReturnStat MakeReturn(SolbevanJITMethod method)
    {
      return new SolbevanJITReturnStat(method);
    }

    public virtual SolbevanJITReturnStat MakeReturn(SolbevanJITConstructor constructor)
    {
      return new SolbevanJITReturnStat(constructor);
    }

    /// <summary>
    /// Value-less return typed as void through reflect, built with the (value, type) constructor
    /// rather than the method-bound one.
    /// </summary>
    public virtual SolbevanJITReturnStat MakeReturn()
    {
      SolbevanJITType type = reflect.GetVoidType();
      return MakeReturn((SolbevanJITExpr)null, type);
    }

    /// <summary>
    /// Try and catch nodes are each built empty; nothing here links a catch to a try.
    /// </summary>
    public virtual SolbevanJITTryStat MakeTry()
    {
      return new SolbevanJITTryStat();
    }

    public virtual SolbevanJITTryStat.Catch MakeCatch()
    {
      return new SolbevanJITTryStat.Catch();
    }

    /// <summary>
    /// Wraps the exception expression as given, with no type lookup through reflect.
    /// </summary>
    public virtual SolbevanJITThrowStat MakeThrow(SolbevanJITExpr exception)
    {
      return new SolbevanJITThrowStat(exception);
    }
  }
}
