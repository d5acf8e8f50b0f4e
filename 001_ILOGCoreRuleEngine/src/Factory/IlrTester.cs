/*
 * Builds static lookup tables that map a comparison kind and the type codes of its two operands to
 * a predicate delegate, and supplies those predicates: equality, ordering, membership in arrays,
 * collections and intervals, and string matching. Init fills four 8192-slot arrays. GetTester and
 * GetPredefinedTester then read them through indexes packed by the ComputeIndex overloads, so Init
 * has to run before any lookup or every slot is still null. When the left class belongs to a
 * business reflect, GetTester only classifies the operand pair through the FindJavaType helpers
 * and returns a wrapped B2XTester, which answers true. Otherwise a custom operator from
 * IlrCustomBinaryTester comes first and the predefined tables are the fallback. The interval
 * testers call back into GetTester during evaluation to build an ordering tester for each bound,
 * and Contains reuses the EQUAL rows to compare boxed numbers found inside arrays.
 */
using System;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Util;
using System.Collections;

// Useful when you search reference of this class in the Javadoc.
using Integer = System.Int32;
using Double = System.Double;
using Float = System.Single;
using Long = System.Int64;
using Boolean = System.Boolean;
using Character = System.Char;
using String = System.String;

namespace ILOG.CoreRuleEngine.Factory
{
	/// <summary>
	/// Every member is static and the class keeps no instance state. The four tester arrays are
	/// shared by all callers, so the slots written by Init are visible to every caller, and a
	/// second call to Init replaces the delegates in the same slots.
	/// </summary>
	public class IlrTester
	{
		/// <summary>
		/// The comparison kinds EQUAL through MATCH use the values 2 to 10. These values form the
		/// high part of every table index: shifted left by 4 and then by 5, EQUAL alone contributes
		/// 2 × 512 = 1024.
		/// </summary>
		public const Integer EQUAL = 2;
		public const Integer NOT_EQUAL = 3;
		public const Integer GREATER_THAN = 4;
		public const Integer GREATER_OR_EQUAL = 5;
		public const Integer LESS_THAN = 6;
		public const Integer LESS_OR_EQUAL = 7;
		public const Integer IN = 8;
		public const Integer NOT_IN = 9;
		public const Integer MATCH = 10;
		/// <summary>
		/// The FindJavaType helpers return this value when an operand pair cannot be classified.
		/// GetTester still builds an index from it. For example, EQUAL with -1 gives ((2 &lt;&lt;
		/// 4) - 1) &lt;&lt; 5 = 992, a businessTesters slot that Init leaves empty, so that lookup
		/// yields null.
		/// </summary>
		public const Integer BadType = -1;
		/// <summary>
		/// FindJavaType_Binary produces these operand-pair categories. Combined with one of the six
		/// equality and ordering kinds, they form the left part of a businessTesters index.
		/// </summary>
		public const Integer JAVA_INT = 0;
		public const Integer JAVA_LONG = 1;
		public const Integer JAVA_FLOAT = 2;
		public const Integer JAVA_DOUBLE = 3;
		public const Integer JAVA_CHAR = 4;
		public const Integer JAVA_BOOLEAN = 5;
		public const Integer JAVA_OBJECT = 6;
		public const Integer JAVA_REFERENCE = 7;
		/// <summary>
		/// FindJavaType_IN and FindJavaType_Match return these membership and match categories.
		/// Their values 11 to 13 repeat MATCH_UP, MATCH_DOWN and MATCH_UPDOWN. The categories sit
		/// in the left part of a businessTesters index, while the match kinds sit in the kind part
		/// of a matchTesters index, so the shared numbers never meet in one array.
		/// </summary>
		public const Integer JAVA_CollectionTest = 11;
		public const Integer JAVA_ObjectArrayTest = 12;
		public const Integer JAVA_PrimitiveBooleanArrayTest = 13;
		public const Integer JAVA_PrimitiveCharacterArrayTest = 14;
		public const Integer JAVA_PrimitiveByteArrayTest = 15;
		public const Integer JAVA_PrimitiveShortArrayTest = 16;
		public const Integer JAVA_PrimitiveIntegerArrayTest = 17;
		public const Integer JAVA_PrimitiveLongArrayTest = 18;
		public const Integer JAVA_PrimitiveFloatArrayTest = 19;
		public const Integer JAVA_PrimitiveDoubleArrayTest = 20;
		public const Integer JAVA_IntervalTest = 21;
		public const Integer JAVA_PropertyMatchTest = 22;
		public const Integer BadTest = -1;
		/// <summary>
		/// These are substring variants of MATCH. MATCH_DOWN looks for the right string inside the
		/// left one, MATCH_UP looks for the left string inside the right one, and MATCH_UPDOWN
		/// accepts either. In business mode, GetTester classifies these three kinds through
		/// FindJavaType_Binary, not FindJavaType_Match.
		/// </summary>
		public const Integer MATCH_UP = 11;
		public const Integer MATCH_DOWN = 12;
		public const Integer MATCH_UPDOWN = 13;

		/// <summary>
		/// This is the main table, indexed by ComputeIndex with a kind and one or two TypeCodes.
		/// With two codes the index is (((kind &lt;&lt; 4) + left) &lt;&lt; 5) + right. For
		/// example, EQUAL, Int32, Int64 gives ((32 + 9) &lt;&lt; 5) + 11 = 1323. The IN and NOT_IN
		/// collection entries, which have no type code, sit at kind &lt;&lt; 9, that is 4096 and
		/// 4608.
		/// </summary>
		public static IlrPredefinedBinaryTester[] testers = new IlrPredefinedBinaryTester[8192];
		/// <summary>
		/// The index here is a kind plus a JAVA_* category, with the right part left at 0. For
		/// example, IN with JAVA_IntervalTest gives (128 + 21) &lt;&lt; 5 = 4768, and MATCH with
		/// JAVA_PropertyMatchTest gives (160 + 22) &lt;&lt; 5 = 5824. Init puts a B2XTester
		/// delegate in every slot it fills.
		/// </summary>
		public static IlrPredefinedBinaryTester[] businessTesters = new IlrPredefinedBinaryTester[8192];
		/// <summary>
		/// This array holds two entries, at ComputeIndex(IN) = 4096 and ComputeIndex(NOT_IN) =
		/// 4608. Keeping them here lets them share those indexes with the collection testers in the
		/// testers array. GetPredefinedTester returns them for interval right operands and also as
		/// its last resort for IN and NOT_IN.
		/// </summary>
		public static IlrPredefinedBinaryTester[] intervalTesters = new IlrPredefinedBinaryTester[8192];
		/// <summary>
		/// The index is the match kind alone, shifted left by 9: MATCH is 5120, MATCH_UP 5632,
		/// MATCH_DOWN 6144 and MATCH_UPDOWN 6656. 6656 is the largest index any table uses, well
		/// below 8192.
		/// </summary>
		public static IlrPredefinedBinaryTester[] matchTesters = new IlrPredefinedBinaryTester[8192];

