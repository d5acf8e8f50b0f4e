/*
 * Evaluates the ordered comparisons <=, > and >= between a constant of one numeric type and the
 * result of another expression. The class's type field and its typed value fields (byteValue,
 * intValue and the rest) act as one shared result register. Each method first evaluates the other
 * expression, which leaves its tag and value in those fields. It then switches on the tag,
 * compares the constant with the matching field using C#'s own numeric promotions, and writes the
 * answer to booleanValue with type set to BOOLEAN. Pairs for which C# defines no comparison, such
 * as a ulong against a signed integer or a decimal against a double, throw
 * InvalidOperationException, and a result should be read before the next Evaluate call can replace
 * it.
 */
using ILOG.CoreRuleEngine.Jit.Lang;
using System;

namespace ILOG.CoreRuleEngine.Jit.Vm
{
    internal partial class SolbevanJITCSharpInterpreter : SolbevanJITNativeInterpreter, SolbevanJITExprVisitor, SolbevanJITMutableExprVisitor
    {
        /// <summary>
        /// Compares the unsigned constant with the value of another expression, i &lt;= value, and
        /// leaves the result in booleanValue with type set to BOOLEAN. Evaluate must run first
        /// because it overwrites the shared type and value fields, and the switch reads them
        /// afterwards. Any result type not listed sets type to VARIABLE and does not change
        /// booleanValue.
        /// </summary>
        void EvaluateUILE(uint i, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {
                case BYTE:
                    type = BOOLEAN;
                    booleanValue = i <= byteValue;
                    return;

                // uint and int both convert to long, so i = 5 with intValue = -1 compares 5 <= -1,
                // which is false; the negative value is not reinterpreted as a large unsigned
                // number.
                case INT:
                    type = BOOLEAN;
                    booleanValue = i <= intValue;
                    return;

                case LONG:
                    type = BOOLEAN;
                    booleanValue = i <= longValue;
                    return;

                // i converts to float, which holds 24 bits of precision, so i = 16777217 becomes
                // 16777216 and i <= 16777216f is true even though the exact values differ.
                case FLOAT:
                    type = BOOLEAN;
                    booleanValue = i <= floatValue;
                    return;

                case DOUBLE:
                    type = BOOLEAN;
                    booleanValue = i <= doubleValue;
                    return;

                case SHORT:
                    type = BOOLEAN;
                    booleanValue = i <= shortValue;
                    return;

                case SBYTE:
                    type = BOOLEAN;
                    booleanValue = i <= sbyteValue;
                    return;

                case USHORT:
                    type = BOOLEAN;
                    booleanValue = i <= ushortValue;
                    return;

                case UINT:
                    type = BOOLEAN;
                    booleanValue = i <= uintValue;
                    return;

                // uint widens to ulong, so this comparison stays exact across the whole unsigned
                // range.
                case ULONG:
                    type = BOOLEAN;
                    booleanValue = i <= ulongValue;
                    return;

                // uint converts to decimal exactly, so no rounding enters this case.
                case DECIMAL:
                    type = BOOLEAN;
                    booleanValue = i <= decimalValue;
                    return;

                // A char compares by its UTF-16 code unit, so i = 65 against 'A' is true and
                // against '@' (64) is false.
                case CHAR:
                    type = BOOLEAN;
                    booleanValue = i <= charValue;
                    return;
                default:
                    type = VARIABLE;
                    // VARIABLE marks the result as unusable; booleanValue keeps whatever it held
                    // before.
                    return;
            }

        }

