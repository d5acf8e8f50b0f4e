/*
 * Carries out binary division, remainder, shift and AND/OR steps, plus decimal multiplication, for
 * a left operand that the caller has already reduced to a primitive value. Most methods follow one
 * pattern: they call Evaluate on the right expression, which leaves its result in the shared type
 * code and one of the typed value fields, then switch on that code to compute the result and write
 * the new type code and value back into those same fields. Because Evaluate overwrites that shared
 * state, the left value has to arrive as a parameter. Right-operand types without a rule either
 * throw InvalidOperationException or fall to the default case, which sets type to 0. In most cases
 * the result type widens the pair the way C# binary numeric promotion does, and the four USHR
 * methods throw at once.
 */
using ILOG.CoreRuleEngine.Jit.Lang;

namespace ILOG.CoreRuleEngine.Jit.Vm
{
    internal partial class SolbevanJITCSharpInterpreter : SolbevanJITNativeInterpreter, SolbevanJITExprVisitor, SolbevanJITMutableExprVisitor
    {
        /// <summary>
        /// Multiplies decimal d by the right value, converting each integral or char right operand
        /// to decimal, so every successful case reports DECIMAL. Decimal multiplication throws
        /// OverflowException when the product leaves decimal's range instead of wrapping;
        /// decimal.MaxValue times a byte value of 2 is one such case.
        /// </summary>
        private void EvaluateDEMUL(decimal d, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {

                case 13:
                    this.type = DECIMAL;
                    this.decimalValue = d * (decimal)this.sbyteValue;
                    return;

                case 3:
                    this.type = DECIMAL;
                    this.decimalValue = d * (decimal)this.shortValue;
                    return;

                case 4:
                    this.type = DECIMAL;
                    this.decimalValue = d * (decimal)this.intValue;
                    return;

                case 5:
                    this.type = DECIMAL;
                    this.decimalValue = d * (decimal)this.longValue;
                    return;

                // Float and double right operands throw rather than convert. C# has no implicit
                // conversion between decimal and float or double, and this method follows the same
                // split.
                case 6:
                    throw new System.InvalidOperationException();

                case 7:
                    throw new System.InvalidOperationException();

                case 2:
                    this.type = DECIMAL;
                    this.decimalValue = d * (decimal)this.byteValue;
                    return;

                case 14:
                    this.type = DECIMAL;
                    this.decimalValue = d * (decimal)this.ushortValue;
                    return;

                case 15:
                    this.type = DECIMAL;
                    this.decimalValue = d * (decimal)this.uintValue;
                    return;

                case 16:
                    this.type = DECIMAL;
                    this.decimalValue = d * (decimal)this.ulongValue;
                    return;

                // d was captured before Evaluate replaced decimalValue with the right operand. The
                // product is therefore d times the right value, not the right value squared.
                case 17:
                    this.type = DECIMAL;
                    this.decimalValue = d * this.decimalValue;
                    return;

                case 8:
                    this.type = DECIMAL;
                    this.decimalValue = d * (decimal)this.charValue;
                    return;

                // Any other type code sets type to 0 and writes no value field. This includes code
                // 1, which EvaluateZAND reads from booleanValue. Callers must check type before
                // they read a field.
                default:
                    this.type = 0;
                    return;

            }
        }

        /// <summary>
        /// Divides int i by the right value using C# integer division, which truncates toward zero,
        /// so -7 / 2 gives -3. An integral or decimal divisor of 0 throws DivideByZeroException,
        /// while float and double divisors give infinity or NaN instead.
        /// </summary>
        private void EvaluateIDIV(int i, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {

                // An sbyte, short, byte, ushort or char divisor widens to int, so the quotient
                // stays in intValue with type 4. For example, 100 divided by an sbyte -7 gives
                // -14.
                case 13:
                    this.type = 4;
                    this.intValue = i / this.sbyteValue;
                    return;

                case 3:
                    this.type = 4;
                    this.intValue = i / this.shortValue;
                    return;

                case 4:
                    this.type = 4;
                    this.intValue = i / this.intValue;
                    return;

                // A long divisor promotes i to long, so the result moves to longValue with type 5
                // and intValue is left stale.
                case 5:
                    this.type = 5;
                    this.longValue = i / this.longValue;
                    return;

                // i is converted to float before the division, which rounds values above 2^24;
                // 16777217 becomes 16777216f.
                case 6:
                    this.type = 6;
                    this.floatValue = (float)i / this.floatValue;
                    return;

                case 7:
                    this.type = 7;
                    this.doubleValue = i / this.doubleValue;
                    return;

                case 2:
                    this.type = 4;
                    this.intValue = i / this.byteValue;
                    return;

                case 14:
                    this.type = 4;
                    this.intValue = i / this.ushortValue;
                    return;

                // A uint divisor widens both sides to long, the common type C# uses for int and
                // uint. With i = -20 and uintValue = 3 the result is the long -6, a value no
                // unsigned result could hold.
                case 15:
                    this.type = 5;
                    this.longValue = (long)i / (long)(ulong)this.uintValue;
                    return;

                // int has no common type with ulong in C#, so this case throws instead of choosing
                // a sign.
                case 16:
                    throw new System.InvalidOperationException();

                // i converts exactly to decimal. A zero decimal divisor throws
                // DivideByZeroException, and 7 divided by 2m gives 3.5 rather than the truncated
                // 3.
                case 17:
                    this.type = DECIMAL;
                    this.decimalValue = i / this.decimalValue;
                    return;

                // The char divisor is taken as its UTF-16 code value; 'A' is 65, so 130 / 'A'
                // gives 2.
                case 8:
                    this.type = 4;
                    this.intValue = i / (int)this.charValue;
                    return;

                default:
                    this.type = 0;
                    return;

            }
        }