		/// <summary>
		/// Fills all four tables. Running it again rebuilds every delegate and overwrites the same
		/// slots. Each numeric row names the one tester used for its pair of TypeCodes, so mixed
		/// pairs are brought to a common type by that tester's Convert calls, not by the caller.
		/// Int16 needs no rows of its own in the two-operand sections because ComputeIndex maps
		/// Int16 to Int32 on both sides before computing the slot.
		/// </summary>
		public static void Init()
		{
			// Each local declared below holds one delegate instance that Init stores in many
			// slots. Rows that name the same local therefore share a single
			// IlrPredefinedBinaryTester.
			IlrPredefinedBinaryTester eqSByteTester;
			IlrPredefinedBinaryTester eqIntTester;
			IlrPredefinedBinaryTester eqLongTester;
			IlrPredefinedBinaryTester eqDoubleTester;
			IlrPredefinedBinaryTester eqDecimalTester;
			IlrPredefinedBinaryTester eqFloatTester;
			IlrPredefinedBinaryTester eqUIntTester;
			IlrPredefinedBinaryTester eqULongTester;
			IlrPredefinedBinaryTester eqCharTester;
			IlrPredefinedBinaryTester eqBoolTester;
			IlrPredefinedBinaryTester eqStringTester;
			IlrPredefinedBinaryTester neqSByteTester;
			IlrPredefinedBinaryTester neqIntTester;
			IlrPredefinedBinaryTester neqLongTester;
			IlrPredefinedBinaryTester neqDoubleTester;
			IlrPredefinedBinaryTester neqDecimalTester;
			IlrPredefinedBinaryTester neqFloatTester;
			IlrPredefinedBinaryTester neqUIntTester;
			IlrPredefinedBinaryTester neqULongTester;
			IlrPredefinedBinaryTester neqCharTester;
			IlrPredefinedBinaryTester neqBoolTester;
			IlrPredefinedBinaryTester neqStringTester;
			IlrPredefinedBinaryTester gtSByteTester;
			IlrPredefinedBinaryTester gtIntTester;
			IlrPredefinedBinaryTester gtLongTester;
			IlrPredefinedBinaryTester gtDoubleTester;
			IlrPredefinedBinaryTester gtDecimalTester;
			IlrPredefinedBinaryTester gtFloatTester;
			IlrPredefinedBinaryTester gtUIntTester;
			IlrPredefinedBinaryTester gtULongTester;
			IlrPredefinedBinaryTester gtCharTester;
			IlrPredefinedBinaryTester geSByteTester;
			IlrPredefinedBinaryTester geIntTester;
			IlrPredefinedBinaryTester geLongTester;
			IlrPredefinedBinaryTester geDoubleTester;
			IlrPredefinedBinaryTester geDecimalTester;
			IlrPredefinedBinaryTester geFloatTester;
			IlrPredefinedBinaryTester geUIntTester;
			IlrPredefinedBinaryTester geULongTester;
			IlrPredefinedBinaryTester geCharTester;
			IlrPredefinedBinaryTester ltSByteTester;
			IlrPredefinedBinaryTester ltIntTester;
			IlrPredefinedBinaryTester ltLongTester;
			IlrPredefinedBinaryTester ltDoubleTester;
			IlrPredefinedBinaryTester ltDecimalTester;
			IlrPredefinedBinaryTester ltFloatTester;
			IlrPredefinedBinaryTester ltUIntTester;
			IlrPredefinedBinaryTester ltULongTester;
			IlrPredefinedBinaryTester ltCharTester;
			IlrPredefinedBinaryTester leSByteTester;
			IlrPredefinedBinaryTester leIntTester;
			IlrPredefinedBinaryTester leLongTester;
			IlrPredefinedBinaryTester leDoubleTester;
			IlrPredefinedBinaryTester leDecimalTester;
			IlrPredefinedBinaryTester leFloatTester;
			IlrPredefinedBinaryTester leUIntTester;
			IlrPredefinedBinaryTester leULongTester;
			IlrPredefinedBinaryTester leCharTester;
			IlrPredefinedBinaryTester primitiveInBooleanArrayTester;
			IlrPredefinedBinaryTester primitiveInCharacterArrayTester;
			IlrPredefinedBinaryTester primitiveInByteArrayTester;
			IlrPredefinedBinaryTester primitiveInSByteArrayTester;
			IlrPredefinedBinaryTester primitiveInIntegerArrayTester;
			IlrPredefinedBinaryTester primitiveInLongArrayTester;
			IlrPredefinedBinaryTester primitiveInUIntegerArrayTester;
			IlrPredefinedBinaryTester primitiveInULongArrayTester;
			IlrPredefinedBinaryTester primitiveInFloatArrayTester;
			IlrPredefinedBinaryTester primitiveInDoubleArrayTester;
			IlrPredefinedBinaryTester primitiveInDecimalArrayTester;
			IlrPredefinedBinaryTester primitiveInShortArrayTester;
			IlrPredefinedBinaryTester primitiveInUShortArrayTester;
			IlrPredefinedBinaryTester inCollectionTester;
			IlrPredefinedBinaryTester objectInArrayTester;
			IlrPredefinedBinaryTester primitiveNotInBooleanArrayTester;
			IlrPredefinedBinaryTester primitiveNotInCharacterArrayTester;
			IlrPredefinedBinaryTester primitiveNotInByteArrayTester;
			IlrPredefinedBinaryTester primitiveNotInSByteArrayTester;
			IlrPredefinedBinaryTester primitiveNotInIntegerArrayTester;
			IlrPredefinedBinaryTester primitiveNotInLongArrayTester;
			IlrPredefinedBinaryTester primitiveNotInShortArrayTester;
			IlrPredefinedBinaryTester primitiveNotInUShortArrayTester;
			IlrPredefinedBinaryTester primitiveNotInUIntegerArrayTester;
			IlrPredefinedBinaryTester primitiveNotInULongArrayTester;
			IlrPredefinedBinaryTester primitiveNotInFloatArrayTester;
			IlrPredefinedBinaryTester primitiveNotInDoubleArrayTester;
			IlrPredefinedBinaryTester primitiveNotInDecimalArrayTester;
			IlrPredefinedBinaryTester notInCollectionTester;
			IlrPredefinedBinaryTester objectNotInArrayTester;
			IlrPredefinedBinaryTester matchTester;
			IlrPredefinedBinaryTester matchDownTester;
			IlrPredefinedBinaryTester matchUpTester;
			IlrPredefinedBinaryTester matchUpDownTester;

			// All EQUAL delegates are created before the first EQUAL row so that every row of the
			// section can refer to them by local name.
			eqSByteTester = new IlrPredefinedBinaryTester(EqSByteTester);
			eqIntTester = new IlrPredefinedBinaryTester(EqIntTester);
			eqLongTester = new IlrPredefinedBinaryTester(EqLongTester);
			eqDoubleTester = new IlrPredefinedBinaryTester(EqDoubleTester);
			eqDecimalTester = new IlrPredefinedBinaryTester(EqDecimalTester);
			eqFloatTester = new IlrPredefinedBinaryTester(EqFloatTester);
			eqUIntTester = new IlrPredefinedBinaryTester(EqUIntTester);
			eqULongTester = new IlrPredefinedBinaryTester(EqULongTester);
			eqCharTester = new IlrPredefinedBinaryTester(EqCharTester);
			eqBoolTester = new IlrPredefinedBinaryTester(EqBoolTester);
			eqStringTester = new IlrPredefinedBinaryTester(EqStringTester);
			// kind is reassigned before each section, and every row reads it at the moment it
			// runs. A row moved into another section therefore silently changes its operator.
			Integer kind = EQUAL;
			// With Decimal on the left, every listed integral partner compares in decimal
			// arithmetic. Convert.ToDecimal keeps integral values exact, so 3.0m equals Int64 3. A
			// type pair that has no row in this section makes the predefined lookup return null.
			testers[ComputeIndex(kind, System.TypeCode.Decimal, System.TypeCode.Decimal)] = eqDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Decimal, System.TypeCode.Int32)] = eqDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Decimal, System.TypeCode.SByte)] = eqDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Decimal, System.TypeCode.Int64)] = eqDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Decimal, System.TypeCode.Byte)] = eqDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Decimal, System.TypeCode.UInt16)] = eqDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Decimal, System.TypeCode.UInt32)] = eqDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Decimal, System.TypeCode.UInt64)] = eqDecimalTester;
			// Single against an integral type compares in float: both sides go through
			// Convert.ToSingle, so a large Int64 such as 16777217 is rounded to 16777216f first.
			// Against Double, Single is the one Single row that widens to the double tester.
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.Int32)] = eqFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.Int64)] = eqFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.Double)] = eqDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.Single)] = eqFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.SByte)] = eqFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.Byte)] = eqFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.UInt16)] = eqFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.UInt32)] = eqFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.UInt64)] = eqFloatTester;
			// With Double on the left, each listed numeric partner compares in double. IEEE rules
			// apply: NaN on either side makes EQUAL false, and the matching NOT_EQUAL row true.
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.Int32)] = eqDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.Int64)] = eqDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.Double)] = eqDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.Single)] = eqDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.Byte)] = eqDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.SByte)] = eqDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.UInt16)] = eqDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.UInt32)] = eqDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.UInt64)] = eqDoubleTester;
			// Int64 on the left widens integral partners and Char to long. When the partner is
			// Double, Decimal or Single, the pair switches to that type's tester.
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.Int32)] = eqLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.Int64)] = eqLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.Double)] = eqDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.Decimal)] = eqDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.Single)] = eqFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.Byte)] = eqLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.SByte)] = eqLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.UInt16)] = eqLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.UInt32)] = eqLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.Char)] = eqLongTester;
			// Int32 paired with Int32, Byte, SByte, UInt16 or Char stays in int, because each of
			// those partners fits into Int32 without overflow.
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.Int32)] = eqIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.Int64)] = eqLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.Double)] = eqDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.Decimal)] = eqDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.Single)] = eqFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.Byte)] = eqIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.SByte)] = eqIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.UInt16)] = eqIntTester;
			// Int32 against UInt32 moves to long so that UInt32 values above 2147483647 convert
			// without overflow. Int32 -1 against 4294967295u compares -1L with 4294967295L and is
			// not equal.
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.UInt32)] = eqLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.Char)] = eqIntTester;
			// Char against an unsigned partner compares as UInt32 or UInt64, and against a signed
			// partner as Int32 or Int64. Char with Char uses the char tester, which compares
			// UTF-16 code units directly.
			testers[ComputeIndex(kind, System.TypeCode.Char, System.TypeCode.Int32)] = eqIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Char, System.TypeCode.Int64)] = eqLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Char, System.TypeCode.Byte)] = eqUIntTester;
			// Char against SByte compares as Int32, like the other operators for that pair.
			testers[ComputeIndex(kind, System.TypeCode.Char, System.TypeCode.SByte)] = eqIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Char, System.TypeCode.UInt16)] = eqUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Char, System.TypeCode.UInt32)] = eqUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Char, System.TypeCode.UInt64)] = eqULongTester;
			testers[ComputeIndex(kind, System.TypeCode.Char, System.TypeCode.Char)] = eqCharTester;
			// Byte against a signed partner compares as Int64, so a negative partner converts
			// without overflow: Byte 200 against SByte -1 compares 200L with -1L. Unsigned
			// partners and Char use the UInt32 or UInt64 tester.
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.Int32)] = eqLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.Int64)] = eqLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.Double)] = eqDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.Decimal)] = eqDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.Single)] = eqFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.Byte)] = eqUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.SByte)] = eqLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.UInt16)] = eqUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.UInt32)] = eqUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.UInt64)] = eqULongTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.Char)] = eqUIntTester;
			// With SByte on the left, the Int32, Int64, Double, Decimal and Single partners take
			// the wider tester. The remaining partners use the SByte tester shown below.
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.Int32)] = eqLongTester;
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.Int64)] = eqLongTester;
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.Double)] = eqDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.Decimal)] = eqDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.Single)] = eqFloatTester;
			// The SByte testers convert the left operand with Convert.ToSByte and the right with
			// Convert.ToInt32. A right value above Int32.MaxValue, such as UInt32 3000000000,
			// therefore makes Convert.ToInt32 throw OverflowException.
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.Char)] = eqSByteTester;
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.SByte)] = eqSByteTester;
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.Byte)] = eqSByteTester;
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.UInt16)] = eqSByteTester;
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.UInt32)] = eqSByteTester;
			// UInt16 on the left follows the Byte pattern: signed partners compare as Int64, while
			// unsigned partners and Char compare as UInt32 or UInt64.
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.Int32)] = eqLongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.Int64)] = eqLongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.Double)] = eqDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.Decimal)] = eqDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.Single)] = eqFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.Byte)] = eqUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.SByte)] = eqLongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.UInt16)] = eqUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.UInt32)] = eqUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.UInt64)] = eqULongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.Char)] = eqUIntTester;
			// UInt32 against Int32 or SByte compares as Int64, so UInt32 4000000000 against Int32
			// -1 compares 4000000000L with -1L. Against UInt64 the pair moves to the UInt64
			// tester.
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.Int32)] = eqLongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.Int64)] = eqLongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.Double)] = eqDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.Decimal)] = eqDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.Single)] = eqFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.Byte)] = eqUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.SByte)] = eqLongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.UInt16)] = eqUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.UInt32)] = eqUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.UInt64)] = eqULongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.Char)] = eqLongTester;
			// UInt64 on the left compares as UInt64 against Byte, UInt16, UInt32 and UInt64.
			// Against Double, Decimal or Single it takes that type's tester.
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.Double)] = eqDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.Decimal)] = eqDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.Single)] = eqFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.Byte)] = eqULongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.UInt16)] = eqULongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.UInt32)] = eqULongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.UInt64)] = eqULongTester;
			// Boolean and String each pair only with themselves. The string tester uses the string
			// == operator, which compares contents and treats two nulls as equal.
			testers[ComputeIndex(kind, System.TypeCode.Boolean, System.TypeCode.Boolean)] = eqBoolTester;
			testers[ComputeIndex(kind, System.TypeCode.String, System.TypeCode.String)] = eqStringTester;
			// Reference pairs use the two-part index (kind, Object), whose right part is empty;
			// for EQUAL this is (32 + 1) << 5 = 1056. GetPredefinedTester reads the same slot for
			// null classes and for reference types that are assignable to each other.
			testers[ComputeIndex(kind, System.TypeCode.Object)] = new IlrPredefinedBinaryTester(EqReferenceTester);
            
			// The NOT_EQUAL delegates are built the same way as the EQUAL ones, one instance per
			// conversion type.
			neqSByteTester = new IlrPredefinedBinaryTester(NeqSByteTester);
			neqIntTester = new IlrPredefinedBinaryTester(NeqIntTester);
			neqLongTester = new IlrPredefinedBinaryTester(NeqLongTester);
			neqDoubleTester = new IlrPredefinedBinaryTester(NeqDoubleTester);
			neqDecimalTester = new IlrPredefinedBinaryTester(NeqDecimalTester);
			neqFloatTester = new IlrPredefinedBinaryTester(NeqFloatTester);
			neqUIntTester = new IlrPredefinedBinaryTester(NeqUIntTester);
			neqULongTester = new IlrPredefinedBinaryTester(NeqULongTester);
			neqCharTester = new IlrPredefinedBinaryTester(NeqCharTester);
			neqBoolTester = new IlrPredefinedBinaryTester(NeqBoolTester);
			neqStringTester = new IlrPredefinedBinaryTester(NeqStringTester);
			// NOT_EQUAL rows each choose their own delegate and nothing derives them from the
			// EQUAL rows. A type pair added to EQUAL therefore needs its own row here before !=
			// works on it.
			kind = NOT_EQUAL;
			testers[ComputeIndex(kind, System.TypeCode.Decimal, System.TypeCode.Decimal)] = neqDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Decimal, System.TypeCode.Int32)] = neqDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Decimal, System.TypeCode.Int64)] = neqDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Decimal, System.TypeCode.UInt16)] = neqDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Decimal, System.TypeCode.Byte)] = neqDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Decimal, System.TypeCode.SByte)] = neqDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Decimal, System.TypeCode.UInt16)] = neqDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Decimal, System.TypeCode.UInt32)] = neqDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Decimal, System.TypeCode.UInt64)] = neqDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.Int32)] = neqFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.Int64)] = neqFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.Double)] = neqDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.Single)] = neqFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.Byte)] = neqFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.SByte)] = neqFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.UInt16)] = neqFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.UInt32)] = neqFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.UInt64)] = neqFloatTester;
			// Double against any listed partner uses the double tester, where NaN compares unequal
			// to everything, itself included.
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.Int32)] = neqDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.Int64)] = neqDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.Double)] = neqDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.Single)] = neqDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.Byte)] = neqDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.SByte)] = neqDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.UInt16)] = neqDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.UInt32)] = neqDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.UInt64)] = neqDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.Int32)] = neqLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.Int64)] = neqLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.Double)] = neqDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.Decimal)] = neqDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.Single)] = neqFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.Byte)] = neqLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.SByte)] = neqLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.UInt16)] = neqLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.UInt32)] = neqLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.UInt64)] = neqLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.Char)] = neqLongTester;
			// As in EQUAL, Int32 with a narrower signed or unsigned partner stays in int, and only
			// UInt32 and Int64 partners push the comparison to long.
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.Int32)] = neqIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.SByte)] = neqIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.Int64)] = neqLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.Double)] = neqDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.Decimal)] = neqDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.Single)] = neqFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.Byte)] = neqIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.UInt16)] = neqIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.UInt32)] = neqLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.Char)] = neqIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Char, System.TypeCode.Int32)] = neqIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Char, System.TypeCode.SByte)] = neqIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Char, System.TypeCode.Int64)] = neqLongTester;
			// Char against Byte, UInt16 or UInt32 compares as UInt32. None of those operands can
			// be negative, so Convert.ToUInt32 does not overflow on them.
			testers[ComputeIndex(kind, System.TypeCode.Char, System.TypeCode.Byte)] = neqUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Char, System.TypeCode.UInt16)] = neqUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Char, System.TypeCode.UInt32)] = neqUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Char, System.TypeCode.UInt64)] = neqULongTester;
			testers[ComputeIndex(kind, System.TypeCode.Char, System.TypeCode.Char)] = neqCharTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.Int32)] = neqLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.SByte)] = neqLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.Int64)] = neqLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.Double)] = neqDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.Decimal)] = neqDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.Single)] = neqFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.Byte)] = neqUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.UInt16)] = neqUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.UInt32)] = neqUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.UInt64)] = neqULongTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.Char)] = neqUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.Int32)] = neqLongTester;
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.Int64)] = neqLongTester;
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.Double)] = neqDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.Decimal)] = neqDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.Single)] = neqFloatTester;
			// The SByte rows share the left-to-SByte, right-to-Int32 conversion of the
			// NeqSByteTester delegate.
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.Char)] = neqSByteTester;
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.SByte)] = neqSByteTester;
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.Byte)] = neqSByteTester;
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.UInt16)] = neqSByteTester;
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.UInt32)] = neqSByteTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.Int32)] = neqLongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.SByte)] = neqLongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.Int64)] = neqLongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.Double)] = neqDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.Decimal)] = neqDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.Single)] = neqFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.Byte)] = neqUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.UInt16)] = neqUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.UInt32)] = neqUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.UInt64)] = neqULongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.Char)] = neqUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.Int32)] = neqLongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.SByte)] = neqLongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.Int64)] = neqLongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.Double)] = neqDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.Decimal)] = neqDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.Single)] = neqFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.Byte)] = neqUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.UInt16)] = neqUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.UInt32)] = neqUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.UInt64)] = neqULongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.Char)] = neqLongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.Double)] = neqDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.Decimal)] = neqDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.Single)] = neqFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.Byte)] = neqULongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.SByte)] = neqULongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.UInt16)] = neqULongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.UInt32)] = neqULongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.UInt64)] = neqULongTester;
			testers[ComputeIndex(kind, System.TypeCode.Boolean, System.TypeCode.Boolean)] = neqBoolTester;
			testers[ComputeIndex(kind, System.TypeCode.String, System.TypeCode.String)] = neqStringTester;
			// Inequality of references is object identity, so two separately boxed copies of the
			// same number count as different.
			testers[ComputeIndex(kind, System.TypeCode.Object)] = new IlrPredefinedBinaryTester(NeqReferenceTester);
            
			// The ordering kinds get no Boolean, String or Object rows. Only numeric and char
			// pairs therefore find a predefined ordering tester, and for other types GetTester
			// returns null unless IlrCustomBinaryTester supplies an operator.
			gtSByteTester = new IlrPredefinedBinaryTester(GtSByteTester);
			gtIntTester = new IlrPredefinedBinaryTester(GtIntTester);
			gtLongTester = new IlrPredefinedBinaryTester(GtLongTester);
			gtDoubleTester = new IlrPredefinedBinaryTester(GtDoubleTester);
			gtDecimalTester = new IlrPredefinedBinaryTester(GtDecimalTester);
			gtFloatTester = new IlrPredefinedBinaryTester(GtFloatTester);
			gtUIntTester = new IlrPredefinedBinaryTester(GtUIntTester);
			gtULongTester = new IlrPredefinedBinaryTester(GtULongTester);
			gtCharTester = new IlrPredefinedBinaryTester(GtCharTester);
			// Ordering rows stand alone per kind. A pair added to one of GREATER_THAN,
			// GREATER_OR_EQUAL, LESS_THAN or LESS_OR_EQUAL is not picked up by the others, and the
			// interval testers need a lower-bound kind and an upper-bound kind for the same pair.
			kind = GREATER_THAN;
			testers[ComputeIndex(kind, System.TypeCode.Decimal, System.TypeCode.Decimal)] = gtDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Decimal, System.TypeCode.Int32)] = gtDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Decimal, System.TypeCode.SByte)] = gtDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Decimal, System.TypeCode.Int64)] = gtDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Decimal, System.TypeCode.Byte)] = gtDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Decimal, System.TypeCode.UInt16)] = gtDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Decimal, System.TypeCode.UInt32)] = gtDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Decimal, System.TypeCode.UInt64)] = gtDecimalTester;
			// Single against integral partners orders in float. Int32 16777217 and 16777216f round
			// to the same value, so neither is greater than the other.
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.Int32)] = gtFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.SByte)] = gtFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.Int64)] = gtFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.Double)] = gtDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.Single)] = gtFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.Byte)] = gtFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.UInt16)] = gtFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.UInt32)] = gtFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.UInt64)] = gtFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.Int32)] = gtDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.SByte)] = gtDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.Int64)] = gtDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.Double)] = gtDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.Single)] = gtDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.Byte)] = gtDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.UInt16)] = gtDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.UInt32)] = gtDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.UInt64)] = gtDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.Int32)] = gtLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.SByte)] = gtLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.Int64)] = gtLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.Double)] = gtDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.Decimal)] = gtDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.Single)] = gtFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.Byte)] = gtLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.UInt16)] = gtLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.UInt32)] = gtLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.Char)] = gtLongTester;
			// Int32 with Int32, SByte or Char stays in int. The Byte, UInt16 and UInt32 partners
			// below compare as Int64.
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.Int32)] = gtIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.SByte)] = gtIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.Int64)] = gtLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.Double)] = gtDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.Decimal)] = gtDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.Single)] = gtFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.Byte)] = gtLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.UInt16)] = gtLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.UInt32)] = gtLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.Char)] = gtIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Char, System.TypeCode.Int32)] = gtIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Char, System.TypeCode.SByte)] = gtIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Char, System.TypeCode.Int64)] = gtLongTester;
			// Char against unsigned partners orders as UInt32, so 'A' (65) > Byte 64 is true.
			testers[ComputeIndex(kind, System.TypeCode.Char, System.TypeCode.Byte)] = gtUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Char, System.TypeCode.UInt16)] = gtUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Char, System.TypeCode.UInt32)] = gtUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Char, System.TypeCode.UInt64)] = gtULongTester;
			// Char against Char orders by code unit.
			testers[ComputeIndex(kind, System.TypeCode.Char, System.TypeCode.Char)] = gtCharTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.Int32)] = gtLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.SByte)] = gtLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.Int64)] = gtLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.Double)] = gtDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.Decimal)] = gtDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.Single)] = gtFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.Byte)] = gtUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.UInt16)] = gtUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.UInt32)] = gtUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.UInt64)] = gtULongTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.Char)] = gtUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.Int32)] = gtLongTester;
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.Int64)] = gtLongTester;
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.Double)] = gtDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.Decimal)] = gtDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.Single)] = gtFloatTester;
			// The SByte testers order as int after converting the left side with Convert.ToSByte,
			// so SByte -3 > Byte 250 compares -3 > 250 and is false.
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.Char)] = gtSByteTester;
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.SByte)] = gtSByteTester;
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.Byte)] = gtSByteTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.Int32)] = gtLongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.SByte)] = gtLongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.Int64)] = gtLongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.Double)] = gtDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.Decimal)] = gtDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.Single)] = gtFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.Byte)] = gtUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.UInt16)] = gtUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.UInt32)] = gtUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.UInt64)] = gtULongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.Char)] = gtUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.Int32)] = gtLongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.SByte)] = gtLongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.Int64)] = gtLongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.Double)] = gtDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.Decimal)] = gtDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.Single)] = gtFloatTester;
			// Pairs of unsigned types order as UInt32. None of these operands can be negative, so
			// the conversion cannot overflow.
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.Byte)] = gtUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.UInt16)] = gtUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.UInt32)] = gtUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.UInt64)] = gtULongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.Char)] = gtIntTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.Double)] = gtDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.Decimal)] = gtDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.Single)] = gtFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.Byte)] = gtULongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.SByte)] = gtULongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.Int64)] = gtULongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.UInt16)] = gtULongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.UInt32)] = gtULongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.UInt64)] = gtULongTester;
            
			// The Ge testers differ from the Gt testers only in the operator, so 5 >= 5 holds
			// where 5 > 5 does not. InIntervalTester relies on that difference for a closed left
			// bound.
			geIntTester = new IlrPredefinedBinaryTester(GeIntTester);
			geSByteTester = new IlrPredefinedBinaryTester(GeSByteTester);
			geLongTester = new IlrPredefinedBinaryTester(GeLongTester);
			geDoubleTester = new IlrPredefinedBinaryTester(GeDoubleTester);
			geDecimalTester = new IlrPredefinedBinaryTester(GeDecimalTester);
			geFloatTester = new IlrPredefinedBinaryTester(GeFloatTester);
			geUIntTester = new IlrPredefinedBinaryTester(GeUIntTester);
			geULongTester = new IlrPredefinedBinaryTester(GeULongTester);
			geCharTester = new IlrPredefinedBinaryTester(GeCharTester);
			// The GREATER_OR_EQUAL rows are what InIntervalTester fetches for a closed left bound
			// and NotInIntervalTester fetches for an open right bound.
			kind = GREATER_OR_EQUAL;
			testers[ComputeIndex(kind, System.TypeCode.Decimal, System.TypeCode.Decimal)] = geDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Decimal, System.TypeCode.Int32)] = geDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Decimal, System.TypeCode.SByte)] = geDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Decimal, System.TypeCode.Int64)] = geDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Decimal, System.TypeCode.Byte)] = geDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Decimal, System.TypeCode.UInt16)] = geDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Decimal, System.TypeCode.UInt32)] = geDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Decimal, System.TypeCode.UInt64)] = geDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.Int32)] = geFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.SByte)] = geFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.Int64)] = geFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.Double)] = geDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.Single)] = geFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.Byte)] = geFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.UInt16)] = geFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.UInt32)] = geFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.UInt64)] = geFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.Int32)] = geDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.SByte)] = geDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.Int64)] = geDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.Double)] = geDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.Single)] = geDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.Byte)] = geDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.UInt16)] = geDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.UInt32)] = geDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.UInt64)] = geDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.Int32)] = geLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.SByte)] = geLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.Int64)] = geLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.Double)] = geDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.Decimal)] = geDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.Single)] = geFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.Byte)] = geLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.UInt16)] = geLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.UInt32)] = geLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.Char)] = geLongTester;
			// Int32 with Int32, SByte or Char uses int, and Int32 with Int64, Byte, UInt16 or
			// UInt32 uses long.
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.Int32)] = geIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.SByte)] = geIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.Int64)] = geLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.Double)] = geDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.Decimal)] = geDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.Single)] = geFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.Byte)] = geLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.UInt16)] = geLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.UInt32)] = geLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.Char)] = geIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Char, System.TypeCode.Int32)] = geIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Char, System.TypeCode.SByte)] = geIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Char, System.TypeCode.Int64)] = geLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Char, System.TypeCode.Byte)] = geUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Char, System.TypeCode.UInt16)] = geUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Char, System.TypeCode.UInt32)] = geUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Char, System.TypeCode.UInt64)] = geULongTester;
			testers[ComputeIndex(kind, System.TypeCode.Char, System.TypeCode.Char)] = geCharTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.Int32)] = geLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.SByte)] = geLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.Int64)] = geLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.Double)] = geDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.Decimal)] = geDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.Single)] = geFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.Byte)] = geUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.UInt16)] = geUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.UInt32)] = geUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.UInt64)] = geULongTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.Char)] = geUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.Int32)] = geLongTester;
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.Int64)] = geLongTester;
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.Double)] = geDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.Decimal)] = geDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.Single)] = geFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.Char)] = geSByteTester;
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.SByte)] = geSByteTester;
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.Byte)] = geSByteTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.Int32)] = geLongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.SByte)] = geLongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.Int64)] = geLongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.Double)] = geDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.Decimal)] = geDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.Single)] = geFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.Byte)] = geUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.UInt16)] = geUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.UInt32)] = geUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.UInt64)] = geULongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.Char)] = geUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.Int32)] = geLongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.SByte)] = geLongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.Int64)] = geLongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.Double)] = geDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.Decimal)] = geDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.Single)] = geFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.Byte)] = geUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.UInt16)] = geUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.UInt32)] = geUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.UInt64)] = geULongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.Char)] = geIntTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.Double)] = geDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.Decimal)] = geDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.Single)] = geFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.Byte)] = geULongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.SByte)] = geULongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.Int64)] = geULongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.UInt16)] = geULongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.UInt32)] = geULongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.UInt64)] = geULongTester;
            
			// The Lt testers are built first so the LESS_THAN rows below can refer to them.
			ltIntTester = new IlrPredefinedBinaryTester(LtIntTester);
			ltSByteTester = new IlrPredefinedBinaryTester(LtSByteTester);
			ltLongTester = new IlrPredefinedBinaryTester(LtLongTester);
			ltDoubleTester = new IlrPredefinedBinaryTester(LtDoubleTester);
			ltDecimalTester = new IlrPredefinedBinaryTester(LtDecimalTester);
			ltFloatTester = new IlrPredefinedBinaryTester(LtFloatTester);
			ltUIntTester = new IlrPredefinedBinaryTester(LtUIntTester);
			ltULongTester = new IlrPredefinedBinaryTester(LtULongTester);
			ltCharTester = new IlrPredefinedBinaryTester(LtCharTester);
			// InIntervalTester fetches LESS_THAN for an open right bound, and NotInIntervalTester
			// fetches it for a closed left bound. Those calls find a tester only for value and
			// bound type pairs that have a row here or a custom operator.
			kind = LESS_THAN;
			testers[ComputeIndex(kind, System.TypeCode.Decimal, System.TypeCode.Decimal)] = ltDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Decimal, System.TypeCode.Int32)] = ltDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Decimal, System.TypeCode.SByte)] = ltDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Decimal, System.TypeCode.Int64)] = ltDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Decimal, System.TypeCode.Byte)] = ltDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Decimal, System.TypeCode.UInt16)] = ltDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Decimal, System.TypeCode.UInt32)] = ltDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Decimal, System.TypeCode.UInt64)] = ltDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.Int32)] = ltFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.SByte)] = ltFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.Int64)] = ltFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.Double)] = ltDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.Single)] = ltFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.Byte)] = ltFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.UInt16)] = ltFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.UInt32)] = ltFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.UInt64)] = ltFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.Int32)] = ltDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.SByte)] = ltDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.Int64)] = ltDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.Double)] = ltDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.Single)] = ltDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.Byte)] = ltDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.UInt16)] = ltDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.UInt32)] = ltDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.UInt64)] = ltDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.Int32)] = ltLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.SByte)] = ltLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.Int64)] = ltLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.Double)] = ltDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.Decimal)] = ltDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.Single)] = ltFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.Byte)] = ltLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.UInt16)] = ltLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.UInt32)] = ltLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.Char)] = ltLongTester;
			// Int32 paired with Int32, SByte or Char orders in int, because both sides fit.
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.Int32)] = ltIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.SByte)] = ltIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.Int64)] = ltLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.Double)] = ltDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.Decimal)] = ltDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.Single)] = ltFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.Byte)] = ltLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.UInt16)] = ltLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.UInt32)] = ltLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.Char)] = ltIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Char, System.TypeCode.Int32)] = ltIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Char, System.TypeCode.SByte)] = ltIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Char, System.TypeCode.Int64)] = ltLongTester;
			// Char against the unsigned partners orders as UInt32, and against UInt64 as UInt64.
			testers[ComputeIndex(kind, System.TypeCode.Char, System.TypeCode.Byte)] = ltUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Char, System.TypeCode.UInt16)] = ltUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Char, System.TypeCode.UInt32)] = ltUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Char, System.TypeCode.UInt64)] = ltULongTester;
			testers[ComputeIndex(kind, System.TypeCode.Char, System.TypeCode.Char)] = ltCharTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.Int32)] = ltLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.SByte)] = ltLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.Int64)] = ltLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.Double)] = ltDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.Decimal)] = ltDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.Single)] = ltFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.Byte)] = ltUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.UInt16)] = ltUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.UInt32)] = ltUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.UInt64)] = ltULongTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.Char)] = ltUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.Int32)] = ltLongTester;
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.Int64)] = ltLongTester;
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.Double)] = ltDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.Decimal)] = ltDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.Single)] = ltFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.Char)] = ltSByteTester;
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.SByte)] = ltSByteTester;
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.Byte)] = ltSByteTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.Int32)] = ltLongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.SByte)] = ltLongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.Int64)] = ltLongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.Double)] = ltDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.Decimal)] = ltDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.Single)] = ltFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.Byte)] = ltUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.UInt16)] = ltUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.UInt32)] = ltUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.UInt64)] = ltULongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.Char)] = ltIntTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.Int32)] = ltLongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.SByte)] = ltLongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.Int64)] = ltLongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.Double)] = ltDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.Decimal)] = ltDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.Single)] = ltFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.Byte)] = ltUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.UInt16)] = ltUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.UInt32)] = ltUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.UInt64)] = ltULongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.Char)] = ltIntTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.Double)] = ltDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.Decimal)] = ltDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.Single)] = ltFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.Byte)] = ltULongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.SByte)] = ltULongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.Int64)] = ltULongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.UInt16)] = ltULongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.UInt32)] = ltULongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.UInt64)] = ltULongTester;
            
			// The Le testers are built first so the LESS_OR_EQUAL rows below can refer to them.
			leIntTester = new IlrPredefinedBinaryTester(LeIntTester);
			leSByteTester = new IlrPredefinedBinaryTester(LeSByteTester);
			leLongTester = new IlrPredefinedBinaryTester(LeLongTester);
			leDoubleTester = new IlrPredefinedBinaryTester(LeDoubleTester);
			leDecimalTester = new IlrPredefinedBinaryTester(LeDecimalTester);
			leFloatTester = new IlrPredefinedBinaryTester(LeFloatTester);
			leUIntTester = new IlrPredefinedBinaryTester(LeUIntTester);
			leULongTester = new IlrPredefinedBinaryTester(LeULongTester);
			leCharTester = new IlrPredefinedBinaryTester(LeCharTester);
			// InIntervalTester fetches LESS_OR_EQUAL for a closed right bound, and
			// NotInIntervalTester fetches it for an open left bound.
			kind = LESS_OR_EQUAL;
			testers[ComputeIndex(kind, System.TypeCode.Decimal, System.TypeCode.Decimal)] = leDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Decimal, System.TypeCode.Int32)] = leDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Decimal, System.TypeCode.SByte)] = leDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Decimal, System.TypeCode.Int64)] = leDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Decimal, System.TypeCode.Byte)] = leDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Decimal, System.TypeCode.UInt16)] = leDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Decimal, System.TypeCode.UInt32)] = leDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Decimal, System.TypeCode.UInt64)] = leDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.Int32)] = leFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.SByte)] = leFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.Int64)] = leFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.Double)] = leDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.Single)] = leFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.Byte)] = leFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.UInt16)] = leFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.UInt32)] = leFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Single, System.TypeCode.UInt64)] = leFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.Int32)] = leDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.SByte)] = leDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.Int64)] = leDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.Double)] = leDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.Single)] = leDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.Byte)] = leDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.UInt16)] = leDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.UInt32)] = leDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Double, System.TypeCode.UInt64)] = leDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.Int32)] = leLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.SByte)] = leLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.Int64)] = leLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.Double)] = leDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.Decimal)] = leDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.Single)] = leFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.Byte)] = leLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.UInt16)] = leLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.UInt32)] = leLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64, System.TypeCode.Char)] = leLongTester;
			// As in the other ordering sections, Int32 with Int32, SByte or Char stays in int, and
			// the wider or unsigned partners move to long.
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.Int32)] = leIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.SByte)] = leIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.Int64)] = leLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.Double)] = leDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.Decimal)] = leDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.Single)] = leFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.Byte)] = leLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.UInt16)] = leLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.UInt32)] = leLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32, System.TypeCode.Char)] = leIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Char, System.TypeCode.Int32)] = leIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Char, System.TypeCode.SByte)] = leIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Char, System.TypeCode.Int64)] = leLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Char, System.TypeCode.Byte)] = leUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Char, System.TypeCode.UInt16)] = leUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Char, System.TypeCode.UInt32)] = leUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Char, System.TypeCode.UInt64)] = leULongTester;
			// Char with Char orders by UTF-16 code unit, so 'a' (97) <= 'z' (122) holds.
			testers[ComputeIndex(kind, System.TypeCode.Char, System.TypeCode.Char)] = leCharTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.Int32)] = leLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.SByte)] = leLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.Int64)] = leLongTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.Double)] = leDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.Decimal)] = leDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.Single)] = leFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.Byte)] = leUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.UInt16)] = leUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.UInt32)] = leUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.UInt64)] = leULongTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte, System.TypeCode.Char)] = leUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.Int32)] = leLongTester;
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.Int64)] = leLongTester;
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.Double)] = leDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.Decimal)] = leDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.Single)] = leFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.Char)] = leSByteTester;
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.SByte)] = leSByteTester;
			testers[ComputeIndex(kind, System.TypeCode.SByte, System.TypeCode.Byte)] = leSByteTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.Int32)] = leLongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.SByte)] = leLongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.Int64)] = leLongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.Double)] = leDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.Decimal)] = leDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.Single)] = leFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.Byte)] = leUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.UInt16)] = leUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.UInt32)] = leUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.UInt64)] = leULongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16, System.TypeCode.Char)] = leUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.Int32)] = leLongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.SByte)] = leLongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.Int64)] = leLongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.Double)] = leDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.Decimal)] = leDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.Single)] = leFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.Byte)] = leUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.UInt16)] = leUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.UInt32)] = leUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.UInt64)] = leULongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32, System.TypeCode.Char)] = leUIntTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.Double)] = leDoubleTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.Decimal)] = leDecimalTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.Single)] = leFloatTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.Byte)] = leULongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.SByte)] = leULongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.Int64)] = leULongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.UInt16)] = leULongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.UInt32)] = leULongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.UInt64)] = leULongTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64, System.TypeCode.Char)] = leULongTester;
            
			// Membership testers are keyed by the TypeCode of the right-hand array's element, with
			// no right part. For example, IN with an int[] gives (128 + 9) << 5 = 4384. The
			// collection tester sits at the bare kind slot, 4096, and the object-array tester at
			// the Object slot, 4128.
			kind = IN;
			primitiveInBooleanArrayTester = new IlrPredefinedBinaryTester(PrimitiveInBooleanArrayTester);
			primitiveInCharacterArrayTester = new IlrPredefinedBinaryTester(PrimitiveInCharacterArrayTester);
			primitiveInIntegerArrayTester = new IlrPredefinedBinaryTester(PrimitiveInIntegerArrayTester);
			primitiveInByteArrayTester = new IlrPredefinedBinaryTester(PrimitiveInByteArrayTester);
			primitiveInSByteArrayTester = new IlrPredefinedBinaryTester(PrimitiveInSByteArrayTester);
			primitiveInLongArrayTester = new IlrPredefinedBinaryTester(PrimitiveInLongArrayTester);
			primitiveInUIntegerArrayTester = new IlrPredefinedBinaryTester(PrimitiveInUIntegerArrayTester);
			primitiveInULongArrayTester = new IlrPredefinedBinaryTester(PrimitiveInULongArrayTester);
			primitiveInFloatArrayTester = new IlrPredefinedBinaryTester(PrimitiveInFloatArrayTester);
			primitiveInDoubleArrayTester = new IlrPredefinedBinaryTester(PrimitiveInDoubleArrayTester);
			primitiveInDecimalArrayTester = new IlrPredefinedBinaryTester(PrimitiveInDecimalArrayTester);
			primitiveInShortArrayTester = new IlrPredefinedBinaryTester(PrimitiveInShortArrayTester);
			primitiveInUShortArrayTester = new IlrPredefinedBinaryTester(PrimitiveInUShortArrayTester);
			inCollectionTester = new IlrPredefinedBinaryTester(InCollectionTester);
			objectInArrayTester = new IlrPredefinedBinaryTester(ObjectInArrayTester);
            
			// The one-code ComputeIndex does not fold Int16 into Int32, so a short[] keeps its own
			// slot, (128 + 7) << 5 = 4320, and gets the short tester.
			testers[ComputeIndex(kind, System.TypeCode.Boolean)] = primitiveInBooleanArrayTester;
			testers[ComputeIndex(kind, System.TypeCode.Char)] = primitiveInCharacterArrayTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte)] = primitiveInByteArrayTester;
			testers[ComputeIndex(kind, System.TypeCode.SByte)] = primitiveInSByteArrayTester;
			testers[ComputeIndex(kind, System.TypeCode.Int16)] = primitiveInShortArrayTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32)] = primitiveInIntegerArrayTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64)] = primitiveInLongArrayTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16)] = primitiveInUShortArrayTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32)] = primitiveInUIntegerArrayTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64)] = primitiveInULongArrayTester;
			testers[ComputeIndex(kind, System.TypeCode.Single)] = primitiveInFloatArrayTester;
			testers[ComputeIndex(kind, System.TypeCode.Double)] = primitiveInDoubleArrayTester;
			testers[ComputeIndex(kind, System.TypeCode.Decimal)] = primitiveInDecimalArrayTester;
			testers[ComputeIndex(kind, System.TypeCode.Object)] = objectInArrayTester;
			// This slot is what GetPredefinedTester returns when the right class passes its
			// IEnumerable check.
			testers[ComputeIndex(kind)] = inCollectionTester;
            
			// The NOT_IN delegates mirror the IN ones, with the result inverted and a null array
			// counted as not containing the value.
			primitiveNotInBooleanArrayTester = new IlrPredefinedBinaryTester(PrimitiveNotInBooleanArrayTester);
			primitiveNotInCharacterArrayTester = new IlrPredefinedBinaryTester(PrimitiveNotInCharacterArrayTester);
			primitiveNotInIntegerArrayTester = new IlrPredefinedBinaryTester(PrimitiveNotInIntegerArrayTester);
			primitiveNotInByteArrayTester = new IlrPredefinedBinaryTester(PrimitiveNotInByteArrayTester);
			primitiveNotInSByteArrayTester = new IlrPredefinedBinaryTester(PrimitiveNotInSByteArrayTester);
			primitiveNotInLongArrayTester = new IlrPredefinedBinaryTester(PrimitiveNotInLongArrayTester);
			primitiveNotInShortArrayTester = new IlrPredefinedBinaryTester(PrimitiveNotInShortArrayTester);
			primitiveNotInUShortArrayTester = new IlrPredefinedBinaryTester(PrimitiveNotInUShortArrayTester);
			primitiveNotInUIntegerArrayTester = new IlrPredefinedBinaryTester(PrimitiveNotInUIntegerArrayTester);
			primitiveNotInULongArrayTester = new IlrPredefinedBinaryTester(PrimitiveNotInULongArrayTester);
			primitiveNotInFloatArrayTester = new IlrPredefinedBinaryTester(PrimitiveNotInFloatArrayTester);
			primitiveNotInDoubleArrayTester = new IlrPredefinedBinaryTester(PrimitiveNotInDoubleArrayTester);
			primitiveNotInDecimalArrayTester = new IlrPredefinedBinaryTester(PrimitiveNotInDecimalArrayTester);
			notInCollectionTester = new IlrPredefinedBinaryTester(NotInCollectionTester);
			objectNotInArrayTester = new IlrPredefinedBinaryTester(ObjectNotInArrayTester);
            
			// NOT_IN entries start from kind 9, so the array slots begin at 4608; a decimal[], for
			// example, lands at (144 + 15) << 5 = 5088.
			kind = NOT_IN;
			testers[ComputeIndex(kind, System.TypeCode.Boolean)] = primitiveNotInBooleanArrayTester;
			testers[ComputeIndex(kind, System.TypeCode.Char)] = primitiveNotInCharacterArrayTester;
			testers[ComputeIndex(kind, System.TypeCode.Byte)] = primitiveNotInByteArrayTester;
			testers[ComputeIndex(kind, System.TypeCode.SByte)] = primitiveNotInSByteArrayTester;
			testers[ComputeIndex(kind, System.TypeCode.Int16)] = primitiveNotInShortArrayTester;
			testers[ComputeIndex(kind, System.TypeCode.Int32)] = primitiveNotInIntegerArrayTester;
			testers[ComputeIndex(kind, System.TypeCode.Int64)] = primitiveNotInLongArrayTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt16)] = primitiveNotInUShortArrayTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt32)] = primitiveNotInUIntegerArrayTester;
			testers[ComputeIndex(kind, System.TypeCode.UInt64)] = primitiveNotInULongArrayTester;
			testers[ComputeIndex(kind, System.TypeCode.Single)] = primitiveNotInFloatArrayTester;
			testers[ComputeIndex(kind, System.TypeCode.Double)] = primitiveNotInDoubleArrayTester;
			testers[ComputeIndex(kind, System.TypeCode.Decimal)] = primitiveNotInDecimalArrayTester;
			testers[ComputeIndex(kind, System.TypeCode.Object)] = objectNotInArrayTester;
			testers[ComputeIndex(kind)] = notInCollectionTester;
			// Both interval entries sit at the bare kind indexes, which the testers array already
			// uses for collections. The separate array lets both use 4096 and 4608.
			intervalTesters[ComputeIndex(IN)] = new IlrPredefinedBinaryTester(InIntervalTester);
			intervalTesters[ComputeIndex(NOT_IN)] = new IlrPredefinedBinaryTester(NotInIntervalTester);

			// Each match delegate is stored once, keyed by its own match kind.
			matchTester = new IlrPredefinedBinaryTester(MatchTester);
			matchDownTester = new IlrPredefinedBinaryTester(MatchDownTester);
			matchUpTester = new IlrPredefinedBinaryTester(MatchUpTester);
			matchUpDownTester = new IlrPredefinedBinaryTester(MatchUpDownTester);
			// The four match slots are exactly the kinds that GetPredefinedTester's match branch
			// looks up after it has confirmed that both classes are strings.
			matchTesters[ComputeIndex(MATCH)] = matchTester;
			matchTesters[ComputeIndex(MATCH_DOWN)] = matchDownTester;
			matchTesters[ComputeIndex(MATCH_UP)] = matchUpTester;
			matchTesters[ComputeIndex(MATCH_UPDOWN)] = matchUpDownTester;
            
			// The business sections record which kind and category combinations GetTester accepts
			// for business classes. Each row creates its own B2XTester delegate.
			kind = EQUAL;
			// Under the six equality and ordering kinds, the category comes from
			// FindJavaType_Binary. EQUAL with JAVA_INT is (32 + 0) << 5 = 1024.
			businessTesters[ComputeIndex(kind, JAVA_INT)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_LONG)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_FLOAT)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_DOUBLE)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_CHAR)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_BOOLEAN)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_REFERENCE)] = new IlrPredefinedBinaryTester(B2XTester);

			kind = NOT_EQUAL;
			businessTesters[ComputeIndex(kind, JAVA_INT)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_LONG)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_FLOAT)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_DOUBLE)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_CHAR)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_BOOLEAN)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_REFERENCE)] = new IlrPredefinedBinaryTester(B2XTester);

			kind = GREATER_THAN;
			businessTesters[ComputeIndex(kind, JAVA_INT)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_LONG)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_FLOAT)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_DOUBLE)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_CHAR)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_BOOLEAN)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_REFERENCE)] = new IlrPredefinedBinaryTester(B2XTester);

			kind = GREATER_OR_EQUAL;
			businessTesters[ComputeIndex(kind, JAVA_INT)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_LONG)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_FLOAT)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_DOUBLE)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_CHAR)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_BOOLEAN)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_REFERENCE)] = new IlrPredefinedBinaryTester(B2XTester);

			kind = LESS_THAN;
			businessTesters[ComputeIndex(kind, JAVA_INT)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_LONG)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_FLOAT)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_DOUBLE)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_CHAR)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_BOOLEAN)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_REFERENCE)] = new IlrPredefinedBinaryTester(B2XTester);

			kind = LESS_OR_EQUAL;
			businessTesters[ComputeIndex(kind, JAVA_INT)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_LONG)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_FLOAT)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_DOUBLE)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_CHAR)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_BOOLEAN)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_REFERENCE)] = new IlrPredefinedBinaryTester(B2XTester);

			// Under IN and NOT_IN the category comes from FindJavaType_IN. An int value against an
			// int array is JAVA_PrimitiveIntegerArrayTest, at (128 + 17) << 5 = 4640.
			kind = IN;
			businessTesters[ComputeIndex(kind, JAVA_CollectionTest)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_ObjectArrayTest)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_PrimitiveBooleanArrayTest)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_PrimitiveCharacterArrayTest)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_PrimitiveByteArrayTest)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_PrimitiveShortArrayTest)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_PrimitiveIntegerArrayTest)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_PrimitiveLongArrayTest)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_PrimitiveFloatArrayTest)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_PrimitiveDoubleArrayTest)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_IntervalTest)] = new IlrPredefinedBinaryTester(B2XTester);

			kind = NOT_IN;
			businessTesters[ComputeIndex(kind, JAVA_CollectionTest)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_ObjectArrayTest)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_PrimitiveBooleanArrayTest)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_PrimitiveCharacterArrayTest)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_PrimitiveByteArrayTest)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_PrimitiveShortArrayTest)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_PrimitiveIntegerArrayTest)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_PrimitiveLongArrayTest)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_PrimitiveFloatArrayTest)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_PrimitiveDoubleArrayTest)] = new IlrPredefinedBinaryTester(B2XTester);
			businessTesters[ComputeIndex(kind, JAVA_IntervalTest)] = new IlrPredefinedBinaryTester(B2XTester);

			// MATCH is accepted only for the string pair that FindJavaType_Match classifies as
			// JAVA_PropertyMatchTest.
			kind = MATCH;
			businessTesters[ComputeIndex(kind, JAVA_PropertyMatchTest)] = new IlrPredefinedBinaryTester(B2XTester);
		}

		/// <summary>
		/// Classifies a membership test between a left class and a right container class into one
		/// of the IN categories, or BadType. GetTester uses the result only to pick a
		/// businessTesters slot.
		/// </summary>
		private static Integer FindJavaType_IN(IlrReflectClass c1, IlrReflectClass c2)
		{
			// Without a right class nothing can be classified.
			if (c2 == null)
				return BadType;
			IlrReflect reflect = c2.GetReflect();
			IlrReflectClass c1bis;
			if (c1 == null)
			{
				// An unknown left class is treated as the reflect's object class.
				c1bis = reflect.ObjectClass();
			}
			else
			{
				c1bis = c1;
			}
			IlrReflectClass clColl = reflect.CollectionClass();
			IlrReflectClass clInt = reflect.IlrIntervalClass();
			// A primitive left value can be tested against a collection, a primitive array, an
			// interval or a primitive right operand, checked in that order.
			if (c1bis.IsPrimitive())
			{
				if (clColl.IsApplicable(c2))
				{
					return JAVA_CollectionTest;
				}
				if ((c2).IsArray())
				{
					IlrReflectClass clChar = reflect.CharType();
					IlrReflectClass clInte = reflect.IntType();

					IlrReflectClass clAr = c2.GetComponentClass();
					// A char left value needs a numeric or char component, and a char component
					// needs a numeric or char left value. A boolean value against a char[] is
					// therefore BadType.
					if (c1bis == clChar)
					{
						if (!clAr.IsNumber() && clAr != clChar)
							return BadType;
					}
					else if (clAr == clChar && !c1bis.IsNumber() && c1bis != clChar)
						return BadType;

					// Each recognized component class maps to its own array category; the first
					// match wins.
					if (clAr == reflect.BooleanType())
						return JAVA_PrimitiveBooleanArrayTest;
					if (clAr == clChar)
						return JAVA_PrimitiveCharacterArrayTest;
					if (clAr == reflect.ByteType())
						return JAVA_PrimitiveByteArrayTest;
					if (clAr == reflect.ShortType())
						return JAVA_PrimitiveShortArrayTest;
					if (clAr == clInte)
						return JAVA_PrimitiveIntegerArrayTest;
					if (clAr == reflect.LongType())
						return JAVA_PrimitiveLongArrayTest;
					if (clAr == reflect.FloatType())
						return JAVA_PrimitiveFloatArrayTest;
					if (clAr == reflect.DoubleType())
						return JAVA_PrimitiveDoubleArrayTest;
					// An array whose component class is none of the eight listed returns BadType.
					return BadType;
				}
				if (clInt.IsApplicable(c2))
				{
					// The check is by class name, so a left class named "char" gets BadType for an
					// interval while every other primitive gets JAVA_IntervalTest.
					if (c1bis.GetName().Equals("char"))
						return BadType;
					else
						return JAVA_IntervalTest;
				}
				// A primitive right operand that is neither a collection, an array nor an interval
				// is still classed as an interval test.
				if (c2.IsPrimitive())
				{
					return JAVA_IntervalTest;
				}
				return BadType;
			}
			// A non-primitive left value accepts only a collection or an array; any other right
			// class gives BadType.
			if (clColl.IsApplicable(c2))
			{
				return JAVA_CollectionTest;
			}
			if (c2.IsArray())
			{
				IlrReflectClass clAr = c2.GetComponentClass();
				// The array's component class must accept the left class according to
				// IsApplicable; otherwise the pair is BadType.
				if (!clAr.IsApplicable(c1bis))
					return BadType;
				return JAVA_ObjectArrayTest;
			}
			return BadType;
		}

		/// <summary>
		/// Classifies an equality or ordering pair into the category used in businessTesters. The
		/// checks run from null handling, through reference and boolean checks, to numeric
		/// widening.
		/// </summary>
		private static Integer FindJavaType_Binary(IlrReflectClass c1, IlrReflectClass c2)
		{
			// Two unknown classes are treated as references.
			if (c1 == null && c2 == null)
			{
				return JAVA_REFERENCE;
			}
			// A null class beside a primitive class cannot be compared. Beside a reference class,
			// the pair is a reference comparison.
			if (c1 == null)
			{
				if ((c2).IsPrimitive())
				{
					return BadType;
				}
				return JAVA_REFERENCE;
			}
			if (c2 == null)
			{
				if ((c1).IsPrimitive())
				{
					return BadType;
				}
				return JAVA_REFERENCE;
			}
			// Two reference classes qualify only when one is assignable from the other, in either
			// direction. Two unrelated classes give BadType.
			if (!c1.IsPrimitive() && !c2.IsPrimitive())
			{
				if (((ILOG.CoreRuleEngine.Bom.IlrType)c1).IsAssignableFrom(c2) || ((ILOG.CoreRuleEngine.Bom.IlrType)c2).IsAssignableFrom(c1))
				{
					return JAVA_REFERENCE;
				}
				return BadType;
			}
			// Past the previous check, one side is primitive and the other is not, and that
			// mixture is refused.
			if (!c1.IsPrimitive() || !c2.IsPrimitive())
			{
				return BadType;
			}
			IlrReflect reflect = c1.GetReflect();
			IlrReflectClass T_void = reflect.VoidType();
			// A void type on either side is refused.
			if (c1 == T_void || c2 == T_void)
			{
				return BadType;
			}
			IlrReflectClass T_boolean = reflect.BooleanType();
			// Boolean pairs only with boolean. Boolean against int gives BadType.
			if (c1 == T_boolean || c2 == T_boolean)
			{
				if (c1 != c2)
				{
					return BadType;
				}
				return JAVA_BOOLEAN;
			}
			IlrReflectClass T_char = reflect.CharType();
			IlrReflectClass T_int = reflect.IntType();
			// Char with any number or char is classed as JAVA_INT. This check comes before the
			// double check, so char against double also gives JAVA_INT.
			if (c1 == T_char)
			{
				if (!c2.IsNumber() && c2 != T_char)
				{
					return BadType;
				}
				return JAVA_INT;
			}
			// The same rule applies with char on the right.
			if (c2 == T_char)
			{
				if (!c1.IsNumber() && c1 != T_char)
				{
					return BadType;
				}
				return JAVA_INT;
			}
			// Past the char checks, the wider type wins in the order double, float, long. Int with
			// float gives JAVA_FLOAT, int with long gives JAVA_LONG, and short with byte falls
			// through to JAVA_INT.
			IlrReflectClass T_double = reflect.DoubleType();
			if (c1 == T_double || c2 == T_double)
			{
				return JAVA_DOUBLE;
			}
			IlrReflectClass T_float = reflect.FloatType();
			if (c1 == T_float || c2 == T_float)
			{
				return JAVA_FLOAT;
			}
			IlrReflectClass T_long = reflect.LongType();
			if (c1 == T_long || c2 == T_long)
			{
				return JAVA_LONG;
			}
			return JAVA_INT;
		}

		/// <summary>
		/// Classifies a MATCH pair. Both classes must be the reflect's String class, and anything
		/// else is BadType.
		/// </summary>
		private static Integer FindJavaType_Match(IlrReflectClass c1, IlrReflectClass c2)
		{
			if (c2 == null)
				return BadType;
			IlrReflect reflect = c2.GetReflect();
			if (c1 != reflect.StringClass())
				return BadType;
			if (c2 != reflect.StringClass())
				return BadType;
			
			return JAVA_PropertyMatchTest;
		}

		/**
		* Gets the tester corresponding to the specified parameters.
		* For example, use <code>EQUAL</code> as the 'kind' parameter to
		* get the EQUAL tester.
		**/
		internal static IlrBinaryTester GetTester(Integer kind, IlrReflectClass c1, IlrReflectClass c2, IlrValue rightValue)
		{
			// reflect comes from c1 when present, otherwise from c2, and stays null when both
			// classes are null. It is handed to the IlrBinaryTesterImpl wrapper that GetTester
			// returns.
			IlrReflect reflect;
			if (c1 == null)
			{
				if (c2 == null)
				{
					reflect = null;
				}
				else
				{
					reflect = c2.GetReflect();
				}
			}
			else
			{
				reflect = c1.GetReflect();
			}
			// Business mode is decided from the left class alone. A null c1 sends the pair down
			// the custom and predefined path even when c2 is a business class.
			if (c1 != null && c1.GetReflect().IsBusiness())
			{
				Integer t = BadType;
				// MATCH_UP, MATCH_DOWN and MATCH_UPDOWN are not listed as cases, so they go
				// through FindJavaType_Binary like the equality and ordering kinds.
				switch (kind)
				{
					case IN :
					case NOT_IN :
						t = FindJavaType_IN(c1, c2);
						break;
					case MATCH :
						t = FindJavaType_Match(c1, c2);
						break;
					default :
						t = FindJavaType_Binary(c1, c2);
						break;
				}
				// The business lookup yields either a wrapper around B2XTester, whose answer is
				// true for any operands, or null when the slot is empty. For example, boolean
				// against int under EQUAL gives BadType and the empty slot 992.
				IlrPredefinedBinaryTester stringMatchTester = businessTesters[ComputeIndex(kind, t)];
				if (stringMatchTester != null)
				{
					return new IlrBinaryTesterImpl(kind, stringMatchTester, reflect);
				}
				return null;
			}
			// A custom operator for the class pair takes priority over any table entry.
			IlrBinaryTester tester = IlrCustomBinaryTester.GetOperator(c1, c2, kind);
			if (tester == null)
			{
				// The predefined table is consulted only when no custom operator exists, and a
				// null result there makes GetTester return null too.
				IlrPredefinedBinaryTester predefinedTester = GetPredefinedTester(kind, c1, c2, rightValue);
				if (predefinedTester != null)
				{
					tester = new IlrBinaryTesterImpl(kind, predefinedTester, reflect);
				}
			}
			return tester;
		}

		/// <summary>
		/// Resolves a raw table delegate, without the IlrBinaryTesterImpl wrapper. It returns null
		/// when the two classes cannot be compared under the given kind.
		/// </summary>
		internal static IlrPredefinedBinaryTester GetPredefinedTester(Integer kind, IlrReflectClass c1, IlrReflectClass c2, IlrValue rightValue)
		{
			// Native enum classes are replaced by their underlying type before any check. An enum
			// therefore compares like its numeric base type and indexes the numeric rows.
			if (c1 != null && c1.IsNativeEnum)
			{
				c1 = c1.GetNativeEnumType();
			}
			if (c2 != null && c2.IsNativeEnum)
			{
				c2 = c2.GetNativeEnumType();
			}
			IlrReflect reflect = null;
			// The match and membership kinds are decided by the right-hand class and return from
			// inside the switch. Every other kind continues to the type-code lookup below.
			switch (kind)
			{
				case MATCH :
				case MATCH_UP :
				case MATCH_DOWN :
				case MATCH_UPDOWN :
					{
						// A match test needs both classes to be the reflect's String class. The
						// index then comes from the kind alone.
						if (c2 == null)
							return null;
						reflect = c2.GetReflect();
						if (c1 != reflect.StringClass())
							return null;
						if (c2 != reflect.StringClass())
							return null;
						return matchTesters[ComputeIndex(kind)];
					}

				case IN :
				case NOT_IN :
					{
						// A membership test without a right class has no tester.
						if (c2 == null)
							return null;
						IlrReflectClass leftClass = c1;
						// An unknown left class is treated as the object class, so the
						// applicability checks below still have a class to work with.
						if (c1 == null)
						{
							leftClass = c2.GetReflect().ObjectClass();
						}
						// The collection check runs first, then the interval check, then the array
						// check. A right class accepted by the IEnumerable mapping therefore gets
						// the collection tester even if it is an array; Contains handles Array
						// instances on a path of its own.
						IlrReflectClass collectionClass = leftClass.GetReflect().MapClass(typeof(System.Collections.IEnumerable));
						IlrReflectClass intervalClass = leftClass.GetReflect().IlrIntervalClass();
						if (collectionClass.IsApplicable(c2))
						{
							return testers[ComputeIndex(kind)];
						}
						if (intervalClass.IsApplicable(c2))
						{
							return intervalTesters[ComputeIndex(kind)];
						}

						// For an array that failed the collection check, the element class must
						// accept the left class according to IsApplicable. Otherwise the pair has
						// no tester.
						if (c2.IsArray())
						{
							IlrReflectClass clAr = c2.GetComponentClass();
							if (!clAr.IsApplicable(leftClass))
								return null;
							// The index uses the element's TypeCode. An int[] selects slot 4384,
							// and an object[] selects the object-array tester at 4128.
							return testers[ComputeIndex(kind, clAr)];
						}
						// The keeping code of UDO elements left operand is set here, ie isapplicable(c2, c1)==false:
						// IlrIn(Object left, Interval right)
						// IlrNotIn(Object left, Interval right)
						return intervalTesters[ComputeIndex(kind)];
					}
			}

			// With both classes unknown, the reference slot is used; for EQUAL that is 1056.
			if (c1 == null && c2 == null)
			{
				return testers[ComputeIndex(kind, System.TypeCode.Object)];
			}
			// A null class beside a primitive class has no tester, while beside a reference class
			// it falls back to reference comparison.
			if (c1 == null)
			{
				if ((c2).IsPrimitive())
				{
					return null;
				}
				return testers[ComputeIndex(kind, System.TypeCode.Object)];
			}
			if (c2 == null)
			{
				if ((c1).IsPrimitive())
				{
					return null;
				}
				return testers[ComputeIndex(kind, System.TypeCode.Object)];
			}
			// Two reference classes use the identity testers when one is assignable from the
			// other. A decimal left class is kept out of this branch by its TypeCode, so its pairs
			// reach the numeric rows below.
			if (!c1.IsPrimitive() && !c2.IsPrimitive() && System.Type.GetTypeCode(c1.GetNativeClass()) != TypeCode.Decimal)
			{
				if (((ILOG.CoreRuleEngine.Bom.IlrType)c1).IsAssignableFrom(c2) || ((ILOG.CoreRuleEngine.Bom.IlrType)c2).IsAssignableFrom(c1))
				{
					return testers[ComputeIndex(kind, TypeCode.Object)];
				}
				// Reference classes that are not assignable in either direction, such as two
				// sibling classes, yield null.
				return null;
			}

			// Only primitive pairs, or pairs with a decimal left class, get this far.
			reflect = c1.GetReflect();
			IlrReflectClass T_void = reflect.VoidType();
			if (c1 == T_void || c2 == T_void)
			{
				return null;
			}

			// Both native classes are mapped to TypeCodes. Int16 against Byte therefore reads the
			// Int32 and Byte row, and a pair with no row returns null.
			return testers[ComputeIndex(kind, c1, c2)];
		}

		/// <summary>
		/// Packs a kind and two TypeCodes into one table index. Int16 is folded into Int32 first:
		/// EQUAL, Int16, Byte becomes ((32 + 9) &lt;&lt; 5) + 6 = 1318, the same slot as EQUAL,
		/// Int32, Byte.
		/// </summary>
		internal static int ComputeIndex(int kind, System.TypeCode left, System.TypeCode right)
		{
			if (left == System.TypeCode.Int16)
				left = TypeCode.Int32;
			if (right == System.TypeCode.Int16)
				right = TypeCode.Int32;
			// The right code fills the low 5 bits, which is room for 0 to 31. The left code is
			// added to kind × 16 before the shift, which keeps every index Init writes below 8192.
			return (((kind << 4) + (int)left) << 5) + (int)right;
		}

		/// <summary>
		/// Both classes are reduced to the TypeCode of their native type. A class with no specific
		/// code, such as a user-defined class, reads as TypeCode.Object.
		/// </summary>
		private static int ComputeIndex(Integer kind, IlrReflectClass left, IlrReflectClass right)
		{
			return ComputeIndex(
				kind,
				System.Type.GetTypeCode(left.GetNativeClass()),
				System.Type.GetTypeCode(right.GetNativeClass()));
		}

		/// <summary>
		/// This is the single-class form used for array elements. It does not fold Int16, unlike
		/// the two-class form.
		/// </summary>
		private static int ComputeIndex(Integer kind, IlrReflectClass left)
		{
			return ComputeIndex(kind, System.Type.GetTypeCode(left.GetNativeClass()));
		}

		/// <summary>
		/// The right part stays 0, which is TypeCode.Empty. No two-code row in Init has an Empty
		/// right code, so these slots stay apart from the two-code rows.
		/// </summary>
		private static int ComputeIndex(Integer kind, System.TypeCode left)
		{
			return ((kind << 4) + (int)left) << 5;
		}

		/// <summary>
		/// This overload takes a JAVA_* category in place of a TypeCode and is used only for
		/// businessTesters. IN with JAVA_CollectionTest gives (128 + 11) &lt;&lt; 5 = 4448.
		/// </summary>
		private static int ComputeIndex(Integer kind, int left)
		{
			return ((kind << 4) + left) << 5;
		}

		private static int ComputeIndex(Integer kind)
		{
			// The kind alone is shifted left by 9, giving 4096 for IN and 5120 for MATCH.
			return ((kind << 4) << 5);
		}

		/// <summary>
		/// Business tester.
		/// </summary>
		public static Boolean B2XTester(Object o1, Object o2, IlrReflect reflect)
		{
			// Ignores its operands and reflect and returns true. For business classes, the only
			// outcome that varies is whether GetTester finds a filled slot at all.
			return true;
		}