        /// <summary>
        /// Compares an unsigned long constant with another expression's value, l &lt;= value, and
        /// stores the outcome as BOOLEAN. Unlike EvaluateUILE, int, long, short and sbyte results
        /// throw InvalidOperationException because C# has no &lt;= between ulong and a signed
        /// integer type. Byte, ushort, uint, char, float, double, ulong and decimal results compare
        /// normally, and any other tag gives VARIABLE without touching booleanValue.
        /// </summary>
        void EvaluateUJLE(ulong l, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {
                // C# rejects ulong <= int as ambiguous, so this signed case has no comparison to
                // perform and throws; type keeps the operand's INT tag.
                case INT:
                    throw new InvalidOperationException();

                case BYTE:
                    type = BOOLEAN;
                    booleanValue = l <= byteValue;
                    return;

                case LONG:
                    throw new InvalidOperationException();

                // l converts to float, so large values round: ulong.MaxValue becomes 2^64 as a
                // float before it is compared.
                case FLOAT:
                    type = BOOLEAN;
                    booleanValue = l <= floatValue;
                    return;

                // l converts to double, which keeps 53 bits, so values above 2^53 may round before
                // the comparison.
                case DOUBLE:
                    type = BOOLEAN;
                    booleanValue = l <= doubleValue;
                    return;

                case SHORT:
                    throw new InvalidOperationException();

                case SBYTE:
                    throw new InvalidOperationException();

                case USHORT:
                    type = BOOLEAN;
                    booleanValue = l <= ushortValue;
                    return;

                case UINT:
                    type = BOOLEAN;
                    booleanValue = l <= uintValue;
                    return;

                case ULONG:
                    type = BOOLEAN;
                    booleanValue = l <= ulongValue;
                    return;

                // decimal covers the full ulong range, so l converts exactly here.
                case DECIMAL:
                    type = BOOLEAN;
                    booleanValue = l <= decimalValue;
                    return;

                case CHAR:
                    type = BOOLEAN;
                    booleanValue = l <= charValue;
                    return;

                // Tags outside the listed kinds give VARIABLE, and booleanValue keeps its earlier
                // value.
                default:
                    type = VARIABLE;
                    return;
            }
        }

        /// <summary>
        /// Compares a decimal constant with the value of another expression, d &lt;= value, and
        /// stores the result as BOOLEAN. A double result throws, and any unlisted type gives VARIABLE.
        /// </summary>
        void EvaluateDELE(decimal d, SolbevanJITExpr ilxjitexpr)
        {
            // decimal has implicit conversions from every integer type and from char, so those
            // cases below compare exactly with no rounding.
            Evaluate(ilxjitexpr);
            switch (type)
            {
                case SBYTE:
                    type = BOOLEAN;
                    booleanValue = d <= sbyteValue;
                    return;

                case SHORT:
                    type = BOOLEAN;
                    booleanValue = d <= shortValue;
                    return;

                case INT:
                    type = BOOLEAN;
                    booleanValue = d <= intValue;
                    return;

                case LONG:
                    type = BOOLEAN;
                    booleanValue = d <= longValue;
                    return;

                case FLOAT:
                    type = BOOLEAN;
                    // float has no implicit conversion to decimal, so the value is cast
                    // explicitly. The cast throws OverflowException when floatValue is NaN, an
                    // infinity or outside decimal's range, and it keeps about seven significant
                    // digits, so 0.1f becomes 0.1 before d is compared.
                    booleanValue = d <= (decimal)floatValue;
                    return;

                case DOUBLE:
                    // There is no implicit conversion between decimal and double, and this case is
                    // not cast as FLOAT is, so it throws with type still DOUBLE.
                    throw new InvalidOperationException();

                case BYTE:
                    type = BOOLEAN;
                    booleanValue = d <= byteValue;
                    return;

                case USHORT:
                    type = BOOLEAN;
                    booleanValue = d <= ushortValue;
                    return;

                case UINT:
                    type = BOOLEAN;
                    booleanValue = d <= uintValue;
                    return;

                case ULONG:
                    type = BOOLEAN;
                    booleanValue = d <= ulongValue;
                    return;

                case DECIMAL:
                    type = BOOLEAN;
                    booleanValue = d <= decimalValue;
                    return;

                case CHAR:
                    type = BOOLEAN;
                    booleanValue = d <= charValue;
                    return;

                default:
                    type = VARIABLE;
                    return;
            }
        }

