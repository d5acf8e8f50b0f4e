/*
 * Carries out binary bitwise, boolean-logic, equality, less-than and less-or-equal operators for a
 * left operand that is already computed and passed in as a typed argument. Each method first runs
 * Evaluate on the right-hand expression. It then switches on the shared type code to find which
 * value field holds that result, combines it with the left operand, and writes the outcome back
 * into type and the field that matches the result kind, replacing the right operand's value. On
 * success the bitwise methods leave an integer in intValue, longValue, uintValue or ulongValue,
 * and the comparison methods leave type 1 with booleanValue. A right-hand code with no case sets
 * type to 0, while pairings the methods refuse throw InvalidOperationException; the short-circuit
 * methods test type before evaluating anything, so they depend on the state left by the preceding
 * evaluation.
 */
using System;
using ILOG.CoreRuleEngine.Jit.Lang;

namespace ILOG.CoreRuleEngine.Jit.Vm
{
    internal partial class SolbevanJITCSharpInterpreter : SolbevanJITNativeInterpreter, SolbevanJITExprVisitor, SolbevanJITMutableExprVisitor
    {
        /// <summary>
        /// Computes i | right for an int left operand. The C# operators widen the right value to
        /// int, so a signed right operand is sign-extended: i = 5 with sbyteValue -2 gives 5 | -2 =
        /// -1 in intValue. Only a long right operand widens the result, to type 5 in longValue;
        /// uint and ulong right operands throw.
        /// </summary>
        private void EvaluateIOR(int i, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            // type now holds the code left by evaluating the right operand; each case reads the
            // field that code pairs with and overwrites the result fields with the combined value.
            switch (type)
            {
                default:
                    // Any code without a case gives type 0 and writes no value. This includes the
                    // boolean code 1 and codes 6, 7 and 17, which the comparisons pair with
                    // floatValue, doubleValue and decimalValue.
                    type = 0;
                    break;
                case 13:
                    type = 4;
                    intValue = i | sbyteValue;
                    break;
                case 3:
                    type = 4;
                    intValue = i | shortValue;
                    break;
                case 4:
                    type = 4;
                    // When both sides are int, intValue is updated in place; because | is
                    // commutative, the operand order does not matter.
                    intValue |= i;
                    break;
                case 5:
                    type = 5;
                    // i is sign-extended to long before the OR, so i = -1 sets every bit of
                    // longValue regardless of its prior content.
                    longValue = i | longValue;
                    break;
                case 2:
                    type = 4;
                    intValue = i | byteValue;
                    break;
                case 14:
                    type = 4;
                    intValue = i | ushortValue;
                    break;
                case 15:
                    // uint and ulong right operands are refused for an int left side, so they
                    // never reach a result field.
                    throw new InvalidOperationException();
                case 16:
                    throw new InvalidOperationException();
                case 8:
                    type = 4;
                    // charValue widens as its unsigned 16-bit code, so 'A' (65) with i = 2 gives
                    // 67.
                    intValue = i | charValue;
                    break;
            }
        }

        /// <summary>
        /// Computes l | right for a long left operand; every accepted right kind widens to long and
        /// lands in longValue with type 5. sbyte, short and int are sign-extended, while byte,
        /// ushort, uint and char are zero-extended: l = 0 with uintValue 4294967295 gives
        /// 4294967295, but with intValue -1 gives -1. A ulong right operand throws.
        /// </summary>
        private void EvaluateJOR(long l, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {
                default:
                    type = 0;
                    break;
                case 13:
                    type = 5;
                    longValue = l | sbyteValue;
                    break;
                case 3:
                    type = 5;
                    longValue = l | shortValue;
                    break;
                case 4:
                    type = 5;
                    longValue = l | intValue;
                    break;
                case 5:
                    type = 5;
                    // When both sides are long, longValue is updated in place.
                    longValue |= l;
                    break;
                case 2:
                    type = 5;
                    longValue = l | byteValue;
                    break;
                case 14:
                    type = 5;
                    longValue = l | ushortValue;
                    break;
                case 15:
                    type = 5;
                    // uintValue converts to long without sign extension, because every uint fits
                    // in long.
                    longValue = l | uintValue;
                    break;
                case 16:
                    // long and ulong share no C# integer type for |, so this pairing is refused.
                    throw new InvalidOperationException();
                case 8:
                    type = 5;
                    longValue = l | charValue;
                    break;
            }
        }

        /// <summary>
        /// Computes i | right for a uint left operand, and the result kind follows C# promotion.
        /// byte, ushort, char and uint right operands keep a uint result (type 15), sbyte, short,
        /// int and long move it to long (type 5), and ulong keeps ulong (type 16). Example: i = 1
        /// with intValue -2 promotes both to long and gives -1, while i = 1 with byteValue 2 gives
        /// 3 in uintValue.
        /// </summary>
        private void EvaluateUIOR(uint i, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {
                default:
                    type = 0;
                    break;
                case 13:
                    type = 5;
                    // uint and sbyte both convert to long, so a negative sbyte sets the high 32
                    // bits of the result.
                    longValue = i | sbyteValue;
                    break;
                case 3:
                    type = 5;
                    longValue = i | shortValue;
                    break;
                case 4:
                    type = 5;
                    longValue = i | intValue;
                    break;
                case 5:
                    type = 5;
                    // i is zero-extended into the existing longValue, so only its low 32 bits can
                    // gain set bits.
                    longValue |= i;
                    break;
                case 2:
                    type = 15;
                    uintValue = i | byteValue;
                    break;
                case 14:
                    type = 15;
                    uintValue = i | ushortValue;
                    break;
                case 15:
                    type = 15;
                    uintValue |= i;
                    break;
                case 16:
                    type = 16;
                    // ulongValue is updated in place; i is zero-extended, so only the low 32 bits
                    // can change.
                    ulongValue |= i;
                    break;
                case 8:
                    type = 15;
                    uintValue = i | charValue;
                    break;
            }
        }