        /// <summary>
        /// Divides long l by the right value. Every integral or char divisor widens to long and the
        /// quotient stays in longValue; only float, double and decimal divisors change the result
        /// type.
        /// </summary>
        private void EvaluateJDIV(long l, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {

                case 13:
                    this.type = 5;
                    this.longValue = l / this.sbyteValue;
                    return;

                case 3:
                    this.type = 5;
                    this.longValue = l / this.shortValue;
                    return;

                case 4:
                    this.type = 5;
                    this.longValue = l / this.intValue;
                    return;

                case 5:
                    this.type = 5;
                    this.longValue = l / this.longValue;
                    return;

                // l is rounded to float first, so any long above 2^24 in magnitude may lose low
                // digits before the division.
                case 6:
                    this.type = 6;
                    this.floatValue = (float)l / this.floatValue;
                    return;

                case 7:
                    this.type = 7;
                    this.doubleValue = l / this.doubleValue;
                    return;

                // The byte, ushort, uint and char values go through ulong and then long. Since
                // these values are never negative, the chain zero-extends them unchanged; a
                // uintValue of 4000000000 stays 4000000000.
                case 2:
                    this.type = 5;
                    this.longValue = l / (long)(ulong)this.byteValue;
                    return;

                case 14:
                    this.type = 5;
                    this.longValue = l / (long)(ulong)this.ushortValue;
                    return;

                case 15:
                    this.type = 5;
                    this.longValue = l / (long)(ulong)this.uintValue;
                    return;

                // C# defines no division between long and ulong, and this case throws instead of
                // picking a signed or unsigned reading.
                case 16:
                    throw new System.InvalidOperationException();

                // l converts exactly to decimal before dividing. A zero decimal divisor throws
                // DivideByZeroException.
                case 17:
                    this.type = DECIMAL;
                    this.decimalValue = l / this.decimalValue;
                    return;

                case 8:
                    this.type = 5;
                    this.longValue = l / (long)(ulong)this.charValue;
                    return;

                default:
                    this.type = 0;
                    return;

            }
        }

        /// <summary>
        /// Divides float f. Every integral and char divisor becomes float, and the quotient stays
        /// float unless the divisor is double. Dividing by zero never throws here: 1f / 0 gives
        /// +Infinity and 0f / 0 gives NaN.
        /// </summary>
        private void EvaluateFDIV(float f, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {

                case 13:
                    this.type = 6;
                    this.floatValue = f / this.sbyteValue;
                    return;

                case 3:
                    this.type = 6;
                    this.floatValue = f / this.shortValue;
                    return;

                case 4:
                    this.type = 6;
                    this.floatValue = f / this.intValue;
                    return;

                // The long divisor is rounded to float before dividing, so 16777217L acts as
                // 16777216f.
                case 5:
                    this.type = 6;
                    this.floatValue = f / this.longValue;
                    return;

                case 6:
                    this.type = 6;
                    this.floatValue = f / this.floatValue;
                    return;

                // Only a double divisor widens the result to double. f converts exactly, and the
                // quotient is stored in doubleValue with type 7.
                case 7:
                    this.type = 7;
                    this.doubleValue = f / this.doubleValue;
                    return;

                case 2:
                    this.type = 6;
                    this.floatValue = f / this.byteValue;
                    return;

                case 14:
                    this.type = 6;
                    this.floatValue = f / this.ushortValue;
                    return;

                case 15:
                    this.type = 6;
                    this.floatValue = f / (float)this.uintValue;
                    return;

                case 16:
                    this.type = 6;
                    this.floatValue = f / (float)this.ulongValue;
                    return;

                // float and decimal have no common type in C#, so a decimal divisor throws.
                case 17:
                    throw new System.InvalidOperationException();

                case 8:
                    this.type = 6;
                    this.floatValue = f / (float)this.charValue;
                    return;

                default:
                    this.type = 0;
                    return;

            }
        }

        /// <summary>
        /// Divides double d. Every right operand except decimal is converted to double, and the
        /// result is always type 7 in doubleValue; zero divisors give infinity or NaN.
        /// </summary>
        private void EvaluateDDIV(double d, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {

                case 13:
                    this.type = 7;
                    this.doubleValue = d / this.sbyteValue;
                    return;

                case 3:
                    this.type = 7;
                    this.doubleValue = d / this.shortValue;
                    return;

                case 4:
                    this.type = 7;
                    this.doubleValue = d / this.intValue;
                    return;

                case 5:
                    this.type = 7;
                    this.doubleValue = d / this.longValue;
                    return;

                // The float divisor widens exactly, carrying its binary rounding with it. A
                // floatValue of 0.1f becomes 0.100000001490116..., so d / 0.1f differs slightly
                // from d / 0.1.
                case 6:
                    this.type = 7;
                    this.doubleValue = d / this.floatValue;
                    return;

                case 7:
                    this.type = 7;
                    this.doubleValue = d / this.doubleValue;
                    return;

                case 2:
                    this.type = 7;
                    this.doubleValue = d / this.byteValue;
                    return;

                case 14:
                    this.type = 7;
                    this.doubleValue = d / this.ushortValue;
                    return;

                case 15:
                    this.type = 7;
                    this.doubleValue = d / this.uintValue;
                    return;

                // ulong values above 2^53 round when converted to double, so the divisor may
                // differ from the stored integer in its low digits.
                case 16:
                    this.type = 7;
                    this.doubleValue = d / this.ulongValue;
                    return;

                // C# has no implicit conversion between double and decimal, so a decimal divisor
                // throws.
                case 17:
                    throw new System.InvalidOperationException();

                case 8:
                    this.type = 7;
                    this.doubleValue = d / this.charValue;
                    return;

                default:
                    this.type = 0;
                    return;

            }
        }