        /// <summary>
        /// Evaluates firstValue &gt; value, with firstValue as an int constant and value as the
        /// other expression's result, and stores the result as BOOLEAN. A ulong result throws, and
        /// any unlisted type gives VARIABLE.
        /// </summary>
        void EvaluateIGT(int firstValue, SolbevanJITExpr second)
        {
            Evaluate(second);
            switch (type)
            {
                case BYTE:
                    type = BOOLEAN;
                    booleanValue = firstValue > byteValue;
                    return;

                case SHORT:
                    type = BOOLEAN;
                    booleanValue = firstValue > shortValue;
                    return;

                case INT:
                    type = BOOLEAN;
                    booleanValue = firstValue > intValue;
                    return;

                // int widens to long, so firstValue = 3 against longValue = 5000000000 gives false
                // without overflow.
                case LONG:
                    type = BOOLEAN;
                    booleanValue = firstValue > longValue;
                    return;

                // firstValue converts to float, rounding magnitudes above 2^24: 16777217 becomes
                // 16777216, so against floatValue = 16777216f the result is false.
                case FLOAT:
                    type = BOOLEAN;
                    booleanValue = firstValue > floatValue;
                    return;

                case DOUBLE:
                    type = BOOLEAN;
                    booleanValue = firstValue > doubleValue;
                    return;

                case SBYTE:
                    type = BOOLEAN;
                    booleanValue = firstValue > sbyteValue;
                    return;

                case USHORT:
                    type = BOOLEAN;
                    booleanValue = firstValue > ushortValue;
                    return;

                // int and uint both convert to long, so firstValue = -1 against uintValue = 1
                // compares -1 > 1, which is false.
                case UINT:
                    type = BOOLEAN;
                    booleanValue = firstValue > uintValue;
                    return;

                case ULONG:
                    type = BOOLEAN;
                    // C# has no > between int and ulong, so this case throws. A caller that
                    // catches the exception finds type already BOOLEAN and booleanValue unchanged.
                    throw new InvalidOperationException();

                case DECIMAL:
                    type = BOOLEAN;
                    booleanValue = firstValue > decimalValue;
                    return;

                case CHAR:
                    type = BOOLEAN;
                    booleanValue = firstValue > charValue;
                    return;

                default:
                    type = VARIABLE;
                    return;
            }
        }

        /// <summary>
        /// Performs the same comparison as EvaluateIGT with a long constant. Each operand widens to
        /// long or converts to float, double or decimal as C# promotes it. A ulong result throws
        /// after type becomes BOOLEAN, and unlisted tags give VARIABLE.
        /// </summary>
        void EvaluateJGT(long firstValue, SolbevanJITExpr second)
        {
            Evaluate(second);
            switch (type)
            {
                case BYTE:
                    type = BOOLEAN;
                    booleanValue = firstValue > byteValue;
                    return;

                case SHORT:
                    type = BOOLEAN;
                    booleanValue = firstValue > shortValue;
                    return;

                case INT:
                    type = BOOLEAN;
                    booleanValue = firstValue > intValue;
                    return;

                case LONG:
                    type = BOOLEAN;
                    booleanValue = firstValue > longValue;
                    return;

                // firstValue converts to float, keeping 24 bits, so long values above 16777216 may
                // round before they are compared.
                case FLOAT:
                    type = BOOLEAN;
                    booleanValue = firstValue > floatValue;
                    return;

                case DOUBLE:
                    type = BOOLEAN;
                    booleanValue = firstValue > doubleValue;
                    return;

                case SBYTE:
                    type = BOOLEAN;
                    booleanValue = firstValue > sbyteValue;
                    return;

                case USHORT:
                    type = BOOLEAN;
                    booleanValue = firstValue > ushortValue;
                    return;

                // uint widens to long, so every pair here compares exactly.
                case UINT:
                    type = BOOLEAN;
                    booleanValue = firstValue > uintValue;
                    return;

                case ULONG:
                    type = BOOLEAN;
                    throw new InvalidOperationException();

                // long converts to decimal exactly.
                case DECIMAL:
                    type = BOOLEAN;
                    booleanValue = firstValue > decimalValue;
                    return;

                case CHAR:
                    type = BOOLEAN;
                    booleanValue = firstValue > charValue;
                    return;

                default:
                    type = VARIABLE;
                    return;
            }
        }

