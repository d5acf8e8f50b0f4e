/*
 * Implements the interpreter's arithmetic on numbers and strings using C#-style type promotion,
 * and converts an already computed value to a requested type. All methods share one tag field,
 * type, plus one value field per tag. Only the field that matches the current tag is meaningful,
 * and tag 0 marks a result the code cannot produce. Each add, subtract or multiply method receives
 * its left operand already unpacked into a parameter and then calls Evaluate on the right
 * expression, which overwrites the tag and value fields. It then switches on the new tag, combines
 * both operands and writes the result back into those same fields. The conversion methods evaluate
 * nothing: they read the slot of their source type and rewrite the tag and slot for the kind that
 * GetKind returns.
 */
using System;
using ILOG.CoreRuleEngine.Jit.Lang;

namespace ILOG.CoreRuleEngine.Jit.Vm
{
	internal partial class SolbevanJITCSharpInterpreter : SolbevanJITNativeInterpreter, SolbevanJITExprVisitor, SolbevanJITMutableExprVisitor
	{
		/// <summary>
		/// Converts the value already held in uintValue to the kind of the given type, setting both
		/// the tag and the matching slot. The caller must have put the uint result in place first.
		/// Kind numbers are not tag numbers: kinds 1 to 7 become tags 2 to 8, while kinds 15, 16,
		/// 18 and 19 set the named tag constants. For example, kind 3 sets tag 4 and intValue =
		/// GetInt(uintValue).
		/// </summary>
		private void EvaluateUINT(SolbevanJITType ilxjittype)
		{
			int kind = ilxjittype.GetKind();
			switch (kind)
			{
			case 1:
				type = 2;
				byteValue = GetByte(uintValue);
				break;
			case 2:
				type = 3;
				shortValue = GetShort(uintValue);
				break;
			case 3:
				type = 4;
				intValue = GetInt(uintValue);
				break;
			case 4:
				type = 5;
				longValue = GetLong(uintValue);
				break;
			case 5:
				type = 6;
				floatValue = GetFloat(uintValue);
				break;
			case 6:
				type = 7;
				doubleValue = GetDouble(uintValue);
				break;
			case 15:
				type = SBYTE;
				sbyteValue = GetSByte(uintValue);
				break;
			case 16:
				type = USHORT;
				ushortValue = GetUShort(uintValue);
				break;
			case 18:
				type = ULONG;
				ulongValue = GetULong(uintValue);
				break;
			case 19:
				type = DECIMAL;
				decimalValue = GetDecimal(uintValue);
				break;
			case 7:
				type = 8;
				charValue = GetChar(uintValue);
				break;
			// Kind 17 is the uint kind itself, so the tag and uintValue are left as they are.
			case 17:
				break;
			// Any kind without a case sets tag 0, so the caller sees the conversion as
			// unavailable.
			default:
				type = 0;
				break;
			}
		}

		/// <summary>
		/// Uses the same scheme as EvaluateUINT with ulongValue as the source. Here kind 17
		/// converts to uint through GetUInt, and kind 18 is the case that does nothing.
		/// </summary>
		private void EvaluateULONG(SolbevanJITType ilxjittype)
		{
			int kind = ilxjittype.GetKind();
			switch (kind)
			{
			case 1:
				type = 2;
				byteValue = GetByte(ulongValue);
				break;
			case 2:
				type = 3;
				shortValue = GetShort(ulongValue);
				break;
			case 3:
				type = 4;
				intValue = GetInt(ulongValue);
				break;
			case 4:
				type = 5;
				longValue = GetLong(ulongValue);
				break;
			case 5:
				type = 6;
				floatValue = GetFloat(ulongValue);
				break;
			case 6:
				type = 7;
				doubleValue = GetDouble(ulongValue);
				break;
			case 15:
				type = SBYTE;
				sbyteValue = GetSByte(ulongValue);
				break;
			case 16:
				type = USHORT;
				ushortValue = GetUShort(ulongValue);
				break;
			case 17:
				type = UINT;
				uintValue = GetUInt(ulongValue);
				break;
			case 19:
				type = DECIMAL;
				decimalValue = GetDecimal(ulongValue);
				break;
			case 7:
				type = 8;
				charValue = GetChar(ulongValue);
				break;
			// This is the ulong kind itself, so the tag and ulongValue are left unchanged.
			case 18:
				break;
			default:
				type = 0;
				break;
			}
		}

		/// <summary>
		/// Uses the same scheme reading decimalValue. Every numeric kind goes through the Get
		/// helper for its target, and kind 19 leaves the decimal untouched.
		/// </summary>
		private void EvaluateDECIMAL(SolbevanJITType ilxjittype)
		{
			int kind = ilxjittype.GetKind();
			switch (kind)
			{
			case 1:
				type = 2;
				byteValue = GetByte(decimalValue);
				break;
			case 2:
				type = 3;
				shortValue = GetShort(decimalValue);
				break;
			case 3:
				type = 4;
				intValue = GetInt(decimalValue);
				break;
			case 4:
				type = 5;
				longValue = GetLong(decimalValue);
				break;
			case 5:
				type = 6;
				floatValue = GetFloat(decimalValue);
				break;
			case 6:
				type = 7;
				doubleValue = GetDouble(decimalValue);
				break;
			case 15:
				type = SBYTE;
				sbyteValue = GetSByte(decimalValue);
				break;
			case 16:
				type = USHORT;
				ushortValue = GetUShort(decimalValue);
				break;
			case 17:
				type = UINT;
				uintValue = GetUInt(decimalValue);
				break;
			case 18:
				type = ULONG;
				ulongValue = GetULong(decimalValue);
				break;
			case 7:
				type = 8;
				charValue = GetChar(decimalValue);
				break;
			case 19:
				break;
			default:
				type = 0;
				break;
			}
		}