        /// <summary>
        /// Divides uint i. Unsigned divisors keep an unsigned result (uint, or ulong for a ulong
        /// divisor), signed integral divisors move the division to long, and float, double and
        /// decimal divisors take that type.
        /// </summary>
        private void EvaluateUIDIV(uint i, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {

                // (long)(ulong)i zero-extends i, so the whole uint range stays positive. With i =
                // 10 and sbyteValue = -3 the long quotient is -3.
                case 13:
                    this.type = 5;
                    this.longValue = (long)(ulong)i / this.sbyteValue;
                    return;

                case 3:
                    this.type = 5;
                    this.longValue = (long)(ulong)i / this.shortValue;
                    return;

                case 4:
                    this.type = 5;
                    this.longValue = (long)(ulong)i / this.intValue;
                    return;

                case 5:
                    this.type = 5;
                    this.longValue = (long)(ulong)i / this.longValue;
                    return;

                case 6:
                    this.type = 6;
                    this.floatValue = i / this.floatValue;
                    return;

                case 7:
                    this.type = 7;
                    this.doubleValue = i / this.doubleValue;
                    return;

                // byte, ushort and char divisors widen to uint and the quotient stays uint. An i
                // of 4000000000 divided by a byte 7 gives 571428571.
                case 2:
                    this.type = UINT;
                    this.uintValue = i / this.byteValue;
                    return;

                case 14:
                    this.type = UINT;
                    this.uintValue = i / this.ushortValue;
                    return;

                case 15:
                    this.type = UINT;
                    this.uintValue = i / this.uintValue;
                    return;

                // A ulong divisor widens i to ulong, and the result is reported as ULONG in
                // ulongValue.
                case 16:
                    this.type = ULONG;
                    this.ulongValue = i / this.ulongValue;
                    return;

                // i converts exactly to decimal; a zero divisor throws DivideByZeroException.
                case 17:
                    this.type = DECIMAL;
                    this.decimalValue = i / this.decimalValue;
                    return;

                case 8:
                    this.type = UINT;
                    this.uintValue = i / (uint)this.charValue;
                    return;

                default:
                    this.type = 0;
                    return;

            }
        }

        /// <summary>
        /// Divides ulong l. Signed integral divisors throw because C# has no ulong operator with
        /// sbyte, short, int or long. Unsigned and char divisors keep a ulong result.
        /// </summary>
        private void EvaluateUJDIV(ulong l, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {

                case 13:
                    throw new System.InvalidOperationException();

                case 3:
                    throw new System.InvalidOperationException();

                case 4:
                    throw new System.InvalidOperationException();

                case 5:
                    throw new System.InvalidOperationException();

                // l is rounded to float, so ulong.MaxValue acts as about 1.8446744E+19 before the
                // division.
                case 6:
                    this.type = 6;
                    this.floatValue = l / this.floatValue;
                    return;

                case 7:
                    this.type = 7;
                    this.doubleValue = l / this.doubleValue;
                    return;

                // byte, ushort, uint and char divisors widen to ulong, giving an unsigned quotient
                // that truncates toward zero.
                case 2:
                    this.type = ULONG;
                    this.ulongValue = l / this.byteValue;
                    return;

                case 14:
                    this.type = ULONG;
                    this.ulongValue = l / this.ushortValue;
                    return;

                case 15:
                    this.type = ULONG;
                    this.ulongValue = l / this.uintValue;
                    return;

                case 16:
                    this.type = ULONG;
                    this.ulongValue = l / this.ulongValue;
                    return;

                // Every ulong value fits exactly in decimal, so only the division itself rounds. A
                // zero divisor throws DivideByZeroException.
                case 17:
                    this.type = DECIMAL;
                    this.decimalValue = l / this.decimalValue;
                    return;

                case 8:
                    this.type = ULONG;
                    this.ulongValue = l / this.charValue;
                    return;

                default:
                    this.type = 0;
                    return;

            }
        }

        /// <summary>
        /// Divides decimal d, converting integral and char divisors to decimal. The quotient is
        /// rounded to decimal's 28 to 29 significant digits, so 1m divided by an int 3 gives
        /// 0.3333333333333333333333333333, and a zero divisor throws DivideByZeroException.
        /// </summary>
        private void EvaluateDEDIV(decimal d, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {

                case 13:
                    this.type = DECIMAL;
                    this.decimalValue = d / (decimal)this.sbyteValue;
                    return;

                case 3:
                    this.type = DECIMAL;
                    this.decimalValue = d / (decimal)this.shortValue;
                    return;

                case 4:
                    this.type = DECIMAL;
                    this.decimalValue = d / (decimal)this.intValue;
                    return;

                case 5:
                    this.type = DECIMAL;
                    this.decimalValue = d / (decimal)this.longValue;
                    return;

                // Float and double divisors throw, the same split between decimal and binary
                // floating point used by EvaluateDEMUL.
                case 6:
                    throw new System.InvalidOperationException();

                case 7:
                    throw new System.InvalidOperationException();

                case 2:
                    this.type = DECIMAL;
                    this.decimalValue = d / (decimal)this.byteValue;
                    return;

                case 14:
                    this.type = DECIMAL;
                    this.decimalValue = d / (decimal)this.ushortValue;
                    return;

                case 15:
                    this.type = DECIMAL;
                    this.decimalValue = d / (decimal)this.uintValue;
                    return;

                case 16:
                    this.type = DECIMAL;
                    this.decimalValue = d / (decimal)this.ulongValue;
                    return;

                case 17:
                    this.type = DECIMAL;
                    this.decimalValue = d / this.decimalValue;
                    return;

                case 8:
                    this.type = DECIMAL;
                    this.decimalValue = d / (decimal)this.charValue;
                    return;

                default:
                    this.type = 0;
                    return;

            }
        }