#region EQUAL testers

		/// <summary>
		/// SByte tester.
		/// </summary>
		[IlrTesterAttribute(EQUAL)]
		public static Boolean EqSByteTester(Object o1, Object o2,
										   IlrReflect reflect)
		{
			// The left operand goes through Convert.ToSByte and the right through Convert.ToInt32,
			// and the comparison then runs in int. SByte -1 against Byte 255 compares -1 with 255
			// and is false. A left value outside -128..127 makes Convert.ToSByte throw
			// OverflowException, and a null operand converts to 0.
			return System.Convert.ToSByte(o1) == System.Convert.ToInt32(o2);
		}

		/// <summary>
		/// Decimal tester.
		/// </summary>
		[IlrTesterAttribute(EQUAL)]
		public static Boolean EqDecimalTester(Object o1, Object o2,
		                                      IlrReflect reflect)
		{
			// Both sides become decimal, so integral partners compare exactly: 3.0m equals Int64
			// 3. Convert.ToDecimal turns a null operand into 0.
			return System.Convert.ToDecimal(o1) == System.Convert.ToDecimal(o2);
		}

		/// <summary>
		/// Double tester.
		/// </summary>
		[IlrTesterAttribute(EQUAL)]
		public static Boolean EqDoubleTester(Object o1, Object o2,
											 IlrReflect reflect)
		{
			// Both sides become double. Single 0.1f widens to 0.100000001490116..., so it does not
			// equal Double 0.1, and NaN equals nothing, not even NaN.
			return System.Convert.ToDouble(o1) == System.Convert.ToDouble(o2);
		}

		/// <summary>
		/// Long tester.
		/// </summary>
		[IlrTesterAttribute(EQUAL)]
		public static Boolean EqLongTester(Object o1, Object o2,
										   IlrReflect reflect)
		{
			// Both sides become long, so UInt32 4294967295 against Int32 -1 compares 4294967295L
			// with -1L and is false. A null operand converts to 0.
			return System.Convert.ToInt64(o1) == System.Convert.ToInt64(o2);
		}

		/// <summary>
		/// Integer tester.
		/// </summary>
		[IlrTesterAttribute(EQUAL)]
		public static Boolean EqIntTester(Object o1, Object o2,
										  IlrReflect reflect)
		{
			// Convert.ToInt32 of a Char yields its code unit, so 'A' equals Int32 65.
			return System.Convert.ToInt32(o1) == System.Convert.ToInt32(o2);
		}

		/// <summary>
		/// Float tester.
		/// </summary>
		[IlrTesterAttribute(EQUAL)]
		public static Boolean EqFloatTester(Object o1, Object o2,
											IlrReflect reflect)
		{
			// Both sides are rounded to float before comparing, so Int32 16777217 and Single
			// 16777216f are equal.
			return System.Convert.ToSingle(o1) == System.Convert.ToSingle(o2);
		}

		/// <summary>
		/// UInt tester.
		/// </summary>
		[IlrTesterAttribute(EQUAL)]
		public static Boolean EqUIntTester(Object o1, Object o2,
											IlrReflect reflect)
		{
			// Its EQUAL rows pair only Byte, UInt16, UInt32 and Char, none of which can be
			// negative, so Convert.ToUInt32 never overflows on the operands those rows supply.
			return System.Convert.ToUInt32(o1) == System.Convert.ToUInt32(o2);
		}

		/// <summary>
		/// ULong tester.
		/// </summary>
		[IlrTesterAttribute(EQUAL)]
		public static Boolean EqULongTester(Object o1, Object o2,
											IlrReflect reflect)
		{
			// Its EQUAL rows pair UInt64 with Byte, UInt16, UInt32, UInt64 or Char. Values up to
			// 18446744073709551615 therefore compare without any sign conversion.
			return System.Convert.ToUInt64(o1) == System.Convert.ToUInt64(o2);
		}

		/// <summary>
		/// Char tester.
		/// </summary>
		[IlrTesterAttribute(EQUAL)]
		public static Boolean EqCharTester(Object o1, Object o2,
										   IlrReflect reflect)
		{
			// Init routes only Char against Char here. Convert.ToChar turns a null operand into
			// '\0'.
			return System.Convert.ToChar(o1) == System.Convert.ToChar(o2);
		}

		/// <summary>
		/// Boolean tester.
		/// </summary>
		[IlrTesterAttribute(EQUAL)]
		public static Boolean EqBoolTester(Object o1, Object o2,
										   IlrReflect reflect)
		{
			// Both operands are unboxed, so a null or non-boolean operand throws before any
			// comparison.
			return (Boolean)o1 == (Boolean)o2;
		}

		/// <summary>
		/// String tester.
		/// </summary>
		[IlrTesterAttribute(EQUAL)]
		public static Boolean EqStringTester(Object o1, Object o2,IlrReflect reflect)
		{
			// Both casts accept null, and == on strings compares contents, so two nulls are equal.
			// A non-string operand throws InvalidCastException.
			return (String)o1 == (String)o2;
		}

		/// <summary>
		/// Reference tester.
		/// </summary>
		[IlrTesterAttribute(EQUAL)]
		public static Boolean EqReferenceTester(Object o1, Object o2, IlrReflect reflect)
		{
			// == on object compares identity. Two separately boxed equal numbers, or two distinct
			// string instances with equal text, are not equal here.
			return o1 == o2;
		}