		/// <summary>
		/// Uses the same scheme reading charValue. Kind 7 is the char kind, so it is the case that
		/// does nothing, and kind 1 stores GetByte(charValue) under tag 2.
		/// </summary>
		private void EvaluateCHAR(SolbevanJITType ilxjittype)
		{
			int kind = ilxjittype.GetKind();
			switch (kind)
			{
			case 1:
				type = 2;
				byteValue = GetByte(charValue);
				break;
			case 2:
				type = 3;
				shortValue = GetShort(charValue);
				break;
			case 3:
				type = 4;
				intValue = GetInt(charValue);
				break;
			case 4:
				type = 5;
				longValue = GetLong(charValue);
				break;
			case 5:
				type = 6;
				floatValue = GetFloat(charValue);
				break;
			case 6:
				type = 7;
				doubleValue = GetDouble(charValue);
				break;
			case 15:
				type = SBYTE;
				sbyteValue = GetSByte(charValue);
				break;
			case 16:
				type = USHORT;
				ushortValue = GetUShort(charValue);
				break;
			case 17:
				type = UINT;
				uintValue = GetUInt(charValue);
				break;
			case 18:
				type = ULONG;
				ulongValue = GetULong(charValue);
				break;
			case 19:
				type = DECIMAL;
				decimalValue = GetDecimal(charValue);
				break;
			case 7:
				break;
			default:
				type = 0;
				break;
			}
		}

		/// <summary>
		/// A null has no value slot to convert, so only whether the tag survives is decided.
		/// </summary>
		private void EvaluateNULL(SolbevanJITType ilxjittype)
		{
			int kind = ilxjittype.GetKind();
			switch (kind)
			{
			// Kinds 9 to 12 accept the null unchanged, and the tag stays what it was.
			case 9:
			case 10:
			case 11:
			case 12:
				break;
			default:
				type = 0;
				break;
			}
		}

		/// <summary>
		/// Keeps the current tag only when reflect.IsRuntimeSubTypeOf reports the runtime string
		/// class as a subtype of the requested type; otherwise it sets tag 0. The string value
		/// itself is never changed.
		/// </summary>
		private void EvaluateSTRING(SolbevanJITType ilxjittype)
		{
			SolbevanJITNativeClass stringType = this.reflect.GetStringType();
			bool flag = this.reflect.IsRuntimeSubTypeOf(stringType, ilxjittype);
			if (!flag)
			{
				type = 0;
			}
		}

		/// <summary>
		/// Makes the same check as EvaluateSTRING but against the runtime class type. A type value
		/// therefore keeps its tag only for a target that the class type is a runtime subtype of.
		/// </summary>
		private void EvaluateTYPE(SolbevanJITType ilxjittype)
		{
			SolbevanJITNativeClass classType = this.reflect.GetClassType();
			bool flag = this.reflect.IsRuntimeSubTypeOf(classType, ilxjittype);
			if (!flag)
			{
				type = 0;
			}
		}

		private void EvaluateANNOTATION(SolbevanJITType ilxjittype)
		{
			// The local named type hides the tag field, which is why the tag is written through
			// this.type below. The type compared here is that of the annotation value itself, not
			// a fixed runtime class.
			SolbevanJITType type = this.annotationValue.GetType();
			bool flag = this.reflect.IsRuntimeSubTypeOf(type, ilxjittype);
			if (!flag)
			{
				this.type = 0;
			}
		}

		/// <summary>
		/// Adds the int left operand i to the right expression using C# promotion. sbyte, short,
		/// byte, ushort and char widen to int; long, float, double and decimal take their own type;
		/// uint widens to long; and a string is concatenated. Example: i = 2 with a short 3 on the
		/// right gives tag 4 and intValue 5.
		/// </summary>
		private void EvaluateIADD(int i, SolbevanJITExpr ilxjitexpr)
		{
			// This call must come after the left operand has been read into i, because it replaces
			// the shared tag and value fields with those of the right operand.
			this.Evaluate(ilxjitexpr);
			switch (this.type)
			{
			case 13:
				this.type = 4;
				this.intValue = i + (int)this.sbyteValue;
				break;
			case 3:
				this.type = 4;
				this.intValue = i + (int)this.shortValue;
				break;
			case 4:
				this.type = 4;
				// int plus int stays int, so a sum past int.MaxValue wraps in unchecked
				// arithmetic, or throws OverflowException when checked, instead of widening.
				this.intValue = i + this.intValue;
				break;
			case 5:
				this.type = 5;
				this.longValue = (long)i + this.longValue;
				break;
			case 6:
				this.type = 6;
				this.floatValue = (float)i + this.floatValue;
				break;
			case 7:
				this.type = 7;
				this.doubleValue = (double)i + this.doubleValue;
				break;
			case 2:
				this.type = 4;
				this.intValue = i + (int)this.byteValue;
				break;
			case 14:
				this.type = 4;
				this.intValue = i + (int)this.ushortValue;
				break;
			// int plus uint is computed in long so that neither range is lost. For example, i = -1
			// and uintValue 4000000000 give longValue 3999999999.
			case 15:
				this.type = 5;
				this.longValue = (long)i + (long)this.uintValue;
				break;
			// int and ulong have no common C# type, so this mix throws rather than setting tag 0.
			case 16:
				throw new InvalidOperationException();
			case 17:
				this.type = 17;
				this.decimalValue = (decimal)i + this.decimalValue;
				break;
			case 8:
				this.type = 4;
				this.intValue = i + (int)this.charValue;
				break;
			// Concatenation puts the number first: i = 3 and "x" give "3x".
			case 10:
				this.type = 10;
				this.stringValue = i + this.stringValue;
				break;
			// Any other tag, including 0 from a right operand that failed, makes the sum
			// unavailable.
			default:
				this.type = 0;
				break;
			}
		}