        /// <summary>
        /// Takes the remainder of int i. The C# remainder has the sign of the dividend, so -7 % 3
        /// is -1 and 7 % -3 is 1. An integral or decimal divisor of 0 throws DivideByZeroException.
        /// </summary>
        private void EvaluateIREM(int i, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {

                case 13:
                    this.type = 4;
                    this.intValue = i % this.sbyteValue;
                    return;

                case 3:
                    this.type = 4;
                    this.intValue = i % this.shortValue;
                    return;

                case 4:
                    this.type = 4;
                    this.intValue = i % this.intValue;
                    return;

                // A long divisor promotes i to long, so the result moves to longValue with type 5.
                case 5:
                    this.type = 5;
                    this.longValue = i % this.longValue;
                    return;

                // The float remainder follows the same truncated rule, keeping the sign of i. A
                // zero divisor gives NaN instead of throwing.
                case 6:
                    this.type = 6;
                    this.floatValue = (float)i % this.floatValue;
                    return;

                case 7:
                    this.type = 7;
                    this.doubleValue = i % this.doubleValue;
                    return;

                case 2:
                    this.type = 4;
                    this.intValue = i % this.byteValue;
                    return;

                case 14:
                    this.type = 4;
                    this.intValue = i % this.ushortValue;
                    return;

                // As in EvaluateIDIV, both sides widen to long. With i = -7 and uintValue = 5 the
                // remainder is -2 in longValue.
                case 15:
                    this.type = 5;
                    this.longValue = (long)i % (long)(ulong)this.uintValue;
                    return;

                // int and ulong have no common type in C#, so this case throws.
                case 16:
                    throw new System.InvalidOperationException();

                // i converts to decimal; 7 % 2.5m gives 2.0, and a zero divisor throws
                // DivideByZeroException.
                case 17:
                    this.type = DECIMAL;
                    this.decimalValue = i % this.decimalValue;
                    return;

                case 8:
                    this.type = 4;
                    this.intValue = i % (int)this.charValue;
                    return;

                default:
                    this.type = 0;
                    return;

            }
        }

        /// <summary>
        /// Takes the remainder of long l against the right value widened to long; the result keeps
        /// the sign of l. A ulong divisor throws because C# defines no long and ulong remainder.
        /// </summary>
        private void EvaluateJREM(long l, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {

                case 13:
                    this.type = 5;
                    this.longValue = l % this.sbyteValue;
                    return;

                case 3:
                    this.type = 5;
                    this.longValue = l % this.shortValue;
                    return;

                case 4:
                    this.type = 5;
                    this.longValue = l % this.intValue;
                    return;

                case 5:
                    this.type = 5;
                    this.longValue = l % this.longValue;
                    return;

                // l is rounded to float first. A zero float divisor gives NaN.
                case 6:
                    this.type = 6;
                    this.floatValue = (float)l % this.floatValue;
                    return;

                case 7:
                    this.type = 7;
                    this.doubleValue = l % this.doubleValue;
                    return;

                // Unsigned and char divisors are zero-extended through ulong, so l = -10 with a
                // byte 3 gives -1.
                case 2:
                    this.type = 5;
                    this.longValue = l % (long)(ulong)this.byteValue;
                    return;

                case 14:
                    this.type = 5;
                    this.longValue = l % (long)(ulong)this.ushortValue;
                    return;

                case 15:
                    this.type = 5;
                    this.longValue = l % (long)(ulong)this.uintValue;
                    return;

                case 16:
                    throw new System.InvalidOperationException();

                case 17:
                    this.type = DECIMAL;
                    this.decimalValue = l % this.decimalValue;
                    return;

                case 8:
                    this.type = 5;
                    this.longValue = l % (long)(ulong)this.charValue;
                    return;

                default:
                    this.type = 0;
                    return;

            }
        }

        /// <summary>
        /// Takes the float remainder of f. The result keeps the sign of f and its magnitude is
        /// below the divisor's: 5.5f % 2 is 1.5f and -5.5f % 2 is -1.5f. A zero divisor gives NaN.
        /// </summary>
        private void EvaluateFREM(float f, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {

                case 13:
                    this.type = 6;
                    this.floatValue = f % this.sbyteValue;
                    return;

                case 3:
                    this.type = 6;
                    this.floatValue = f % this.shortValue;
                    return;

                case 4:
                    this.type = 6;
                    this.floatValue = f % this.intValue;
                    return;

                case 5:
                    this.type = 6;
                    this.floatValue = f % this.longValue;
                    return;

                case 6:
                    this.type = 6;
                    this.floatValue = f % this.floatValue;
                    return;

                // A double divisor widens f exactly and moves the result to doubleValue with type
                // 7.
                case 7:
                    this.type = 7;
                    this.doubleValue = f % this.doubleValue;
                    return;

                case 2:
                    this.type = 6;
                    this.floatValue = f % this.byteValue;
                    return;

                case 14:
                    this.type = 6;
                    this.floatValue = f % this.ushortValue;
                    return;

                case 15:
                    this.type = 6;
                    this.floatValue = f % (float)this.uintValue;
                    return;

                case 16:
                    this.type = 6;
                    this.floatValue = f % (float)this.ulongValue;
                    return;

                // float and decimal have no common type, so a decimal divisor throws.
                case 17:
                    throw new System.InvalidOperationException();

                case 8:
                    this.type = 6;
                    this.floatValue = f % (float)this.charValue;
                    return;

                default:
                    this.type = 0;
                    return;

            }
        }

        /// <summary>
        /// Takes the double remainder of d. Every right operand except decimal converts to double,
        /// the sign follows d, and a zero divisor gives NaN.
        /// </summary>
        private void EvaluateDREM(double d, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {

                case 13:
                    this.type = 7;
                    this.doubleValue = d % this.sbyteValue;
                    return;

                case 3:
                    this.type = 7;
                    this.doubleValue = d % this.shortValue;
                    return;

                case 4:
                    this.type = 7;
                    this.doubleValue = d % this.intValue;
                    return;

                case 5:
                    this.type = 7;
                    this.doubleValue = d % this.longValue;
                    return;

                case 6:
                    this.type = 7;
                    this.doubleValue = d % this.floatValue;
                    return;

                case 7:
                    this.type = 7;
                    this.doubleValue = d % this.doubleValue;
                    return;

                case 2:
                    this.type = 7;
                    this.doubleValue = d % this.byteValue;
                    return;

                case 14:
                    this.type = 7;
                    this.doubleValue = d % this.ushortValue;
                    return;

                case 15:
                    this.type = 7;
                    this.doubleValue = d % this.uintValue;
                    return;

                case 16:
                    this.type = 7;
                    this.doubleValue = d % this.ulongValue;
                    return;

                // double and decimal have no common type, so a decimal divisor throws.
                case 17:
                    throw new System.InvalidOperationException();

                case 8:
                    this.type = 7;
                    this.doubleValue = d % (double)this.charValue;
                    return;

                default:
                    this.type = 0;
                    return;

            }
        }