        /// <summary>
        /// Computes l | right for a ulong left operand, and every accepted right kind ends in
        /// ulongValue with type 16. Signed right kinds are cast to ulong explicitly, which
        /// sign-extends them: sbyteValue -1 becomes 18446744073709551615, so the result is
        /// ulong.MaxValue whatever l is. A long right operand throws.
        /// </summary>
        private void EvaluateUJOR(ulong l, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {
                default:
                    type = 0;
                    break;
                case 13:
                    type = 16;
                    ulongValue = l | (ulong)sbyteValue;
                    break;
                case 3:
                    type = 16;
                    ulongValue = l | (ulong)shortValue;
                    break;
                case 4:
                    type = 16;
                    ulongValue = l | (ulong)intValue;
                    break;
                case 5:
                    // long and ulong share no C# type for |, so this pairing throws instead of
                    // converting.
                    throw new InvalidOperationException();
                case 2:
                    type = 16;
                    // byte, ushort, uint and char convert to ulong implicitly and are
                    // zero-extended.
                    ulongValue = l | byteValue;
                    break;
                case 14:
                    type = 16;
                    ulongValue = l | ushortValue;
                    break;
                case 15:
                    type = 16;
                    ulongValue = l | uintValue;
                    break;
                case 16:
                    type = 16;
                    ulongValue |= l;
                    break;
                case 8:
                    type = 16;
                    ulongValue = l | charValue;
                    break;
            }
        }

        /// <summary>
        /// Boolean exclusive-or of flag with the right operand, true only when exactly one side is
        /// true: flag true with booleanValue false gives true. Unlike the short-circuit methods,
        /// the right side is evaluated every time. A right result other than type 1 gives type 0.
        /// </summary>
        private void EvaluateZXOR(bool flag, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            // num is a copy of type read after the right operand has been evaluated.
            int num = type;
            if (num == 1)
            {
                type = 1;
                booleanValue = flag ^ booleanValue;
            }
            else
            {
                type = 0;
            }
        }

        /// <summary>
        /// Follows EvaluateIOR with ^ instead of |. The result is an int in intValue for right
        /// kinds narrower than long, a long for a long right operand, and an exception for uint or
        /// ulong. Example: i = 6 with byteValue 3 gives 6 ^ 3 = 5.
        /// </summary>
        private void EvaluateIXOR(int i, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {
                default:
                    type = 0;
                    break;
                case 13:
                    type = 4;
                    intValue = i ^ sbyteValue;
                    break;
                case 3:
                    type = 4;
                    intValue = i ^ shortValue;
                    break;
                case 4:
                    type = 4;
                    intValue ^= i;
                    break;
                case 5:
                    type = 5;
                    // i is sign-extended to long, so i = -1 flips every bit of longValue.
                    longValue = i ^ longValue;
                    break;
                case 2:
                    type = 4;
                    intValue = i ^ byteValue;
                    break;
                case 14:
                    type = 4;
                    intValue = i ^ ushortValue;
                    break;
                case 15:
                    // uint and ulong right operands are refused for an int left side, as in
                    // EvaluateIOR.
                    throw new InvalidOperationException();
                case 16:
                    throw new InvalidOperationException();
                case 8:
                    type = 4;
                    intValue = i ^ charValue;
                    break;
            }
        }

        /// <summary>
        /// Uses the same conversions as EvaluateJOR with ^: sign extension for sbyte, short and
        /// int, zero extension for byte, ushort, uint and char, a long result in longValue, and a
        /// throw for ulong. Example: l = 255 with sbyteValue -1 gives 255 ^ -1 = -256.
        /// </summary>
        private void EvaluateJXOR(long l, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {
                default:
                    type = 0;
                    break;
                case 13:
                    type = 5;
                    longValue = l ^ sbyteValue;
                    break;
                case 3:
                    type = 5;
                    longValue = l ^ shortValue;
                    break;
                case 4:
                    type = 5;
                    longValue = l ^ intValue;
                    break;
                case 5:
                    type = 5;
                    longValue ^= l;
                    break;
                case 2:
                    type = 5;
                    longValue = l ^ byteValue;
                    break;
                case 14:
                    type = 5;
                    longValue = l ^ ushortValue;
                    break;
                case 15:
                    type = 5;
                    longValue = l ^ uintValue;
                    break;
                case 16:
                    // long and ulong share no C# integer type, so ^ is refused for this pairing.
                    throw new InvalidOperationException();
                case 8:
                    type = 5;
                    longValue = l ^ charValue;
                    break;
            }
        }

        /// <summary>
        /// Uses the same result-kind rules as EvaluateUIOR with ^. byte, ushort, char and uint give
        /// a uint result, the signed kinds give a long result, and ulong gives a ulong result.
        /// Example: i = 5 with ushortValue 1 gives 4 in uintValue, and i = 5 with shortValue -1
        /// gives 5 ^ -1 = -6 in longValue.
        /// </summary>
        private void EvaluateUIXOR(uint i, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {
                default:
                    type = 0;
                    break;
                case 13:
                    type = 5;
                    longValue = i ^ sbyteValue;
                    break;
                case 3:
                    type = 5;
                    longValue = i ^ shortValue;
                    break;
                case 4:
                    type = 5;
                    longValue = i ^ intValue;
                    break;
                case 5:
                    type = 5;
                    longValue ^= i;
                    break;
                case 2:
                    type = 15;
                    uintValue = i ^ byteValue;
                    break;
                case 14:
                    type = 15;
                    uintValue = i ^ ushortValue;
                    break;
                case 15:
                    type = 15;
                    uintValue ^= i;
                    break;
                case 16:
                    type = 16;
                    // i is zero-extended, so only the low 32 bits of ulongValue can flip.
                    ulongValue ^= i;
                    break;
                case 8:
                    type = 15;
                    uintValue = i ^ charValue;
                    break;
            }
        }