		/// <summary>
		/// Adds a long left operand. Every integral right operand, including uint and char, widens
		/// to long; float and double give a floating result; and decimal gives a decimal.
		/// </summary>
		private void EvaluateJADD(long l, SolbevanJITExpr ilxjitexpr)
		{
			this.Evaluate(ilxjitexpr);
			switch (this.type)
			{
			case 13:
				this.type = 5;
				this.longValue = l + (long)((int)this.sbyteValue);
				break;
			case 3:
				this.type = 5;
				this.longValue = l + (long)((int)this.shortValue);
				break;
			case 4:
				this.type = 5;
				this.longValue = l + (long)this.intValue;
				break;
			case 5:
				this.type = 5;
				this.longValue = l + this.longValue;
				break;
			case 6:
				this.type = 6;
				this.floatValue = (float)l + this.floatValue;
				break;
			case 7:
				this.type = 7;
				this.doubleValue = (double)l + this.doubleValue;
				break;
			case 2:
				this.type = 5;
				this.longValue = l + (long)((int)this.byteValue);
				break;
			case 14:
				this.type = 5;
				this.longValue = l + (long)((int)this.ushortValue);
				break;
			case 15:
				this.type = 5;
				this.longValue = l + (long)this.uintValue;
				break;
			// long with ulong is rejected for the same reason as in EvaluateIADD.
			case 16:
				throw new InvalidOperationException();
			case 17:
				this.type = 17;
				this.decimalValue = (decimal)l + this.decimalValue;
				break;
			case 8:
				this.type = 5;
				this.longValue = l + (long)((int)this.charValue);
				break;
			// Produces the digits of l followed by the text of the string operand.
			case 10:
				this.type = 10;
				this.stringValue = l + this.stringValue;
				break;
			default:
				this.type = 0;
				break;
			}
		}

		/// <summary>
		/// Adds a float left operand. Every integral tag, including long and ulong, is converted to
		/// float, so large integers round, and only double widens the result to tag 7. Example: f =
		/// 0 and longValue 16777217 give floatValue 16777216.
		/// </summary>
		private void EvaluateFADD(float f, SolbevanJITExpr ilxjitexpr)
		{
			this.Evaluate(ilxjitexpr);
			switch (this.type)
			{
			case 13:
				this.type = 6;
				this.floatValue = f + (float)this.sbyteValue;
				break;
			case 3:
				this.type = 6;
				this.floatValue = f + (float)this.shortValue;
				break;
			case 4:
				this.type = 6;
				this.floatValue = f + (float)this.intValue;
				break;
			case 5:
				this.type = 6;
				this.floatValue = f + (float)this.longValue;
				break;
			case 6:
				this.type = 6;
				this.floatValue = f + this.floatValue;
				break;
			case 7:
				this.type = 7;
				this.doubleValue = (double)f + this.doubleValue;
				break;
			case 2:
				this.type = 6;
				this.floatValue = f + (float)this.byteValue;
				break;
			case 14:
				this.type = 6;
				this.floatValue = f + (float)this.ushortValue;
				break;
			case 15:
				this.type = 6;
				this.floatValue = f + (float)this.uintValue;
				break;
			case 16:
				this.type = 6;
				this.floatValue = f + (float)this.ulongValue;
				break;
			// float with decimal has no implicit C# conversion, so this case throws.
			case 17:
				throw new InvalidOperationException();
			case 8:
				this.type = 6;
				this.floatValue = f + (float)this.charValue;
				break;
			case 10:
				this.type = 10;
				this.stringValue = f + this.stringValue;
				break;
			default:
				this.type = 0;
				break;
			}
		}

		/// <summary>
		/// Adds a double left operand. Every numeric right operand except decimal is converted to
		/// double, and the tag becomes 7.
		/// </summary>
		private void EvaluateDADD(double d, SolbevanJITExpr ilxjitexpr)
		{
			this.Evaluate(ilxjitexpr);
			switch (this.type)
			{
			case 13:
				this.type = 7;
				this.doubleValue = d + (double)this.sbyteValue;
				break;
			case 3:
				this.type = 7;
				this.doubleValue = d + (double)this.shortValue;
				break;
			case 4:
				this.type = 7;
				this.doubleValue = d + (double)this.intValue;
				break;
			case 5:
				this.type = 7;
				this.doubleValue = d + (double)this.longValue;
				break;
			case 6:
				this.type = 7;
				this.doubleValue = d + (double)this.floatValue;
				break;
			case 7:
				this.type = 7;
				this.doubleValue = d + this.doubleValue;
				break;
			case 2:
				this.type = 7;
				this.doubleValue = d + (double)this.byteValue;
				break;
			case 14:
				this.type = 7;
				this.doubleValue = d + (double)this.ushortValue;
				break;
			case 15:
				this.type = 7;
				this.doubleValue = d + (double)this.uintValue;
				break;
			case 16:
				this.type = 7;
				this.doubleValue = d + (double)this.ulongValue;
				break;
			// double with decimal throws, as it does for float.
			case 17:
				throw new InvalidOperationException();
			case 8:
				this.type = 7;
				this.doubleValue = d + (double)this.charValue;
				break;
			case 10:
				this.type = 10;
				this.stringValue = d + this.stringValue;
				break;
			default:
				this.type = 0;
				break;
			}
		}