        /// <summary>
        /// Takes the remainder of uint i. Signed integral divisors switch to long, unsigned
        /// divisors keep an unsigned result, and float, double and decimal divisors take that type.
        /// </summary>
        private void EvaluateUIREM(uint i, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {

                // i is zero-extended to long and the remainder keeps the sign of i. With i = 10
                // and sbyteValue = -3 the result is 1.
                case 13:
                    this.type = 5;
                    this.longValue = (long)(ulong)i % this.sbyteValue;
                    return;

                case 3:
                    this.type = 5;
                    this.longValue = (long)(ulong)i % this.shortValue;
                    return;

                case 4:
                    this.type = 5;
                    this.longValue = (long)(ulong)i % this.intValue;
                    return;

                case 5:
                    this.type = 5;
                    this.longValue = (long)(ulong)i % this.longValue;
                    return;

                case 6:
                    this.type = 6;
                    this.floatValue = i % this.floatValue;
                    return;

                case 7:
                    this.type = 7;
                    this.doubleValue = i % this.doubleValue;
                    return;

                case 2:
                    this.type = UINT;
                    this.uintValue = i % this.byteValue;
                    return;

                case 14:
                    this.type = UINT;
                    this.uintValue = i % this.ushortValue;
                    return;

                case 15:
                    this.type = UINT;
                    this.uintValue = i % this.uintValue;
                    return;

                // A ulong divisor widens i, so the result is reported as ULONG.
                case 16:
                    this.type = ULONG;
                    this.ulongValue = i % this.ulongValue;
                    return;

                // i converts exactly to decimal. A zero divisor throws DivideByZeroException.
                case 17:
                    this.type = DECIMAL;
                    this.decimalValue = (decimal)i % this.decimalValue;
                    return;

                // C# promotes uint % int to long, and the remainder is always below the char
                // value, so casting back to uint never changes it. 100 % 'A' (65) gives 35, and a
                // char of 0 throws DivideByZeroException.
                case 8:
                    this.type = UINT;
                    this.uintValue = (uint)(i % (int)this.charValue);
                    return;

                default:
                    this.type = 0;
                    return;

            }
        }

        /// <summary>
        /// Takes the remainder of ulong l. Signed integral divisors throw, as in EvaluateUJDIV,
        /// while unsigned and char divisors keep a ulong result.
        /// </summary>
        private void EvaluateUJREM(ulong l, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {

                case 13:
                    throw new System.InvalidOperationException();

                case 3:
                    throw new System.InvalidOperationException();

                case 4:
                    throw new System.InvalidOperationException();

                case 5:
                    throw new System.InvalidOperationException();

                case 6:
                    this.type = 6;
                    this.floatValue = l % this.floatValue;
                    return;

                case 7:
                    this.type = 7;
                    this.doubleValue = l % this.doubleValue;
                    return;

                // The narrower unsigned divisor widens to ulong. ulong.MaxValue % a byte 10 gives
                // 5.
                case 2:
                    this.type = ULONG;
                    this.ulongValue = l % this.byteValue;
                    return;

                case 14:
                    this.type = ULONG;
                    this.ulongValue = l % this.ushortValue;
                    return;

                case 15:
                    this.type = ULONG;
                    this.ulongValue = l % this.uintValue;
                    return;

                case 16:
                    this.type = ULONG;
                    this.ulongValue = l % this.ulongValue;
                    return;

                // l converts exactly to decimal, and a zero divisor throws DivideByZeroException.
                case 17:
                    this.type = DECIMAL;
                    this.decimalValue = l % this.decimalValue;
                    return;

                case 8:
                    this.type = ULONG;
                    this.ulongValue = l % (ulong)this.charValue;
                    return;

                default:
                    this.type = 0;
                    return;

            }
        }

        /// <summary>
        /// Takes the decimal remainder of d with the sign of d, so 7.5m % 2 is 1.5m and -7.5m % 2
        /// is -1.5m. Integral and char divisors convert exactly, a zero divisor throws
        /// DivideByZeroException, and float and double divisors throw InvalidOperationException.
        /// </summary>
        private void EvaluateDEREM(decimal d, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {

                case 13:
                    this.type = DECIMAL;
                    this.decimalValue = d % (decimal)this.sbyteValue;
                    return;

                case 3:
                    this.type = DECIMAL;
                    this.decimalValue = d % (decimal)this.shortValue;
                    return;

                case 4:
                    this.type = DECIMAL;
                    this.decimalValue = d % (decimal)this.intValue;
                    return;

                case 5:
                    this.type = DECIMAL;
                    this.decimalValue = d % (decimal)this.longValue;
                    return;

                case 6:
                    throw new System.InvalidOperationException();

                case 7:
                    throw new System.InvalidOperationException();

                case 2:
                    this.type = DECIMAL;
                    this.decimalValue = d % (decimal)this.byteValue;
                    return;

                case 14:
                    this.type = DECIMAL;
                    this.decimalValue = d % (decimal)this.ushortValue;
                    return;

                case 15:
                    this.type = DECIMAL;
                    this.decimalValue = d % (decimal)this.uintValue;
                    return;

                case 16:
                    this.type = DECIMAL;
                    this.decimalValue = d % (decimal)this.ulongValue;
                    return;

                case 17:
                    this.type = DECIMAL;
                    this.decimalValue = d % this.decimalValue;
                    return;

                case 8:
                    this.type = DECIMAL;
                    this.decimalValue = d % (decimal)this.charValue;
                    return;

                default:
                    this.type = 0;
                    return;

            }
        }