#endregion

#region NOT_EQUAL testers

		/// <summary>
		/// SByte tester.
		/// </summary>
		[IlrTesterAttribute(NOT_EQUAL)]
		public static Boolean NeqSByteTester(Object o1, Object o2, IlrReflect reflect)
		{
			// This is the negation of the SByte equality, with the same conversions and the same
			// overflow behaviour for out-of-range operands.
			return !(System.Convert.ToSByte(o1) == System.Convert.ToInt32(o2));
		}

		/// <summary>
		/// Decimal tester.
		/// </summary>
		[IlrTesterAttribute(NOT_EQUAL)]
		public static Boolean NeqDecimalTester(Object o1, Object o2, IlrReflect reflect)
		{
			// Both sides become decimal. Decimal keeps trailing zeros in its representation, but
			// 1.0m and 1.00m still compare equal, so this returns false for them.
			return System.Convert.ToDecimal(o1) != System.Convert.ToDecimal(o2);
		}

		/// <summary>
		/// Double tester.
		/// </summary>
		[IlrTesterAttribute(NOT_EQUAL)]
		public static Boolean NeqDoubleTester(Object o1, Object o2, IlrReflect reflect)
		{
			// NaN != NaN is true under IEEE rules, so a NaN operand makes this tester true against
			// anything.
			return System.Convert.ToDouble(o1) != System.Convert.ToDouble(o2);
		}

		/// <summary>
		/// Long tester.
		/// </summary>
		[IlrTesterAttribute(NOT_EQUAL)]
		public static Boolean NeqLongTester(Object o1, Object o2, IlrReflect reflect)
		{
			// Long inequality gets the sign right for mixed signed and unsigned partners: Byte 255
			// against SByte -1 compares 255L with -1L and is true.
			return System.Convert.ToInt64(o1) != System.Convert.ToInt64(o2);
		}

		/// <summary>
		/// Integer tester.
		/// </summary>
		[IlrTesterAttribute(NOT_EQUAL)]
		public static Boolean NeqIntTester(Object o1, Object o2, IlrReflect reflect)
		{
			return System.Convert.ToInt32(o1) != System.Convert.ToInt32(o2);
		}

		/// <summary>
		/// Float tester.
		/// </summary>
		[IlrTesterAttribute(NOT_EQUAL)]
		public static Boolean NeqFloatTester(Object o1, Object o2, IlrReflect reflect)
		{
			// Both sides are rounded to float first, so values that differ only below float
			// precision read as equal and this returns false.
			return System.Convert.ToSingle(o1) != System.Convert.ToSingle(o2);
		}

		/// <summary>
		/// UInt tester.
		/// </summary>
		[IlrTesterAttribute(NOT_EQUAL)]
		public static Boolean NeqUIntTester(Object o1, Object o2, IlrReflect reflect)
		{
			return System.Convert.ToUInt32(o1) != System.Convert.ToUInt32(o2);
		}

		/// <summary>
		/// ULong tester.
		/// </summary>
		[IlrTesterAttribute(NOT_EQUAL)]
		public static Boolean NeqULongTester(Object o1, Object o2, IlrReflect reflect)
		{
			return System.Convert.ToUInt64(o1) != System.Convert.ToUInt64(o2);
		}

		/// <summary>
		/// Char tester.
		/// </summary>
		[IlrTesterAttribute(NOT_EQUAL)]
		public static Boolean NeqCharTester(Object o1, Object o2, IlrReflect reflect)
		{
			return System.Convert.ToChar(o1) != System.Convert.ToChar(o2);
		}

		/// <summary>
		/// Boolean tester.
		/// </summary>
		[IlrTesterAttribute(NOT_EQUAL)]
		public static Boolean NeqBoolTester(Object o1, Object o2, IlrReflect reflect)
		{
			// Both operands are unboxed, so null or non-boolean input throws rather than counting
			// as unequal.
			return (Boolean)o1 != (Boolean)o2;
		}

		/// <summary>
		/// String tester.
		/// </summary>
		[IlrTesterAttribute(NOT_EQUAL)]
		public static Boolean NeqStringTester(Object o1, Object o2, IlrReflect reflect)
		{
			// String != compares contents. Two distinct instances holding the same text are not
			// unequal, and a null against a non-null string is.
			return (String)o1 != (String)o2;
		}

		/// <summary>
		/// Reference tester.
		/// </summary>
		[IlrTesterAttribute(NOT_EQUAL)]
		public static Boolean NeqReferenceTester(Object o1, Object o2, IlrReflect reflect)
		{
			return o1 != o2;
		}
