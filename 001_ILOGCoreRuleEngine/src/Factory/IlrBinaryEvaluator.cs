/*
 * Picks and runs the predefined arithmetic behind binary operators (add, subtract, multiply,
 * divide, remainder, max, min). Init fills two flat static tables. evaluators is keyed by
 * operation and both operands' System.TypeCode, and businessEvaluators by operation and one JAVA_*
 * code. The GetEvaluator overloads read them: business reflections go through FindJavaType to the
 * second table, while other class pairs ask IlrCustomBinaryEvaluator first, then
 * GetPredefinedEvaluator. Each evaluator method converts both boxed operands with System.Convert
 * to one working type, applies the C# operator or Math.Max/Min, and boxes the result. Until Init
 * runs, both tables hold only nulls, so lookups return null.
 */
using System;
using System.Text;
using Math = System.Math;
namespace ILOG.CoreRuleEngine.Factory
{
	/// <summary>
	/// Every member is static and the class has no instance state. Its only mutable state is the
	/// two public arrays at the end, which Init writes and the lookup methods read.
	/// </summary>
	public class IlrBinaryEvaluator
	{
		/// <summary>
		/// Operation codes. Every index function subtracts ADD first, so ADD through MIN become
		/// rows 0 to 6 of each table. A code below ADD gives a negative index, and the array access
		/// throws IndexOutOfRangeException. A code a few steps above MIN lands in rows Init never
		/// fills and reads null.
		/// </summary>
		public const int ADD = 100;
		public const int SUBTRACT = 101;
		public const int MULTIPLY = 102;
		public const int DIVIDE = 103;
		public const int REMAINDER = 104;
		public const int MAX = 105;
		public const int MIN = 106;
		
		/// <summary>
		/// Operand-class codes for the business table. BadType is never used as an index: CheckType
		/// and FindJavaType report it, and the GetEvaluator overloads return null before indexing.
		/// The other codes are added into the four-bit left field of the index, so they must stay
		/// below 16 to keep the rows of different operations apart.
		/// </summary>
		public const int BadType = -1;
		public const int JAVA_INT = 0;
		public const int JAVA_LONG = 1;
		public const int JAVA_FLOAT = 2;
		public const int JAVA_DOUBLE = 3;
		/// <summary>
		/// Init creates no business operator for JAVA_BOOLEAN; only GetBusinessResultType maps it,
		/// to the reflected boolean type.
		/// </summary>
		public const int JAVA_BOOLEAN = 4;
		public const int JAVA_STRING = 5;
		