        /// <summary>
        /// Uses the same conversions as EvaluateUJOR with ^. Signed right kinds are cast to ulong
        /// with sign extension, so intValue -1 flips every bit of l, and a long right operand
        /// throws.
        /// </summary>
        private void EvaluateUJXOR(ulong l, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {
                default:
                    type = 0;
                    break;
                case 13:
                    type = 16;
                    ulongValue = l ^ (ulong)sbyteValue;
                    break;
                case 3:
                    type = 16;
                    ulongValue = l ^ (ulong)shortValue;
                    break;
                case 4:
                    type = 16;
                    ulongValue = l ^ (ulong)intValue;
                    break;
                case 5:
                    // long and ulong share no C# type for ^, so this pairing throws.
                    throw new InvalidOperationException();
                case 2:
                    type = 16;
                    ulongValue = l ^ byteValue;
                    break;
                case 14:
                    type = 16;
                    ulongValue = l ^ ushortValue;
                    break;
                case 15:
                    type = 16;
                    ulongValue = l ^ uintValue;
                    break;
                case 16:
                    type = 16;
                    ulongValue ^= l;
                    break;
                case 8:
                    type = 16;
                    ulongValue = l ^ charValue;
                    break;
            }
        }

        /// <summary>
        /// Short-circuit AND, with flag as the already computed left value. The right expression is
        /// evaluated only when flag is true, and the result is then whatever that evaluation leaves
        /// behind. When flag is false the result is false, with no evaluation, so the right side's
        /// side effects never happen.
        /// </summary>
        private void EvaluateZCOND_AND(bool flag, SolbevanJITExpr ilxjitexpr)
        {
            // type is read before anything is evaluated here, so the check applies to the state
            // left by the preceding evaluation, which must be the left operand's. A non-boolean
            // code there gives type 0, and the right side is not evaluated.
            int num = type;
            if (num == 1)
            {
                type = 1;
                if (flag)
                {
                    // The result is what this evaluation leaves; unlike the other methods here,
                    // its type is not checked afterwards.
                    Evaluate(ilxjitexpr);
                }
                else
                {
                    booleanValue = false;
                }
            }
            else
            {
                type = 0;
            }
        }

        /// <summary>
        /// Short-circuit OR: a true left value gives true without evaluating the right expression,
        /// and a false one makes the result whatever the right expression evaluates to. type is
        /// tested before any evaluation, as in EvaluateZCOND_AND, so it reflects the left operand's
        /// evaluation.
        /// </summary>
        private void EvaluateZCOND_OR(bool flag, SolbevanJITExpr ilxjitexpr)
        {
            int num = type;
            if (num == 1)
            {
                type = 1;
                if (flag)
                {
                    // Skipping Evaluate here is what makes the OR short-circuit, so the right
                    // side's side effects do not occur.
                    booleanValue = true;
                }
                else
                {
                    // false OR x equals x, so the right operand's own result stands as the result,
                    // with no further type check.
                    Evaluate(ilxjitexpr);
                }
            }
            else
            {
                type = 0;
            }
        }

        /// <summary>
        /// Boolean equality, true when flag and the right operand match: flag false with
        /// booleanValue false gives true. A right result that is not boolean gives type 0.
        /// </summary>
        private void EvaluateZEQ(bool flag, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            int num = type;
            if (num == 1)
            {
                type = 1;
                booleanValue = flag == booleanValue;
            }
            else
            {
                type = 0;
            }
        }

        /// <summary>
        /// Tests an int left operand and the right operand for equality after converting both to a
        /// common kind. Integers narrower than int widen to int, uint and ulong go through long,
        /// and float, double and decimal right operands take i converted to that kind. Every listed
        /// code gives type 1; codes with no case give type 0.
        /// </summary>
        private void EvaluateIEQ(int i, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {
                default:
                    type = 0;
                    break;
                case 13:
                    type = 1;
                    booleanValue = i == sbyteValue;
                    break;
                case 3:
                    type = 1;
                    booleanValue = i == shortValue;
                    break;
                case 4:
                    type = 1;
                    booleanValue = i == intValue;
                    break;
                case 5:
                    type = 1;
                    booleanValue = i == longValue;
                    break;
                case 6:
                    type = 1;
                    // (float)i can round for magnitudes above 2^24: i = 16777217 becomes 16777216f
                    // and compares equal to floatValue 16777216.
                    booleanValue = (float)i == floatValue;
                    break;
                case 7:
                    type = 1;
                    // Every int is exact in double, so this comparison has no rounding.
                    booleanValue = (double)i == doubleValue;
                    break;
                case 2:
                    type = 1;
                    booleanValue = i == byteValue;
                    break;
                case 14:
                    type = 1;
                    booleanValue = i == ushortValue;
                    break;
                case 15:
                    type = 1;
                    // Both sides widen to long, so a negative i never equals a uint: i = -1
                    // against uintValue 4294967295 compares -1 with 4294967295, which is false.
                    booleanValue = i == (long)(ulong)uintValue;
                    break;
                case 16:
                    type = 1;
                    // ulongValue is cast to long and i widens to long. In an unchecked context the
                    // cast reinterprets the 64 bits, so values above long.MaxValue come out
                    // negative.
                    booleanValue = i == (long)ulongValue;
                    break;
                case 17:
                    type = 1;
                    // Converting an int to decimal is exact.
                    booleanValue = (decimal)i == decimalValue;
                    break;
                case 8:
                    type = 1;
                    // charValue widens to its code unit number, so i = 65 equals 'A'.
                    booleanValue = i == charValue;
                    break;
            }
        }