        /// <summary>
        /// Evaluates firstValue &gt; value with a float constant. Every integer and char result
        /// converts to float, and a double result widens firstValue to double. A decimal result
        /// throws because C# defines no comparison between float and decimal, and unlisted tags
        /// give VARIABLE.
        /// </summary>
        void EvaluateFGT(float firstValue, SolbevanJITExpr second)
        {
            // If firstValue or the operand is NaN, every numeric case below yields false, since
            // any ordered comparison with NaN is false.
            Evaluate(second);
            switch (type)
            {
                case BYTE:
                    type = BOOLEAN;
                    booleanValue = firstValue > byteValue;
                    return;

                case SHORT:
                    type = BOOLEAN;
                    booleanValue = firstValue > shortValue;
                    return;

                case INT:
                    type = BOOLEAN;
                    booleanValue = firstValue > intValue;
                    return;

                case LONG:
                    type = BOOLEAN;
                    // longValue converts to float: 16777217 becomes 16777216, so firstValue =
                    // 16777216f gives false.
                    booleanValue = firstValue > longValue;
                    return;

                case FLOAT:
                    type = BOOLEAN;
                    booleanValue = firstValue > floatValue;
                    return;

                // firstValue widens to double exactly while doubleValue keeps full precision, so
                // 0.1f > 0.1 is true because 0.1f is slightly larger than the double 0.1.
                case DOUBLE:
                    type = BOOLEAN;
                    booleanValue = firstValue > doubleValue;
                    return;

                case SBYTE:
                    type = BOOLEAN;
                    booleanValue = firstValue > sbyteValue;
                    return;

                case USHORT:
                    type = BOOLEAN;
                    booleanValue = firstValue > ushortValue;
                    return;

                case UINT:
                    type = BOOLEAN;
                    booleanValue = firstValue > uintValue;
                    return;

                // ulongValue converts to float, so unlike the int and long methods this case
                // compares instead of throwing.
                case ULONG:
                    type = BOOLEAN;
                    booleanValue = firstValue > ulongValue;
                    return;

                case DECIMAL:
                    type = BOOLEAN;
                    // C# has no implicit conversion between float and decimal, so this throws with
                    // type already BOOLEAN.
                    throw new InvalidOperationException();

                case CHAR:
                    type = BOOLEAN;
                    booleanValue = firstValue > charValue;
                    return;

                default:
                    type = VARIABLE;
                    return;
            }
        }

        /// <summary>
        /// Evaluates firstValue &gt; value with a double constant. Integer, char and float results
        /// convert to double, a decimal result throws because C# has no double–decimal comparison,
        /// and unlisted tags give VARIABLE.
        /// </summary>
        void EvaluateDGT(double firstValue, SolbevanJITExpr second)
        {
            Evaluate(second);
            switch (type)
            {
                case BYTE:
                    type = BOOLEAN;
                    booleanValue = firstValue > byteValue;
                    return;

                case SHORT:
                    type = BOOLEAN;
                    booleanValue = firstValue > shortValue;
                    return;

                case INT:
                    type = BOOLEAN;
                    booleanValue = firstValue > intValue;
                    return;

                case LONG:
                    type = BOOLEAN;
                    // longValue converts to double with 53 bits of precision, so 9007199254740993
                    // becomes 9007199254740992 and firstValue = 9007199254740992.0 gives false.
                    booleanValue = firstValue > longValue;
                    return;

                case FLOAT:
                    type = BOOLEAN;
                    // floatValue widens to double exactly, and a NaN on either side gives false.
                    booleanValue = firstValue > floatValue;
                    return;

                case DOUBLE:
                    type = BOOLEAN;
                    booleanValue = firstValue > doubleValue;
                    return;

                case SBYTE:
                    type = BOOLEAN;
                    booleanValue = firstValue > sbyteValue;
                    return;

                case USHORT:
                    type = BOOLEAN;
                    booleanValue = firstValue > ushortValue;
                    return;

                case UINT:
                    type = BOOLEAN;
                    booleanValue = firstValue > uintValue;
                    return;

                case ULONG:
                    type = BOOLEAN;
                    // ulongValue converts to double, so values above 2^53 may round before the
                    // comparison.
                    booleanValue = firstValue > ulongValue;
                    return;

                case DECIMAL:
                    type = BOOLEAN;
                    // No comparison exists between double and decimal, so this throws with type
                    // already BOOLEAN.
                    throw new InvalidOperationException();

                case CHAR:
                    type = BOOLEAN;
                    booleanValue = firstValue > charValue;
                    return;

                default:
                    type = VARIABLE;
                    return;
            }
        }