#endregion

#region GREATER_THAN testers

		/// <summary>
		/// SByte tester.
		/// </summary>
		[IlrTesterAttribute(GREATER_THAN)]
		public static Boolean GtSByteTester(Object o1, Object o2, IlrReflect reflect)
		{
			// The left side is converted to SByte and the right to Int32, then they are ordered in
			// int. SByte 5 against Byte 3 gives 5 > 3, which is true.
			return System.Convert.ToSByte(o1) > System.Convert.ToInt32(o2);
		}

		/// <summary>
		/// Decimal tester.
		/// </summary>
		[IlrTesterAttribute(GREATER_THAN)]
		public static Boolean GtDecimalTester(Object o1, Object o2, IlrReflect reflect)
		{
			// Decimal ordering is exact for the integral partners the GREATER_THAN rows give it.
			return System.Convert.ToDecimal(o1) > System.Convert.ToDecimal(o2);
		}

		/// <summary>
		/// Double tester.
		/// </summary>
		[IlrTesterAttribute(GREATER_THAN)]
		public static Boolean GtDoubleTester(Object o1, Object o2, IlrReflect reflect)
		{
			// Any comparison involving NaN is false, so a NaN operand makes every ordering tester
			// false.
			return System.Convert.ToDouble(o1) > System.Convert.ToDouble(o2);
		}

		/// <summary>
		/// Long tester.
		/// </summary>
		[IlrTesterAttribute(GREATER_THAN)]
		public static Boolean GtLongTester(Object o1, Object o2, IlrReflect reflect)
		{
			// Long ordering handles a signed partner against an unsigned one: UInt32 4000000000 >
			// Int32 -1 compares 4000000000L > -1L, which is true.
			return System.Convert.ToInt64(o1) > System.Convert.ToInt64(o2);
		}

		/// <summary>
		/// Integer tester.
		/// </summary>
		[IlrTesterAttribute(GREATER_THAN)]
		public static Boolean GtIntTester(Object o1, Object o2, IlrReflect reflect)
		{
			// Int ordering of Char uses code units, so 'A' > 64 is true.
			return System.Convert.ToInt32(o1) > System.Convert.ToInt32(o2);
		}

		/// <summary>
		/// Float tester.
		/// </summary>
		[IlrTesterAttribute(GREATER_THAN)]
		public static Boolean GtFloatTester(Object o1, Object o2, IlrReflect reflect)
		{
			// Both sides are rounded to float before ordering, which can turn a strict
			// greater-than between close large integers into false.
			return System.Convert.ToSingle(o1) > System.Convert.ToSingle(o2);
		}

		/// <summary>
		/// UInt tester.
		/// </summary>
		[IlrTesterAttribute(GREATER_THAN)]
		public static Boolean GtUIntTester(Object o1, Object o2, IlrReflect reflect)
		{
			// UInt16 65535 > Byte 200 compares as uint and is true.
			return System.Convert.ToUInt32(o1) > System.Convert.ToUInt32(o2);
		}

		/// <summary>
		/// ULong tester.
		/// </summary>
		[IlrTesterAttribute(GREATER_THAN)]
		public static Boolean GtULongTester(Object o1, Object o2, IlrReflect reflect)
		{
			// UInt64 values order across their full range, so 18446744073709551615 > 0 is true.
			return System.Convert.ToUInt64(o1) > System.Convert.ToUInt64(o2);
		}

		/// <summary>
		/// Char tester.
		/// </summary>
		[IlrTesterAttribute(GREATER_THAN)]
		public static Boolean GtCharTester(Object o1, Object o2, IlrReflect reflect)
		{
			// Ordering is by UTF-16 code unit, so 'a' (97) > 'Z' (90) is true.
			return System.Convert.ToChar(o1) > System.Convert.ToChar(o2);
		}