        /// <summary>
        /// Equality for a long left operand. sbyte, short, int, long, char, float, double and
        /// decimal right operands are converted and compared, giving type 1. byte, ushort, uint and
        /// ulong throw InvalidOperationException. Example: l = 65 with charValue 'A' is true.
        /// </summary>
        private void EvaluateJEQ(long l, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {
                default:
                    type = 0;
                    break;
                case 13:
                    type = 1;
                    booleanValue = l == sbyteValue;
                    break;
                case 3:
                    type = 1;
                    booleanValue = l == shortValue;
                    break;
                case 4:
                    type = 1;
                    booleanValue = l == intValue;
                    break;
                case 5:
                    type = 1;
                    booleanValue = l == longValue;
                    break;
                case 6:
                    type = 1;
                    // (float)l rounds large values, so distinct longs above 2^24 can compare equal
                    // to the same float.
                    booleanValue = (float)l == floatValue;
                    break;
                case 7:
                    type = 1;
                    // double holds longs exactly only up to 2^53 in magnitude, so a larger l
                    // rounds before the comparison.
                    booleanValue = (double)l == doubleValue;
                    break;
                case 2:
                    // The unsigned right kinds are refused here, byte included, although
                    // EvaluateIEQ widens byte for an int left operand.
                    throw new InvalidOperationException();
                case 14:
                    throw new InvalidOperationException();
                case 15:
                    throw new InvalidOperationException();
                case 16:
                    throw new InvalidOperationException();
                case 17:
                    type = 1;
                    booleanValue = (decimal)l == decimalValue;
                    break;
                case 8:
                    type = 1;
                    booleanValue = l == (long)charValue;
                    break;
            }
        }

        /// <summary>
        /// Equality for a float left operand. Integer and char right values convert to float, a
        /// double right operand takes f widened to double, and a decimal right operand takes f
        /// converted to decimal. Any comparison involving NaN is false, so f = NaN with floatValue
        /// NaN gives false.
        /// </summary>
        private void EvaluateFEQ(float f, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {
                default:
                    type = 0;
                    break;
                case 13:
                    type = 1;
                    booleanValue = f == (float)sbyteValue;
                    break;
                case 3:
                    type = 1;
                    booleanValue = f == (float)shortValue;
                    break;
                case 4:
                    type = 1;
                    booleanValue = f == (float)intValue;
                    break;
                case 5:
                    type = 1;
                    // (float)longValue may round: longValue 16777217 becomes 16777216f, which
                    // equals f = 16777216.
                    booleanValue = f == (float)longValue;
                    break;
                case 6:
                    type = 1;
                    booleanValue = f == floatValue;
                    break;
                case 7:
                    type = 1;
                    // f widens to double exactly, so f = 0.1f against doubleValue 0.1 is false,
                    // because the float and double approximations of 0.1 differ.
                    booleanValue = (double)f == doubleValue;
                    break;
                case 2:
                    type = 1;
                    booleanValue = f == (float)byteValue;
                    break;
                case 14:
                    type = 1;
                    booleanValue = f == (float)ushortValue;
                    break;
                case 15:
                    type = 1;
                    booleanValue = f == (float)uintValue;
                    break;
                case 16:
                    type = 1;
                    booleanValue = f == (float)ulongValue;
                    break;
                case 17:
                    type = 1;
                    // Converting f to decimal throws OverflowException when f is NaN, infinite or
                    // outside decimal's range.
                    booleanValue = (decimal)f == decimalValue;
                    break;
                case 8:
                    type = 1;
                    booleanValue = f == (float)charValue;
                    break;
            }
        }

        /// <summary>
        /// Equality for a double left operand. Every numeric right kind and char converts to
        /// double, except decimal, where d converts to decimal instead. NaN compares unequal to
        /// everything, itself included.
        /// </summary>
        private void EvaluateDEQ(double d, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {
                default:
                    type = 0;
                    break;
                case 13:
                    type = 1;
                    booleanValue = d == (double)sbyteValue;
                    break;
                case 3:
                    type = 1;
                    booleanValue = d == (double)shortValue;
                    break;
                case 4:
                    type = 1;
                    booleanValue = d == (double)intValue;
                    break;
                case 5:
                    type = 1;
                    booleanValue = d == (double)longValue;
                    break;
                case 6:
                    type = 1;
                    // floatValue widens to double exactly, so d = 0.1 against floatValue 0.1f is
                    // false.
                    booleanValue = d == (double)floatValue;
                    break;
                case 7:
                    type = 1;
                    booleanValue = d == doubleValue;
                    break;
                case 2:
                    type = 1;
                    booleanValue = d == (double)byteValue;
                    break;
                case 14:
                    type = 1;
                    booleanValue = d == (double)ushortValue;
                    break;
                case 15:
                    type = 1;
                    booleanValue = d == (double)uintValue;
                    break;
                case 16:
                    type = 1;
                    // A ulongValue above 2^53 rounds when converted to double.
                    booleanValue = d == (double)ulongValue;
                    break;
                case 17:
                    type = 1;
                    // (decimal)d throws OverflowException for NaN, infinities and values outside
                    // decimal's range.
                    booleanValue = (decimal)d == decimalValue;
                    break;
                case 8:
                    type = 1;
                    booleanValue = d == (double)charValue;
                    break;
            }
        }