		/// <summary>
		/// Adds a uint left operand. Signed right operands (sbyte, short, int, long) make the
		/// result long; byte, ushort, uint and char keep it uint; ulong gives ulong; and float,
		/// double, decimal and string operands follow their own type.
		/// </summary>
		private void EvaluateUIADD(uint i, SolbevanJITExpr ilxjitexpr)
		{
			this.Evaluate(ilxjitexpr);
			switch (this.type)
			{
			// The sum is computed in ulong and cast back to long, and in unchecked arithmetic the
			// wrap makes this equal the signed sum. Example: i = 5 and sbyteValue -3 give
			// (ulong)(long)-3 = 2^64 - 3, adding 5 wraps to 2, and longValue becomes 2.
			case 13:
				this.type = 5;
				this.longValue = (long)((ulong)i + (ulong)((long)this.sbyteValue));
				break;
			case 3:
				this.type = 5;
				this.longValue = (long)((ulong)i + (ulong)((long)this.shortValue));
				break;
			case 4:
				this.type = 5;
				this.longValue = (long)((ulong)i + (ulong)((long)this.intValue));
				break;
			case 5:
				this.type = 5;
				this.longValue = (long)i + this.longValue;
				break;
			case 6:
				this.type = 6;
				this.floatValue = (float)i + this.floatValue;
				break;
			case 7:
				this.type = 7;
				this.doubleValue = (double)i + this.doubleValue;
				break;
			// uint plus byte stays uint, so in unchecked arithmetic the sum can wrap past
			// uint.MaxValue.
			case 2:
				this.type = 15;
				this.uintValue = i + (uint)this.byteValue;
				break;
			case 14:
				this.type = 15;
				this.uintValue = i + (uint)this.ushortValue;
				break;
			case 15:
				this.type = 15;
				this.uintValue = i + this.uintValue;
				break;
			// uint with ulong is widened to ulong.
			case 16:
				this.type = 16;
				this.ulongValue = (ulong)i + this.ulongValue;
				break;
			case 17:
				this.type = 17;
				this.decimalValue = (decimal)i + this.decimalValue;
				break;
			case 8:
				this.type = 15;
				this.uintValue = i + (uint)this.charValue;
				break;
			case 10:
				this.type = 10;
				this.stringValue = i + this.stringValue;
				break;
			default:
				this.type = 0;
				break;
			}
		}

		/// <summary>
		/// Adds a ulong left operand. Any signed integral right operand (sbyte, short, int, long)
		/// throws, because C# forbids mixing ulong with signed integers. Unsigned operands and char
		/// give ulong, and float, double, decimal and string operands follow their own type.
		/// </summary>
		private void EvaluateUJADD(ulong l, SolbevanJITExpr ilxjitexpr)
		{
			this.Evaluate(ilxjitexpr);
			switch (this.type)
			{
			case 13:
				throw new InvalidOperationException();
			case 3:
				throw new InvalidOperationException();
			case 4:
				throw new InvalidOperationException();
			case 5:
				throw new InvalidOperationException();
			case 6:
				this.type = 6;
				this.floatValue = (float)l + this.floatValue;
				break;
			case 7:
				this.type = 7;
				this.doubleValue = (double)l + this.doubleValue;
				break;
			// byte is widened through long to ulong; since it is never negative, the cast keeps it
			// exact.
			case 2:
				this.type = 16;
				this.ulongValue = l + (ulong)((long)this.byteValue);
				break;
			case 14:
				this.type = 16;
				this.ulongValue = l + (ulong)((long)this.ushortValue);
				break;
			case 15:
				this.type = 16;
				this.ulongValue = l + (ulong)this.uintValue;
				break;
			case 16:
				this.type = 16;
				this.ulongValue = l + this.ulongValue;
				break;
			case 17:
				this.type = 17;
				this.decimalValue = (decimal)l + this.decimalValue;
				break;
			case 8:
				this.type = 16;
				this.ulongValue = l + (ulong)((long)this.charValue);
				break;
			case 10:
				this.type = 10;
				this.stringValue = l + this.stringValue;
				break;
			default:
				this.type = 0;
				break;
			}
		}

		/// <summary>
		/// Adds a decimal left operand. Every integral tag and char converts exactly to decimal,
		/// float and double throw, and a string is concatenated.
		/// </summary>
		private void EvaluateDEADD(decimal d, SolbevanJITExpr ilxjitexpr)
		{
			this.Evaluate(ilxjitexpr);
			switch (this.type)
			{
			case 13:
				this.type = 17;
				this.decimalValue = d + (decimal)((int)this.sbyteValue);
				break;
			case 3:
				this.type = 17;
				this.decimalValue = d + (decimal)((int)this.shortValue);
				break;
			case 4:
				this.type = 17;
				this.decimalValue = d + (decimal)this.intValue;
				break;
			case 5:
				this.type = 17;
				this.decimalValue = d + (decimal)this.longValue;
				break;
			// decimal with float or double has no implicit C# conversion, so both of these cases
			// throw.
			case 6:
				throw new InvalidOperationException();
			case 7:
				throw new InvalidOperationException();
			case 2:
				this.type = 17;
				this.decimalValue = d + (decimal)((int)this.byteValue);
				break;
			case 14:
				this.type = 17;
				this.decimalValue = d + (decimal)((int)this.ushortValue);
				break;
			case 15:
				this.type = 17;
				this.decimalValue = d + (decimal)this.uintValue;
				break;
			case 16:
				this.type = 17;
				this.decimalValue = d + (decimal)this.ulongValue;
				break;
			case 17:
				this.type = 17;
				this.decimalValue = d + this.decimalValue;
				break;
			case 8:
				this.type = 17;
				this.decimalValue = d + (decimal)((int)this.charValue);
				break;
			case 10:
				this.type = 10;
				this.stringValue = d + this.stringValue;
				break;
			default:
				this.type = 0;
				break;
			}
		}