        /// <summary>
        /// Evaluates firstValue &gt;= value with an int constant and stores the result as BOOLEAN.
        /// A ulong result throws, and any unlisted type gives VARIABLE.
        /// </summary>
        void EvaluateIGE(int firstValue, SolbevanJITExpr second)
        {
            Evaluate(second);
            switch (type)
            {
                case BYTE:
                    type = BOOLEAN;
                    booleanValue = firstValue >= byteValue;
                    return;

                case SHORT:
                    type = BOOLEAN;
                    booleanValue = firstValue >= shortValue;
                    return;

                case INT:
                    type = BOOLEAN;
                    booleanValue = firstValue >= intValue;
                    return;

                case LONG:
                    type = BOOLEAN;
                    booleanValue = firstValue >= longValue;
                    return;

                case FLOAT:
                    type = BOOLEAN;
                    // firstValue = 16777217 rounds to 16777216f, so against floatValue = 16777216f
                    // the result is true even though the exact values differ.
                    booleanValue = firstValue >= floatValue;
                    return;

                case DOUBLE:
                    type = BOOLEAN;
                    booleanValue = firstValue >= doubleValue;
                    return;

                case SBYTE:
                    type = BOOLEAN;
                    booleanValue = firstValue >= sbyteValue;
                    return;

                case USHORT:
                    type = BOOLEAN;
                    booleanValue = firstValue >= ushortValue;
                    return;

                case UINT:
                    type = BOOLEAN;
                    // Both sides convert to long, so firstValue = -1 against uintValue = 0 is
                    // false.
                    booleanValue = firstValue >= uintValue;
                    return;

                case ULONG:
                    type = BOOLEAN;
                    // C# has no >= between int and ulong, so this throws, leaving type BOOLEAN and
                    // booleanValue unchanged.
                    throw new InvalidOperationException();

                case DECIMAL:
                    type = BOOLEAN;
                    booleanValue = firstValue >= decimalValue;
                    return;

                case CHAR:
                    type = BOOLEAN;
                    booleanValue = firstValue >= charValue;
                    return;

            
                default:
                    type = VARIABLE;
                    return;
            }
        }

        /// <summary>
        /// Evaluates firstValue &gt;= value with a long constant and stores the result as BOOLEAN.
        /// A ulong result throws, and any unlisted type gives VARIABLE.
        /// </summary>
        void EvaluateJGE(long firstValue, SolbevanJITExpr second)
        {
            Evaluate(second);
            switch (type)
            {
                case BYTE:
                    type = BOOLEAN;
                    booleanValue = firstValue >= byteValue;
                    return;

                case SHORT:
                    type = BOOLEAN;
                    booleanValue = firstValue >= shortValue;
                    return;

                case INT:
                    type = BOOLEAN;
                    booleanValue = firstValue >= intValue;
                    return;

                case LONG:
                    type = BOOLEAN;
                    booleanValue = firstValue >= longValue;
                    return;

                case FLOAT:
                    type = BOOLEAN;
                    // firstValue converts to float, so long values above 2^24 may round and
                    // compare equal to a nearby float.
                    booleanValue = firstValue >= floatValue;
                    return;

                case DOUBLE:
                    type = BOOLEAN;
                    booleanValue = firstValue >= doubleValue;
                    return;

                case SBYTE:
                    type = BOOLEAN;
                    booleanValue = firstValue >= sbyteValue;
                    return;

                case USHORT:
                    type = BOOLEAN;
                    booleanValue = firstValue >= ushortValue;
                    return;

                case UINT:
                    type = BOOLEAN;
                    booleanValue = firstValue >= uintValue;
                    return;

                case ULONG:
                    type = BOOLEAN;
                    // As in EvaluateIGE, a ulong operand has no comparison with a signed long, so
                    // this throws with type already BOOLEAN.
                    throw new InvalidOperationException();

                case DECIMAL:
                    type = BOOLEAN;
                    // long converts to decimal exactly.
                    booleanValue = firstValue >= decimalValue;
                    return;

                case CHAR:
                    type = BOOLEAN;
                    booleanValue = firstValue >= charValue;
                    return;


                default:
                    type = VARIABLE;
                    return;
            }
        }

        /// <summary>
        /// Evaluates firstValue &gt;= value with a float constant and follows EvaluateFGT case for
        /// case. ulong results convert to float, decimal results throw, and unlisted tags give
        /// VARIABLE.
        /// </summary>
        void EvaluateFGE(float firstValue, SolbevanJITExpr second)
        {
            // A NaN constant or operand makes every numeric case false, so a NaN firstValue
            // satisfies >= for no value, not even itself.
            Evaluate(second);
            switch (type)
            {
                case BYTE:
                    type = BOOLEAN;
                    booleanValue = firstValue >= byteValue;
                    return;

                case SHORT:
                    type = BOOLEAN;
                    booleanValue = firstValue >= shortValue;
                    return;

                case INT:
                    type = BOOLEAN;
                    booleanValue = firstValue >= intValue;
                    return;

                case LONG:
                    type = BOOLEAN;
                    // longValue converts to float: 16777217 becomes 16777216, so firstValue =
                    // 16777216f gives true.
                    booleanValue = firstValue >= longValue;
                    return;

                case FLOAT:
                    type = BOOLEAN;
                    booleanValue = firstValue >= floatValue;
                    return;

                case DOUBLE:
                    type = BOOLEAN;
                    booleanValue = firstValue >= doubleValue;
                    return;

                case SBYTE:
                    type = BOOLEAN;
                    booleanValue = firstValue >= sbyteValue;
                    return;

                case USHORT:
                    type = BOOLEAN;
                    booleanValue = firstValue >= ushortValue;
                    return;

                case UINT:
                    type = BOOLEAN;
                    booleanValue = firstValue >= uintValue;
                    return;

                case ULONG:
                    type = BOOLEAN;
                    booleanValue = firstValue >= ulongValue;

                    return;


                case DECIMAL:
                    type = BOOLEAN;
                    // float and decimal have no common comparison in C#, so this throws with type
                    // already BOOLEAN.
                    throw new InvalidOperationException();

                case CHAR:
                    type = BOOLEAN;
                    booleanValue = firstValue >= charValue;
                    return;

                default:
                    type = VARIABLE;
                    return;
            }
        }