        /// <summary>
        /// Equality for a uint left operand. For sbyte, short and int right values, both sides go
        /// to ulong, so a negative right value becomes larger than uint.MaxValue and never matches;
        /// a long right operand throws. Unsigned kinds and char compare after zero extension, and
        /// float, double and decimal take i converted to that kind.
        /// </summary>
        private void EvaluateUIEQ(uint i, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {
                default:
                    type = 0;
                    break;
                case 13:
                    type = 1;
                    // Example: i = 4294967295 with sbyteValue -1 compares 4294967295 with
                    // 18446744073709551615, which is false.
                    booleanValue = i == (ulong)sbyteValue;
                    break;
                case 3:
                    type = 1;
                    booleanValue = i == (ulong)shortValue;
                    break;
                case 4:
                    type = 1;
                    booleanValue = i == (ulong)intValue;
                    break;
                case 5:
                    // A long right operand is refused for a uint left side.
                    throw new InvalidOperationException();
                case 6:
                    type = 1;
                    // (float)i rounds for i above 2^24; for example, 16777217 becomes 16777216.
                    booleanValue = (float)i == floatValue;
                    break;
                case 7:
                    type = 1;
                    booleanValue = (double)i == doubleValue;
                    break;
                case 2:
                    type = 1;
                    booleanValue = i == byteValue;
                    break;
                case 14:
                    type = 1;
                    booleanValue = i == ushortValue;
                    break;
                case 15:
                    type = 1;
                    booleanValue = i == uintValue;
                    break;
                case 16:
                    type = 1;
                    booleanValue = i == ulongValue;
                    break;
                case 17:
                    type = 1;
                    booleanValue = (decimal)i == decimalValue;
                    break;
                case 8:
                    type = 1;
                    booleanValue = i == charValue;
                    break;
            }
        }

        /// <summary>
        /// Equality for a ulong left operand. Each signed right kind (sbyte, short, int, long)
        /// throws InvalidOperationException. Unsigned kinds and char compare after zero extension
        /// to ulong, and float, double and decimal take l converted to that kind.
        /// </summary>
        private void EvaluateUJEQ(ulong l, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {
                default:
                    type = 0;
                    break;
                case 13:
                    throw new InvalidOperationException();
                case 3:
                    throw new InvalidOperationException();
                case 4:
                    throw new InvalidOperationException();
                case 5:
                    throw new InvalidOperationException();
                case 6:
                    type = 1;
                    // (float)l and (double)l round large values: l = 18446744073709551615 converts
                    // to 2^64 in both.
                    booleanValue = (float)l == floatValue;
                    break;
                case 7:
                    type = 1;
                    booleanValue = (double)l == doubleValue;
                    break;
                case 2:
                    type = 1;
                    booleanValue = l == byteValue;
                    break;
                case 14:
                    type = 1;
                    booleanValue = l == ushortValue;
                    break;
                case 15:
                    type = 1;
                    booleanValue = l == uintValue;
                    break;
                case 16:
                    type = 1;
                    booleanValue = l == ulongValue;
                    break;
                case 17:
                    type = 1;
                    // Every ulong is exact as a decimal, so this comparison does not round.
                    booleanValue = (decimal)l == decimalValue;
                    break;
                case 8:
                    type = 1;
                    booleanValue = l == (ulong)charValue;
                    break;
            }
        }

        /// <summary>
        /// Equality for a decimal left operand. Integer, char and float right values convert to
        /// decimal, while a double right operand throws InvalidOperationException. Converting
        /// floatValue can throw OverflowException when it is NaN, infinite or outside decimal's
        /// range.
        /// </summary>
        private void EvaluateDEEQ(decimal d, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {
                default:
                    type = 0;
                    break;
                case 13:
                    type = 1;
                    booleanValue = d == (decimal)sbyteValue;
                    break;
                case 3:
                    type = 1;
                    booleanValue = d == (decimal)shortValue;
                    break;
                case 4:
                    type = 1;
                    booleanValue = d == (decimal)intValue;
                    break;
                case 5:
                    type = 1;
                    booleanValue = d == (decimal)longValue;
                    break;
                case 6:
                    type = 1;
                    // float-to-decimal conversion keeps at most seven significant digits, so
                    // floatValue 0.1f becomes 0.1 and d = 0.1 compares true.
                    booleanValue = d == (decimal)floatValue;
                    break;
                case 7:
                    // A double right operand is refused here, although EvaluateDEQ accepts a
                    // double left side with a decimal right side.
                    throw new InvalidOperationException();
                case 2:
                    type = 1;
                    booleanValue = d == (decimal)byteValue;
                    break;
                case 14:
                    type = 1;
                    booleanValue = d == (decimal)ushortValue;
                    break;
                case 15:
                    type = 1;
                    booleanValue = d == (decimal)uintValue;
                    break;
                case 16:
                    type = 1;
                    booleanValue = d == (decimal)ulongValue;
                    break;
                case 17:
                    type = 1;
                    booleanValue = d == decimalValue;
                    break;
                case 8:
                    type = 1;
                    booleanValue = d == (decimal)charValue;
                    break;
            }
        }

        /// <summary>
        /// Equality for an object left operand. A right operand of code 9 is compared as null, and
        /// code 10 reads stringValue; other codes give type 0.
        /// </summary>
        private void EvaluateOEQ(object obj, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {
                default:
                    type = 0;
                    break;
                case 9:
                    type = 1;
                    // No value field is read for code 9: the result is true exactly when obj is
                    // null.
                    booleanValue = obj == null;
                    break;
                case 10:
                    type = 1;
                    // Casting stringValue to object makes == a reference comparison rather than a
                    // content comparison. Two separate string instances with the same characters
                    // give false, and obj null with stringValue null gives true.
                    booleanValue = obj == (object)stringValue;
                    break;
            }
        }