#endregion

#region GREATER_OR_EQUAL testers

		/// <summary>
		/// SByte tester.
		/// </summary>
		[IlrTesterAttribute(GREATER_OR_EQUAL)]
		public static Boolean GeSByteTester(Object o1, Object o2, IlrReflect reflect)
		{
			// The conversions match GtSByteTester, so SByte -128 >= Byte 0 is false.
			return System.Convert.ToSByte(o1) >= System.Convert.ToInt32(o2);
		}

		/// <summary>
		/// Decimal tester.
		/// </summary>
		[IlrTesterAttribute(GREATER_OR_EQUAL)]
		public static Boolean GeDecimalTester(Object o1, Object o2, IlrReflect reflect)
		{
			return System.Convert.ToDecimal(o1) >= System.Convert.ToDecimal(o2);
		}

		/// <summary>
		/// Double tester.
		/// </summary>
		[IlrTesterAttribute(GREATER_OR_EQUAL)]
		public static Boolean GeDoubleTester(Object o1, Object o2, IlrReflect reflect)
		{
			// NaN makes >= false as well, so a NaN operand fails a closed lower bound in
			// InIntervalTester.
			return System.Convert.ToDouble(o1) >= System.Convert.ToDouble(o2);
		}

		/// <summary>
		/// Long tester.
		/// </summary>
		[IlrTesterAttribute(GREATER_OR_EQUAL)]
		public static Boolean GeLongTester(Object o1, Object o2, IlrReflect reflect)
		{
			// Equal values pass: Int32 7 >= Int64 7 compares 7L >= 7L and is true.
			return System.Convert.ToInt64(o1) >= System.Convert.ToInt64(o2);
		}

		/// <summary>
		/// Integer tester.
		/// </summary>
		[IlrTesterAttribute(GREATER_OR_EQUAL)]
		public static Boolean GeIntTester(Object o1, Object o2, IlrReflect reflect)
		{
			// Char against Int32 orders by code unit: 'a' >= 97 is true.
			return System.Convert.ToInt32(o1) >= System.Convert.ToInt32(o2);
		}

		/// <summary>
		/// Float tester.
		/// </summary>
		[IlrTesterAttribute(GREATER_OR_EQUAL)]
		public static Boolean GeFloatTester(Object o1, Object o2, IlrReflect reflect)
		{
			// Float rounding applies before >=, as in the other Single testers.
			return System.Convert.ToSingle(o1) >= System.Convert.ToSingle(o2);
		}

		/// <summary>
		/// UInt tester.
		/// </summary>
		[IlrTesterAttribute(GREATER_OR_EQUAL)]
		public static Boolean GeUIntTester(Object o1, Object o2, IlrReflect reflect)
		{
			// Unsigned operands compare without a sign: Byte 0 >= UInt16 0 is true.
			return System.Convert.ToUInt32(o1) >= System.Convert.ToUInt32(o2);
		}

		/// <summary>
		/// ULong tester.
		/// </summary>
		[IlrTesterAttribute(GREATER_OR_EQUAL)]
		public static Boolean GeULongTester(Object o1, Object o2, IlrReflect reflect)
		{
			return System.Convert.ToUInt64(o1) >= System.Convert.ToUInt64(o2);
		}

		/// <summary>
		/// Char tester.
		/// </summary>
		[IlrTesterAttribute(GREATER_OR_EQUAL)]
		public static Boolean GeCharTester(Object o1, Object o2, IlrReflect reflect)
		{
			// 'a' >= 'a' is true, and 'A' >= 'a' is false because 65 < 97.
			return System.Convert.ToChar(o1) >= System.Convert.ToChar(o2);
		}

#endregion

#region LESS_THAN testers

		/// <summary>
		/// SByte tester.
		/// </summary>
		[IlrTesterAttribute(LESS_THAN)]
		public static Boolean LtSByteTester(Object o1, Object o2, IlrReflect reflect)
		{
			// The conversions match GtSByteTester, so SByte -1 < Byte 0 is true.
			return System.Convert.ToSByte(o1) < System.Convert.ToInt32(o2);
		}

		/// <summary>
		/// Decimal tester.
		/// </summary>
		[IlrTesterAttribute(LESS_THAN)]
		public static Boolean LtDecimalTester(Object o1, Object o2, IlrReflect reflect)
		{
			// Decimal < is exact: 0.1m < Int32 1 is true.
			return System.Convert.ToDecimal(o1) < System.Convert.ToDecimal(o2);
		}

		/// <summary>
		/// Double tester.
		/// </summary>
		[IlrTesterAttribute(LESS_THAN)]
		public static Boolean LtDoubleTester(Object o1, Object o2, IlrReflect reflect)
		{
			// Any NaN operand makes < false.
			return System.Convert.ToDouble(o1) < System.Convert.ToDouble(o2);
		}

		/// <summary>
		/// Long tester.
		/// </summary>
		[IlrTesterAttribute(LESS_THAN)]
		public static Boolean LtLongTester(Object o1, Object o2, IlrReflect reflect)
		{
			// Int64 -5 < UInt32 3 compares -5L < 3L and is true.
			return System.Convert.ToInt64(o1) < System.Convert.ToInt64(o2);
		}

		/// <summary>
		/// Integer tester.
		/// </summary>
		[IlrTesterAttribute(LESS_THAN)]
		public static Boolean LtIntTester(Object o1, Object o2, IlrReflect reflect)
		{
			// Both sides become int, so Char '0' (48) < Int32 49 is true.
			return System.Convert.ToInt32(o1) < System.Convert.ToInt32(o2);
		}

		/// <summary>
		/// Float tester.
		/// </summary>
		[IlrTesterAttribute(LESS_THAN)]
		public static Boolean LtFloatTester(Object o1, Object o2, IlrReflect reflect)
		{
			return System.Convert.ToSingle(o1) < System.Convert.ToSingle(o2);
		}

		/// <summary>
		/// UInt tester.
		/// </summary>
		[IlrTesterAttribute(LESS_THAN)]
		public static Boolean LtUIntTester(Object o1, Object o2, IlrReflect reflect)
		{
			// Unsigned ordering: UInt16 1 < Byte 200 compares 1u < 200u and is true.
			return System.Convert.ToUInt32(o1) < System.Convert.ToUInt32(o2);
		}

		/// <summary>
		/// ULong tester.
		/// </summary>
		[IlrTesterAttribute(LESS_THAN)]
		public static Boolean LtULongTester(Object o1, Object o2, IlrReflect reflect)
		{
			// UInt64 ordering covers values beyond Int64.MaxValue.
			return System.Convert.ToUInt64(o1) < System.Convert.ToUInt64(o2);
		}

		/// <summary>
		/// Char tester.
		/// </summary>
		[IlrTesterAttribute(LESS_THAN)]
		public static Boolean LtCharTester(Object o1, Object o2, IlrReflect reflect)
		{
			// Code-unit ordering: 'Z' (90) < 'a' (97) is true.
			return System.Convert.ToChar(o1) < System.Convert.ToChar(o2);
		}