        /// <summary>
        /// Evaluates firstValue &gt;= value with a double constant. Integer, char and float results
        /// convert to double, decimal results throw, and unlisted tags give VARIABLE.
        /// </summary>
        void EvaluateDGE(double firstValue, SolbevanJITExpr second)
        {
            Evaluate(second);
            switch (type)
            {
                case BYTE:
                    type = BOOLEAN;
                    booleanValue = firstValue >= byteValue;
                    return;

                case SHORT:
                    type = BOOLEAN;
                    booleanValue = firstValue >= shortValue;
                    return;

                case INT:
                    type = BOOLEAN;
                    booleanValue = firstValue >= intValue;
                    return;

                case LONG:
                    type = BOOLEAN;
                    // 9007199254740993 rounds to 9007199254740992.0 when converted, so firstValue
                    // = 9007199254740992.0 gives true.
                    booleanValue = firstValue >= longValue;
                    return;

                case FLOAT:
                    type = BOOLEAN;
                    booleanValue = firstValue >= floatValue;
                    return;

                case DOUBLE:
                    type = BOOLEAN;
                    booleanValue = firstValue >= doubleValue;
                    return;

                case SBYTE:
                    type = BOOLEAN;
                    booleanValue = firstValue >= sbyteValue;
                    return;

                case USHORT:
                    type = BOOLEAN;
                    booleanValue = firstValue >= ushortValue;
                    return;

                case UINT:
                    type = BOOLEAN;
                    booleanValue = firstValue >= uintValue;

                    return;


                case ULONG:
                    type = BOOLEAN;
                    booleanValue = firstValue >= ulongValue;
                    return;

                case DECIMAL:
                    type = BOOLEAN;
                    // double and decimal have no common comparison in C#, so this throws with type
                    // already BOOLEAN.
                    throw new InvalidOperationException();

                case CHAR:
                    type = BOOLEAN;
                    booleanValue = firstValue >= charValue;
                    return;

                default:
                    type = VARIABLE;
                    return;
            }
        }

        /// <summary>
        /// Evaluates firstValue &gt;= value with a decimal constant. Integer and char results
        /// convert to decimal exactly. Float and double results throw rather than being converted,
        /// whereas EvaluateDELE casts the float case, and unlisted tags give VARIABLE.
        /// </summary>
        void EvaluateDEGE(decimal firstValue, SolbevanJITExpr second)
        {
            Evaluate(second);
            switch (type)
            {
                case BYTE:
                    type = BOOLEAN;
                    booleanValue = firstValue >= byteValue;
                    return;

                case SHORT:
                    type = BOOLEAN;
                    booleanValue = firstValue >= shortValue;
                    return;

                case INT:
                    type = BOOLEAN;
                    booleanValue = firstValue >= intValue;
                    return;

                case LONG:
                    type = BOOLEAN;
                    booleanValue = firstValue >= longValue;
                    return;

                case FLOAT:
                    type = BOOLEAN;
                    // No implicit float-to-decimal conversion exists and this method does not
                    // cast, so a float result throws with type already BOOLEAN.
                    throw new InvalidOperationException();

                case DOUBLE:
                    type = BOOLEAN;
                    throw new InvalidOperationException();

                case SBYTE:
                    type = BOOLEAN;
                    booleanValue = firstValue >= sbyteValue;
                    return;

                case USHORT:
                    type = BOOLEAN;
                    booleanValue = firstValue >= ushortValue;
                    return;

                case UINT:
                    type = BOOLEAN;
                    booleanValue = firstValue >= uintValue;

                    return;

                case ULONG:
                    type = BOOLEAN;
                    // ulong converts to decimal exactly across its full range.
                    booleanValue = firstValue >= ulongValue;

                    return;


                case DECIMAL:
                    type = BOOLEAN;
                    booleanValue = firstValue >= decimalValue;

                    return;

                case CHAR:
                    type = BOOLEAN;
                    booleanValue = firstValue >= charValue;

                    return;


                default:
                    type = VARIABLE;
                    return;
            }
        }