        /// <summary>
        /// Less-than with an int left operand, i &lt; right, using the same conversions as
        /// EvaluateIEQ; every listed code gives type 1 and booleanValue. Example: i = 3 with
        /// shortValue 5 gives true, and i = 3 with doubleValue NaN gives false.
        /// </summary>
        private void EvaluateILT(int i, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {
                default:
                    type = 0;
                    break;
                case 13:
                    type = 1;
                    booleanValue = i < sbyteValue;
                    break;
                case 3:
                    type = 1;
                    booleanValue = i < shortValue;
                    break;
                case 4:
                    type = 1;
                    booleanValue = i < intValue;
                    break;
                case 5:
                    type = 1;
                    booleanValue = i < longValue;
                    break;
                case 6:
                    type = 1;
                    booleanValue = (float)i < floatValue;
                    break;
                case 7:
                    type = 1;
                    booleanValue = (double)i < doubleValue;
                    break;
                case 2:
                    type = 1;
                    booleanValue = i < byteValue;
                    break;
                case 14:
                    type = 1;
                    booleanValue = i < ushortValue;
                    break;
                case 15:
                    type = 1;
                    // Both sides widen to long, so a negative i is below every uint: i = -1
                    // against uintValue 0 gives true.
                    booleanValue = (long)i < (long)(ulong)uintValue;
                    break;
                case 16:
                    type = 1;
                    // i converts to ulong through long, which maps a negative i to a large value:
                    // i = -1 becomes 18446744073709551615 and is not less than any ulongValue.
                    booleanValue = (ulong)(long)i < ulongValue;
                    break;
                case 17:
                    type = 1;
                    booleanValue = (decimal)i < decimalValue;
                    break;
                case 8:
                    type = 1;
                    // charValue widens to int, so i = 64 against 'A' (65) is true.
                    booleanValue = i < charValue;
                    break;
            }
        }

        /// <summary>
        /// Less-than with a long left operand. sbyte, short, int, long, char, float, double and
        /// decimal right operands are compared after conversion, while byte, ushort, uint and ulong
        /// throw InvalidOperationException.
        /// </summary>
        private void EvaluateJLT(long l, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {
                default:
                    type = 0;
                    break;
                case 13:
                    type = 1;
                    booleanValue = l < sbyteValue;
                    break;
                case 3:
                    type = 1;
                    booleanValue = l < shortValue;
                    break;
                case 4:
                    type = 1;
                    booleanValue = l < intValue;
                    break;
                case 5:
                    type = 1;
                    booleanValue = l < longValue;
                    break;
                case 6:
                    type = 1;
                    // (float)l may round: l = 16777217 against floatValue 16777216 compares
                    // 16777216 < 16777216, which is false.
                    booleanValue = (float)l < floatValue;
                    break;
                case 7:
                    type = 1;
                    booleanValue = (double)l < doubleValue;
                    break;
                case 2:
                    throw new InvalidOperationException();
                case 14:
                    throw new InvalidOperationException();
                case 15:
                    throw new InvalidOperationException();
                case 16:
                    throw new InvalidOperationException();
                case 17:
                    type = 1;
                    // Converting a long to decimal is exact, so this comparison has no rounding.
                    booleanValue = (decimal)l < decimalValue;
                    break;
                case 8:
                    type = 1;
                    booleanValue = l < (long)charValue;
                    break;
            }
        }

        /// <summary>
        /// Less-than with a float left operand. Integer and char right values convert to float, a
        /// double right operand takes f widened to double, and a decimal right operand takes f
        /// converted to decimal. Any comparison with NaN gives false.
        /// </summary>
        private void EvaluateFLT(float f, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {
                default:
                    type = 0;
                    break;
                case 13:
                    type = 1;
                    booleanValue = f < (float)sbyteValue;
                    break;
                case 3:
                    type = 1;
                    booleanValue = f < (float)shortValue;
                    break;
                case 4:
                    type = 1;
                    booleanValue = f < (float)intValue;
                    break;
                case 5:
                    type = 1;
                    booleanValue = f < (float)longValue;
                    break;
                case 6:
                    type = 1;
                    booleanValue = f < floatValue;
                    break;
                case 7:
                    type = 1;
                    // f = 0.1f widens to 0.100000001490116..., so f < doubleValue 0.1 is false.
                    booleanValue = (double)f < doubleValue;
                    break;
                case 2:
                    type = 1;
                    booleanValue = f < (float)byteValue;
                    break;
                case 14:
                    type = 1;
                    booleanValue = f < (float)ushortValue;
                    break;
                case 15:
                    type = 1;
                    booleanValue = f < (float)uintValue;
                    break;
                case 16:
                    type = 1;
                    booleanValue = f < (float)ulongValue;
                    break;
                case 17:
                    type = 1;
                    // This conversion throws OverflowException when f is NaN, infinite or beyond
                    // decimal's range.
                    booleanValue = (decimal)f < decimalValue;
                    break;
                case 8:
                    type = 1;
                    booleanValue = f < (float)charValue;
                    break;
            }
        }

        /// <summary>
        /// Less-than with a double left operand. Every numeric kind and char converts to double,
        /// except decimal, where d converts to decimal. Example: d = 1.5 with intValue 2 gives
        /// true.
        /// </summary>
        private void EvaluateDLT(double d, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {
                default:
                    type = 0;
                    break;
                case 13:
                    type = 1;
                    booleanValue = d < (double)sbyteValue;
                    break;
                case 3:
                    type = 1;
                    booleanValue = d < (double)shortValue;
                    break;
                case 4:
                    type = 1;
                    booleanValue = d < (double)intValue;
                    break;
                case 5:
                    type = 1;
                    booleanValue = d < (double)longValue;
                    break;
                case 6:
                    type = 1;
                    booleanValue = d < (double)floatValue;
                    break;
                case 7:
                    type = 1;
                    booleanValue = d < doubleValue;
                    break;
                case 2:
                    type = 1;
                    booleanValue = d < (double)byteValue;
                    break;
                case 14:
                    type = 1;
                    booleanValue = d < (double)ushortValue;
                    break;
                case 15:
                    type = 1;
                    booleanValue = d < (double)uintValue;
                    break;
                case 16:
                    type = 1;
                    booleanValue = d < (double)ulongValue;
                    break;
                case 17:
                    type = 1;
                    // (decimal)d throws OverflowException for NaN, infinities and out-of-range
                    // values, so this pairing can throw where the double comparisons only return
                    // false.
                    booleanValue = (decimal)d < decimalValue;
                    break;
                case 8:
                    type = 1;
                    booleanValue = d < (double)charValue;
                    break;
            }
        }