		/// <summary>
		/// Concatenates the string left operand with the text of the right operand. Every listed
		/// tag yields tag 10, and only an unlisted tag gives 0.
		/// </summary>
		private void EvaluateSADD(string str, SolbevanJITExpr ilxjitexpr)
		{
			this.Evaluate(ilxjitexpr);
			switch (this.type)
			{
			// sbyte, short, byte and ushort are widened to int before appending, so the number's
			// digits are appended: "n" and sbyte -4 give "n-4".
			case 13:
				this.type = 10;
				this.stringValue = str + (int)this.sbyteValue;
				break;
			case 3:
				this.type = 10;
				this.stringValue = str + (int)this.shortValue;
				break;
			case 4:
				this.type = 10;
				this.stringValue = str + this.intValue;
				break;
			case 5:
				this.type = 10;
				this.stringValue = str + this.longValue;
				break;
			case 6:
				this.type = 10;
				this.stringValue = str + this.floatValue;
				break;
			case 7:
				this.type = 10;
				this.stringValue = str + this.doubleValue;
				break;
			case 2:
				this.type = 10;
				this.stringValue = str + (int)this.byteValue;
				break;
			case 14:
				this.type = 10;
				this.stringValue = str + (int)this.ushortValue;
				break;
			case 15:
				this.type = 10;
				this.stringValue = str + this.uintValue;
				break;
			case 16:
				this.type = 10;
				this.stringValue = str + this.ulongValue;
				break;
			case 17:
				this.type = 10;
				this.stringValue = str + this.decimalValue;
				break;
			// A char is appended as the character itself, not as its code: "a" and 'b' give "ab".
			// This differs from EvaluateIADD, where a char adds its numeric value.
			case 8:
				this.type = 10;
				this.stringValue = str + this.charValue;
				break;
			// Two strings are concatenated left first, then right.
			case 10:
				this.type = 10;
				this.stringValue = str + this.stringValue;
				break;
			default:
				this.type = 0;
				break;
			}
		}

		/// <summary>
		/// Subtracts the right expression from the int left operand using the same promotion table
		/// as EvaluateIADD. There is no string case, so a string right operand falls to the default
		/// and sets tag 0.
		/// </summary>
		private void EvaluateISUB(int i, SolbevanJITExpr ilxjitexpr)
		{
			this.Evaluate(ilxjitexpr);
			switch (this.type)
			{
			case 13:
				this.type = 4;
				this.intValue = i - (int)this.sbyteValue;
				break;
			case 3:
				this.type = 4;
				this.intValue = i - (int)this.shortValue;
				break;
			case 4:
				this.type = 4;
				this.intValue = i - this.intValue;
				break;
			case 5:
				this.type = 5;
				this.longValue = (long)i - this.longValue;
				break;
			case 6:
				this.type = 6;
				this.floatValue = (float)i - this.floatValue;
				break;
			case 7:
				this.type = 7;
				this.doubleValue = (double)i - this.doubleValue;
				break;
			case 2:
				this.type = 4;
				this.intValue = i - (int)this.byteValue;
				break;
			case 14:
				this.type = 4;
				this.intValue = i - (int)this.ushortValue;
				break;
			// i minus a uint is computed in long: i = 0 and uintValue 5 give longValue -5 rather
			// than a wrapped uint.
			case 15:
				this.type = 5;
				this.longValue = (long)i - (long)this.uintValue;
				break;
			case 16:
				throw new InvalidOperationException();
			case 17:
				this.type = 17;
				this.decimalValue = (decimal)i - this.decimalValue;
				break;
			case 8:
				this.type = 4;
				this.intValue = i - (int)this.charValue;
				break;
			default:
				this.type = 0;
				break;
			}
		}

		/// <summary>
		/// Subtracts from a long left operand. Integral right operands widen to long, ulong throws,
		/// and strings get tag 0.
		/// </summary>
		private void EvaluateJSUB(long l, SolbevanJITExpr ilxjitexpr)
		{
			this.Evaluate(ilxjitexpr);
			switch (this.type)
			{
			case 13:
				this.type = 5;
				this.longValue = l - (long)((int)this.sbyteValue);
				break;
			case 3:
				this.type = 5;
				this.longValue = l - (long)((int)this.shortValue);
				break;
			case 4:
				this.type = 5;
				this.longValue = l - (long)this.intValue;
				break;
			case 5:
				this.type = 5;
				this.longValue = l - this.longValue;
				break;
			case 6:
				this.type = 6;
				this.floatValue = (float)l - this.floatValue;
				break;
			case 7:
				this.type = 7;
				this.doubleValue = (double)l - this.doubleValue;
				break;
			case 2:
				this.type = 5;
				this.longValue = l - (long)((int)this.byteValue);
				break;
			case 14:
				this.type = 5;
				this.longValue = l - (long)((int)this.ushortValue);
				break;
			case 15:
				this.type = 5;
				this.longValue = l - (long)this.uintValue;
				break;
			case 16:
				throw new InvalidOperationException();
			case 17:
				this.type = 17;
				this.decimalValue = (decimal)l - this.decimalValue;
				break;
			case 8:
				this.type = 5;
				this.longValue = l - (long)((int)this.charValue);
				break;
			default:
				this.type = 0;
				break;
			}
		}

		/// <summary>
		/// Subtracts from a float left operand, converting every integral operand to float first. A
		/// double operand makes the result double, and decimal throws.
		/// </summary>
		private void EvaluateFSUB(float f, SolbevanJITExpr ilxjitexpr)
		{
			this.Evaluate(ilxjitexpr);
			switch (this.type)
			{
			case 13:
				this.type = 6;
				this.floatValue = f - (float)this.sbyteValue;
				break;
			case 3:
				this.type = 6;
				this.floatValue = f - (float)this.shortValue;
				break;
			case 4:
				this.type = 6;
				this.floatValue = f - (float)this.intValue;
				break;
			case 5:
				this.type = 6;
				this.floatValue = f - (float)this.longValue;
				break;
			case 6:
				this.type = 6;
				this.floatValue = f - this.floatValue;
				break;
			case 7:
				this.type = 7;
				this.doubleValue = (double)f - this.doubleValue;
				break;
			case 2:
				this.type = 6;
				this.floatValue = f - (float)this.byteValue;
				break;
			case 14:
				this.type = 6;
				this.floatValue = f - (float)this.ushortValue;
				break;
			case 15:
				this.type = 6;
				this.floatValue = f - (float)this.uintValue;
				break;
			case 16:
				this.type = 6;
				this.floatValue = f - (float)this.ulongValue;
				break;
			case 17:
				throw new InvalidOperationException();
			case 8:
				this.type = 6;
				this.floatValue = f - (float)this.charValue;
				break;
			default:
				this.type = 0;
				break;
			}
		}