		/// <summary>
		/// Fills both tables. For each operation it first builds one IlrPredefinedBinaryEvaluator
		/// per working type. It then assigns that delegate to every (left, right) TypeCode slot
		/// that should compute in that type, grouped by left type. Pairs that are never assigned
		/// stay null, and GetPredefinedEvaluator turns that into "no evaluator". Running it again
		/// writes delegates for the same methods into the same slots.
		/// </summary>
		public static void Init()
		{
			// Each local delegate is a single instance shared by every slot assigned to it below;
			// for example, every addition computed in int points at the same intAdd object.
			IlrPredefinedBinaryEvaluator floatAdd = new IlrPredefinedBinaryEvaluator(AddSingleEvaluator);
			IlrPredefinedBinaryEvaluator intAdd = new IlrPredefinedBinaryEvaluator(AddInt32Evaluator);
			IlrPredefinedBinaryEvaluator longAdd = new IlrPredefinedBinaryEvaluator(AddInt64Evaluator);
			IlrPredefinedBinaryEvaluator uintAdd = new IlrPredefinedBinaryEvaluator(AddUInt32Evaluator);
			IlrPredefinedBinaryEvaluator ulongAdd = new IlrPredefinedBinaryEvaluator(AddUInt64Evaluator);
			IlrPredefinedBinaryEvaluator doubleAdd = new IlrPredefinedBinaryEvaluator(AddDoubleEvaluator);
			IlrPredefinedBinaryEvaluator decimalAdd = new IlrPredefinedBinaryEvaluator(AddDecimalEvaluator);
			IlrPredefinedBinaryEvaluator charAdd = new IlrPredefinedBinaryEvaluator(AddCharEvaluator);
			IlrPredefinedBinaryEvaluator stringAdd = new IlrPredefinedBinaryEvaluator(AddStringEvaluator);

			// Left Int32 row. Narrow integer right operands compute in int. Int64 and UInt32 widen
			// to long so both signed and unsigned ranges fit; for example, -1 + 4000000000u gives
			// 3999999999L. Single, Double and Decimal right operands compute in their own type.
			evaluators[ComputeIndex(ADD, TypeCode.Int32, TypeCode.Byte)]    = intAdd;
			// ComputeIndex rewrites SByte and Int16 to Int32, so this row and the next one write
			// the same slot as the Int32 row two lines down. The last assignment wins, so all
			// three must name the same delegate or the Int32 row silently decides.
			evaluators[ComputeIndex(ADD, TypeCode.Int32, TypeCode.SByte)]    = intAdd;
			evaluators[ComputeIndex(ADD, TypeCode.Int32, TypeCode.Int16)]    = intAdd;
			evaluators[ComputeIndex(ADD, TypeCode.Int32, TypeCode.Int32)]    = intAdd;
			evaluators[ComputeIndex(ADD, TypeCode.Int32, TypeCode.Int64)]    = longAdd;
			evaluators[ComputeIndex(ADD, TypeCode.Int32, TypeCode.UInt16)]   = intAdd;
			evaluators[ComputeIndex(ADD, TypeCode.Int32, TypeCode.UInt32)]   = longAdd;
			evaluators[ComputeIndex(ADD, TypeCode.Int32, TypeCode.Single)]   = floatAdd;
			evaluators[ComputeIndex(ADD, TypeCode.Int32, TypeCode.Double)]   = doubleAdd;
			evaluators[ComputeIndex(ADD, TypeCode.Int32, TypeCode.Decimal)]  = decimalAdd;
			// Int32 with Char runs Convert.ToChar on both operands and returns an int sum; for
			// example, 1 + 'A' gives 66. An int outside 0 to 65535 makes Convert.ToChar throw
			// OverflowException.
			evaluators[ComputeIndex(ADD, TypeCode.Int32, TypeCode.Char)]     = charAdd;

			// Left Int64 row: every integer right operand computes in long. This row has no Char
			// or UInt64 right operand, so those pairs read a null slot.
			evaluators[ComputeIndex(ADD, TypeCode.Int64, TypeCode.Byte)]     = longAdd;
			evaluators[ComputeIndex(ADD, TypeCode.Int64, TypeCode.SByte)]    = longAdd;
			evaluators[ComputeIndex(ADD, TypeCode.Int64, TypeCode.Int16)]    = longAdd;
			evaluators[ComputeIndex(ADD, TypeCode.Int64, TypeCode.Int32)]    = longAdd;
			evaluators[ComputeIndex(ADD, TypeCode.Int64, TypeCode.Int64)]    = longAdd;
			evaluators[ComputeIndex(ADD, TypeCode.Int64, TypeCode.UInt16)]   = longAdd;
			evaluators[ComputeIndex(ADD, TypeCode.Int64, TypeCode.UInt32)]   = longAdd;
			evaluators[ComputeIndex(ADD, TypeCode.Int64, TypeCode.Single)]   = floatAdd;
			evaluators[ComputeIndex(ADD, TypeCode.Int64, TypeCode.Double)]   = doubleAdd;
			evaluators[ComputeIndex(ADD, TypeCode.Int64, TypeCode.Decimal)]  = decimalAdd;

			// Left Byte row. Byte with Byte, Int32 or Char computes in int, so 200 + 100 gives 300
			// rather than wrapping at 255. UInt16 and UInt32 right operands compute in uint, and
			// UInt64 in ulong. A SByte or Int16 right operand is rewritten to Int32 by
			// ComputeIndex and reaches intAdd through the Byte/Int32 slot.
			evaluators[ComputeIndex(ADD, TypeCode.Byte, TypeCode.Int32)]    = intAdd;
			evaluators[ComputeIndex(ADD, TypeCode.Byte, TypeCode.Int64)]    = longAdd;
			evaluators[ComputeIndex(ADD, TypeCode.Byte, TypeCode.UInt16)]   = uintAdd;
			evaluators[ComputeIndex(ADD, TypeCode.Byte, TypeCode.UInt32)]   = uintAdd;
			evaluators[ComputeIndex(ADD, TypeCode.Byte, TypeCode.UInt64)]   = ulongAdd;
			evaluators[ComputeIndex(ADD, TypeCode.Byte, TypeCode.Single)]   = floatAdd;
			evaluators[ComputeIndex(ADD, TypeCode.Byte, TypeCode.Double)]   = doubleAdd;
			evaluators[ComputeIndex(ADD, TypeCode.Byte, TypeCode.Decimal)]  = decimalAdd;
			evaluators[ComputeIndex(ADD, TypeCode.Byte, TypeCode.Char)]     = intAdd;
			evaluators[ComputeIndex(ADD, TypeCode.Byte, TypeCode.Byte)]     = intAdd;

			// Left UInt16 row. The Int16 entry is rewritten to the Int32 slot, then overwritten by
			// the Int32 entry that follows with the same intAdd. Byte and signed right operands
			// compute in int or long, and unsigned ones in uint or ulong. There is no Char right
			// operand.
			evaluators[ComputeIndex(ADD, TypeCode.UInt16, TypeCode.Byte)]    = intAdd;
			evaluators[ComputeIndex(ADD, TypeCode.UInt16, TypeCode.Int16)]   = intAdd;
			evaluators[ComputeIndex(ADD, TypeCode.UInt16, TypeCode.Int32)]   = intAdd;
			evaluators[ComputeIndex(ADD, TypeCode.UInt16, TypeCode.Int64)]   = longAdd;
			evaluators[ComputeIndex(ADD, TypeCode.UInt16, TypeCode.UInt16)]  = uintAdd;
			evaluators[ComputeIndex(ADD, TypeCode.UInt16, TypeCode.UInt32)]  = uintAdd;
			evaluators[ComputeIndex(ADD, TypeCode.UInt16, TypeCode.UInt64)]  = ulongAdd;
			evaluators[ComputeIndex(ADD, TypeCode.UInt16, TypeCode.Single)]  = floatAdd;
			evaluators[ComputeIndex(ADD, TypeCode.UInt16, TypeCode.Double)]  = doubleAdd;
			evaluators[ComputeIndex(ADD, TypeCode.UInt16, TypeCode.Decimal)] = decimalAdd;

			// Left UInt32 row. A signed Int32 right operand widens both sides to long, so
			// 4000000000u + -1 gives 3999999999L; SByte and Int16 reach the same longAdd through
			// the Int32 slot. Unsigned right operands stay in uint or move to ulong.
			evaluators[ComputeIndex(ADD, TypeCode.UInt32, TypeCode.Int32)]  = longAdd;
			evaluators[ComputeIndex(ADD, TypeCode.UInt32, TypeCode.Int64)]  = longAdd;
			evaluators[ComputeIndex(ADD, TypeCode.UInt32, TypeCode.Byte)]   = uintAdd;
			evaluators[ComputeIndex(ADD, TypeCode.UInt32, TypeCode.UInt16)] = uintAdd;
			evaluators[ComputeIndex(ADD, TypeCode.UInt32, TypeCode.UInt32)] = uintAdd;
			evaluators[ComputeIndex(ADD, TypeCode.UInt32, TypeCode.UInt64)] = ulongAdd;
			evaluators[ComputeIndex(ADD, TypeCode.UInt32, TypeCode.Single)] = floatAdd;
			evaluators[ComputeIndex(ADD, TypeCode.UInt32, TypeCode.Double)] = doubleAdd;
			evaluators[ComputeIndex(ADD, TypeCode.UInt32, TypeCode.Decimal)]= decimalAdd;

			// Left UInt64 row: only unsigned, floating and decimal right operands have slots.
			// UInt64 with Int32 or Int64 reads null, so GetPredefinedEvaluator returns no
			// evaluator for those pairs.
			evaluators[ComputeIndex(ADD, TypeCode.UInt64, TypeCode.Byte)]   = ulongAdd;
			evaluators[ComputeIndex(ADD, TypeCode.UInt64, TypeCode.UInt16)] = ulongAdd;
			evaluators[ComputeIndex(ADD, TypeCode.UInt64, TypeCode.UInt32)] = ulongAdd;
			evaluators[ComputeIndex(ADD, TypeCode.UInt64, TypeCode.UInt64)] = ulongAdd;
			evaluators[ComputeIndex(ADD, TypeCode.UInt64, TypeCode.Single)] = floatAdd;
			evaluators[ComputeIndex(ADD, TypeCode.UInt64, TypeCode.Double)] = doubleAdd;
			evaluators[ComputeIndex(ADD, TypeCode.UInt64, TypeCode.Decimal)]= decimalAdd;

			// Left Single row: integer right operands compute in float. There is no Decimal or
			// Char right operand, so those pairs yield null.
			evaluators[ComputeIndex(ADD, TypeCode.Single, TypeCode.Byte)]   = floatAdd;
			evaluators[ComputeIndex(ADD, TypeCode.Single, TypeCode.UInt16)] = floatAdd;
			evaluators[ComputeIndex(ADD, TypeCode.Single, TypeCode.UInt32)] = floatAdd;
			evaluators[ComputeIndex(ADD, TypeCode.Single, TypeCode.UInt64)] = floatAdd;
			evaluators[ComputeIndex(ADD, TypeCode.Single, TypeCode.Int32)]  = floatAdd;
			evaluators[ComputeIndex(ADD, TypeCode.Single, TypeCode.Int64)]  = floatAdd;
			evaluators[ComputeIndex(ADD, TypeCode.Single, TypeCode.Single)] = floatAdd;
			evaluators[ComputeIndex(ADD, TypeCode.Single, TypeCode.Double)] = floatAdd;

			// Left Double row: every listed right operand is converted to double. As with Single,
			// Decimal and Char right operands have no slot.
			evaluators[ComputeIndex(ADD, TypeCode.Double, TypeCode.Byte)]   = doubleAdd;
			evaluators[ComputeIndex(ADD, TypeCode.Double, TypeCode.UInt16)] = doubleAdd;
			evaluators[ComputeIndex(ADD, TypeCode.Double, TypeCode.UInt32)] = doubleAdd;
			evaluators[ComputeIndex(ADD, TypeCode.Double, TypeCode.UInt64)] = doubleAdd;
			evaluators[ComputeIndex(ADD, TypeCode.Double, TypeCode.Int32)]  = doubleAdd;
			evaluators[ComputeIndex(ADD, TypeCode.Double, TypeCode.Int64)]  = doubleAdd;
			evaluators[ComputeIndex(ADD, TypeCode.Double, TypeCode.Single)] = doubleAdd;
			evaluators[ComputeIndex(ADD, TypeCode.Double, TypeCode.Double)] = doubleAdd;

			// Left Decimal row: integer right operands compute in decimal. Single, Double and Char
			// right operands have no slot, so decimal mixed with a binary floating type gets no
			// predefined evaluator.
			evaluators[ComputeIndex(ADD, TypeCode.Decimal, TypeCode.Decimal)]= decimalAdd;
			evaluators[ComputeIndex(ADD, TypeCode.Decimal, TypeCode.Byte)]   = decimalAdd;
			evaluators[ComputeIndex(ADD, TypeCode.Decimal, TypeCode.UInt16)] = decimalAdd;
			evaluators[ComputeIndex(ADD, TypeCode.Decimal, TypeCode.UInt32)] = decimalAdd;
			evaluators[ComputeIndex(ADD, TypeCode.Decimal, TypeCode.UInt64)] = decimalAdd;
			evaluators[ComputeIndex(ADD, TypeCode.Decimal, TypeCode.Int32)]  = decimalAdd;
			evaluators[ComputeIndex(ADD, TypeCode.Decimal, TypeCode.Int64)]  = decimalAdd;

			// Left Char row. Every pair calls AddCharEvaluator, which converts both sides with
			// Convert.ToChar and returns an int; for example, 'A' + 'B' gives 131. Int16 or SByte
			// right operands reach the Char/Int32 slot.
			evaluators[ComputeIndex(ADD, TypeCode.Char, TypeCode.Char)]   = charAdd;
			evaluators[ComputeIndex(ADD, TypeCode.Char, TypeCode.Int32)]  = charAdd;
			evaluators[ComputeIndex(ADD, TypeCode.Char, TypeCode.Byte)]   = charAdd;
			evaluators[ComputeIndex(ADD, TypeCode.Char, TypeCode.UInt16)] = charAdd;

			// Concatenation uses one slot per operation, indexed by operation and String only,
			// with a zero right field. GetPredefinedEvaluator reads it when either side is the
			// string class, whatever the other side is. Only ADD fills it. Every two-type slot has
			// a non-zero right field, so no row overlaps it, and subtraction or any other
			// operation with a string reads null.
			evaluators[ComputeIndex(ADD, TypeCode.String)] = stringAdd;

			// Subtraction follows the addition layout with a few choices of its own: byteSub for
			// Byte minus Byte, and uint for UInt16 minus Byte. Like every operation but ADD, it
			// has no string slot.
			IlrPredefinedBinaryEvaluator floatSub = new IlrPredefinedBinaryEvaluator(SubSingleEvaluator);
			IlrPredefinedBinaryEvaluator intSub = new IlrPredefinedBinaryEvaluator(SubInt32Evaluator);
			IlrPredefinedBinaryEvaluator longSub = new IlrPredefinedBinaryEvaluator(SubInt64Evaluator);
			IlrPredefinedBinaryEvaluator uintSub = new IlrPredefinedBinaryEvaluator(SubUInt32Evaluator);
			IlrPredefinedBinaryEvaluator ulongSub = new IlrPredefinedBinaryEvaluator(SubUInt64Evaluator);
			IlrPredefinedBinaryEvaluator doubleSub = new IlrPredefinedBinaryEvaluator(SubDoubleEvaluator);
			IlrPredefinedBinaryEvaluator decimalSub = new IlrPredefinedBinaryEvaluator(SubDecimalEvaluator);
			IlrPredefinedBinaryEvaluator charSub = new IlrPredefinedBinaryEvaluator(SubCharEvaluator);
			IlrPredefinedBinaryEvaluator byteSub = new IlrPredefinedBinaryEvaluator(SubByteEvaluator);

			// Left Int32 row. Mixing with Int64 or UInt32 widens to long, so -1 - 4000000000u
			// gives -4000000001L instead of an unsigned value.
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Int32, TypeCode.Byte)] = intSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Int32, TypeCode.SByte)] = intSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Int32, TypeCode.Int16)] = intSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Int32, TypeCode.Int32)] = intSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Int32, TypeCode.Int64)] = longSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Int32, TypeCode.UInt16)] = intSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Int32, TypeCode.UInt32)] = longSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Int32, TypeCode.Single)] = floatSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Int32, TypeCode.Double)] = doubleSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Int32, TypeCode.Decimal)] = decimalSub;
			// Int32 minus Char follows the same conversion rule as Int32 plus Char: 100 - 'A'
			// gives 35, and an int outside 0 to 65535 throws OverflowException during
			// Convert.ToChar.
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Int32, TypeCode.Char)] = charSub;

			// Left Int64 row: integer right operands compute in long. As for addition, there is no
			// Char or UInt64 right operand.
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Int64, TypeCode.Byte)] = longSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Int64, TypeCode.SByte)] = longSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Int64, TypeCode.Int16)] = longSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Int64, TypeCode.Int32)] = longSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Int64, TypeCode.Int64)] = longSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Int64, TypeCode.UInt16)] = longSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Int64, TypeCode.UInt32)] = longSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Int64, TypeCode.Single)] = floatSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Int64, TypeCode.Double)] = doubleSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Int64, TypeCode.Decimal)] = decimalSub;
			
			// Byte minus Byte uses SubByteEvaluator. Byte minus Int32 or Char computes in int, so
			// 3 - 'A' gives -62.
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Byte, TypeCode.Byte)] = byteSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Byte, TypeCode.Int32)] = intSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Byte, TypeCode.Char)] = intSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Byte, TypeCode.Int64)] = longSub;
			// Byte minus UInt16 or UInt32 computes in uint. A negative difference such as 3 - 5
			// cannot be represented: it wraps to 4294967294 in an unchecked context and throws
			// OverflowException in a checked one.
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Byte, TypeCode.UInt16)] = uintSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Byte, TypeCode.UInt32)] = uintSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Byte, TypeCode.UInt64)] = ulongSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Byte, TypeCode.Single)] = floatSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Byte, TypeCode.Double)] = doubleSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Byte, TypeCode.Decimal)] = decimalSub;

			// Left UInt16 row. UInt16 minus Byte or another unsigned type computes in uint, while
			// UInt16 minus Int32 computes in int, so 3 - 5 there gives -2. Int16 and SByte right
			// operands reach the Int32 slot.
			evaluators[ComputeIndex(SUBTRACT, TypeCode.UInt16, TypeCode.Byte)] = uintSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.UInt16, TypeCode.Int32)] = intSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.UInt16, TypeCode.Int64)] = longSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.UInt16, TypeCode.UInt16)] = uintSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.UInt16, TypeCode.UInt32)] = uintSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.UInt16, TypeCode.UInt64)] = ulongSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.UInt16, TypeCode.Single)] = floatSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.UInt16, TypeCode.Double)] = doubleSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.UInt16, TypeCode.Decimal)] = decimalSub;

			// Left UInt32 row: a signed Int32 right operand widens both sides to long, so 5u - 7
			// gives -2L. Unsigned right operands stay in uint or move to ulong.
			evaluators[ComputeIndex(SUBTRACT, TypeCode.UInt32, TypeCode.Int32)] = longSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.UInt32, TypeCode.Int64)] = longSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.UInt32, TypeCode.Byte)] = uintSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.UInt32, TypeCode.UInt16)] = uintSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.UInt32, TypeCode.UInt32)] = uintSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.UInt32, TypeCode.UInt64)] = ulongSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.UInt32, TypeCode.Single)] = floatSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.UInt32, TypeCode.Double)] = doubleSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.UInt32, TypeCode.Decimal)] = decimalSub;

			// Left UInt64 row: only unsigned, floating and decimal right operands; signed integers
			// have no slot.
			evaluators[ComputeIndex(SUBTRACT, TypeCode.UInt64, TypeCode.Byte)] = ulongSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.UInt64, TypeCode.UInt16)] = ulongSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.UInt64, TypeCode.UInt32)] = ulongSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.UInt64, TypeCode.UInt64)] = ulongSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.UInt64, TypeCode.Single)] = floatSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.UInt64, TypeCode.Double)] = doubleSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.UInt64, TypeCode.Decimal)] = decimalSub;

			// Left Single row: float for every listed right operand; Decimal and Char have no
			// slot.
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Single, TypeCode.Byte)] = floatSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Single, TypeCode.UInt16)] = floatSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Single, TypeCode.UInt32)] = floatSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Single, TypeCode.UInt64)] = floatSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Single, TypeCode.Int32)] = floatSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Single, TypeCode.Int64)] = floatSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Single, TypeCode.Single)] = floatSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Single, TypeCode.Double)] = floatSub;

			// Left Double row: every listed right operand is converted to double before
			// subtracting.
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Double, TypeCode.Byte)] = doubleSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Double, TypeCode.UInt16)] = doubleSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Double, TypeCode.UInt32)] = doubleSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Double, TypeCode.UInt64)] = doubleSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Double, TypeCode.Int32)] = doubleSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Double, TypeCode.Int64)] = doubleSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Double, TypeCode.Single)] = doubleSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Double, TypeCode.Double)] = doubleSub;

			// Left Decimal row: only Decimal and integer right operands, so Decimal minus Single
			// or Double reads null.
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Decimal, TypeCode.Decimal)]= decimalSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Decimal, TypeCode.Byte)]   = decimalSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Decimal, TypeCode.UInt16)] = decimalSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Decimal, TypeCode.UInt32)] = decimalSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Decimal, TypeCode.UInt64)] = decimalSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Decimal, TypeCode.Int32)]  = decimalSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Decimal, TypeCode.Int64)]  = decimalSub;

			// Left Char row: charSub returns the difference of the two code units as an int; for
			// example, 'a' - 'A' gives 32.
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Char, TypeCode.Char)]   = charSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Char, TypeCode.Int32)]  = charSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Char, TypeCode.UInt16)]   = charSub;
			evaluators[ComputeIndex(SUBTRACT, TypeCode.Char, TypeCode.Byte)]  = charSub;
			
			// Multiplication repeats the subtraction layout: byteMul for Byte times Byte, and uint
			// for UInt16 times Byte, UInt16 or UInt32.
			IlrPredefinedBinaryEvaluator floatMul = new IlrPredefinedBinaryEvaluator(MulSingleEvaluator);
			IlrPredefinedBinaryEvaluator byteMul = new IlrPredefinedBinaryEvaluator(MulByteEvaluator);
			IlrPredefinedBinaryEvaluator intMul = new IlrPredefinedBinaryEvaluator(MulInt32Evaluator);
			IlrPredefinedBinaryEvaluator longMul = new IlrPredefinedBinaryEvaluator(MulInt64Evaluator);
			IlrPredefinedBinaryEvaluator uintMul = new IlrPredefinedBinaryEvaluator(MulUInt32Evaluator);
			IlrPredefinedBinaryEvaluator ulongMul = new IlrPredefinedBinaryEvaluator(MulUInt64Evaluator);
			IlrPredefinedBinaryEvaluator doubleMul = new IlrPredefinedBinaryEvaluator(MulDoubleEvaluator);
			IlrPredefinedBinaryEvaluator decimalMul = new IlrPredefinedBinaryEvaluator(MulDecimalEvaluator);
			IlrPredefinedBinaryEvaluator charMul = new IlrPredefinedBinaryEvaluator(MulCharEvaluator);

			// Left Int32 row. Int32 times UInt32 computes in long, so -2 * 3000000000u gives
			// -6000000000L. An all-int product such as 65536 * 65536 exceeds int: it wraps to 0 in
			// an unchecked context and throws OverflowException in a checked one.
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Int32, TypeCode.Byte)] = intMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Int32, TypeCode.SByte)] = intMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Int32, TypeCode.Int16)] = intMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Int32, TypeCode.Int32)] = intMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Int32, TypeCode.Int64)] = longMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Int32, TypeCode.UInt16)] = intMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Int32, TypeCode.UInt32)] = longMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Int32, TypeCode.Single)] = floatMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Int32, TypeCode.Double)] = doubleMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Int32, TypeCode.Decimal)] = decimalMul;
			// Int32 times Char converts both sides with Convert.ToChar and returns an int product,
			// so 2 * 'A' gives 130.
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Int32, TypeCode.Char)] = charMul;

			// Left Int64 row: long for all integer right operands. There is no Char or UInt64
			// right operand.
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Int64, TypeCode.Byte)] = longMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Int64, TypeCode.SByte)] = longMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Int64, TypeCode.Int16)] = longMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Int64, TypeCode.Int32)] = longMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Int64, TypeCode.Int64)] = longMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Int64, TypeCode.UInt16)] = longMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Int64, TypeCode.UInt32)] = longMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Int64, TypeCode.Single)] = floatMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Int64, TypeCode.Double)] = doubleMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Int64, TypeCode.Decimal)] = decimalMul;

			
			// Byte times Byte uses MulByteEvaluator. Byte with Int32 or Char computes in int, with
			// UInt16 or UInt32 in uint, and with UInt64 in ulong.
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Byte, TypeCode.Byte)] = byteMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Byte, TypeCode.Int32)] = intMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Byte, TypeCode.Char)] = intMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Byte, TypeCode.Int64)] = longMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Byte, TypeCode.UInt16)] = uintMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Byte, TypeCode.UInt32)] = uintMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Byte, TypeCode.UInt64)] = ulongMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Byte, TypeCode.Single)] = floatMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Byte, TypeCode.Double)] = doubleMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Byte, TypeCode.Decimal)] = decimalMul;

			// Left UInt16 row: Int32 gives int, Int64 gives long, and unsigned right operands give
			// uint or ulong. There is no Char right operand.
			evaluators[ComputeIndex(MULTIPLY, TypeCode.UInt16, TypeCode.Int32)] = intMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.UInt16, TypeCode.Int64)] = longMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.UInt16, TypeCode.Byte)] = uintMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.UInt16, TypeCode.UInt16)] = uintMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.UInt16, TypeCode.UInt32)] = uintMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.UInt16, TypeCode.UInt64)] = ulongMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.UInt16, TypeCode.Single)] = floatMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.UInt16, TypeCode.Double)] = doubleMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.UInt16, TypeCode.Decimal)] = decimalMul;

			// Left UInt32 row: an Int32 right operand widens both sides to long, so 4000000000u *
			// -1 gives -4000000000L.
			evaluators[ComputeIndex(MULTIPLY, TypeCode.UInt32, TypeCode.Int32)] = longMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.UInt32, TypeCode.Int64)] = longMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.UInt32, TypeCode.Byte)] = uintMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.UInt32, TypeCode.UInt16)] = uintMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.UInt32, TypeCode.UInt32)] = uintMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.UInt32, TypeCode.UInt64)] = ulongMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.UInt32, TypeCode.Single)] = floatMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.UInt32, TypeCode.Double)] = doubleMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.UInt32, TypeCode.Decimal)] = decimalMul;

			// Left UInt64 row: only unsigned, floating and decimal right operands.
			evaluators[ComputeIndex(MULTIPLY, TypeCode.UInt64, TypeCode.Byte)] = ulongMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.UInt64, TypeCode.UInt16)] = ulongMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.UInt64, TypeCode.UInt32)] = ulongMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.UInt64, TypeCode.UInt64)] = ulongMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.UInt64, TypeCode.Single)] = floatMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.UInt64, TypeCode.Double)] = doubleMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.UInt64, TypeCode.Decimal)] = decimalMul;

			// The Single and Double rows cover the listed integer types and each other; neither
			// has a Decimal or Char right operand.
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Single, TypeCode.Byte)] = floatMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Single, TypeCode.UInt16)] = floatMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Single, TypeCode.UInt32)] = floatMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Single, TypeCode.UInt64)] = floatMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Single, TypeCode.Int32)] = floatMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Single, TypeCode.Int64)] = floatMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Single, TypeCode.Single)] = floatMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Single, TypeCode.Double)] = floatMul;

			evaluators[ComputeIndex(MULTIPLY, TypeCode.Double, TypeCode.Byte)] = doubleMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Double, TypeCode.UInt16)] = doubleMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Double, TypeCode.UInt32)] = doubleMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Double, TypeCode.UInt64)] = doubleMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Double, TypeCode.Int32)] = doubleMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Double, TypeCode.Int64)] = doubleMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Double, TypeCode.Single)] = doubleMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Double, TypeCode.Double)] = doubleMul;

			// Left Decimal row: a product beyond the decimal range throws OverflowException
			// whatever the checked context.
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Decimal, TypeCode.Decimal)] = decimalMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Decimal, TypeCode.Byte)] = decimalMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Decimal, TypeCode.UInt16)] = decimalMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Decimal, TypeCode.UInt32)] = decimalMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Decimal, TypeCode.UInt64)] = decimalMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Decimal, TypeCode.Int32)] = decimalMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Decimal, TypeCode.Int64)] = decimalMul;

			// Left Char row: the product is returned as an int; for example, 'A' * 2 gives 130.
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Char, TypeCode.Char)] = charMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Char, TypeCode.Int32)] = charMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Char, TypeCode.UInt16)] = charMul;
			evaluators[ComputeIndex(MULTIPLY, TypeCode.Char, TypeCode.Byte)] = charMul;

			// Division uses the multiplication layout. Integer working types truncate toward zero
			// (7 / 2 gives 3, and -7 / 2 gives -3). They throw DivideByZeroException on a zero
			// divisor, as decimal does, while float and double give Infinity or NaN instead.
			IlrPredefinedBinaryEvaluator floatDiv = new IlrPredefinedBinaryEvaluator(DivSingleEvaluator);
			IlrPredefinedBinaryEvaluator byteDiv = new IlrPredefinedBinaryEvaluator(DivByteEvaluator);
			IlrPredefinedBinaryEvaluator intDiv = new IlrPredefinedBinaryEvaluator(DivInt32Evaluator);
			IlrPredefinedBinaryEvaluator longDiv = new IlrPredefinedBinaryEvaluator(DivInt64Evaluator);
			IlrPredefinedBinaryEvaluator uintDiv = new IlrPredefinedBinaryEvaluator(DivUInt32Evaluator);
			IlrPredefinedBinaryEvaluator ulongDiv = new IlrPredefinedBinaryEvaluator(DivUInt64Evaluator);
			IlrPredefinedBinaryEvaluator doubleDiv = new IlrPredefinedBinaryEvaluator(DivDoubleEvaluator);
			IlrPredefinedBinaryEvaluator decimalDiv = new IlrPredefinedBinaryEvaluator(DivDecimalEvaluator);
			IlrPredefinedBinaryEvaluator charDiv = new IlrPredefinedBinaryEvaluator(DivCharEvaluator);

			// Left Int32 row: Int32 divided by UInt32 computes in long, so -10 / 4u gives -2L.
			evaluators[ComputeIndex(DIVIDE, TypeCode.Int32, TypeCode.Byte)] = intDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.Int32, TypeCode.SByte)] = intDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.Int32, TypeCode.Int16)] = intDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.Int32, TypeCode.Int32)] = intDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.Int32, TypeCode.Int64)] = longDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.Int32, TypeCode.UInt16)] = intDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.Int32, TypeCode.UInt32)] = longDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.Int32, TypeCode.Single)] = floatDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.Int32, TypeCode.Double)] = doubleDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.Int32, TypeCode.Decimal)] = decimalDiv;
			// Int32 divided by Char yields an int quotient of two Convert.ToChar values; for
			// example, 130 / 'A' gives 2.
			evaluators[ComputeIndex(DIVIDE, TypeCode.Int32, TypeCode.Char)] = charDiv;

			evaluators[ComputeIndex(DIVIDE, TypeCode.Int64, TypeCode.Byte)] = longDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.Int64, TypeCode.SByte)] = longDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.Int64, TypeCode.Int16)] = longDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.Int64, TypeCode.Int32)] = longDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.Int64, TypeCode.Int64)] = longDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.Int64, TypeCode.UInt16)] = longDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.Int64, TypeCode.UInt32)] = longDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.Int64, TypeCode.Single)] = floatDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.Int64, TypeCode.Double)] = doubleDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.Int64, TypeCode.Decimal)] = decimalDiv;

			// Byte divided by Byte uses DivByteEvaluator. With Int32 or Char the division is done
			// in int, so 200 / 'A' gives 3.
			evaluators[ComputeIndex(DIVIDE, TypeCode.Byte, TypeCode.Byte)] = byteDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.Byte, TypeCode.Int32)] = intDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.Byte, TypeCode.Char)] = intDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.Byte, TypeCode.Int64)] = longDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.Byte, TypeCode.UInt16)] = uintDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.Byte, TypeCode.UInt32)] = uintDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.Byte, TypeCode.UInt64)] = ulongDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.Byte, TypeCode.Single)] = floatDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.Byte, TypeCode.Double)] = doubleDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.Byte, TypeCode.Decimal)] = decimalDiv;

			// Left UInt16 row: Byte and unsigned right operands divide in uint or ulong, Int32 in
			// int, and Int64 in long.
			evaluators[ComputeIndex(DIVIDE, TypeCode.UInt16, TypeCode.Int32)] = intDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.UInt16, TypeCode.Int64)] = longDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.UInt16, TypeCode.Byte)] = uintDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.UInt16, TypeCode.UInt16)] = uintDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.UInt16, TypeCode.UInt32)] = uintDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.UInt16, TypeCode.UInt64)] = ulongDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.UInt16, TypeCode.Single)] = floatDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.UInt16, TypeCode.Double)] = doubleDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.UInt16, TypeCode.Decimal)] = decimalDiv;

			// Left UInt32 row: an Int32 divisor widens to long, so 4000000000u / -2 gives
			// -2000000000L.
			evaluators[ComputeIndex(DIVIDE, TypeCode.UInt32, TypeCode.Int32)] = longDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.UInt32, TypeCode.Int64)] = longDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.UInt32, TypeCode.Byte)] = uintDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.UInt32, TypeCode.UInt16)] = uintDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.UInt32, TypeCode.UInt32)] = uintDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.UInt32, TypeCode.UInt64)] = ulongDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.UInt32, TypeCode.Single)] = floatDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.UInt32, TypeCode.Double)] = doubleDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.UInt32, TypeCode.Decimal)] = decimalDiv;

			// Left UInt64 row: only unsigned, floating and decimal divisors have slots.
			evaluators[ComputeIndex(DIVIDE, TypeCode.UInt64, TypeCode.Byte)] = ulongDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.UInt64, TypeCode.UInt16)] = ulongDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.UInt64, TypeCode.UInt32)] = ulongDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.UInt64, TypeCode.UInt64)] = ulongDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.UInt64, TypeCode.Single)] = floatDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.UInt64, TypeCode.Double)] = doubleDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.UInt64, TypeCode.Decimal)] = decimalDiv;

			// Left Single row: float division, so 1f divided by an Int32 zero gives positive
			// Infinity rather than an exception.
			evaluators[ComputeIndex(DIVIDE, TypeCode.Single, TypeCode.Byte)] = floatDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.Single, TypeCode.UInt16)] = floatDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.Single, TypeCode.UInt32)] = floatDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.Single, TypeCode.UInt64)] = floatDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.Single, TypeCode.Int32)] = floatDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.Single, TypeCode.Int64)] = floatDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.Single, TypeCode.Single)] = floatDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.Single, TypeCode.Double)] = floatDiv;

			evaluators[ComputeIndex(DIVIDE, TypeCode.Double, TypeCode.Byte)] = doubleDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.Double, TypeCode.UInt16)] = doubleDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.Double, TypeCode.UInt32)] = doubleDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.Double, TypeCode.UInt64)] = doubleDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.Double, TypeCode.Int32)] = doubleDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.Double, TypeCode.Int64)] = doubleDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.Double, TypeCode.Single)] = doubleDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.Double, TypeCode.Double)] = doubleDiv;

			// Left Decimal row: division rounds to decimal precision, so 1m / 3m gives
			// 0.3333333333333333333333333333. There is no Single or Double divisor.
			evaluators[ComputeIndex(DIVIDE, TypeCode.Decimal, TypeCode.Decimal)] = decimalDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.Decimal, TypeCode.Byte)] = decimalDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.Decimal, TypeCode.UInt16)] = decimalDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.Decimal, TypeCode.UInt32)] = decimalDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.Decimal, TypeCode.UInt64)] = decimalDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.Decimal, TypeCode.Int32)] = decimalDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.Decimal, TypeCode.Int64)] = decimalDiv;

			// Left Char row: both sides pass through Convert.ToChar and the quotient is an int.
			evaluators[ComputeIndex(DIVIDE, TypeCode.Char, TypeCode.Char)] = charDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.Char, TypeCode.Int32)] = charDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.Char, TypeCode.UInt16)] = charDiv;
			evaluators[ComputeIndex(DIVIDE, TypeCode.Char, TypeCode.Byte)] = charDiv;

			// Remainder uses the division layout. The result takes the sign of the dividend, so -7
			// % 3 gives -1 and 7 % -3 gives 1. Integer and decimal zero divisors throw
			// DivideByZeroException; floating ones give NaN.
			IlrPredefinedBinaryEvaluator floatRem = new IlrPredefinedBinaryEvaluator(RemSingleEvaluator);
			IlrPredefinedBinaryEvaluator byteRem = new IlrPredefinedBinaryEvaluator(RemByteEvaluator);
			IlrPredefinedBinaryEvaluator intRem = new IlrPredefinedBinaryEvaluator(RemInt32Evaluator);
			IlrPredefinedBinaryEvaluator longRem = new IlrPredefinedBinaryEvaluator(RemInt64Evaluator);
			IlrPredefinedBinaryEvaluator uintRem = new IlrPredefinedBinaryEvaluator(RemUInt32Evaluator);
			IlrPredefinedBinaryEvaluator ulongRem = new IlrPredefinedBinaryEvaluator(RemUInt64Evaluator);
			IlrPredefinedBinaryEvaluator doubleRem = new IlrPredefinedBinaryEvaluator(RemDoubleEvaluator);
			IlrPredefinedBinaryEvaluator decimalRem = new IlrPredefinedBinaryEvaluator(RemDecimalEvaluator);
			IlrPredefinedBinaryEvaluator charRem = new IlrPredefinedBinaryEvaluator(RemCharEvaluator);

			// Left Int32 row: Int32 % UInt32 computes in long, so -7 % 3u gives -1L.
			evaluators[ComputeIndex(REMAINDER, TypeCode.Int32, TypeCode.Byte)] = intRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Int32, TypeCode.SByte)] = intRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Int32, TypeCode.Int16)] = intRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Int32, TypeCode.Int32)] = intRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Int32, TypeCode.Int64)] = longRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Int32, TypeCode.UInt16)] = intRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Int32, TypeCode.UInt32)] = longRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Int32, TypeCode.Single)] = floatRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Int32, TypeCode.Double)] = doubleRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Int32, TypeCode.Decimal)] = decimalRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Int32, TypeCode.Char)] = charRem;

			evaluators[ComputeIndex(REMAINDER, TypeCode.Int64, TypeCode.Byte)] = longRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Int64, TypeCode.SByte)] = longRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Int64, TypeCode.Int16)] = longRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Int64, TypeCode.Int32)] = longRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Int64, TypeCode.Int64)] = longRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Int64, TypeCode.UInt16)] = longRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Int64, TypeCode.UInt32)] = longRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Int64, TypeCode.Single)] = floatRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Int64, TypeCode.Double)] = doubleRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Int64, TypeCode.Decimal)] = decimalRem;

			// Byte % Byte uses RemByteEvaluator. With Int32 or Char the remainder is taken in int.
			evaluators[ComputeIndex(REMAINDER, TypeCode.Byte, TypeCode.Byte)] = byteRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Byte, TypeCode.Int32)] = intRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Byte, TypeCode.Char)] = intRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Byte, TypeCode.Int64)] = longRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Byte, TypeCode.UInt16)] = uintRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Byte, TypeCode.UInt32)] = uintRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Byte, TypeCode.UInt64)] = ulongRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Byte, TypeCode.Single)] = floatRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Byte, TypeCode.Double)] = doubleRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Byte, TypeCode.Decimal)] = decimalRem;

			// Left UInt16 row: Byte and unsigned right operands use uint or ulong, Int32 uses int,
			// and Int64 uses long.
			evaluators[ComputeIndex(REMAINDER, TypeCode.UInt16, TypeCode.Int32)] = intRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.UInt16, TypeCode.Int64)] = longRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.UInt16, TypeCode.Byte)] = uintRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.UInt16, TypeCode.UInt16)] = uintRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.UInt16, TypeCode.UInt32)] = uintRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.UInt16, TypeCode.UInt64)] = ulongRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.UInt16, TypeCode.Single)] = floatRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.UInt16, TypeCode.Double)] = doubleRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.UInt16, TypeCode.Decimal)] = decimalRem;

			// Left UInt32 row: an Int32 right operand widens to long, so 10u % -3 gives 1L.
			evaluators[ComputeIndex(REMAINDER, TypeCode.UInt32, TypeCode.Int32)] = longRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.UInt32, TypeCode.Int64)] = longRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.UInt32, TypeCode.Byte)] = uintRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.UInt32, TypeCode.UInt16)] = uintRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.UInt32, TypeCode.UInt32)] = uintRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.UInt32, TypeCode.UInt64)] = ulongRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.UInt32, TypeCode.Single)] = floatRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.UInt32, TypeCode.Double)] = doubleRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.UInt32, TypeCode.Decimal)] = decimalRem;

			// Left UInt64 row: only unsigned, floating and decimal right operands.
			evaluators[ComputeIndex(REMAINDER, TypeCode.UInt64, TypeCode.Byte)] = ulongRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.UInt64, TypeCode.UInt16)] = ulongRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.UInt64, TypeCode.UInt32)] = ulongRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.UInt64, TypeCode.UInt64)] = ulongRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.UInt64, TypeCode.Single)] = floatRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.UInt64, TypeCode.Double)] = doubleRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.UInt64, TypeCode.Decimal)] = decimalRem;

			// Left Single row: float remainder, so 5.5f % 2 gives 1.5f.
			evaluators[ComputeIndex(REMAINDER, TypeCode.Single, TypeCode.Byte)] = floatRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Single, TypeCode.UInt16)] = floatRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Single, TypeCode.UInt32)] = floatRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Single, TypeCode.UInt64)] = floatRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Single, TypeCode.Int32)] = floatRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Single, TypeCode.Int64)] = floatRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Single, TypeCode.Single)] = floatRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Single, TypeCode.Double)] = floatRem;

			evaluators[ComputeIndex(REMAINDER, TypeCode.Double, TypeCode.Byte)] = doubleRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Double, TypeCode.UInt16)] = doubleRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Double, TypeCode.UInt32)] = doubleRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Double, TypeCode.UInt64)] = doubleRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Double, TypeCode.Int32)] = doubleRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Double, TypeCode.Int64)] = doubleRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Double, TypeCode.Single)] = doubleRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Double, TypeCode.Double)] = doubleRem;

			// Left Decimal row: only Decimal and integer right operands.
			evaluators[ComputeIndex(REMAINDER, TypeCode.Decimal, TypeCode.Decimal)] = decimalRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Decimal, TypeCode.Byte)] = decimalRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Decimal, TypeCode.UInt16)] = decimalRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Decimal, TypeCode.UInt32)] = decimalRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Decimal, TypeCode.UInt64)] = decimalRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Decimal, TypeCode.Int32)] = decimalRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Decimal, TypeCode.Int64)] = decimalRem;

			// Left Char row: charRem casts the remainder back to char, so 'z' % 'a' gives the char
			// with code 25.
			evaluators[ComputeIndex(REMAINDER, TypeCode.Char, TypeCode.Char)] = charRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Char, TypeCode.Int32)] = charRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Char, TypeCode.UInt16)] = charRem;
			evaluators[ComputeIndex(REMAINDER, TypeCode.Char, TypeCode.Byte)] = charRem;
			
			// Max has fewer slots than the arithmetic operations. Byte appears as a right operand
			// only after Int32, Int64 and Byte, and Char only pairs with Char and Int32. Every
			// other missing pair reads null.
			IlrPredefinedBinaryEvaluator floatMax = new IlrPredefinedBinaryEvaluator(MaxSingleEvaluator);
			IlrPredefinedBinaryEvaluator byteMax = new IlrPredefinedBinaryEvaluator(MaxByteEvaluator);
			IlrPredefinedBinaryEvaluator intMax = new IlrPredefinedBinaryEvaluator(MaxInt32Evaluator);
			IlrPredefinedBinaryEvaluator longMax = new IlrPredefinedBinaryEvaluator(MaxInt64Evaluator);
			IlrPredefinedBinaryEvaluator uintMax = new IlrPredefinedBinaryEvaluator(MaxUInt32Evaluator);
			IlrPredefinedBinaryEvaluator ulongMax = new IlrPredefinedBinaryEvaluator(MaxUInt64Evaluator);
			IlrPredefinedBinaryEvaluator doubleMax = new IlrPredefinedBinaryEvaluator(MaxDoubleEvaluator);
			IlrPredefinedBinaryEvaluator decimalMax = new IlrPredefinedBinaryEvaluator(MaxDecimalEvaluator);
			IlrPredefinedBinaryEvaluator charMax = new IlrPredefinedBinaryEvaluator(MaxCharEvaluator);

			// Left Int32 row: Int64 and UInt32 take the larger in long, and Char goes through
			// MaxCharEvaluator.
			evaluators[ComputeIndex(MAX, TypeCode.Int32, TypeCode.Byte)] = intMax;
			evaluators[ComputeIndex(MAX, TypeCode.Int32, TypeCode.SByte)] = intMax;
			evaluators[ComputeIndex(MAX, TypeCode.Int32, TypeCode.Int16)] = intMax;
			evaluators[ComputeIndex(MAX, TypeCode.Int32, TypeCode.Int32)] = intMax;
			evaluators[ComputeIndex(MAX, TypeCode.Int32, TypeCode.Int64)] = longMax;
			evaluators[ComputeIndex(MAX, TypeCode.Int32, TypeCode.UInt16)] = intMax;
			evaluators[ComputeIndex(MAX, TypeCode.Int32, TypeCode.UInt32)] = longMax;
			evaluators[ComputeIndex(MAX, TypeCode.Int32, TypeCode.Single)] = floatMax;
			evaluators[ComputeIndex(MAX, TypeCode.Int32, TypeCode.Double)] = doubleMax;
			evaluators[ComputeIndex(MAX, TypeCode.Int32, TypeCode.Decimal)] = decimalMax;
			evaluators[ComputeIndex(MAX, TypeCode.Int32, TypeCode.Char)] = charMax;

			evaluators[ComputeIndex(MAX, TypeCode.Int64, TypeCode.Byte)] = longMax;
			evaluators[ComputeIndex(MAX, TypeCode.Int64, TypeCode.SByte)] = longMax;
			evaluators[ComputeIndex(MAX, TypeCode.Int64, TypeCode.Int16)] = longMax;
			evaluators[ComputeIndex(MAX, TypeCode.Int64, TypeCode.Int32)] = longMax;
			evaluators[ComputeIndex(MAX, TypeCode.Int64, TypeCode.Int64)] = longMax;
			evaluators[ComputeIndex(MAX, TypeCode.Int64, TypeCode.UInt16)] = longMax;
			evaluators[ComputeIndex(MAX, TypeCode.Int64, TypeCode.UInt32)] = longMax;
			evaluators[ComputeIndex(MAX, TypeCode.Int64, TypeCode.Single)] = floatMax;
			evaluators[ComputeIndex(MAX, TypeCode.Int64, TypeCode.Double)] = doubleMax;
			evaluators[ComputeIndex(MAX, TypeCode.Int64, TypeCode.Decimal)] = decimalMax;

			// Left Byte row. Byte with Byte uses MaxByteEvaluator. Byte with Int32 or Char
			// converts both to long, so max(200, -1) gives 200L. UInt16 and UInt32 use uint, and
			// UInt64 uses ulong.
			evaluators[ComputeIndex(MAX, TypeCode.Byte, TypeCode.Byte)] = byteMax;
			evaluators[ComputeIndex(MAX, TypeCode.Byte, TypeCode.Int32)] = longMax;
			evaluators[ComputeIndex(MAX, TypeCode.Byte, TypeCode.Char)] = longMax;
			evaluators[ComputeIndex(MAX, TypeCode.Byte, TypeCode.Int64)] = longMax;
			evaluators[ComputeIndex(MAX, TypeCode.Byte, TypeCode.UInt16)] = uintMax;
			evaluators[ComputeIndex(MAX, TypeCode.Byte, TypeCode.UInt32)] = uintMax;
			evaluators[ComputeIndex(MAX, TypeCode.Byte, TypeCode.UInt64)] = ulongMax;
			evaluators[ComputeIndex(MAX, TypeCode.Byte, TypeCode.Single)] = floatMax;
			evaluators[ComputeIndex(MAX, TypeCode.Byte, TypeCode.Double)] = doubleMax;
			evaluators[ComputeIndex(MAX, TypeCode.Byte, TypeCode.Decimal)] = decimalMax;

			// Left UInt16 row: signed right operands use long, and UInt16 or UInt32 use uint.
			// There is no Byte slot, so UInt16 with Byte reads null.
			evaluators[ComputeIndex(MAX, TypeCode.UInt16, TypeCode.Int32)] = longMax;
			evaluators[ComputeIndex(MAX, TypeCode.UInt16, TypeCode.Int64)] = longMax;
			evaluators[ComputeIndex(MAX, TypeCode.UInt16, TypeCode.UInt16)] = uintMax;
			evaluators[ComputeIndex(MAX, TypeCode.UInt16, TypeCode.UInt32)] = uintMax;
			evaluators[ComputeIndex(MAX, TypeCode.UInt16, TypeCode.UInt64)] = ulongMax;
			evaluators[ComputeIndex(MAX, TypeCode.UInt16, TypeCode.Single)] = floatMax;
			evaluators[ComputeIndex(MAX, TypeCode.UInt16, TypeCode.Double)] = doubleMax;
			evaluators[ComputeIndex(MAX, TypeCode.UInt16, TypeCode.Decimal)] = decimalMax;

			// Left UInt32 row: an Int32 right operand uses long, so max(4000000000u, -1) gives
			// 4000000000L. There is no Byte slot.
			evaluators[ComputeIndex(MAX, TypeCode.UInt32, TypeCode.Int32)] = longMax;
			evaluators[ComputeIndex(MAX, TypeCode.UInt32, TypeCode.Int64)] = longMax;
			evaluators[ComputeIndex(MAX, TypeCode.UInt32, TypeCode.UInt16)] = uintMax;
			evaluators[ComputeIndex(MAX, TypeCode.UInt32, TypeCode.UInt32)] = uintMax;
			evaluators[ComputeIndex(MAX, TypeCode.UInt32, TypeCode.UInt64)] = ulongMax;
			evaluators[ComputeIndex(MAX, TypeCode.UInt32, TypeCode.Single)] = floatMax;
			evaluators[ComputeIndex(MAX, TypeCode.UInt32, TypeCode.Double)] = doubleMax;
			evaluators[ComputeIndex(MAX, TypeCode.UInt32, TypeCode.Decimal)] = decimalMax;

			// Left UInt64 row: long is the working type here, and only UInt16, UInt32, UInt64,
			// Single, Double and Decimal right operands have slots.
			evaluators[ComputeIndex(MAX, TypeCode.UInt64, TypeCode.UInt16)] = longMax;
			evaluators[ComputeIndex(MAX, TypeCode.UInt64, TypeCode.UInt32)] = longMax;
			evaluators[ComputeIndex(MAX, TypeCode.UInt64, TypeCode.UInt64)] = longMax;
			evaluators[ComputeIndex(MAX, TypeCode.UInt64, TypeCode.Single)] = floatMax;
			evaluators[ComputeIndex(MAX, TypeCode.UInt64, TypeCode.Double)] = doubleMax;
			evaluators[ComputeIndex(MAX, TypeCode.UInt64, TypeCode.Decimal)] = decimalMax;

			// The Single and Double rows have no Byte right operand; their integer right operands
			// are converted to the floating type.
			evaluators[ComputeIndex(MAX, TypeCode.Single, TypeCode.UInt16)] = floatMax;
			evaluators[ComputeIndex(MAX, TypeCode.Single, TypeCode.UInt32)] = floatMax;
			evaluators[ComputeIndex(MAX, TypeCode.Single, TypeCode.UInt64)] = floatMax;
			evaluators[ComputeIndex(MAX, TypeCode.Single, TypeCode.Int32)] = floatMax;
			evaluators[ComputeIndex(MAX, TypeCode.Single, TypeCode.Int64)] = floatMax;
			evaluators[ComputeIndex(MAX, TypeCode.Single, TypeCode.Single)] = floatMax;
			evaluators[ComputeIndex(MAX, TypeCode.Single, TypeCode.Double)] = floatMax;

			evaluators[ComputeIndex(MAX, TypeCode.Double, TypeCode.UInt16)] = doubleMax;
			evaluators[ComputeIndex(MAX, TypeCode.Double, TypeCode.UInt32)] = doubleMax;
			evaluators[ComputeIndex(MAX, TypeCode.Double, TypeCode.UInt64)] = doubleMax;
			evaluators[ComputeIndex(MAX, TypeCode.Double, TypeCode.Int32)] = doubleMax;
			evaluators[ComputeIndex(MAX, TypeCode.Double, TypeCode.Int64)] = doubleMax;
			evaluators[ComputeIndex(MAX, TypeCode.Double, TypeCode.Single)] = doubleMax;
			evaluators[ComputeIndex(MAX, TypeCode.Double, TypeCode.Double)] = doubleMax;

			// Left Decimal row: integer right operands other than Byte, plus Decimal.
			evaluators[ComputeIndex(MAX, TypeCode.Decimal, TypeCode.Decimal)] = decimalMax;
			evaluators[ComputeIndex(MAX, TypeCode.Decimal, TypeCode.UInt16)] = decimalMax;
			evaluators[ComputeIndex(MAX, TypeCode.Decimal, TypeCode.UInt32)] = decimalMax;
			evaluators[ComputeIndex(MAX, TypeCode.Decimal, TypeCode.UInt64)] = decimalMax;
			evaluators[ComputeIndex(MAX, TypeCode.Decimal, TypeCode.Int32)] = decimalMax;
			evaluators[ComputeIndex(MAX, TypeCode.Decimal, TypeCode.Int64)] = decimalMax;

			// Char is paired only with Char and Int32.
			evaluators[ComputeIndex(MAX, TypeCode.Char, TypeCode.Char)] = charMax;
			evaluators[ComputeIndex(MAX, TypeCode.Char, TypeCode.Int32)] = charMax;

			// Min mirrors Max slot for slot, with the same working types and the same missing
			// pairs.
			IlrPredefinedBinaryEvaluator floatMin = new IlrPredefinedBinaryEvaluator(MinSingleEvaluator);
			IlrPredefinedBinaryEvaluator byteMin = new IlrPredefinedBinaryEvaluator(MinByteEvaluator);
			IlrPredefinedBinaryEvaluator intMin = new IlrPredefinedBinaryEvaluator(MinInt32Evaluator);
			IlrPredefinedBinaryEvaluator longMin = new IlrPredefinedBinaryEvaluator(MinInt64Evaluator);
			IlrPredefinedBinaryEvaluator uintMin = new IlrPredefinedBinaryEvaluator(MinUInt32Evaluator);
			IlrPredefinedBinaryEvaluator ulongMin = new IlrPredefinedBinaryEvaluator(MinUInt64Evaluator);
			IlrPredefinedBinaryEvaluator doubleMin = new IlrPredefinedBinaryEvaluator(MinDoubleEvaluator);
			IlrPredefinedBinaryEvaluator decimalMin = new IlrPredefinedBinaryEvaluator(MinDecimalEvaluator);
			IlrPredefinedBinaryEvaluator charMin = new IlrPredefinedBinaryEvaluator(MinCharEvaluator);

			evaluators[ComputeIndex(MIN, TypeCode.Int32, TypeCode.Byte)] = intMin;
			evaluators[ComputeIndex(MIN, TypeCode.Int32, TypeCode.SByte)] = intMin;
			evaluators[ComputeIndex(MIN, TypeCode.Int32, TypeCode.Int16)] = intMin;
			evaluators[ComputeIndex(MIN, TypeCode.Int32, TypeCode.Int32)] = intMin;
			evaluators[ComputeIndex(MIN, TypeCode.Int32, TypeCode.Int64)] = longMin;
			evaluators[ComputeIndex(MIN, TypeCode.Int32, TypeCode.UInt16)] = intMin;
			evaluators[ComputeIndex(MIN, TypeCode.Int32, TypeCode.UInt32)] = longMin;
			evaluators[ComputeIndex(MIN, TypeCode.Int32, TypeCode.Single)] = floatMin;
			evaluators[ComputeIndex(MIN, TypeCode.Int32, TypeCode.Double)] = doubleMin;
			evaluators[ComputeIndex(MIN, TypeCode.Int32, TypeCode.Decimal)] = decimalMin;
			evaluators[ComputeIndex(MIN, TypeCode.Int32, TypeCode.Char)] = charMin;

			evaluators[ComputeIndex(MIN, TypeCode.Int64, TypeCode.Byte)] = longMin;
			evaluators[ComputeIndex(MIN, TypeCode.Int64, TypeCode.SByte)] = longMin;
			evaluators[ComputeIndex(MIN, TypeCode.Int64, TypeCode.Int16)] = longMin;
			evaluators[ComputeIndex(MIN, TypeCode.Int64, TypeCode.Int32)] = longMin;
			evaluators[ComputeIndex(MIN, TypeCode.Int64, TypeCode.Int64)] = longMin;
			evaluators[ComputeIndex(MIN, TypeCode.Int64, TypeCode.UInt16)] = longMin;
			evaluators[ComputeIndex(MIN, TypeCode.Int64, TypeCode.UInt32)] = longMin;
			evaluators[ComputeIndex(MIN, TypeCode.Int64, TypeCode.Single)] = floatMin;
			evaluators[ComputeIndex(MIN, TypeCode.Int64, TypeCode.Double)] = doubleMin;
			evaluators[ComputeIndex(MIN, TypeCode.Int64, TypeCode.Decimal)] = decimalMin;

			// Left Byte row: Byte with Int32 or Char converts to long, so min(200, -1) gives -1L.
			evaluators[ComputeIndex(MIN, TypeCode.Byte, TypeCode.Byte)] = byteMin;
			evaluators[ComputeIndex(MIN, TypeCode.Byte, TypeCode.Int32)] = longMin;
			evaluators[ComputeIndex(MIN, TypeCode.Byte, TypeCode.Char)] = longMin;
			evaluators[ComputeIndex(MIN, TypeCode.Byte, TypeCode.Int64)] = longMin;
			evaluators[ComputeIndex(MIN, TypeCode.Byte, TypeCode.UInt16)] = uintMin;
			evaluators[ComputeIndex(MIN, TypeCode.Byte, TypeCode.UInt32)] = uintMin;
			evaluators[ComputeIndex(MIN, TypeCode.Byte, TypeCode.UInt64)] = ulongMin;
			evaluators[ComputeIndex(MIN, TypeCode.Byte, TypeCode.Single)] = floatMin;
			evaluators[ComputeIndex(MIN, TypeCode.Byte, TypeCode.Double)] = doubleMin;
			evaluators[ComputeIndex(MIN, TypeCode.Byte, TypeCode.Decimal)] = decimalMin;

			evaluators[ComputeIndex(MIN, TypeCode.UInt16, TypeCode.Int32)] = longMin;
			evaluators[ComputeIndex(MIN, TypeCode.UInt16, TypeCode.Int64)] = longMin;
			evaluators[ComputeIndex(MIN, TypeCode.UInt16, TypeCode.UInt16)] = uintMin;
			evaluators[ComputeIndex(MIN, TypeCode.UInt16, TypeCode.UInt32)] = uintMin;
			evaluators[ComputeIndex(MIN, TypeCode.UInt16, TypeCode.UInt64)] = ulongMin;
			evaluators[ComputeIndex(MIN, TypeCode.UInt16, TypeCode.Single)] = floatMin;
			evaluators[ComputeIndex(MIN, TypeCode.UInt16, TypeCode.Double)] = doubleMin;
			evaluators[ComputeIndex(MIN, TypeCode.UInt16, TypeCode.Decimal)] = decimalMin;

			evaluators[ComputeIndex(MIN, TypeCode.UInt32, TypeCode.Int32)] = longMin;
			evaluators[ComputeIndex(MIN, TypeCode.UInt32, TypeCode.Int64)] = longMin;
			evaluators[ComputeIndex(MIN, TypeCode.UInt32, TypeCode.UInt16)] = uintMin;
			evaluators[ComputeIndex(MIN, TypeCode.UInt32, TypeCode.UInt32)] = uintMin;
			evaluators[ComputeIndex(MIN, TypeCode.UInt32, TypeCode.UInt64)] = ulongMin;
			evaluators[ComputeIndex(MIN, TypeCode.UInt32, TypeCode.Single)] = floatMin;
			evaluators[ComputeIndex(MIN, TypeCode.UInt32, TypeCode.Double)] = doubleMin;
			evaluators[ComputeIndex(MIN, TypeCode.UInt32, TypeCode.Decimal)] = decimalMin;

			evaluators[ComputeIndex(MIN, TypeCode.UInt64, TypeCode.UInt16)] = longMin;
			evaluators[ComputeIndex(MIN, TypeCode.UInt64, TypeCode.UInt32)] = longMin;
			evaluators[ComputeIndex(MIN, TypeCode.UInt64, TypeCode.UInt64)] = longMin;
			evaluators[ComputeIndex(MIN, TypeCode.UInt64, TypeCode.Single)] = floatMin;
			evaluators[ComputeIndex(MIN, TypeCode.UInt64, TypeCode.Double)] = doubleMin;
			evaluators[ComputeIndex(MIN, TypeCode.UInt64, TypeCode.Decimal)] = decimalMin;

			evaluators[ComputeIndex(MIN, TypeCode.Single, TypeCode.UInt16)] = floatMin;
			evaluators[ComputeIndex(MIN, TypeCode.Single, TypeCode.UInt32)] = floatMin;
			evaluators[ComputeIndex(MIN, TypeCode.Single, TypeCode.UInt64)] = floatMin;
			evaluators[ComputeIndex(MIN, TypeCode.Single, TypeCode.Int32)] = floatMin;
			evaluators[ComputeIndex(MIN, TypeCode.Single, TypeCode.Int64)] = floatMin;
			evaluators[ComputeIndex(MIN, TypeCode.Single, TypeCode.Single)] = floatMin;
			evaluators[ComputeIndex(MIN, TypeCode.Single, TypeCode.Double)] = floatMin;

			evaluators[ComputeIndex(MIN, TypeCode.Double, TypeCode.UInt16)] = doubleMin;
			evaluators[ComputeIndex(MIN, TypeCode.Double, TypeCode.UInt32)] = doubleMin;
			evaluators[ComputeIndex(MIN, TypeCode.Double, TypeCode.UInt64)] = doubleMin;
			evaluators[ComputeIndex(MIN, TypeCode.Double, TypeCode.Int32)] = doubleMin;
			evaluators[ComputeIndex(MIN, TypeCode.Double, TypeCode.Int64)] = doubleMin;
			evaluators[ComputeIndex(MIN, TypeCode.Double, TypeCode.Single)] = doubleMin;
			evaluators[ComputeIndex(MIN, TypeCode.Double, TypeCode.Double)] = doubleMin;

			evaluators[ComputeIndex(MIN, TypeCode.Decimal, TypeCode.Decimal)] = decimalMin;
			evaluators[ComputeIndex(MIN, TypeCode.Decimal, TypeCode.UInt16)] = decimalMin;
			evaluators[ComputeIndex(MIN, TypeCode.Decimal, TypeCode.UInt32)] = decimalMin;
			evaluators[ComputeIndex(MIN, TypeCode.Decimal, TypeCode.UInt64)] = decimalMin;
			evaluators[ComputeIndex(MIN, TypeCode.Decimal, TypeCode.Int32)] = decimalMin;
			evaluators[ComputeIndex(MIN, TypeCode.Decimal, TypeCode.Int64)] = decimalMin;

			evaluators[ComputeIndex(MIN, TypeCode.Char, TypeCode.Char)] = charMin;
			evaluators[ComputeIndex(MIN, TypeCode.Char, TypeCode.Int32)] = charMin;

			// The business table holds one IlrBusinessBinaryOperator per operation and JAVA code,
			// at index (((kind - ADD) << 4) + code) << 5. ADD with JAVA_DOUBLE lands at 96, and
			// MIN with JAVA_DOUBLE at 3168. The kind variable is reused for each block, and only
			// ADD gets a JAVA_STRING operator.
			int kind = ADD;
			businessEvaluators[ComputeIndex(kind, JAVA_INT)] = new IlrBusinessBinaryOperator(kind, JAVA_INT);
			businessEvaluators[ComputeIndex(kind, JAVA_LONG)] = new IlrBusinessBinaryOperator(kind, JAVA_LONG);
			businessEvaluators[ComputeIndex(kind, JAVA_FLOAT)] = new IlrBusinessBinaryOperator(kind, JAVA_FLOAT);
			businessEvaluators[ComputeIndex(kind, JAVA_DOUBLE)] = new IlrBusinessBinaryOperator(kind, JAVA_DOUBLE);
			businessEvaluators[ComputeIndex(kind, JAVA_STRING)] = new IlrBusinessBinaryOperator(kind, JAVA_STRING);

			// From subtraction on, only the four numeric codes are filled. A business subtraction
			// for which FindJavaType reports JAVA_STRING therefore reads a null slot.
			kind = SUBTRACT;
			businessEvaluators[ComputeIndex(kind, JAVA_INT)] = new IlrBusinessBinaryOperator(kind, JAVA_INT);
			businessEvaluators[ComputeIndex(kind, JAVA_LONG)] = new IlrBusinessBinaryOperator(kind, JAVA_LONG);
			businessEvaluators[ComputeIndex(kind, JAVA_FLOAT)] = new IlrBusinessBinaryOperator(kind, JAVA_FLOAT);
			businessEvaluators[ComputeIndex(kind, JAVA_DOUBLE)] = new IlrBusinessBinaryOperator(kind, JAVA_DOUBLE);

			kind = MULTIPLY;
			businessEvaluators[ComputeIndex(kind, JAVA_INT)] = new IlrBusinessBinaryOperator(kind, JAVA_INT);
			businessEvaluators[ComputeIndex(kind, JAVA_LONG)] = new IlrBusinessBinaryOperator(kind, JAVA_LONG);
			businessEvaluators[ComputeIndex(kind, JAVA_FLOAT)] = new IlrBusinessBinaryOperator(kind, JAVA_FLOAT);
			businessEvaluators[ComputeIndex(kind, JAVA_DOUBLE)] = new IlrBusinessBinaryOperator(kind, JAVA_DOUBLE);

			kind = DIVIDE;
			businessEvaluators[ComputeIndex(kind, JAVA_INT)] = new IlrBusinessBinaryOperator(kind, JAVA_INT);
			businessEvaluators[ComputeIndex(kind, JAVA_LONG)] = new IlrBusinessBinaryOperator(kind, JAVA_LONG);
			businessEvaluators[ComputeIndex(kind, JAVA_FLOAT)] = new IlrBusinessBinaryOperator(kind, JAVA_FLOAT);
			businessEvaluators[ComputeIndex(kind, JAVA_DOUBLE)] = new IlrBusinessBinaryOperator(kind, JAVA_DOUBLE);

			kind = REMAINDER;
			businessEvaluators[ComputeIndex(kind, JAVA_INT)] = new IlrBusinessBinaryOperator(kind, JAVA_INT);
			businessEvaluators[ComputeIndex(kind, JAVA_LONG)] = new IlrBusinessBinaryOperator(kind, JAVA_LONG);
			businessEvaluators[ComputeIndex(kind, JAVA_FLOAT)] = new IlrBusinessBinaryOperator(kind, JAVA_FLOAT);
			businessEvaluators[ComputeIndex(kind, JAVA_DOUBLE)] = new IlrBusinessBinaryOperator(kind, JAVA_DOUBLE);

			kind = MAX;
			businessEvaluators[ComputeIndex(kind, JAVA_INT)] = new IlrBusinessBinaryOperator(kind, JAVA_INT);
			businessEvaluators[ComputeIndex(kind, JAVA_LONG)] = new IlrBusinessBinaryOperator(kind, JAVA_LONG);
			businessEvaluators[ComputeIndex(kind, JAVA_FLOAT)] = new IlrBusinessBinaryOperator(kind, JAVA_FLOAT);
			businessEvaluators[ComputeIndex(kind, JAVA_DOUBLE)] = new IlrBusinessBinaryOperator(kind, JAVA_DOUBLE);

			kind = MIN;
			businessEvaluators[ComputeIndex(kind, JAVA_INT)] = new IlrBusinessBinaryOperator(kind, JAVA_INT);
			businessEvaluators[ComputeIndex(kind, JAVA_LONG)] = new IlrBusinessBinaryOperator(kind, JAVA_LONG);
			businessEvaluators[ComputeIndex(kind, JAVA_FLOAT)] = new IlrBusinessBinaryOperator(kind, JAVA_FLOAT);
			businessEvaluators[ComputeIndex(kind, JAVA_DOUBLE)] = new IlrBusinessBinaryOperator(kind, JAVA_DOUBLE);
		}
		/// <summary>
		/// Uses exact Type equality, so only double, float, long and int map to a code. Short,
		/// byte, char, decimal, string and nullable types all give BadType.
		/// </summary>
		private static int CheckType(Type c)
		{
			if (c == typeof(double))
			{
				return JAVA_DOUBLE;
			}
			else if (c == typeof(float))
			{
				return JAVA_FLOAT;
			}
			else if (c == typeof(long))
			{
				return JAVA_LONG;
			}
			else if (c == typeof(int))
			{
				return JAVA_INT;
			}
			else
			{
				return BadType;
			}
		}
		/// <summary>
		/// Only t1 chooses the row, so whatever the other operand's type, the operator returned is
		/// the one for t1's code. For example, GetEvaluator(typeof(long), ADD) returns the operator
		/// at index 32. Types that CheckType rejects, string among them, give null.
		/// </summary>
		public static IlrBinaryOperator GetEvaluator(Type t1, int kind)
		{
			int type1 = CheckType(t1);
			if (type1 == BadType)
			{
				return null;
			}
			return businessEvaluators[ComputeIndex(kind, type1)];
		}
		
		/// <summary>
		/// Ranks the two classes to one business code. String wins first, even next to a
		/// non-numeric class: string with boolean gives JAVA_STRING. Otherwise both must be numeric
		/// or char, and the wider side decides, in the order double, float, long, int. For example,
		/// char with char gives JAVA_INT, int with long gives JAVA_LONG, and long with float gives
		/// JAVA_FLOAT.
		/// </summary>
		private static int FindJavaType(IlrReflectClass type1, IlrReflectClass type2)
		{
			if (type1 == null || type2 == null)
			{
				return BadType;
			}
			IlrReflect reflect = type1.GetReflect();
			IlrReflectClass stringType = reflect.StringClass();
			if (type1 == stringType || type2 == stringType)
			{
				return JAVA_STRING;
			}
			// && binds tighter than ||, so this reads as (type1 neither number nor char) or (type2
			// neither number nor char).
			if (!type1.IsNumber() && type1 != reflect.CharType() || !type2.IsNumber() && type2 != reflect.CharType())
			{
				return BadType;
			}
			IlrReflectClass doubleType = reflect.DoubleType();
			if (type1 == doubleType || type2 == doubleType)
			{
				return JAVA_DOUBLE;
			}
			IlrReflectClass floatType = reflect.FloatType();
			if (type1 == floatType || type2 == floatType)
			{
				return JAVA_FLOAT;
			}
			IlrReflectClass longType = reflect.LongType();
			if (type1 == longType || type2 == longType)
			{
				return JAVA_LONG;
			}
			return JAVA_INT;
		}

		/// <summary>
		/// Only t1's reflect decides the business path. When t1 is null that branch is skipped even
		/// if t2 is business, and a business t1 with a null t2 gets BadType from FindJavaType.
		/// </summary>
		public static IlrBinaryOperator GetEvaluator(IlrReflectClass t1, IlrReflectClass t2, int kind)
		{
			if (t1 != null && t1.GetReflect().IsBusiness())
			{
				// A BadType from FindJavaType has no slot in the business table, so null is
				// returned.
				int javaType = FindJavaType(t1, t2);
				if (javaType == BadType)
				{
					return null;
				}
				return businessEvaluators[ComputeIndex(kind, javaType)];
			}
			// The custom operator is asked first, so one registered for a pair overrides the
			// predefined table, and it is returned unchanged.
			IlrBinaryOperator evaluator = IlrCustomBinaryEvaluator.GetOperator(t1, t2, kind);
			if (evaluator != null)
			{
				return evaluator;
			}
			IlrPredefinedBinaryEvaluator predefinedEvaluator = GetPredefinedEvaluator(kind, t1, t2);
			if (predefinedEvaluator != null)
			{
				// A new IlrBinaryOperatorImpl wrapper is built on every call, while the predefined
				// delegate inside it is shared from the table.
				return new IlrBinaryOperatorImpl(kind, predefinedEvaluator);
			}
			return null;
		}
		
		/// <summary>
		/// Reads the IlrEvaluatorAttribute declared directly on the delegate's target method, with
		/// no inherited lookup. If the method has none, attributes is empty and indexing [0] throws
		/// IndexOutOfRangeException, so only attributed evaluator methods may be passed.
		/// </summary>
		private static IlrEvaluatorAttribute GetAttribute(Delegate op)
		{
			Type t = typeof(IlrEvaluatorAttribute);
			object[] attributes = op.Method.GetCustomAttributes(t, false);
			return (IlrEvaluatorAttribute)attributes[0];
		}
		
		/// <summary>
		/// Turns a JAVA_* code into the matching reflected class. BadType and any other unknown
		/// code give null, and JAVA_BOOLEAN maps to the boolean type even though Init registers no
		/// boolean operator.
		/// </summary>
		public static IlrReflectClass GetBusinessResultType(IlrReflect reflect, int javatype)
		{
			switch (javatype)
			{
				case IlrBinaryEvaluator.JAVA_BOOLEAN:
					return reflect.BooleanType();
				case IlrBinaryEvaluator.JAVA_INT:
					return reflect.IntType();
				case IlrBinaryEvaluator.JAVA_LONG:
					return reflect.LongType();
				case IlrBinaryEvaluator.JAVA_FLOAT:
					return reflect.FloatType();
				case IlrBinaryEvaluator.JAVA_DOUBLE:
				   return reflect.DoubleType();
				case IlrBinaryEvaluator.JAVA_STRING:
					return reflect.StringClass();
				default:
					return null;
			}
		}

		/// <summary>
		/// Reports the result type an evaluator method declares through its attribute. For the char
		/// add, subtract, multiply and divide methods that is Int32, matching C#, where char
		/// combined with char yields int. TypeCodes such as Empty, DBNull and DateTime give null.
		/// </summary>
		public static Type GetResultType(Delegate op)
		{
			TypeCode code = GetAttribute(op).Code;
			switch (code)
			{
			case TypeCode.Boolean:
				return typeof(System.Boolean);
			case TypeCode.SByte:
				return typeof(System.SByte);
			case TypeCode.Byte:
				return typeof(System.Byte);
			case TypeCode.Char:
				return typeof(System.Char);
			case TypeCode.Int16:
				return typeof(System.Int16);
			case TypeCode.UInt16:
				return typeof(System.UInt16);
			case TypeCode.Int32:
				return typeof(System.Int32);
			case TypeCode.UInt32:
				return typeof(System.UInt32);
			case TypeCode.Int64:
				return typeof(System.Int64);
			case TypeCode.UInt64:
				return typeof(System.UInt64);
			case TypeCode.Single:
				return typeof(System.Single);
			case TypeCode.Double:
				return typeof(System.Double);
			case TypeCode.Decimal:
				return typeof(System.Decimal);
			case TypeCode.String:
				return typeof(System.String);
			case TypeCode.Object:
				return typeof(System.Object);
			default:
				return null;
			}
		}

		internal static IlrPredefinedBinaryEvaluator GetPredefinedEvaluator(int kind, IlrReflectClass type1, IlrReflectClass type2)
		{
			// Enum sides are treated as absent. An enum with a number therefore yields null, but
			// an enum with a string still reaches the string slot below.
			if (type1 != null && type1.IsEnum())
			{
				type1 = null;
			}
			if (type2 != null && type2.IsEnum())
			{
				type2 = null;
			}
			if (type1 == null && type2 == null)
			{
				return null;
			}
			// The reflect comes from whichever side survived the enum check; at least one is
			// non-null here.
			IlrReflect reflect = (type1 != null) ? type1.GetReflect() : type2.GetReflect();
			// A string class on either side selects the single String slot for the operation,
			// whatever the other side is. Only ADD fills that slot, so, for example, SUBTRACT with
			// a string returns null.
			if (type1 == null && type2 == reflect.StringClass()
				|| (type2 == null && type1 == reflect.StringClass()))
			{
				return evaluators[ComputeIndex(kind, TypeCode.String)];
			}
			if (type1 == reflect.StringClass() || type2 == reflect.StringClass())
			{
				return evaluators[ComputeIndex(kind, TypeCode.String)];
			}
			// Past the string cases, a null side can only be an enum next to a non-string, which
			// has no numeric evaluator.
			if (type1 == null || type2 == null)
			{
				return null;
			}
			// Both sides must be numbers, char, or the class the reflect maps System.Decimal to;
			// the explicit decimal test lets decimal through alongside IsNumber types.
			if ((!type1.IsNumber() && type1 != reflect.CharType() && type1 != reflect.MapClass(typeof(decimal))) ||
				(!type2.IsNumber() && type2 != reflect.CharType() && type2 != reflect.MapClass(typeof(decimal))))
			{
				return null;
			}
			// The index comes from each side's native type code. Pairs Init never filled, such as
			// Decimal with Double, read null.
			IlrPredefinedBinaryEvaluator predefined = evaluators[ComputeIndex(kind, type1, type2)];
			if (predefined != null)
			{
				return predefined;
			}
			return null;
		}

		/// <summary>
		/// Packs the operation and both type codes into one int. right takes the low five bits, and
		/// TypeCode values up to String (18) fit in 0..31. left takes the next four bits, where
		/// Decimal (15) is the largest left code Init uses, and the operation sits above them. For
		/// example, ADD Int32 Int32 gives ((0 + 9) &lt;&lt; 5) + 9 = 297, and SUBTRACT Int64 Byte
		/// gives ((16 + 11) &lt;&lt; 5) + 6 = 870.
		/// </summary>
		internal static int ComputeIndex(int kind, TypeCode left, TypeCode right)
		{
			kind -= ADD;
			// SByte and Int16 share the Int32 slots, so Int16 times SByte reads the Int32/Int32
			// slot and gets intMul with an int product.
			if (left == TypeCode.Int16 || left == TypeCode.SByte)
			{
				left = TypeCode.Int32;
			}
			if (right == TypeCode.Int16 || right == TypeCode.SByte)
			{
				right = TypeCode.Int32;
			}
			// The largest two-type index Init writes is MIN Decimal Decimal: ((96 + 15) << 5) + 15
			// = 3567, well inside the 8192-slot array.
			int result = (((kind << 4) + (int)left) << 5) + (int)right;
			return result;
		}

		/// <summary>
		/// Converts each reflected class to its native System.Type and uses Type.GetTypeCode, so
		/// the lookup depends only on the runtime type codes.
		/// </summary>
		private static int ComputeIndex(int kind, IlrReflectClass left, IlrReflectClass right)
		{
			return ComputeIndex(kind, Type.GetTypeCode(left.GetNativeClass()), Type.GetTypeCode(right.GetNativeClass()));
		}

		/// <summary>
		/// The single-class form produces the one-type slot with a zero right field, from the
		/// native type's TypeCode.
		/// </summary>
		private static int ComputeIndex(int kind, IlrReflectClass left)
		{
			return ComputeIndex(kind, Type.GetTypeCode(left.GetNativeClass()));
		}

		/// <summary>
		/// One-type index with the right field left at zero; ADD with String gives 18 &lt;&lt; 5 =
		/// 576. SByte and Int16 are folded into Int32 here too.
		/// </summary>
		private static int ComputeIndex(int kind, TypeCode left)
		{
			kind -= ADD;
			if (left == TypeCode.Int16 || left == TypeCode.SByte)
			{
				left = TypeCode.Int32;
			}
			int result = ((kind << 4) + (int)left) << 5;
			return result;
		}

		/// <summary>
		/// Index for the business table from a JAVA code. There is no type folding, and because
		/// businessEvaluators is a separate array, these values may coincide with TypeCode indexes
		/// without conflict. For example, ADD with JAVA_LONG gives 32.
		/// </summary>
		private static int ComputeIndex(int kind, int left)
		{
			kind -= ADD;
			int result = ((kind << 4) + left) << 5;
			return result;
		}

		/// <summary>
		/// Index of the first slot of an operation's row block: ADD gives 0 and MIN gives 6
		/// &lt;&lt; 9 = 3072.
		/// </summary>
		private static int ComputeIndex(int kind)
		{
			kind -= ADD;
			int result = (kind << 4) << 5;
			return result;
		}
		
		/// <summary>
		/// Returns null for any operands. It carries no IlrEvaluatorAttribute, so GetAttribute and
		/// GetResultType would throw if given it.
		/// </summary>
		public static object B2XEvaluator(object o1, object o2)
		{
			return null;
		}

		/// <summary>
		/// Convert.ToInt32 accepts boxed numerics, char, bool and numeric strings. null gives 0, a
		/// double is rounded to nearest even (2.5 gives 2), and out-of-range values throw
		/// OverflowException. int.MaxValue + 1 wraps in an unchecked context.
		/// </summary>
		[IlrEvaluator(TypeCode.Int32)]
		public static object AddInt32Evaluator(object o1, object o2)
		{
			return Convert.ToInt32(o1) + Convert.ToInt32(o2);
		}
		/// <summary>
		/// Both operands are converted to long first, so mixed int and uint inputs add without
		/// wrapping at 32 bits.
		/// </summary>
		[IlrEvaluator(TypeCode.Int64)]
		public static object AddInt64Evaluator(object o1, object o2)
		{
			return Convert.ToInt64(o1) + Convert.ToInt64(o2);
		}

		/// <summary>
		/// A negative operand, such as a boxed int -1, makes Convert.ToUInt32 throw
		/// OverflowException before any addition happens.
		/// </summary>
		[IlrEvaluator(TypeCode.UInt32)]
		public static object AddUInt32Evaluator(object o1, object o2)
		{
			return Convert.ToUInt32(o1) + Convert.ToUInt32(o2);
		}
		/// <summary>
		/// As for uint, negative inputs throw OverflowException during Convert.ToUInt64.
		/// </summary>
		[IlrEvaluator(TypeCode.UInt64)]
		public static object AddUInt64Evaluator(object o1, object o2)
		{
			return Convert.ToUInt64(o1) + Convert.ToUInt64(o2);
		}

		/// <summary>
		/// Converting a large long or a decimal to double can lose low digits, and a sum beyond the
		/// double range gives Infinity rather than throwing.
		/// </summary>
		[IlrEvaluator(TypeCode.Double)]
		public static object AddDoubleEvaluator(object o1, object o2)
		{
			return Convert.ToDouble(o1) + Convert.ToDouble(o2);
		}

		/// <summary>
		/// Both sides are rounded to float precision before adding, so large integers lose low
		/// digits.
		/// </summary>
		[IlrEvaluator(TypeCode.Single)]
		public static object AddSingleEvaluator(object o1, object o2)
		{
			return Convert.ToSingle(o1) + Convert.ToSingle(o2);
		}

		/// <summary>
		/// Converting a double NaN or Infinity to decimal throws OverflowException, and so does a
		/// sum beyond the decimal range.
		/// </summary>
		[IlrEvaluator(TypeCode.Decimal)]
		public static object AddDecimalEvaluator(object o1, object o2)
		{
			return Convert.ToDecimal(o1) + Convert.ToDecimal(o2);
		}

		/// <summary>
		/// Convert.ToChar accepts chars and integers within 0 to 65535; a double or bool operand
		/// throws InvalidCastException. The char sum is an int, for example 'A' + 'B' gives 131.
		/// </summary>
		[IlrEvaluator(TypeCode.Int32)]
		public static object AddCharEvaluator(object o1, object o2)
		{
			return Convert.ToChar(o1) + Convert.ToChar(o2);
		}

		/// <summary>
		/// Concatenates the two operands' text, writing the literal "null" for a null operand, so
		/// "a" with null gives "anull" and 1 with "b" gives "1b". ToString on numbers uses the
		/// current culture, so 1.5 may print with a comma.
		/// </summary>
		[IlrEvaluator(TypeCode.String)]
		public static object AddStringEvaluator(object o1, object o2)
		{
			StringBuilder sb = null;
			if (o1 == null) {
				sb = new StringBuilder("null");
			}
			else {
				sb = new StringBuilder(o1.ToString());
			}
			if (o2 == null) {
				sb.Append("null");
			}
			else {
				sb.Append(o2.ToString());
			}
			return sb.ToString();
		}

		/// <summary>
		/// Int32 subtraction: int.MinValue - 1 wraps in an unchecked context and throws
		/// OverflowException in a checked one.
		/// </summary>
		[IlrEvaluator(TypeCode.Int32)]
		public static object SubInt32Evaluator(object o1, object o2)
		{
			return Convert.ToInt32(o1) - Convert.ToInt32(o2);
		}
		/// <summary>
		/// Both sides are widened to long first, so an int minus a uint gives a signed long result.
		/// </summary>
		[IlrEvaluator(TypeCode.Int64)]
		public static object SubInt64Evaluator(object o1, object o2)
		{
			return Convert.ToInt64(o1) - Convert.ToInt64(o2);
		}

		/// <summary>
		/// A negative difference such as 3 - 5 wraps to 4294967294 in an unchecked context.
		/// </summary>
		[IlrEvaluator(TypeCode.UInt32)]
		public static object SubUInt32Evaluator(object o1, object o2)
		{
			return Convert.ToUInt32(o1) - Convert.ToUInt32(o2);
		}
		[IlrEvaluator(TypeCode.UInt64)]
		public static object SubUInt64Evaluator(object o1, object o2)
		{
			return Convert.ToUInt64(o1) - Convert.ToUInt64(o2);
		}

		/// <summary>
		/// Both operands are converted to double; Infinity minus Infinity gives NaN.
		/// </summary>
		[IlrEvaluator(TypeCode.Double)]
		public static object SubDoubleEvaluator(object o1, object o2)
		{
			return Convert.ToDouble(o1) - Convert.ToDouble(o2);
		}

		[IlrEvaluator(TypeCode.Single)]
		public static object SubSingleEvaluator(object o1, object o2)
		{
			return Convert.ToSingle(o1) - Convert.ToSingle(o2);
		}

		/// <summary>
		/// Decimal subtraction keeps exact base-ten digits, so 0.3m - 0.1m gives exactly 0.2m.
		/// </summary>
		[IlrEvaluator(TypeCode.Decimal)]
		public static object SubDecimalEvaluator(object o1, object o2)
		{
			return Convert.ToDecimal(o1) - Convert.ToDecimal(o2);
		}

		/// <summary>
		/// The difference of the two code units is returned as an int: 'a' - 'A' gives 32.
		/// </summary>
		[IlrEvaluator(TypeCode.Int32)]
		public static object SubCharEvaluator(object o1, object o2)
		{
			return Convert.ToChar(o1) - Convert.ToChar(o2);
		}

		/// <summary>
		/// Convert.ToByte throws OverflowException for an operand outside 0 to 255, such as a boxed
		/// int 300.
		/// </summary>
		[IlrEvaluator(TypeCode.Byte)]
		public static object SubByteEvaluator(object o1, object o2)
		{
			return Convert.ToByte(o1) - Convert.ToByte(o2);
		}

		/// <summary>
		/// As for subtraction, both operands must convert to byte, so inputs outside 0 to 255 throw
		/// before multiplying.
		/// </summary>
		[IlrEvaluator(TypeCode.Byte)]
		public static object MulByteEvaluator(object o1, object o2)
		{
			return Convert.ToByte(o1) * Convert.ToByte(o2);
		}
		/// <summary>
		/// 65536 * 65536 exceeds int: it wraps to 0 in an unchecked context and throws in a checked
		/// one.
		/// </summary>
		[IlrEvaluator(TypeCode.Int32)]
		public static object MulInt32Evaluator(object o1, object o2)
		{
			return Convert.ToInt32(o1) * Convert.ToInt32(o2);
		}
		/// <summary>
		/// Both sides are converted to long first, so Int32 times UInt32 gives a signed long
		/// product.
		/// </summary>
		[IlrEvaluator(TypeCode.Int64)]
		public static object MulInt64Evaluator(object o1, object o2)
		{
			return Convert.ToInt64(o1) * Convert.ToInt64(o2);
		}

		[IlrEvaluator(TypeCode.UInt32)]
		public static object MulUInt32Evaluator(object o1, object o2)
		{
			return Convert.ToUInt32(o1) * Convert.ToUInt32(o2);
		}
		[IlrEvaluator(TypeCode.UInt64)]
		public static object MulUInt64Evaluator(object o1, object o2)
		{
			return Convert.ToUInt64(o1) * Convert.ToUInt64(o2);
		}

		[IlrEvaluator(TypeCode.Double)]
		public static object MulDoubleEvaluator(object o1, object o2)
		{
			return Convert.ToDouble(o1) * Convert.ToDouble(o2);
		}

		[IlrEvaluator(TypeCode.Single)]
		public static object MulSingleEvaluator(object o1, object o2)
		{
			return Convert.ToSingle(o1) * Convert.ToSingle(o2);
		}

		/// <summary>
		/// Decimal multiplication throws OverflowException when the product exceeds the decimal
		/// range.
		/// </summary>
		[IlrEvaluator(TypeCode.Decimal)]
		public static object MulDecimalEvaluator(object o1, object o2)
		{
			return Convert.ToDecimal(o1) * Convert.ToDecimal(o2);
		}

		/// <summary>
		/// Code units are multiplied as ints: 'A' * 'B' gives 4290.
		/// </summary>
		[IlrEvaluator(TypeCode.Int32)]
		public static object MulCharEvaluator(object o1, object o2)
		{
			return Convert.ToChar(o1) * Convert.ToChar(o2);
		}

		/// <summary>
		/// A zero divisor throws DivideByZeroException.
		/// </summary>
		[IlrEvaluator(TypeCode.Byte)]
		public static object DivByteEvaluator(object o1, object o2)
		{
			return Convert.ToByte(o1) / Convert.ToByte(o2);
		}
		/// <summary>
		/// Truncates toward zero, so -7 / 2 gives -3, and a zero divisor throws
		/// DivideByZeroException.
		/// </summary>
		[IlrEvaluator(TypeCode.Int32)]
		public static object DivInt32Evaluator(object o1, object o2)
		{
			return Convert.ToInt32(o1) / Convert.ToInt32(o2);
		}
		[IlrEvaluator(TypeCode.Int64)]
		public static object DivInt64Evaluator(object o1, object o2)
		{
			return Convert.ToInt64(o1) / Convert.ToInt64(o2);
		}

		[IlrEvaluator(TypeCode.UInt32)]
		public static object DivUInt32Evaluator(object o1, object o2)
		{
			return Convert.ToUInt32(o1) / Convert.ToUInt32(o2);
		}
		[IlrEvaluator(TypeCode.UInt64)]
		public static object DivUInt64Evaluator(object o1, object o2)
		{
			return Convert.ToUInt64(o1) / Convert.ToUInt64(o2);
		}

		/// <summary>
		/// 1.0 / 0 gives positive Infinity and 0.0 / 0 gives NaN; no exception is raised.
		/// </summary>
		[IlrEvaluator(TypeCode.Double)]
		public static object DivDoubleEvaluator(object o1, object o2)
		{
			return Convert.ToDouble(o1) / Convert.ToDouble(o2);
		}

		[IlrEvaluator(TypeCode.Single)]
		public static object DivSingleEvaluator(object o1, object o2)
		{
			return Convert.ToSingle(o1) / Convert.ToSingle(o2);
		}

		/// <summary>
		/// A zero divisor throws DivideByZeroException, and results round to decimal precision: 1m
		/// / 3m gives 0.3333333333333333333333333333.
		/// </summary>
		[IlrEvaluator(TypeCode.Decimal)]
		public static object DivDecimalEvaluator(object o1, object o2)
		{
			return Convert.ToDecimal(o1) / Convert.ToDecimal(o2);
		}

		/// <summary>
		/// A '\0' divisor throws DivideByZeroException; otherwise the code units are divided as
		/// ints.
		/// </summary>
		[IlrEvaluator(TypeCode.Int32)]
		public static object DivCharEvaluator(object o1, object o2)
		{
			return Convert.ToChar(o1) / Convert.ToChar(o2);
		}

		[IlrEvaluator(TypeCode.Byte)]
		public static object RemByteEvaluator(object o1, object o2)
		{
			return Convert.ToByte(o1) % Convert.ToByte(o2);
		}
		/// <summary>
		/// The sign follows the dividend: -7 % 3 gives -1. A zero divisor throws
		/// DivideByZeroException.
		/// </summary>
		[IlrEvaluator(TypeCode.Int32)]
		public static object RemInt32Evaluator(object o1, object o2)
		{
			return Convert.ToInt32(o1) % Convert.ToInt32(o2);
		}
		[IlrEvaluator(TypeCode.Int64)]
		public static object RemInt64Evaluator(object o1, object o2)
		{
			return Convert.ToInt64(o1) % Convert.ToInt64(o2);
		}

		[IlrEvaluator(TypeCode.UInt32)]
		public static object RemUInt32Evaluator(object o1, object o2)
		{
			return Convert.ToUInt32(o1) % Convert.ToUInt32(o2);
		}
		[IlrEvaluator(TypeCode.UInt64)]
		public static object RemUInt64Evaluator(object o1, object o2)
		{
			return Convert.ToUInt64(o1) % Convert.ToUInt64(o2);
		}

		[IlrEvaluator(TypeCode.Double)]
		public static object RemDoubleEvaluator(object o1, object o2)
		{
			// Floating remainder keeps the dividend's sign, so -7.5 % 2 gives -1.5, and a zero
			// divisor gives NaN.
			return Convert.ToDouble(o1) % Convert.ToDouble(o2);
		}

		[IlrEvaluator(TypeCode.Single)]
		public static object RemSingleEvaluator(object o1, object o2)
		{
			return Convert.ToSingle(o1) % Convert.ToSingle(o2);
		}

		[IlrEvaluator(TypeCode.Decimal)]
		public static object RemDecimalEvaluator(object o1, object o2)
		{
			return Convert.ToDecimal(o1) % Convert.ToDecimal(o2);
		}

		/// <summary>
		/// The remainder is cast back to char, so 'z' % 'a' gives the char with code 25.
		/// </summary>
		[IlrEvaluator(TypeCode.Char)]
		public static object RemCharEvaluator(object o1, object o2)
		{
			return (char)(Convert.ToChar(o1) % Convert.ToChar(o2));
		}

		/// <summary>
		/// Math.Max on two bytes returns a byte.
		/// </summary>
		[IlrEvaluator(TypeCode.Byte)]
		public static object MaxByteEvaluator(object o1, object o2)
		{
			return Math.Max(Convert.ToByte(o1), Convert.ToByte(o2));
		}
		[IlrEvaluator(TypeCode.Int32)]
		public static object MaxInt32Evaluator(object o1, object o2)
		{
			return Math.Max(Convert.ToInt32(o1), Convert.ToInt32(o2));
		}
		[IlrEvaluator(TypeCode.Int64)]
		public static object MaxInt64Evaluator(object o1, object o2)
		{
			return Math.Max(Convert.ToInt64(o1), Convert.ToInt64(o2));
		}

		[IlrEvaluator(TypeCode.UInt32)]
		public static object MaxUInt32Evaluator(object o1, object o2)
		{
			return Math.Max(Convert.ToUInt32(o1), Convert.ToUInt32(o2));
		}
		[IlrEvaluator(TypeCode.UInt64)]
		public static object MaxUInt64Evaluator(object o1, object o2)
		{
			return Math.Max(Convert.ToUInt64(o1), Convert.ToUInt64(o2));
		}

		/// <summary>
		/// Math.Max returns NaN when either operand is NaN, so max(1.0, NaN) gives NaN.
		/// </summary>
		[IlrEvaluator(TypeCode.Double)]
		public static object MaxDoubleEvaluator(object o1, object o2)
		{
			return Math.Max(Convert.ToDouble(o1), Convert.ToDouble(o2));
		}

		[IlrEvaluator(TypeCode.Single)]
		public static object MaxSingleEvaluator(object o1, object o2)
		{
			return Math.Max(Convert.ToSingle(o1), Convert.ToSingle(o2));
		}

		[IlrEvaluator(TypeCode.Decimal)]
		public static object MaxDecimalEvaluator(object o1, object o2)
		{
			return Math.Max(Convert.ToDecimal(o1), Convert.ToDecimal(o2));
		}

		/// <summary>
		/// Compares code units, so max('a', 'B') picks 'a' because 97 exceeds 66.
		/// </summary>
		[IlrEvaluator(TypeCode.Int32)]
		public static object MaxCharEvaluator(object o1, object o2)
		{
			return Math.Max(Convert.ToChar(o1), Convert.ToChar(o2));
		}

		[IlrEvaluator(TypeCode.Byte)]
		public static object MinByteEvaluator(object o1, object o2)
		{
			return Math.Min(Convert.ToByte(o1), Convert.ToByte(o2));
		}
		[IlrEvaluator(TypeCode.Int32)]
		public static object MinInt32Evaluator(object o1, object o2)
		{
			return Math.Min(Convert.ToInt32(o1), Convert.ToInt32(o2));
		}
		[IlrEvaluator(TypeCode.Int64)]
		public static object MinInt64Evaluator(object o1, object o2)
		{
			return Math.Min(Convert.ToInt64(o1), Convert.ToInt64(o2));
		}

		[IlrEvaluator(TypeCode.UInt32)]
		public static object MinUInt32Evaluator(object o1, object o2)
		{
			return Math.Min(Convert.ToUInt32(o1), Convert.ToUInt32(o2));
		}
		[IlrEvaluator(TypeCode.UInt64)]
		public static object MinUInt64Evaluator(object o1, object o2)
		{
			return Math.Min(Convert.ToUInt64(o1), Convert.ToUInt64(o2));
		}

		/// <summary>
		/// Math.Min returns NaN when either operand is NaN.
		/// </summary>
		[IlrEvaluator(TypeCode.Double)]
		public static object MinDoubleEvaluator(object o1, object o2)
		{
			return Math.Min(Convert.ToDouble(o1), Convert.ToDouble(o2));
		}

		[IlrEvaluator(TypeCode.Single)]
		public static object MinSingleEvaluator(object o1, object o2)
		{
			return Math.Min(Convert.ToSingle(o1), Convert.ToSingle(o2));
		}

		[IlrEvaluator(TypeCode.Decimal)]
		public static object MinDecimalEvaluator(object o1, object o2)
		{
			return Math.Min(Convert.ToDecimal(o1), Convert.ToDecimal(o2));
		}

		/// <summary>
		/// Picks the smaller code unit, so min('a', 'B') gives 'B'.
		/// </summary>
		[IlrEvaluator(TypeCode.Int32)]
		public static object MinCharEvaluator(object o1, object o2)
		{
			return Math.Min(Convert.ToChar(o1), Convert.ToChar(o2));
		}

		/// <summary>
		/// Slot table for the TypeCode-keyed evaluators, written only by Init among the shown
		/// methods. The highest index reachable from ADD..MIN is the MIN string slot at 3648, so
		/// the 8192 slots leave room.
		/// </summary>
		public static IlrPredefinedBinaryEvaluator[] evaluators = new IlrPredefinedBinaryEvaluator[8192];
		/// <summary>
		/// Slot table for business operators, indexed through the JAVA-code ComputeIndex overload.
		/// The largest filled entry is MIN with JAVA_DOUBLE at 3168.
		/// </summary>
		public static IlrBinaryOperatorImpl[] businessEvaluators = new IlrBinaryOperatorImpl[8192];
	}
}