        /// <summary>
        /// Less-than with a uint left operand. For sbyte, short and int right values, i widens to
        /// long, so i = 0 &lt; intValue -1 is false; a long right operand throws. Unsigned kinds
        /// and char compare directly, and float, double and decimal take i converted to that kind.
        /// </summary>
        private void EvaluateUILT(uint i, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {
                default:
                    type = 0;
                    break;
                case 13:
                    type = 1;
                    // Casting i to long keeps its value and makes the comparison with a negative
                    // sbyte signed.
                    booleanValue = (long)i < sbyteValue;
                    break;
                case 3:
                    type = 1;
                    booleanValue = (long)i < shortValue;
                    break;
                case 4:
                    type = 1;
                    booleanValue = (long)i < intValue;
                    break;
                case 5:
                    // A long right operand is refused for a uint left side.
                    throw new InvalidOperationException();
                case 6:
                    type = 1;
                    booleanValue = (float)i < floatValue;
                    break;
                case 7:
                    type = 1;
                    booleanValue = (double)i < doubleValue;
                    break;
                case 2:
                    type = 1;
                    booleanValue = i < byteValue;
                    break;
                case 14:
                    type = 1;
                    booleanValue = i < ushortValue;
                    break;
                case 15:
                    type = 1;
                    booleanValue = i < uintValue;
                    break;
                case 16:
                    type = 1;
                    // i widens to ulong, so i = 4294967295 < ulongValue 4294967296 is true.
                    booleanValue = i < ulongValue;
                    break;
                case 17:
                    type = 1;
                    booleanValue = (decimal)i < decimalValue;
                    break;
                case 8:
                    type = 1;
                    booleanValue = i < charValue;
                    break;
            }
        }

        /// <summary>
        /// Less-than with a ulong left operand. Signed right kinds throw InvalidOperationException,
        /// unsigned kinds and char compare after zero extension, and float, double and decimal take
        /// l converted to that kind.
        /// </summary>
        private void EvaluateUJLT(ulong l, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {
                default:
                    type = 0;
                    break;
                case 13:
                    throw new InvalidOperationException();
                case 3:
                    throw new InvalidOperationException();
                case 4:
                    throw new InvalidOperationException();
                case 5:
                    throw new InvalidOperationException();
                case 6:
                    type = 1;
                    // Rounding in (float)l can hide differences: l = 16777217 against floatValue
                    // 16777216 gives false.
                    booleanValue = (float)l < floatValue;
                    break;
                case 7:
                    type = 1;
                    booleanValue = (double)l < doubleValue;
                    break;
                case 2:
                    type = 1;
                    booleanValue = l < byteValue;
                    break;
                case 14:
                    type = 1;
                    booleanValue = l < ushortValue;
                    break;
                case 15:
                    type = 1;
                    booleanValue = l < uintValue;
                    break;
                case 16:
                    type = 1;
                    booleanValue = l < ulongValue;
                    break;
                case 17:
                    type = 1;
                    booleanValue = (decimal)l < decimalValue;
                    break;
                case 8:
                    type = 1;
                    // charValue converts to its code unit number as a ulong.
                    booleanValue = l < (ulong)charValue;
                    break;
            }
        }

        /// <summary>
        /// Less-than with a decimal left operand. Integer, char and float right values convert to
        /// decimal and are compared exactly, while a double right operand throws
        /// InvalidOperationException.
        /// </summary>
        private void EvaluateDELT(decimal d, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {
                default:
                    type = 0;
                    break;
                case 13:
                    type = 1;
                    booleanValue = d < (decimal)sbyteValue;
                    break;
                case 3:
                    type = 1;
                    booleanValue = d < (decimal)shortValue;
                    break;
                case 4:
                    type = 1;
                    booleanValue = d < (decimal)intValue;
                    break;
                case 5:
                    type = 1;
                    booleanValue = d < (decimal)longValue;
                    break;
                case 6:
                    type = 1;
                    // This conversion throws OverflowException when floatValue is NaN, infinite or
                    // beyond decimal's range.
                    booleanValue = d < (decimal)floatValue;
                    break;
                case 7:
                    throw new InvalidOperationException();
                case 2:
                    type = 1;
                    booleanValue = d < (decimal)byteValue;
                    break;
                case 14:
                    type = 1;
                    booleanValue = d < (decimal)ushortValue;
                    break;
                case 15:
                    type = 1;
                    booleanValue = d < (decimal)uintValue;
                    break;
                case 16:
                    type = 1;
                    booleanValue = d < (decimal)ulongValue;
                    break;
                case 17:
                    type = 1;
                    booleanValue = d < decimalValue;
                    break;
                case 8:
                    type = 1;
                    booleanValue = d < (decimal)charValue;
                    break;
            }
        }