        /// <summary>
        /// Evaluates firstValue &gt;= value with an sbyte constant. The constant widens to int,
        /// long, float, double or decimal as C# promotes it against each operand type. A ulong
        /// result throws, and unlisted tags give VARIABLE.
        /// </summary>
        void EvaluateSBGE(sbyte firstValue, SolbevanJITExpr second)
        {
            Evaluate(second);
            switch (type)
            {
                case BYTE:
                    type = BOOLEAN;
                    // sbyte and byte both promote to int, so firstValue = -1 against byteValue =
                    // 255 compares -1 >= 255, which is false.
                    booleanValue = firstValue >= byteValue;
                    return;

                case SHORT:
                    type = BOOLEAN;
                    booleanValue = firstValue >= shortValue;
                    return;

                case INT:
                    type = BOOLEAN;
                    booleanValue = firstValue >= intValue;
                    return;

                case LONG:
                    type = BOOLEAN;
                    booleanValue = firstValue >= longValue;
                    return;

                case FLOAT:
                    type = BOOLEAN;
                    booleanValue = firstValue >= floatValue;
                    return;

                case DOUBLE:
                    type = BOOLEAN;
                    booleanValue = firstValue >= doubleValue;
                    return;

                case SBYTE:
                    type = BOOLEAN;
                    booleanValue = firstValue >= sbyteValue;
                    return;

                case USHORT:
                    type = BOOLEAN;
                    booleanValue = firstValue >= ushortValue;
                    return;

                case UINT:
                    type = BOOLEAN;
                    // sbyte and uint both convert to long, so a negative firstValue is never
                    // reinterpreted: -1 >= 0u is false.
                    booleanValue = firstValue >= uintValue;

                    return;

                case ULONG:
                    type = BOOLEAN;
                    // There is no >= between a signed value and ulong, so this throws with type
                    // already BOOLEAN.
                    throw new InvalidOperationException();

                case DECIMAL:
                    type = BOOLEAN;
                    booleanValue = firstValue >= decimalValue;

                    return;

                case CHAR:
                    type = BOOLEAN;
                    booleanValue = firstValue >= charValue;

                    return;

                default:
                    type = VARIABLE;
                    return;
            }
        }

        /// <summary>
        /// Evaluates firstValue &gt;= value with a ushort constant. ushort converts implicitly to
        /// every listed type, including ulong, so no case throws, and unlisted tags give VARIABLE.
        /// </summary>
        void EvaluateUSGE(ushort firstValue, SolbevanJITExpr second)
        {
            Evaluate(second);
            switch (type)
            {
                case BYTE:
                    type = BOOLEAN;
                    booleanValue = firstValue >= byteValue;
                    return;

                case SHORT:
                    type = BOOLEAN;
                    // ushort and short both promote to int, so firstValue = 0 against shortValue =
                    // -1 is true.
                    booleanValue = firstValue >= shortValue;
                    return;

                case INT:
                    type = BOOLEAN;
                    booleanValue = firstValue >= intValue;
                    return;

                case LONG:
                    type = BOOLEAN;
                    booleanValue = firstValue >= longValue;
                    return;

                case FLOAT:
                    type = BOOLEAN;
                    booleanValue = firstValue >= floatValue;
                    return;

                case DOUBLE:
                    type = BOOLEAN;
                    booleanValue = firstValue >= doubleValue;
                    return;

                case SBYTE:
                    type = BOOLEAN;
                    booleanValue = firstValue >= sbyteValue;
                    return;

                case USHORT:
                    type = BOOLEAN;
                    booleanValue = firstValue >= ushortValue;
                    return;

                case UINT:
                    type = BOOLEAN;
                    booleanValue = firstValue >= uintValue;

                    return;

                case ULONG:
                    type = BOOLEAN;
                    // ushort widens to ulong, so this comparison is exact.
                    booleanValue = firstValue >= ulongValue;

                    return;

                case DECIMAL:
                    type = BOOLEAN;
                    booleanValue = firstValue >= decimalValue;

                    return;

                case CHAR:
                    type = BOOLEAN;
                    booleanValue = firstValue >= charValue;

                    return;

                default:
                    type = VARIABLE;
                    return;
            }
        }