        /// <summary>
        /// Shifts int i left by the right value. The result stays int even for long or ulong
        /// counts, because C# does not promote a shift by its count. Only the low five bits of the
        /// count are used, so i &lt;&lt; 33 equals i &lt;&lt; 1 and i &lt;&lt; -1 equals i &lt;&lt;
        /// 31.
        /// </summary>
        private void EvaluateISHL(int i, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {

                case 13:
                    this.type = 4;
                    this.intValue = i << this.sbyteValue;
                    return;

                case 3:
                    this.type = 4;
                    this.intValue = i << this.shortValue;
                    return;

                case 4:
                    this.type = 4;
                    this.intValue = i << this.intValue;
                    return;

                // (int)longValue keeps the low 32 bits before the count is masked, so a count of
                // 4294967297 acts as 1.
                case 5:
                    this.type = 4;
                    this.intValue = i << (int)this.longValue;
                    return;

                case 2:
                    this.type = 4;
                    this.intValue = i << this.byteValue;
                    return;

                case 14:
                    this.type = 4;
                    this.intValue = i << this.ushortValue;
                    return;

                case 15:
                    this.type = 4;
                    this.intValue = i << (int)this.uintValue;
                    return;

                // The ulong count is truncated to int the same way, and then only its low five
                // bits matter.
                case 16:
                    this.type = 4;
                    this.intValue = i << (int)this.ulongValue;
                    return;

                case 8:
                    this.type = 4;
                    this.intValue = i << (int)this.charValue;
                    return;

                // Float, double, decimal and boolean counts have no case here, so they set type to
                // 0 instead of throwing.
                default:
                    this.type = 0;
                    return;

            }
        }

        /// <summary>
        /// Shifts long l left, keeping the result in longValue. A long shift uses the low six bits
        /// of the count, so 1L &lt;&lt; 64 is 1 and 1L &lt;&lt; 63 is long.MinValue.
        /// </summary>
        private void EvaluateJSHL(long l, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {

                case 13:
                    this.type = 5;
                    this.longValue = l << this.sbyteValue;
                    return;

                case 3:
                    this.type = 5;
                    this.longValue = l << this.shortValue;
                    return;

                case 4:
                    this.type = 5;
                    this.longValue = l << this.intValue;
                    return;

                case 5:
                    this.type = 5;
                    this.longValue = l << (int)this.longValue;
                    return;

                case 2:
                    this.type = 5;
                    this.longValue = l << this.byteValue;
                    return;

                case 14:
                    this.type = 5;
                    this.longValue = l << this.ushortValue;
                    return;

                case 15:
                    this.type = 5;
                    this.longValue = l << (int)this.uintValue;
                    return;

                case 16:
                    this.type = 5;
                    this.longValue = l << (int)this.ulongValue;
                    return;

                case 8:
                    this.type = 5;
                    this.longValue = l << (int)this.charValue;
                    return;

                default:
                    this.type = 0;
                    return;

            }
        }

        /// <summary>
        /// Shifts uint i left and keeps a uint result. Bits pushed past bit 31 are lost, so
        /// 0x80000001u &lt;&lt; 1 gives 2.
        /// </summary>
        private void EvaluateUISHL(uint i, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {

                // A negative count is masked like any other: -1 acts as 31, so 1u << -1 gives
                // 0x80000000.
                case 13:
                    this.type = UINT;
                    this.uintValue = (uint)(i << (int)this.sbyteValue);
                    return;

                case 3:
                    this.type = UINT;
                    this.uintValue = (uint)(i << (int)this.shortValue);
                    return;

                case 4:
                    this.type = UINT;
                    this.uintValue = i << (int)this.intValue;
                    return;

                case 5:
                    this.type = UINT;
                    this.uintValue = (uint)(i << (int)this.longValue);
                    return;

                case 2:
                    this.type = UINT;
                    this.uintValue = i << (int)this.byteValue;
                    return;

                case 14:
                    this.type = UINT;
                    this.uintValue = (uint)(i << (int)this.ushortValue);
                    return;

                case 15:
                    this.type = UINT;
                    this.uintValue = i << (int)this.uintValue;
                    return;

                case 16:
                    this.type = UINT;
                    this.uintValue = (uint)(i << (int)this.ulongValue);
                    return;

                case 8:
                    this.type = UINT;
                    this.uintValue = (uint)(i << (int)this.charValue);
                    return;

                default:
                    this.type = 0;
                    return;

            }
        }

        /// <summary>
        /// Shifts ulong l left using the low six bits of the count, so 1UL &lt;&lt; 65 gives 2. The
        /// result is always ULONG unless the count type has no case.
        /// </summary>
        private void EvaluateUJSHL(ulong l, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {

                case 13:
                    this.type = ULONG;
                    this.ulongValue = l << this.sbyteValue;
                    return;

                case 3:
                    this.type = ULONG;
                    this.ulongValue = l << this.shortValue;
                    return;

                case 4:
                    this.type = ULONG;
                    this.ulongValue = l << this.intValue;
                    return;

                case 5:
                    this.type = ULONG;
                    this.ulongValue = l << (int)this.longValue;
                    return;

                case 2:
                    this.type = ULONG;
                    this.ulongValue = l << this.byteValue;
                    return;

                case 14:
                    this.type = ULONG;
                    this.ulongValue = l << this.ushortValue;
                    return;

                case 15:
                    this.type = ULONG;
                    this.ulongValue = l << (int)this.uintValue;
                    return;

                case 16:
                    this.type = ULONG;
                    this.ulongValue = l << (int)this.ulongValue;
                    return;

                case 8:
                    this.type = ULONG;
                    this.ulongValue = l << (int)this.charValue;
                    return;

                default:
                    this.type = 0;
                    return;

            }
        }

        /// <summary>
        /// Throws without calling Evaluate, so the right expression never runs and none of its side
        /// effects happen.
        /// </summary>
        private void EvaluateIUSHR(int i, SolbevanJITExpr ilxjitexpr)
        {
            throw new System.InvalidOperationException();
        }

        /// <summary>
        /// Like EvaluateIUSHR, this throws before the right expression is evaluated.
        /// </summary>
        private void EvaluateJUSHR(long l, SolbevanJITExpr ilxjitexpr)
        {
            throw new System.InvalidOperationException();
        }

        /// <summary>
        /// Throws before the right expression is evaluated.
        /// </summary>
        private void EvaluateUIUSHR(uint i, SolbevanJITExpr ilxjitexpr)
        {
            throw new System.InvalidOperationException();
        }