		/// <summary>
		/// Subtracts from a double left operand. sbyte, short, byte, ushort and char pass through
		/// float on the way to double, which is exact because all their values fit in float's
		/// 24-bit significand.
		/// </summary>
		private void EvaluateDSUB(double d, SolbevanJITExpr ilxjitexpr)
		{
			this.Evaluate(ilxjitexpr);
			switch (this.type)
			{
			case 13:
				this.type = 7;
				this.doubleValue = d - (double)((float)this.sbyteValue);
				break;
			case 3:
				this.type = 7;
				this.doubleValue = d - (double)((float)this.shortValue);
				break;
			case 4:
				this.type = 7;
				this.doubleValue = d - (double)this.intValue;
				break;
			case 5:
				this.type = 7;
				this.doubleValue = d - (double)this.longValue;
				break;
			case 6:
				this.type = 7;
				this.doubleValue = d - (double)this.floatValue;
				break;
			case 7:
				this.type = 7;
				this.doubleValue = d - this.doubleValue;
				break;
			case 2:
				this.type = 7;
				this.doubleValue = d - (double)((float)this.byteValue);
				break;
			case 14:
				this.type = 7;
				this.doubleValue = d - (double)((float)this.ushortValue);
				break;
			case 15:
				this.type = 7;
				this.doubleValue = d - (double)this.uintValue;
				break;
			case 16:
				this.type = 7;
				this.doubleValue = d - (double)this.ulongValue;
				break;
			case 17:
				throw new InvalidOperationException();
			case 8:
				this.type = 7;
				this.doubleValue = d - (double)((float)this.charValue);
				break;
			default:
				this.type = 0;
				break;
			}
		}

		/// <summary>
		/// Subtracts from a uint left operand with the same widening as EvaluateUIADD, except that
		/// there is no string case.
		/// </summary>
		private void EvaluateUISUB(uint i, SolbevanJITExpr ilxjitexpr)
		{
			this.Evaluate(ilxjitexpr);
			switch (this.type)
			{
			// Computed in ulong and then cast to long. For example, i = 1 and sbyteValue 3 give 1
			// - 3, which wraps to 2^64 - 2, and in unchecked arithmetic that casts to longValue
			// -2.
			case 13:
				this.type = 5;
				this.longValue = (long)((ulong)i - (ulong)((long)this.sbyteValue));
				break;
			case 3:
				this.type = 5;
				this.longValue = (long)((ulong)i - (ulong)((long)this.shortValue));
				break;
			case 4:
				this.type = 5;
				this.longValue = (long)((ulong)i - (ulong)((long)this.intValue));
				break;
			case 5:
				this.type = 5;
				this.longValue = (long)i - this.longValue;
				break;
			case 6:
				this.type = 6;
				this.floatValue = (float)i - this.floatValue;
				break;
			case 7:
				this.type = 7;
				this.doubleValue = (double)i - this.doubleValue;
				break;
			// Unsigned minus unsigned stays uint. For example, i = 2 and byteValue 5 give
			// 4294967293 in unchecked arithmetic, or an OverflowException when checked.
			case 2:
				this.type = 15;
				this.uintValue = i - (uint)this.byteValue;
				break;
			case 14:
				this.type = 15;
				this.uintValue = i - (uint)this.ushortValue;
				break;
			case 15:
				this.type = 15;
				this.uintValue = i - this.uintValue;
				break;
			// (ulong)i - ulongValue stays ulong and wraps the same way when the right side is
			// larger.
			case 16:
				this.type = 16;
				this.ulongValue = (ulong)i - this.ulongValue;
				break;
			case 17:
				this.type = 17;
				this.decimalValue = (decimal)i - this.decimalValue;
				break;
			case 8:
				this.type = 15;
				this.uintValue = i - (uint)this.charValue;
				break;
			default:
				this.type = 0;
				break;
			}
		}

		/// <summary>
		/// Subtracts from a ulong left operand. Signed integral right operands throw as in
		/// EvaluateUJADD, and strings fall to tag 0.
		/// </summary>
		private void EvaluateUJSUB(ulong l, SolbevanJITExpr ilxjitexpr)
		{
			this.Evaluate(ilxjitexpr);
			switch (this.type)
			{
			case 13:
				throw new InvalidOperationException();
			case 3:
				throw new InvalidOperationException();
			case 4:
				throw new InvalidOperationException();
			case 5:
				throw new InvalidOperationException();
			case 6:
				this.type = 6;
				this.floatValue = (float)l - this.floatValue;
				break;
			case 7:
				this.type = 7;
				this.doubleValue = (double)l - this.doubleValue;
				break;
			case 2:
				this.type = 16;
				this.ulongValue = l - (ulong)((long)this.byteValue);
				break;
			case 14:
				this.type = 16;
				this.ulongValue = l - (ulong)((long)this.ushortValue);
				break;
			case 15:
				this.type = 16;
				this.ulongValue = l - (ulong)this.uintValue;
				break;
			case 16:
				this.type = 16;
				this.ulongValue = l - this.ulongValue;
				break;
			case 17:
				this.type = 17;
				this.decimalValue = (decimal)l - this.decimalValue;
				break;
			case 8:
				this.type = 16;
				this.ulongValue = l - (ulong)((long)this.charValue);
				break;
			default:
				this.type = 0;
				break;
			}
		}