        /// <summary>
        /// Evaluates firstValue &gt;= value with a uint constant. uint converts implicitly to long,
        /// ulong, float, double and decimal, so every listed case compares and none throws, and
        /// unlisted tags give VARIABLE.
        /// </summary>
        void EvaluateUIGE(uint firstValue, SolbevanJITExpr second)
        {
            Evaluate(second);
            switch (type)
            {
                case BYTE:
                    type = BOOLEAN;
                    booleanValue = firstValue >= byteValue;
                    return;

                case SHORT:
                    type = BOOLEAN;
                    // uint and short both convert to long, so firstValue = 0 against shortValue =
                    // -1 gives true.
                    booleanValue = firstValue >= shortValue;
                    return;

                case INT:
                    type = BOOLEAN;
                    booleanValue = firstValue >= intValue;
                    return;

                case LONG:
                    type = BOOLEAN;
                    booleanValue = firstValue >= longValue;
                    return;

                case FLOAT:
                    type = BOOLEAN;
                    // firstValue converts to float, so values above 2^24 may round before they are
                    // compared.
                    booleanValue = firstValue >= floatValue;
                    return;

                case DOUBLE:
                    type = BOOLEAN;
                    booleanValue = firstValue >= doubleValue;
                    return;

                case SBYTE:
                    type = BOOLEAN;
                    booleanValue = firstValue >= sbyteValue;
                    return;

                case USHORT:
                    type = BOOLEAN;
                    booleanValue = firstValue >= ushortValue;
                    return;

                case UINT:
                    type = BOOLEAN;
                    booleanValue = firstValue >= uintValue;

                    return;

                case ULONG:
                    type = BOOLEAN;
                    booleanValue = firstValue >= ulongValue;

                    return;

                case DECIMAL:
                    type = BOOLEAN;
                    booleanValue = firstValue >= decimalValue;

                    return;

                case CHAR:
                    type = BOOLEAN;
                    booleanValue = firstValue >= charValue;

                    return;

                default:
                    type = VARIABLE;
                    return;
            }
        }

        /// <summary>
        /// Evaluates firstValue &gt;= value with a ulong constant. Byte, ushort, uint, char, ulong,
        /// float, double and decimal results compare normally. Short, int, long and sbyte results
        /// throw after type is set to BOOLEAN, since C# has no comparison between ulong and a
        /// signed integer type.
        /// </summary>
        void EvaluateULGE(ulong firstValue, SolbevanJITExpr second)
        {
            Evaluate(second);
            switch (type)
            {
                case BYTE:
                    type = BOOLEAN;
                    booleanValue = firstValue >= byteValue;
                    return;

                case SHORT:
                    type = BOOLEAN;
                    // The check goes by type, not value, so even shortValue = 0 throws here rather
                    // than comparing.
                    throw new InvalidOperationException();

                case INT:
                    type = BOOLEAN;
                    throw new InvalidOperationException();

                case LONG:
                    type = BOOLEAN;
                    throw new InvalidOperationException();

                case FLOAT:
                    type = BOOLEAN;
                    // firstValue converts to float, so ulong.MaxValue becomes 2^64 and compares
                    // true against a floatValue of 2^64.
                    booleanValue = firstValue >= floatValue;
                    return;

                case DOUBLE:
                    type = BOOLEAN;
                    booleanValue = firstValue >= doubleValue;
                    return;

                case SBYTE:
                    type = BOOLEAN;
                    throw new InvalidOperationException();

                case USHORT:
                    type = BOOLEAN;
                    booleanValue = firstValue >= ushortValue;

                    return;

                case UINT:
                    type = BOOLEAN;
                    booleanValue = firstValue >= uintValue;

                    return;

                case ULONG:
                    type = BOOLEAN;
                    booleanValue = firstValue >= ulongValue;

                    return;

                case DECIMAL:
                    type = BOOLEAN;
                    // ulong converts to decimal exactly.
                    booleanValue = firstValue >= decimalValue;

                    return;

                case CHAR:
                    type = BOOLEAN;
                    booleanValue = firstValue >= charValue;

                    return;

                default:
                    // Any tag not listed gives VARIABLE with booleanValue unchanged.
                    type = VARIABLE;
                    return;
            }
        }
    }
}