        /// <summary>
        /// Throws before the right expression is evaluated.
        /// </summary>
        private void EvaluateUJUSHR(ulong l, SolbevanJITExpr ilxjitexpr)
        {
            throw new System.InvalidOperationException();
        }

        /// <summary>
        /// Shifts int i right arithmetically, copying the sign bit into the vacated bits. -8
        /// &gt;&gt; 1 is -4 and -1 &gt;&gt; 31 stays -1, with the count masked to five bits as in
        /// EvaluateISHL.
        /// </summary>
        private void EvaluateISHR(int i, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {

                case 13:
                    this.type = 4;
                    this.intValue = i >> this.sbyteValue;
                    return;

                case 3:
                    this.type = 4;
                    this.intValue = i >> this.shortValue;
                    return;

                case 4:
                    this.type = 4;
                    this.intValue = i >> this.intValue;
                    return;

                case 5:
                    this.type = 4;
                    this.intValue = i >> (int)this.longValue;
                    return;

                case 2:
                    this.type = 4;
                    this.intValue = i >> this.byteValue;
                    return;

                case 14:
                    this.type = 4;
                    this.intValue = i >> this.ushortValue;
                    return;

                case 15:
                    this.type = 4;
                    this.intValue = i >> (int)this.uintValue;
                    return;

                case 16:
                    this.type = 4;
                    this.intValue = i >> (int)this.ulongValue;
                    return;

                case 8:
                    this.type = 4;
                    this.intValue = i >> (int)this.charValue;
                    return;

                default:
                    this.type = 0;
                    return;

            }
        }

        /// <summary>
        /// Arithmetic right shift of long l with the count masked to six bits. long.MinValue
        /// &gt;&gt; 63 gives -1, and l &gt;&gt; 64 returns l unchanged.
        /// </summary>
        private void EvaluateJSHR(long l, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {

                case 13:
                    this.type = 5;
                    this.longValue = l >> this.sbyteValue;
                    return;

                case 3:
                    this.type = 5;
                    this.longValue = l >> this.shortValue;
                    return;

                case 4:
                    this.type = 5;
                    this.longValue = l >> this.intValue;
                    return;

                case 5:
                    this.type = 5;
                    this.longValue = l >> (int)this.longValue;
                    return;

                case 2:
                    this.type = 5;
                    this.longValue = l >> this.byteValue;
                    return;

                case 14:
                    this.type = 5;
                    this.longValue = l >> this.ushortValue;
                    return;

                case 15:
                    this.type = 5;
                    this.longValue = l >> (int)this.uintValue;
                    return;

                case 16:
                    this.type = 5;
                    this.longValue = l >> (int)this.ulongValue;
                    return;

                case 8:
                    this.type = 5;
                    this.longValue = l >> (int)this.charValue;
                    return;

                default:
                    this.type = 0;
                    return;

            }
        }

        /// <summary>
        /// Logical right shift of uint i, which fills the vacated bits with zeros. 0x80000000u
        /// &gt;&gt; 31 gives 1, and the result stays uint for every integral or char count.
        /// </summary>
        private void EvaluateUISHR(uint i, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {

                case 13:
                    this.type = UINT;
                    this.uintValue = i >> (int)this.sbyteValue;
                    return;

                case 3:
                    this.type = UINT;
                    this.uintValue = i >> (int)this.shortValue;
                    return;

                case 4:
                    this.type = UINT;
                    this.uintValue = i >> (int)this.intValue;
                    return;

                case 5:
                    this.type = UINT;
                    this.uintValue = (uint)(i >> (int)this.longValue);
                    return;

                case 2:
                    this.type = UINT;
                    this.uintValue = i >> (int)this.byteValue;
                    return;

                case 14:
                    this.type = UINT;
                    this.uintValue = i >> (int)this.ushortValue;
                    return;

                case 15:
                    this.type = UINT;
                    this.uintValue = i >> (int)this.uintValue;
                    return;

                case 16:
                    this.type = UINT;
                    this.uintValue = (uint)(i >> (int)this.ulongValue);
                    return;

                case 8:
                    this.type = UINT;
                    this.uintValue = i >> (int)this.charValue;
                    return;

                default:
                    this.type = 0;
                    return;

            }
        }

        /// <summary>
        /// Logical right shift of ulong l using the low six bits of the count. ulong.MaxValue
        /// &gt;&gt; 60 gives 15, and a count of 64 leaves l unchanged.
        /// </summary>
        private void EvaluateUJSHR(ulong l, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {

                case 13:
                    this.type = ULONG;
                    this.ulongValue = l >> this.sbyteValue;
                    return;

                case 3:
                    this.type = ULONG;
                    this.ulongValue = l >> this.shortValue;
                    return;

                case 4:
                    this.type = ULONG;
                    this.ulongValue = l >> this.intValue;
                    return;

                case 5:
                    this.type = ULONG;
                    this.ulongValue = l >> (int)this.longValue;
                    return;

                case 2:
                    this.type = ULONG;
                    this.ulongValue = l >> this.byteValue;
                    return;

                case 14:
                    this.type = ULONG;
                    this.ulongValue = l >> this.ushortValue;
                    return;

                case 15:
                    this.type = ULONG;
                    this.ulongValue = l >> (int)this.uintValue;
                    return;

                case 16:
                    this.type = ULONG;
                    this.ulongValue = l >> (int)this.ulongValue;
                    return;

                case 8:
                    this.type = ULONG;
                    this.ulongValue = l >> (int)this.charValue;
                    return;

                default:
                    this.type = 0;
                    return;

            }
        }

        /// <summary>
        /// The right expression is evaluated whatever flag holds, so this AND does not
        /// short-circuit and the right side's side effects always happen. Only a boolean right
        /// value (code 1) gives a result; any other type sets type to 0.
        /// </summary>
        private void EvaluateZAND(bool flag, SolbevanJITExpr ilxjitexpr)
        {
            this.Evaluate(ilxjitexpr);
            switch (this.type)
            {

                case 1:
                    this.type = 1;
                    this.booleanValue = flag && this.booleanValue;
                    return;

                default:
                    this.type = 0;
                    return;

            }
        }