        /// <summary>
        /// Less-or-equal with an int left operand, using the same conversions as EvaluateILT; every
        /// listed code gives type 1. Example: i = 5 with byteValue 5 gives true, and with
        /// floatValue NaN gives false.
        /// </summary>
        private void EvaluateILE(int i, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {
                default:
                    type = 0;
                    break;
                case 13:
                    type = 1;
                    booleanValue = i <= sbyteValue;
                    break;
                case 3:
                    type = 1;
                    booleanValue = i <= shortValue;
                    break;
                case 4:
                    type = 1;
                    booleanValue = i <= intValue;
                    break;
                case 5:
                    type = 1;
                    booleanValue = i <= longValue;
                    break;
                case 6:
                    type = 1;
                    booleanValue = (float)i <= floatValue;
                    break;
                case 7:
                    type = 1;
                    booleanValue = (double)i <= doubleValue;
                    break;
                case 2:
                    type = 1;
                    booleanValue = i <= byteValue;
                    break;
                case 14:
                    type = 1;
                    booleanValue = i <= ushortValue;
                    break;
                case 15:
                    type = 1;
                    // Both sides widen to long, so i = -1 <= uintValue 0 is true.
                    booleanValue = (long)i <= (long)(ulong)uintValue;
                    break;
                case 16:
                    type = 1;
                    // A negative i becomes a large ulong through long: i = -1 turns into
                    // 18446744073709551615, which is <= only ulong.MaxValue.
                    booleanValue = (ulong)(long)i <= ulongValue;
                    break;
                case 17:
                    type = 1;
                    booleanValue = (decimal)i <= decimalValue;
                    break;
                case 8:
                    type = 1;
                    booleanValue = i <= charValue;
                    break;
            }
        }

        /// <summary>
        /// Less-or-equal with a long left operand, accepting and refusing the same right kinds as
        /// EvaluateJLT: byte, ushort, uint and ulong throw InvalidOperationException.
        /// </summary>
        private void EvaluateJLE(long l, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {
                default:
                    type = 0;
                    break;
                case 13:
                    type = 1;
                    booleanValue = l <= sbyteValue;
                    break;
                case 3:
                    type = 1;
                    booleanValue = l <= shortValue;
                    break;
                case 4:
                    type = 1;
                    booleanValue = l <= intValue;
                    break;
                case 5:
                    type = 1;
                    booleanValue = l <= longValue;
                    break;
                case 6:
                    type = 1;
                    booleanValue = (float)l <= floatValue;
                    break;
                case 7:
                    type = 1;
                    booleanValue = (double)l <= doubleValue;
                    break;
                case 2:
                    throw new InvalidOperationException();
                case 14:
                    throw new InvalidOperationException();
                case 15:
                    throw new InvalidOperationException();
                case 16:
                    throw new InvalidOperationException();
                case 17:
                    type = 1;
                    booleanValue = (decimal)l <= decimalValue;
                    break;
                case 8:
                    type = 1;
                    // charValue widens to long, so l = 65 <= 'A' is true.
                    booleanValue = l <= (long)charValue;
                    break;
            }
        }

        /// <summary>
        /// Less-or-equal with a float left operand, using the conversions of EvaluateFLT. NaN on
        /// either side gives false, so f &lt;= floatValue is false when both are NaN.
        /// </summary>
        private void EvaluateFLE(float f, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {
                default:
                    type = 0;
                    break;
                case 13:
                    type = 1;
                    booleanValue = f <= (float)sbyteValue;
                    break;
                case 3:
                    type = 1;
                    booleanValue = f <= (float)shortValue;
                    break;
                case 4:
                    type = 1;
                    booleanValue = f <= (float)intValue;
                    break;
                case 5:
                    type = 1;
                    booleanValue = f <= (float)longValue;
                    break;
                case 6:
                    type = 1;
                    booleanValue = f <= floatValue;
                    break;
                case 7:
                    type = 1;
                    booleanValue = (double)f <= doubleValue;
                    break;
                case 2:
                    type = 1;
                    booleanValue = f <= (float)byteValue;
                    break;
                case 14:
                    type = 1;
                    booleanValue = f <= (float)ushortValue;
                    break;
                case 15:
                    type = 1;
                    booleanValue = f <= (float)uintValue;
                    break;
                case 16:
                    type = 1;
                    booleanValue = f <= (float)ulongValue;
                    break;
                case 17:
                    type = 1;
                    // This conversion throws OverflowException when f is NaN, infinite or outside
                    // decimal's range.
                    booleanValue = (decimal)f <= decimalValue;
                    break;
                case 8:
                    type = 1;
                    booleanValue = f <= (float)charValue;
                    break;
            }
        }

        /// <summary>
        /// Less-or-equal with a double left operand. Numeric kinds and char convert to double, and
        /// a decimal right operand takes d converted to decimal. Example: d = 2.0 with longValue 2
        /// gives true.
        /// </summary>
        private void EvaluateDLE(double d, SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {
                default:
                    type = 0;
                    break;
                case 13:
                    type = 1;
                    booleanValue = d <= (double)sbyteValue;
                    break;
                case 3:
                    type = 1;
                    booleanValue = d <= (double)shortValue;
                    break;
                case 4:
                    type = 1;
                    booleanValue = d <= (double)intValue;
                    break;
                case 5:
                    type = 1;
                    booleanValue = d <= (double)longValue;
                    break;
                case 6:
                    type = 1;
                    booleanValue = d <= (double)floatValue;
                    break;
                case 7:
                    type = 1;
                    booleanValue = d <= doubleValue;
                    break;
                case 2:
                    type = 1;
                    booleanValue = d <= (double)byteValue;
                    break;
                case 14:
                    type = 1;
                    booleanValue = d <= (double)ushortValue;
                    break;
                case 15:
                    type = 1;
                    booleanValue = d <= (double)uintValue;
                    break;
                case 16:
                    type = 1;
                    booleanValue = d <= (double)ulongValue;
                    break;
                case 17:
                    type = 1;
                    // (decimal)d throws OverflowException for NaN, infinities and values outside
                    // decimal's range.
                    booleanValue = (decimal)d <= decimalValue;
                    break;
                case 8:
                    type = 1;
                    booleanValue = d <= (double)charValue;
                    break;
            }
        }
    }
}