#endregion

#region LESS_OR_EQUAL testers

		/// <summary>
		/// SByte tester.
		/// </summary>
		[IlrTesterAttribute(LESS_OR_EQUAL)]
		public static Boolean LeSByteTester(Object o1, Object o2, IlrReflect reflect)
		{
			// The conversions match GtSByteTester; SByte 3 <= Byte 3 is true.
			return System.Convert.ToSByte(o1) <= System.Convert.ToInt32(o2);
		}

		/// <summary>
		/// Decimal tester.
		/// </summary>
		[IlrTesterAttribute(LESS_OR_EQUAL)]
		public static Boolean LeDecimalTester(Object o1, Object o2, IlrReflect reflect)
		{
			// Decimal <= is exact for the integral partners its rows supply.
			return System.Convert.ToDecimal(o1) <= System.Convert.ToDecimal(o2);
		}

		/// <summary>
		/// Double tester.
		/// </summary>
		[IlrTesterAttribute(LESS_OR_EQUAL)]
		public static Boolean LeDoubleTester(Object o1, Object o2, IlrReflect reflect)
		{
			// NaN makes <= false, so a NaN operand fails a closed upper bound in InIntervalTester.
			return System.Convert.ToDouble(o1) <= System.Convert.ToDouble(o2);
		}

		/// <summary>
		/// Long tester.
		/// </summary>
		[IlrTesterAttribute(LESS_OR_EQUAL)]
		public static Boolean LeLongTester(Object o1, Object o2, IlrReflect reflect)
		{
			// Int64 10 <= Int32 10 compares 10L <= 10L and is true.
			return System.Convert.ToInt64(o1) <= System.Convert.ToInt64(o2);
		}

		/// <summary>
		/// Integer tester.
		/// </summary>
		[IlrTesterAttribute(LESS_OR_EQUAL)]
		public static Boolean LeIntTester(Object o1, Object o2, IlrReflect reflect)
		{
			return System.Convert.ToInt32(o1) <= System.Convert.ToInt32(o2);
		}

		/// <summary>
		/// Float tester.
		/// </summary>
		[IlrTesterAttribute(LESS_OR_EQUAL)]
		public static Boolean LeFloatTester(Object o1, Object o2, IlrReflect reflect)
		{
			// Both sides are rounded to float before <=.
			return System.Convert.ToSingle(o1) <= System.Convert.ToSingle(o2);
		}

		/// <summary>
		/// UInt tester.
		/// </summary>
		[IlrTesterAttribute(LESS_OR_EQUAL)]
		public static Boolean LeUIntTester(Object o1, Object o2, IlrReflect reflect)
		{
			return System.Convert.ToUInt32(o1) <= System.Convert.ToUInt32(o2);
		}

		/// <summary>
		/// ULong tester.
		/// </summary>
		[IlrTesterAttribute(LESS_OR_EQUAL)]
		public static Boolean LeULongTester(Object o1, Object o2, IlrReflect reflect)
		{
			// UInt64 <= covers the whole unsigned range.
			return System.Convert.ToUInt64(o1) <= System.Convert.ToUInt64(o2);
		}

		/// <summary>
		/// Char tester.
		/// </summary>
		[IlrTesterAttribute(LESS_OR_EQUAL)]
		public static Boolean LeCharTester(Object o1, Object o2, IlrReflect reflect)
		{
			// 'a' <= 'a' is true.
			return System.Convert.ToChar(o1) <= System.Convert.ToChar(o2);
		}

#endregion

#region IN testers

		/// <summary>
		/// Primitive boolean tester.
		/// </summary>
		[IlrTesterAttribute(IN)]
		public static Boolean PrimitiveInBooleanArrayTester(Object o1, Object o2, IlrReflect reflect)
		{
			// A null array means no match, so IN is false. An empty array also gives false,
			// because the loop never runs.
			if (o2 == null)
				return false;
			Boolean[] ar = (Boolean[])o2;
			// o1 is unboxed to Boolean before the loop. A null or non-boolean o1 therefore throws
			// even when the array is empty.
			Object hook = (Boolean)o1;
			for (int i = 0; i < ar.Length; i++)
			{
				if ((Boolean)hook == ar[i])
					return true;
			}
			return false;
		}

		/// <summary>
		/// Primitive character tester.
		/// </summary>
		[IlrTesterAttribute(IN)]
		public static Boolean PrimitiveInCharacterArrayTester(Object o1, Object o2, IlrReflect reflect)
		{
			if (o2 == null)
				return false;
			Char[] ar = (Char[])o2;
			Object hook = o1;
			for (int i = 0; i < ar.Length; i++)
			{
				// (Char)hook is an unboxing cast, so o1 must be a boxed char. A boxed Int32 65
				// throws InvalidCastException rather than matching 'A'.
				if ((Char)hook == ar[i])
					return true;
			}
			return false;
		}

		/// <summary>
		/// Primitive byte tester.
		/// </summary>
		[IlrTesterAttribute(IN)]
		public static Boolean PrimitiveInByteArrayTester(Object o1, Object o2, IlrReflect reflect)
		{
			if (o2 == null)
				return false;
			byte[] ar = (byte[])o2;
			Object hook = o1;
			for (int i = 0; i < ar.Length; i++)
			{
				// o1 is converted again on each pass. Convert.ToByte throws OverflowException for
				// an o1 outside 0..255, such as Int32 300, and turns a null o1 into 0.
				if (System.Convert.ToByte(hook) == ar[i])
					return true;
			}
			return false;
		}

		/// <summary>
		/// Primitive sbyte tester.
		/// </summary>
		[IlrTesterAttribute(IN)]
		public static Boolean PrimitiveInSByteArrayTester(Object o1, Object o2, IlrReflect reflect)
		{
			if (o2 == null)
				return false;
			sbyte[] ar = (sbyte[])o2;
			Object hook = o1;
			for (int i = 0; i < ar.Length; i++)
			{
				// Convert.ToSByte throws OverflowException for an o1 outside -128..127, so Int32
				// 200 never reaches a comparison.
				if (System.Convert.ToSByte(hook) == ar[i])
					return true;
			}
			return false;
		}

		/// <summary>
		/// Primitive short tester.
		/// </summary>
		[IlrTesterAttribute(IN)]
		public static Boolean PrimitiveInShortArrayTester(Object o1, Object o2, IlrReflect reflect)
		{
			if (o2 == null)
				return false;
			short[] ar = (short[]) o2;
			Object hook = o1;
			for (int i = 0; i < ar.Length; i++)
			{
				// Int32 5 finds 5 in a short[] because Convert.ToInt16 narrows it first. An o1
				// outside -32768..32767 throws instead.
				if (System.Convert.ToInt16(hook) == ar[i])
					return true;
			}
			return false;
		}

		/// <summary>
		/// Primitive UShort tester.
		/// </summary>
		[IlrTesterAttribute(IN)]
		public static Boolean PrimitiveInUShortArrayTester(Object o1, Object o2, IlrReflect reflect)
		{
			if (o2 == null)
				return false;
			ushort[] ar = (ushort[])o2;
			Object hook = o1;
			for (int i = 0; i < ar.Length; i++)
			{
				// Convert.ToUInt16 throws OverflowException for a negative o1 or one above 65535.
				if (System.Convert.ToUInt16(hook) == ar[i])
					return true;
			}
			return false;
		}

		/// <summary>
		/// Primitive integer tester.
		/// </summary>
		[IlrTesterAttribute(IN)]
		public static Boolean PrimitiveInIntegerArrayTester(Object o1, Object o2, IlrReflect reflect)
		{
			if (o2 == null)
				return false;
			int[] ar = (int[]) o2;
			Object hook = o1;
			for (int i = 0; i < ar.Length; i++)
			{
				// Int64 5 is found in new int[] {5} because Convert.ToInt32 narrows it first.
				if (System.Convert.ToInt32(hook) == ar[i])
					return true;
			}
			return false;
		}

		/// <summary>
		/// Primitive UInteger tester.
		/// </summary>
		[IlrTesterAttribute(IN)]
		public static Boolean PrimitiveInUIntegerArrayTester(Object o1, Object o2, IlrReflect reflect)
		{
			if (o2 == null)
				return false;
			uint[] ar = (uint[])o2;
			Object hook = o1;
			for (int i = 0; i < ar.Length; i++)
			{
				// A negative o1 makes Convert.ToUInt32 throw OverflowException before any element
				// is compared.
				if (System.Convert.ToUInt32(hook) == ar[i])
					return true;
			}
			return false;
		}

		/// <summary>
		/// Primitive long tester.
		/// </summary>
		[IlrTesterAttribute(IN)]
		public static Boolean PrimitiveInLongArrayTester(Object o1, Object o2, IlrReflect reflect)
		{
			if (o2 == null)
				return false;
			long[] ar = (long[])o2;
			Object hook = o1;
			for (int i = 0; i < ar.Length; i++)
			{
				// Any integral o1 widens to long, so Byte 7 finds 7L.
				if (System.Convert.ToInt64(hook) == ar[i])
					return true;
			}
			return false;
		}

		/// <summary>
		/// Primitive ULong tester.
		/// </summary>
		[IlrTesterAttribute(IN)]
		public static Boolean PrimitiveInULongArrayTester(Object o1, Object o2, IlrReflect reflect)
		{
			if (o2 == null)
				return false;
			ulong[] ar = (ulong[])o2;
			Object hook = o1;
			for (int i = 0; i < ar.Length; i++)
			{
				// A negative o1 makes Convert.ToUInt64 throw OverflowException.
				if (System.Convert.ToUInt64(hook) == ar[i])
					return true;
			}
			return false;
		}

		/// <summary>
		/// Primitive float tester.
		/// </summary>
		[IlrTesterAttribute(IN)]
		public static Boolean PrimitiveInFloatArrayTester(Object o1, Object o2, IlrReflect reflect)
		{
			if (o2 == null)
				return false;
			float[] ar = (float[])o2;
			Object hook = o1;
			for (int i = 0; i < ar.Length; i++)
			{
				// o1 is rounded to float before comparing, so Double 0.1 does not match 0.1f; the
				// rounded values differ.
				if (System.Convert.ToSingle(hook) == ar[i])
					return true;
			}
			return false;
		}

		/// <summary>
		/// Primitive double tester.
		/// </summary>
		[IlrTesterAttribute(IN)]
		public static Boolean PrimitiveInDoubleArrayTester(Object o1, Object o2, IlrReflect reflect)
		{
			if (o2 == null)
				return false;
			double[] ar = (double[])o2;
			Object hook = o1;
			for (int i = 0; i < ar.Length; i++)
			{
				// Both sides are double, and a NaN element is never matched, even by a NaN o1.
				if (System.Convert.ToDouble(hook) == ar[i])
					return true;
			}
			return false;
		}

		/// <summary>
		/// Primitive decimal tester.
		/// </summary>
		[IlrTesterAttribute(IN)]
		public static Boolean PrimitiveInDecimalArrayTester(Object o1, Object o2, IlrReflect reflect)
		{
			if (o2 == null)
				return false;
			decimal[] ar = (decimal[])o2;
			Object hook = o1;
			for (int i = 0; i < ar.Length; i++)
			{
				// Convert.ToDecimal keeps integral o1 exact, so Int32 2 finds 2.00m.
				if (System.Convert.ToDecimal(hook) == ar[i])
					return true;
			}
			return false;
		}

		/// <summary>
		/// Membership in a general collection is delegated to Contains, which compares boxed
		/// numbers through the EQUAL rows when the collection is an array.
		/// </summary>
		[IlrTesterAttribute(IN)]
		public static Boolean InCollectionTester(Object o1, Object o2, IlrReflect reflect)
		{
			// The cast comes before the null check, so a null o2 yields false. A non-null o2 that
			// is not an ICollection throws InvalidCastException.
			ICollection cl = (ICollection)o2;
			if (cl == null)
				return false;
			return Contains(o1, cl, reflect);
		}

		/// <summary>
		/// Looks up o in coll. For arrays it scans the elements itself so that boxed numbers of
		/// different types can match by value; any other collection type goes to the shared helper.
		/// </summary>
		private static Boolean Contains(Object o, ICollection coll, IlrReflect reflect)
		{
			if (coll is Array)
			{
				IEnumerator it = coll.GetEnumerator();
				while (it.MoveNext())
				{
					Object obj = it.Current;
					if (obj != null)
					{
						// When both sides are value types, the EQUAL table decides. That lets
						// Int32 3 match a long element 3L, where Equals on the boxed values would
						// say no.
						if ((obj is ValueType) && (o is ValueType))
						{
							System.TypeCode type1 = System.Convert.GetTypeCode(obj);
							System.TypeCode type2 = System.Convert.GetTypeCode(o);
							// o's TypeCode is the left part and the element's TypeCode the right,
							// following the EQUAL rows. Int32 3 against the element 3L uses the
							// Int32 and Int64 row and eqLongTester.
							Int32 index = ComputeIndex(EQUAL, type2, type1);
							IlrPredefinedBinaryTester binaryTester = testers[index];
							// A pair with no EQUAL row, such as a bool o against an int element,
							// is skipped rather than tested with Equals. The scan simply moves on
							// to the next element.
							if (binaryTester == null || !binaryTester.Invoke(o, obj, reflect))
								continue;
							return true;
						}
						// For reference elements, or a value-type element against a reference o,
						// the element's own Equals override decides.
						if (!obj.Equals(o))
							continue;
						return true;
					}
					else
					{
						// A null element matches only a null o.
						if (o == null)
							return true;
					}
				}
				return false;
			}

			// Collections that are not arrays are handed to the Collections.Contains helper; the
			// EQUAL table plays no part there.
			return ILOG.J2CsMapping.Collections.Collections.Contains(o, coll);
		}
		
		/// <summary>
		/// Tests whether o1 occurs in an object array or an IlrDynamicArray, using o1.Equals with
		/// separate handling for null.
		/// </summary>
		[IlrTesterAttribute(IN)]
		public static Boolean ObjectInArrayTester(Object o1, Object o2, IlrReflect reflect)
		{
			if (o2 == null)
				return false;
			// An IlrDynamicArray is walked through its length field and Get accessor rather than
			// cast to an array.
			if (o2 is IlrDynamicArray)
			{
				IlrDynamicArray array = (IlrDynamicArray)o2;
				for (int i = 0; i < array.length; i++)
				{
					// A null o1 matches a null entry. Equals cannot be called on null, so this
					// case is handled first.
					if (o1 == null)
					{
						if (array.Get(i) == null)
							return true;
						continue;
					}
					if (o1.Equals(array.Get(i)))
						return true;
				}
				return false;
			}

			// A reference-type array such as string[] passes this cast through array covariance.
			// An array of a value type, such as int[], throws InvalidCastException.
			Object[] ar = (Object[])o2;
			for (int i = 0; i < ar.Length; i++)
			{
				if (o1 == null)
				{
					if (ar[i] == null)
						return true;
					continue;
				}
				// Equals is called on o1, so its override decides: boxed Int32 5 does not equal
				// boxed Int64 5.
				if (o1.Equals(ar[i]))
					return true;
			}
			return false;
		}