        /// <summary>
        /// ANDs int i with the right value. sbyte and short values are sign-extended to int, while
        /// byte, ushort and char values are zero-extended. So i = -1 with a byteValue of 0xF0 gives
        /// 240, and i = 0xFF with an sbyteValue of -1 gives 255.
        /// </summary>
        private void EvaluateIAND(int i, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {

                case 13:
                    this.type = 4;
                    this.intValue = i & (int)this.sbyteValue;
                    return;

                case 3:
                    this.type = 4;
                    this.intValue = i & (int)this.shortValue;
                    return;

                case 4:
                    this.type = 4;
                    this.intValue = i & (int)this.intValue;
                    return;

                // i is sign-extended to long, so i = -1 keeps every bit of the long. With a
                // longValue of 4294967296 the result is 4294967296.
                case 5:
                    this.type = 5;
                    this.longValue = (long)i & (long)this.longValue;
                    return;

                case 2:
                    this.type = 4;
                    this.intValue = i & (int)this.byteValue;
                    return;

                case 14:
                    this.type = 4;
                    this.intValue = i & (int)this.ushortValue;
                    return;

                // uint and ulong right operands throw here rather than widening.
                case 15:
                    throw new System.InvalidOperationException();

                case 16:
                    throw new System.InvalidOperationException();

                case 8:
                    this.type = 4;
                    this.intValue = i & (int)this.charValue;
                    return;

                default:
                    this.type = 0;
                    return;

            }
        }

        /// <summary>
        /// ANDs long l with the right value widened to long. Signed types are sign-extended and
        /// unsigned types zero-extended, so l = -1 with a uintValue of 0xFFFFFFFF gives 4294967295.
        /// A ulong right value throws.
        /// </summary>
        private void EvaluateJAND(long l, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {

                case 13:
                    this.type = 5;
                    this.longValue = l & (long)this.sbyteValue;
                    return;

                case 3:
                    this.type = 5;
                    this.longValue = l & (long)this.shortValue;
                    return;

                case 4:
                    this.type = 5;
                    this.longValue = l & (long)this.intValue;
                    return;

                case 5:
                    this.type = 5;
                    this.longValue = l & (long)this.longValue;
                    return;

                case 2:
                    this.type = 5;
                    this.longValue = l & (long)this.byteValue;
                    return;

                case 14:
                    this.type = 5;
                    this.longValue = l & (long)this.ushortValue;
                    return;

                case 15:
                    this.type = 5;
                    this.longValue = l & (long)this.uintValue;
                    return;

                case 16:
                    throw new System.InvalidOperationException();

                case 8:
                    this.type = 5;
                    this.longValue = l & (long)this.charValue;
                    return;

                default:
                    this.type = 0;
                    return;

            }
        }

        /// <summary>
        /// ANDs uint i. With a signed right operand, both sides widen to long: i = 0xFFFFFFFF with
        /// an sbyteValue of -1 gives 4294967295 in longValue. byte, ushort, uint and char keep a
        /// uint result, and ulong gives ULONG.
        /// </summary>
        private void EvaluateUIAND(uint i, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {

                case 13:
                    this.type = 5;
                    this.longValue = i & (long)this.sbyteValue;
                    return;

                case 3:
                    this.type = 5;
                    this.longValue = i & (long)this.shortValue;
                    return;

                case 4:
                    this.type = 5;
                    this.longValue = i & (long)this.intValue;
                    return;

                case 5:
                    this.type = 5;
                    this.longValue = i & (long)this.longValue;
                    return;

                case 2:
                    this.type = UINT;
                    this.uintValue = i & (uint)this.byteValue;
                    return;

                case 14:
                    this.type = UINT;
                    this.uintValue = i & (uint)this.ushortValue;
                    return;

                case 15:
                    this.type = UINT;
                    this.uintValue = i & (uint)this.uintValue;
                    return;

                case 16:
                    this.type = ULONG;
                    this.ulongValue = i & (ulong)this.ulongValue;
                    return;

                case 8:
                    this.type = UINT;
                    this.uintValue = i & (uint)this.charValue;
                    return;

                default:
                    this.type = 0;
                    return;

            }
        }

        /// <summary>
        /// ANDs ulong l. Narrower signed values are converted to ulong, which in an unchecked
        /// context sign-extends them, and a long right operand throws.
        /// </summary>
        private void EvaluateUJAND(ulong l, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {

                // An sbyteValue of -1 becomes all 64 bits set and leaves l unchanged, while 15
                // keeps only the low four bits of l.
                case 13:
                    this.type = ULONG;
                    this.ulongValue = l & (ulong)this.sbyteValue;
                    return;

                case 3:
                    this.type = ULONG;
                    this.ulongValue = l & (ulong)this.shortValue;
                    return;

                case 4:
                    this.type = ULONG;
                    this.ulongValue = l & (ulong)this.intValue;
                    return;

                case 5:
                    throw new System.InvalidOperationException();

                case 2:
                    this.type = ULONG;
                    this.ulongValue = l & (ulong)this.byteValue;
                    return;

                case 14:
                    this.type = ULONG;
                    this.ulongValue = l & (ulong)this.ushortValue;
                    return;

                case 15:
                    this.type = ULONG;
                    this.ulongValue = l & (ulong)this.uintValue;
                    return;

                case 16:
                    this.type = ULONG;
                    this.ulongValue = l & (ulong)this.ulongValue;
                    return;

                case 8:
                    this.type = ULONG;
                    this.ulongValue = l & (ulong)this.charValue;
                    return;

                default:
                    this.type = 0;
                    return;

            }
        }

        /// <summary>
        /// Like EvaluateZAND, this evaluates the right expression even when flag is already true,
        /// so it does not short-circuit. A non-boolean right value sets type to 0.
        /// </summary>
        private void EvaluateZOR(bool flag, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {

                case 1:
                    this.type = 1;
                    this.booleanValue = flag || this.booleanValue;
                    return;

                default:
                    this.type = 0;
                    return;

            }
        }
    }
}