		/// <summary>
		/// Subtracts from a decimal left operand. A result out of decimal's range throws
		/// OverflowException rather than wrapping, and float or double right operands throw
		/// InvalidOperationException.
		/// </summary>
		private void EvaluateDESUB(decimal d, SolbevanJITExpr ilxjitexpr)
		{
			this.Evaluate(ilxjitexpr);
			switch (this.type)
			{
			case 13:
				this.type = 17;
				this.decimalValue = d - (decimal)((int)this.sbyteValue);
				break;
			case 3:
				this.type = 17;
				this.decimalValue = d - (decimal)((int)this.shortValue);
				break;
			case 4:
				this.type = 17;
				this.decimalValue = d - (decimal)this.intValue;
				break;
			case 5:
				this.type = 17;
				this.decimalValue = d - (decimal)this.longValue;
				break;
			case 6:
				throw new InvalidOperationException();
			case 7:
				throw new InvalidOperationException();
			case 2:
				this.type = 17;
				this.decimalValue = d - (decimal)((int)this.byteValue);
				break;
			case 14:
				this.type = 17;
				this.decimalValue = d - (decimal)((int)this.ushortValue);
				break;
			case 15:
				this.type = 17;
				this.decimalValue = d - (decimal)this.uintValue;
				break;
			case 16:
				this.type = 17;
				this.decimalValue = d - (decimal)this.ulongValue;
				break;
			case 17:
				this.type = 17;
				this.decimalValue = d - this.decimalValue;
				break;
			case 8:
				this.type = 17;
				this.decimalValue = d - (decimal)((int)this.charValue);
				break;
			default:
				this.type = 0;
				break;
			}
		}

		/// <summary>
		/// Multiplies the int left operand by the right expression using the promotion table of
		/// EvaluateIADD. Strings give tag 0.
		/// </summary>
		private void EvaluateIMUL(int i, SolbevanJITExpr ilxjitexpr)
		{
			this.Evaluate(ilxjitexpr);
			switch (this.type)
			{
			case 13:
				this.type = 4;
				this.intValue = i * (int)this.sbyteValue;
				break;
			case 3:
				this.type = 4;
				this.intValue = i * (int)this.shortValue;
				break;
			// int times int stays int: 65536 * 65536 is 2^32, which wraps to 0 in unchecked
			// arithmetic.
			case 4:
				this.type = 4;
				this.intValue = i * this.intValue;
				break;
			case 5:
				this.type = 5;
				this.longValue = (long)i * this.longValue;
				break;
			case 6:
				this.type = 6;
				this.floatValue = (float)i * this.floatValue;
				break;
			case 7:
				this.type = 7;
				this.doubleValue = (double)i * this.doubleValue;
				break;
			case 2:
				this.type = 4;
				this.intValue = i * (int)this.byteValue;
				break;
			case 14:
				this.type = 4;
				this.intValue = i * (int)this.ushortValue;
				break;
			// int times uint is computed in long: -2 * 3000000000 gives -6000000000 without
			// wrapping.
			case 15:
				this.type = 5;
				this.longValue = (long)i * (long)this.uintValue;
				break;
			case 16:
				throw new InvalidOperationException();
			case 17:
				this.type = 17;
				this.decimalValue = (decimal)i * this.decimalValue;
				break;
			case 8:
				this.type = 4;
				this.intValue = i * (int)this.charValue;
				break;
			default:
				this.type = 0;
				break;
			}
		}

		/// <summary>
		/// Multiplies a long left operand. Integral right operands widen to long, ulong throws, and
		/// strings give tag 0.
		/// </summary>
		private void EvaluateJMUL(long l, SolbevanJITExpr ilxjitexpr)
		{
			this.Evaluate(ilxjitexpr);
			switch (this.type)
			{
			case 13:
				this.type = 5;
				this.longValue = l * (long)((int)this.sbyteValue);
				break;
			case 3:
				this.type = 5;
				this.longValue = l * (long)((int)this.shortValue);
				break;
			case 4:
				this.type = 5;
				this.longValue = l * (long)this.intValue;
				break;
			case 5:
				this.type = 5;
				this.longValue = l * this.longValue;
				break;
			case 6:
				this.type = 6;
				this.floatValue = (float)l * this.floatValue;
				break;
			case 7:
				this.type = 7;
				this.doubleValue = (double)l * this.doubleValue;
				break;
			case 2:
				this.type = 5;
				this.longValue = l * (long)((int)this.byteValue);
				break;
			case 14:
				this.type = 5;
				this.longValue = l * (long)((int)this.ushortValue);
				break;
			case 15:
				this.type = 5;
				this.longValue = l * (long)this.uintValue;
				break;
			case 16:
				throw new InvalidOperationException();
			case 17:
				this.type = 17;
				this.decimalValue = (decimal)l * this.decimalValue;
				break;
			case 8:
				this.type = 5;
				this.longValue = l * (long)((int)this.charValue);
				break;
			default:
				this.type = 0;
				break;
			}
		}

		/// <summary>
		/// Multiplies a float left operand. Integral right operands are converted to float first, a
		/// double operand widens the result, and decimal throws.
		/// </summary>
		private void EvaluateFMUL(float f, SolbevanJITExpr ilxjitexpr)
		{
			this.Evaluate(ilxjitexpr);
			switch (this.type)
			{
			case 13:
				this.type = 6;
				this.floatValue = f * (float)this.sbyteValue;
				break;
			case 3:
				this.type = 6;
				this.floatValue = f * (float)this.shortValue;
				break;
			case 4:
				this.type = 6;
				this.floatValue = f * (float)this.intValue;
				break;
			case 5:
				this.type = 6;
				this.floatValue = f * (float)this.longValue;
				break;
			case 6:
				this.type = 6;
				this.floatValue = f * this.floatValue;
				break;
			case 7:
				this.type = 7;
				this.doubleValue = (double)f * this.doubleValue;
				break;
			case 2:
				this.type = 6;
				this.floatValue = f * (float)this.byteValue;
				break;
			case 14:
				this.type = 6;
				this.floatValue = f * (float)this.ushortValue;
				break;
			case 15:
				this.type = 6;
				this.floatValue = f * (float)this.uintValue;
				break;
			case 16:
				this.type = 6;
				this.floatValue = f * (float)this.ulongValue;
				break;
			case 17:
				throw new InvalidOperationException();
			case 8:
				this.type = 6;
				this.floatValue = f * (float)this.charValue;
				break;
			default:
				this.type = 0;
				break;
			}
		}