#endregion

		#region NOT_IN testers

		/// <summary>
		/// Primitive boolean tester.
		/// </summary>
		[IlrTesterAttribute(NOT_IN)]
		public static Boolean PrimitiveNotInBooleanArrayTester(Object o1, Object o2, IlrReflect reflect)
		{
			// A null array counts as not containing the value, so NOT_IN is true. An empty array
			// also gives true.
			if (o2 == null)
				return true;
			Boolean[] ar = (Boolean[])o2;
			// o1 is unboxed before the loop, so a null or non-boolean o1 throws even for an empty
			// array.
			Object hook = (Boolean)o1;
			for (int i = 0; i < ar.Length; i++)
			{
				if ((Boolean)hook == ar[i])
					return false;
			}
			return true;
		}

		/// <summary>
		/// Primitive character tester.
		/// </summary>
		[IlrTesterAttribute(NOT_IN)]
		public static Boolean PrimitiveNotInCharacterArrayTester(Object o1, Object o2, IlrReflect reflect)
		{
			if (o2 == null)
				return true;
			Char[] ar = (Char[])o2;
			Object hook = o1;
			for (int i = 0; i < ar.Length; i++)
			{
				// o1 must be a boxed char, because this is an unboxing cast.
				if ((Char)hook == ar[i])
					return false;
			}
			return true;
		}

		/// <summary>
		/// Primitive byte tester.
		/// </summary>
		[IlrTesterAttribute(NOT_IN)]
		public static Boolean PrimitiveNotInByteArrayTester(Object o1, Object o2, IlrReflect reflect)
		{
			if (o2 == null)
				return true;
			byte[] ar = (byte[])o2;
			Object hook = o1;
			for (int i = 0; i < ar.Length; i++)
			{
				// The conversion is redone on each element, and an o1 outside 0..255 throws
				// OverflowException rather than counting as absent.
				if (System.Convert.ToByte(hook) == ar[i])
					return false;
			}
			return true;
		}

		/// <summary>
		/// Primitive sbyte tester.
		/// </summary>
		[IlrTesterAttribute(NOT_IN)]
		public static Boolean PrimitiveNotInSByteArrayTester(Object o1, Object o2, IlrReflect reflect)
		{
			if (o2 == null)
				return true;
			sbyte[] ar = (sbyte[])o2;
			Object hook = o1;
			for (int i = 0; i < ar.Length; i++)
			{
				if (System.Convert.ToSByte(hook) == ar[i])
					return false;
			}
			return true;
		}

		/// <summary>
		/// Primitive UShort tester.
		/// </summary>
		[IlrTesterAttribute(NOT_IN)]
		public static Boolean PrimitiveNotInUShortArrayTester(Object o1, Object o2, IlrReflect reflect)
		{
			if (o2 == null)
				return true;
			ushort[] ar = (ushort[])o2;
			Object hook = o1;
			for (int i = 0; i < ar.Length; i++)
			{
				if (System.Convert.ToUInt16(hook) == ar[i])
					return false;
			}
			return true;
		}

		/// <summary>
		/// Primitive short tester.
		/// </summary>
		[IlrTesterAttribute(NOT_IN)]
		public static Boolean PrimitiveNotInShortArrayTester(Object o1, Object o2, IlrReflect reflect)
		{
			if (o2 == null)
				return true;
			short[] ar = (short[])o2;
			Object hook = o1;
			for (int i = 0; i < ar.Length; i++)
			{
				if (System.Convert.ToInt16(hook) == ar[i])
					return false;
			}
			return true;
		}

		/// <summary>
		/// Primitive integer tester.
		/// </summary>
		[IlrTesterAttribute(NOT_IN)]
		public static Boolean PrimitiveNotInIntegerArrayTester(Object o1, Object o2, IlrReflect reflect)
		{
			if (o2 == null)
				return true;
			int[] ar = (int[])o2;
			Object hook = o1;
			for (int i = 0; i < ar.Length; i++)
			{
				// The first equal element ends the scan with false; true is returned only after
				// every element has differed.
				if (System.Convert.ToInt32(hook) == ar[i])
					return false;
			}
			return true;
		}

		/// <summary>
		/// Primitive UInteger tester.
		/// </summary>
		[IlrTesterAttribute(NOT_IN)]
		public static Boolean PrimitiveNotInUIntegerArrayTester(Object o1, Object o2, IlrReflect reflect)
		{
			if (o2 == null)
				return true;
			uint[] ar = (uint[])o2;
			Object hook = o1;
			for (int i = 0; i < ar.Length; i++)
			{
				if (System.Convert.ToUInt32(hook) == ar[i])
					return false;
			}
			return true;
		}

		/// <summary>
		/// Primitive long tester.
		/// </summary>
		[IlrTesterAttribute(NOT_IN)]
		public static Boolean PrimitiveNotInLongArrayTester(Object o1, Object o2, IlrReflect reflect)
		{
			if (o2 == null)
				return true;
			long[] ar = (long[])o2;
			Object hook = o1;
			for (int i = 0; i < ar.Length; i++)
			{
				if (System.Convert.ToInt64(hook) == ar[i])
					return false;
			}
			return true;
		}

		/// <summary>
		/// Primitive ULong tester.
		/// </summary>
		[IlrTesterAttribute(NOT_IN)]
		public static Boolean PrimitiveNotInULongArrayTester(Object o1, Object o2, IlrReflect reflect)
		{
			if (o2 == null)
				return true;
			ulong[] ar = (ulong[])o2;
			Object hook = o1;
			for (int i = 0; i < ar.Length; i++)
			{
				if (System.Convert.ToUInt64(hook) == ar[i])
					return false;
			}
			return true;
		}

		/// <summary>
		/// Primitive float tester.
		/// </summary>
		[IlrTesterAttribute(NOT_IN)]
		public static Boolean PrimitiveNotInFloatArrayTester(Object o1, Object o2, IlrReflect reflect)
		{
			if (o2 == null)
				return true;
			float[] ar = (float[])o2;
			Object hook = o1;
			for (int i = 0; i < ar.Length; i++)
			{
				// o1 is rounded to float first, so Double 0.1 is reported as absent from new
				// float[] {0.1f}.
				if (System.Convert.ToSingle(hook) == ar[i])
					return false;
			}
			return true;
		}

		/// <summary>
		/// Primitive double tester.
		/// </summary>
		[IlrTesterAttribute(NOT_IN)]
		public static Boolean PrimitiveNotInDoubleArrayTester(Object o1, Object o2, IlrReflect reflect)
		{
			if (o2 == null)
				return true;
			double[] ar = (double[])o2;
			Object hook = o1;
			for (int i = 0; i < ar.Length; i++)
			{
				if (System.Convert.ToDouble(hook) == ar[i])
					return false;
			}
			return true;
		}

		/// <summary>
		/// Primitive decimal tester.
		/// </summary>
		[IlrTesterAttribute(NOT_IN)]
		public static Boolean PrimitiveNotInDecimalArrayTester(Object o1, Object o2, IlrReflect reflect)
		{
			if (o2 == null)
				return true;
			decimal[] ar = (decimal[])o2;
			Object hook = o1;
			for (int i = 0; i < ar.Length; i++)
			{
				if (System.Convert.ToDecimal(hook) == ar[i])
					return false;
			}
			return true;
		}

		/// <summary>
		/// This is the inverse of InCollectionTester, except that a null collection gives true.
		/// </summary>
		[IlrTesterAttribute(NOT_IN)]
		public static Boolean NotInCollectionTester(Object o1, Object o2, IlrReflect reflect)
		{
			// As in InCollectionTester, an o2 that is not an ICollection throws
			// InvalidCastException at the cast.
			ICollection cl = (ICollection)o2;
			if (cl == null)
				return true;
			return !Contains(o1, cl, reflect);
		}

		/// <summary>
		/// This is the inverse of ObjectInArrayTester, with a null array counted as not containing
		/// o1.
		/// </summary>
		[IlrTesterAttribute(NOT_IN)]
		public static Boolean ObjectNotInArrayTester(Object o1, Object o2, IlrReflect reflect)
		{
			if (o2 == null)
				return true;
			// IlrDynamicArray is walked through its length field and Get accessor, as in
			// ObjectInArrayTester.
			if (o2 is IlrDynamicArray)
			{
				IlrDynamicArray array = (IlrDynamicArray)o2;
				for (int i = 0; i < array.length; i++)
				{
					if (o1 == null)
					{
						if (array.Get(i) == null)
							return false;
						continue;
					}
					if (o1.Equals(array.Get(i)))
						return false;
				}
				return true;
			}

			// The same covariance rule as in ObjectInArrayTester applies: a value-type array
			// throws InvalidCastException here.
			Object[] ar = (Object[])o2;
			for (int i = 0; i < ar.Length; i++)
			{
				if (o1 == null)
				{
					if (ar[i] == null)
						return false;
					continue;
				}
				if (o1.Equals(ar[i]))
					return false;
			}
			return true;
		}

		#endregion

		#region IN Interval testers

		/// <summary>
		/// Tests whether o1 lies within an IlrInterval. At each call it builds ordering testers
		/// through GetTester, from o1's runtime class and each bound's runtime class, then requires
		/// both bound checks to pass.
		/// </summary>
		[IlrTesterAttribute(IN)]
		public static Boolean InIntervalTester(Object o1, Object o2, IlrReflect reflect)
		{
			// A null interval contains nothing, so IN is false.
			if (o2 == null)
				return false;
			IlrInterval i = (IlrInterval)o2;
			Object leftBound = i.GetLeftBound();
			Object rightBound = i.GetRightBound();
			// o1 must be non-null, because its runtime type picks the comparison and GetType on
			// null throws.
			IlrReflectClass _class1 = reflect.MapClass(o1.GetType());
			// The left bound must be non-null for the same reason, and the right bound likewise
			// further down.
			IlrReflectClass _class2 = reflect.MapClass(leftBound.GetType());
			Boolean ltLeftBound = false;
			Boolean ltRightBound = false;
			IlrBinaryTester tester1 = null;
			IlrBinaryTester tester2 = null;

			// An open left bound needs o1 > left and a closed one needs o1 >= left. In [1, 5], the
			// value 1 passes the GREATER_OR_EQUAL check.
			if (i.GetLeftOpen())
			{
				tester1 = GetTester(GREATER_THAN, _class1, _class2, null);
			}
			else
			{
				tester1 = GetTester(GREATER_OR_EQUAL, _class1, _class2, null);
			}
			// The right bound's class is looked up separately, so the two bounds may have
			// different numeric types.
			_class2 = reflect.MapClass(rightBound.GetType());
			// An open right bound needs o1 < right and a closed one needs o1 <= right.
			if (i.GetRightOpen())
			{
				tester2 = GetTester(LESS_THAN, _class1, _class2, null);
			}
			else
			{
				tester2 = GetTester(LESS_OR_EQUAL, _class1, _class2, null);
			}
			// Both testers come from GetTester. For a type pair with neither a custom operator nor
			// a table row, GetTester returns null, and Evaluate then throws
			// NullReferenceException.
			ltLeftBound = tester1.Evaluate(o1, leftBound);
			ltRightBound = tester2.Evaluate(o1, rightBound);
			// Both checks must hold. For [1, 5) and o1 = 5, 5 >= 1 is true but 5 < 5 is false, so
			// the result is false.
			return (ltLeftBound && ltRightBound);
		}

		/// <summary>
		/// Tests whether o1 lies outside an IlrInterval, by checking each bound with the opposite
		/// operator and accepting either failure.
		/// </summary>
		[IlrTesterAttribute(NOT_IN)]
		public static Boolean NotInIntervalTester(Object o1, Object o2, IlrReflect reflect)
		{
			// A null interval also gives false here, unlike the null-array case of the NOT_IN
			// array testers.
			if (o2 == null)
				return false;
			IlrInterval i = (IlrInterval)o2;
			Object leftBound = i.GetLeftBound();
			Object rightBound = i.GetRightBound();
			// As in InIntervalTester, o1 and both bounds must be non-null, because their runtime
			// types choose the testers.
			IlrReflectClass _class1 = reflect.MapClass(o1.GetType());
			IlrReflectClass _class2 = reflect.MapClass(leftBound.GetType());
			Boolean ltLeftBound = false;
			Boolean ltRightBound = false;
			IlrBinaryTester tester1 = null;
			IlrBinaryTester tester2 = null;

			// Outside an open left bound means o1 <= left, and outside a closed one means o1 <
			// left.
			if (i.GetLeftOpen())
			{
				tester1 = GetTester(LESS_OR_EQUAL, _class1, _class2, null);
			}
			else
			{
				tester1 = GetTester(LESS_THAN, _class1, _class2, null);
			}
			_class2 = reflect.MapClass(rightBound.GetType());
			// Outside an open right bound means o1 >= right, and outside a closed one means o1 >
			// right.
			if (i.GetRightOpen())
			{
				tester2 = GetTester(GREATER_OR_EQUAL, _class1, _class2, null);
			}
			else
			{
				tester2 = GetTester(GREATER_THAN, _class1, _class2, null);
			}
			ltLeftBound = tester1.Evaluate(o1, leftBound);
			ltRightBound = tester2.Evaluate(o1, rightBound);
			// Either side suffices. For (1, 5] and o1 = 1, 1 <= 1 is true, so 1 is reported as not
			// in the interval.
			return (ltLeftBound || ltRightBound);
		}

		#endregion

#region MATCH testers

		/// <summary>
		/// This is plain string equality for MATCH. A null on either side gives false, so two nulls
		/// do not match.
		/// </summary>
		[IlrTesterAttribute(MATCH)]
		public static Boolean MatchTester(Object o1, Object o2, IlrReflect reflect)
		{
			if (o1 == null || o2 == null)
			{
				return false;
			}
			String left = (String)o1;
			String right = (String)o2;
			// string.Equals(string) is an ordinal, case-sensitive comparison, so "Abc" does not
			// match "abc".
			return left.Equals(right);
		}

		/// <summary>
		/// True when the right string occurs inside the left one. A null on either side gives
		/// false.
		/// </summary>
		[IlrTesterAttribute(MATCH_DOWN)]
		public static Boolean MatchDownTester(Object o1, Object o2, IlrReflect reflect)
		{
			if (o1 == null || o2 == null)
			{
				return false;
			}
			String left = (String)o1;
			String right = (String)o2;
			// string.IndexOf(string) searches using the current culture. "rulebook" with "book"
			// finds index 4 and matches, while "rule" with "book" returns -1.
			Int32 index = left.IndexOf(right);
			return !(index == -1);
		}

		/// <summary>
		/// True when the left string occurs inside the right one, the reverse direction of
		/// MatchDownTester.
		/// </summary>
		[IlrTesterAttribute(MATCH_UP)]
		public static Boolean MatchUpTester(Object o1, Object o2, IlrReflect reflect)
		{
			if (o1 == null || o2 == null)
			{
				return false;
			}
			String left = (String)o1;
			String right = (String)o2;
			// "book" against "rulebook" finds index 4 and matches. "rulebook" against "book" does
			// not.
			Int32 index = right.IndexOf(left);
			return !(index == -1);
		}

		/// <summary>
		/// True when either string contains the other. A null on either side gives false.
		/// </summary>
		[IlrTesterAttribute(MATCH_UPDOWN)]
		public static Boolean MatchUpDownTester(Object o1, Object o2, IlrReflect reflect)
		{
			if (o1 == null || o2 == null)
			{
				return false;
			}
			String left = (String)o1;
			String right = (String)o2;
			// The left string is searched first. The reverse search runs only when that finds
			// nothing, so "book" and "rulebook" match in either order.
			Int32 index = left.IndexOf(right);
			if (index == -1)
			{
				index = right.IndexOf(left);
			}
			return !(index == -1);
		}

#endregion


	}
}