		/// <summary>
		/// Multiplies a double left operand. sbyte, short, byte, ushort and char pass exactly
		/// through float before becoming double.
		/// </summary>
		private void EvaluateDMUL(double d, SolbevanJITExpr ilxjitexpr)
		{
			this.Evaluate(ilxjitexpr);
			switch (this.type)
			{
			case 13:
				this.type = 7;
				this.doubleValue = d * (double)((float)this.sbyteValue);
				break;
			case 3:
				this.type = 7;
				this.doubleValue = d * (double)((float)this.shortValue);
				break;
			case 4:
				this.type = 7;
				this.doubleValue = d * (double)this.intValue;
				break;
			case 5:
				this.type = 7;
				this.doubleValue = d * (double)this.longValue;
				break;
			case 6:
				this.type = 7;
				this.doubleValue = d * (double)this.floatValue;
				break;
			case 7:
				this.type = 7;
				this.doubleValue = d * this.doubleValue;
				break;
			case 2:
				this.type = 7;
				this.doubleValue = d * (double)((float)this.byteValue);
				break;
			case 14:
				this.type = 7;
				this.doubleValue = d * (double)((float)this.ushortValue);
				break;
			case 15:
				this.type = 7;
				this.doubleValue = d * (double)this.uintValue;
				break;
			case 16:
				this.type = 7;
				this.doubleValue = d * (double)this.ulongValue;
				break;
			case 17:
				throw new InvalidOperationException();
			case 8:
				this.type = 7;
				this.doubleValue = d * (double)((float)this.charValue);
				break;
			default:
				this.type = 0;
				break;
			}
		}

		/// <summary>
		/// Multiplies a uint left operand. Signed right operands make the product long, computed by
		/// multiplying in ulong and casting back.
		/// </summary>
		private void EvaluateUIMUL(uint i, SolbevanJITExpr ilxjitexpr)
		{
			this.Evaluate(ilxjitexpr);
			switch (this.type)
			{
			// The ulong product wraps modulo 2^64, which yields the signed product in unchecked
			// arithmetic. For example, i = 3 and sbyteValue -2 give 3 * (2^64 - 2) mod 2^64 = 2^64
			// - 6, which casts to longValue -6.
			case 13:
				this.type = 5;
				this.longValue = (long)((ulong)i * (ulong)((long)this.sbyteValue));
				break;
			case 3:
				this.type = 5;
				this.longValue = (long)((ulong)i * (ulong)((long)this.shortValue));
				break;
			case 4:
				this.type = 5;
				this.longValue = (long)((ulong)i * (ulong)((long)this.intValue));
				break;
			case 5:
				this.type = 5;
				this.longValue = (long)i * this.longValue;
				break;
			case 6:
				this.type = 6;
				this.floatValue = (float)i * this.floatValue;
				break;
			case 7:
				this.type = 7;
				this.doubleValue = (double)i * this.doubleValue;
				break;
			case 2:
				this.type = 15;
				this.uintValue = i * (uint)this.byteValue;
				break;
			case 14:
				this.type = 15;
				this.uintValue = i * (uint)this.ushortValue;
				break;
			// uint times uint stays uint and keeps only the low 32 bits in unchecked arithmetic,
			// so 65536 * 65536 gives 0.
			case 15:
				this.type = 15;
				this.uintValue = i * this.uintValue;
				break;
			case 16:
				this.type = 16;
				this.ulongValue = (ulong)i * this.ulongValue;
				break;
			case 17:
				this.type = 17;
				this.decimalValue = (decimal)i * this.decimalValue;
				break;
			case 8:
				this.type = 15;
				this.uintValue = i * (uint)this.charValue;
				break;
			default:
				this.type = 0;
				break;
			}
		}

		/// <summary>
		/// Multiplies a ulong left operand. Signed integral right operands throw, unsigned operands
		/// and char give ulong, and strings fall to tag 0.
		/// </summary>
		private void EvaluateUJMUL(ulong l, SolbevanJITExpr ilxjitexpr)
		{
			this.Evaluate(ilxjitexpr);
			switch (this.type)
			{
			case 13:
				throw new InvalidOperationException();
			case 3:
				throw new InvalidOperationException();
			case 4:
				throw new InvalidOperationException();
			case 5:
				throw new InvalidOperationException();
			case 6:
				this.type = 6;
				this.floatValue = (float)l * this.floatValue;
				break;
			case 7:
				this.type = 7;
				this.doubleValue = (double)l * this.doubleValue;
				break;
			case 2:
				this.type = 16;
				this.ulongValue = l * (ulong)((long)this.byteValue);
				break;
			case 14:
				this.type = 16;
				this.ulongValue = l * (ulong)((long)this.ushortValue);
				break;
			case 15:
				this.type = 16;
				this.ulongValue = l * (ulong)this.uintValue;
				break;
			// ulong times ulong keeps only the low 64 bits when unchecked, or throws
			// OverflowException when checked.
			case 16:
				this.type = 16;
				this.ulongValue = l * this.ulongValue;
				break;
			case 17:
				this.type = 17;
				this.decimalValue = (decimal)l * this.decimalValue;
				break;
			case 8:
				this.type = 16;
				this.ulongValue = l * (ulong)((long)this.charValue);
				break;
			default:
				this.type = 0;
				break;
			}
		}
	}
}
