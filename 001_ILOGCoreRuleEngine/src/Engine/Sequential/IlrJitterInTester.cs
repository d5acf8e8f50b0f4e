/*
 * Tests whether a number, char, bool or object lies inside an IlrInterval, or appears in an array
 * or ICollection, across many pairings of C# primitive types. Interval tests read the interval's
 * open flags and boxed bounds, choose strict or non-strict checks for each end, and send each
 * bound to a per-type three-way Compare helper that unboxes the bound by its runtime type. Narrow
 * values are widened before testing: byte, short, char, sbyte and ushort become int, and uint
 * becomes long, so most entry points end in the int and long implementations. ulong and decimal
 * keep their own paths through SolbevanJITCSharpComparator. Membership tests scan in order and
 * return at the first equal element. A null container yields false, and null elements are skipped
 * except in IsObjectIn, where two nulls match.
 */
using ILOG.CoreRuleEngine.Jit;
using ILOG.CoreRuleEngine.Util;
using ILOG.J2CsMapping.Collections;
using System;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Engine.Sequential{[EditorBrowsable(EditorBrowsableState.Never)]
public class IlrJitterInTester{[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsByteIn(byte value_ren, IlrInterval interval){return IsIntIn((int)value_ren,interval);
}
/// <summary>
/// Every short fits in int, so the interval test is handed to IsIntIn unchanged; IsByteIn above
/// does the same for bytes. A short -3 tested against [-5, 0] becomes int -3 and passes both
/// closed-end checks.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsShortIn(short value_ren, IlrInterval interval){return IsIntIn((int)value_ren,interval);
}
/// <summary>
/// Picks strict or non-strict checks for each end from the open flags and joins them with
/// &amp;&amp;. The left check therefore runs first, and a false result there means the right bound
/// is never examined. For (1, 5], leftOpen is true and rightOpen is false: the value 5 gives
/// IsIntGT(5,1) true and IsIntLE(5,5) true, so the result is true. The value 1 fails IsIntGT and
/// returns false.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsIntIn(int value_ren, IlrInterval interval){bool leftOpen=interval.GetLeftOpen();
bool rightOpen=interval.GetRightOpen();
// Bounds arrive boxed, and their runtime type may be any type that CompareInt dispatches on. A
// null bound matches none of its type tests and ends in its RuntimeException, unless the left
// check has already returned false and the right bound is skipped.
object leftBound=interval.GetLeftBound();
object rightBound=interval.GetRightBound();
// An open left end excludes the bound itself by using greater-than, and an open right end uses
// less-than. The four returns cover open/open, open/closed, closed/open and closed/closed, in that
// order.
if(leftOpen){if(rightOpen){return IsIntGT(value_ren,leftBound) && IsIntLT(value_ren,rightBound
);
}return IsIntGT(value_ren,leftBound) && IsIntLE(value_ren,rightBound
);
}if(rightOpen){return IsIntGE(value_ren,leftBound) && IsIntLT(value_ren,rightBound
);
}return IsIntGE(value_ren,leftBound) && IsIntLE(value_ren,rightBound
);
}[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsLongIn(long value_ren, IlrInterval interval){bool leftOpen=interval.GetLeftOpen();
// Same four-way selection as IsIntIn, but built on CompareLong, so a long such as 5000000000 is
// never narrowed. IsUIntIn comes through here, so uint values above int.MaxValue keep their
// magnitude.
bool rightOpen=interval.GetRightOpen();
object leftBound=interval.GetLeftBound();
object rightBound=interval.GetRightBound();
if(leftOpen){if(rightOpen){return IsLongGT(value_ren,leftBound) && IsLongLT(value_ren,rightBound
);
}return IsLongGT(value_ren,leftBound) && IsLongLE(value_ren,rightBound
);
}if(rightOpen){return IsLongGE(value_ren,leftBound) && IsLongLT(value_ren,rightBound
);
}return IsLongGE(value_ren,leftBound) && IsLongLE(value_ren,rightBound
);
}[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsFloatIn(float value_ren, IlrInterval interval){bool leftOpen=interval.GetLeftOpen();
// Float version of the four-way selection. CompareFloat returns 1 whenever both equality and
// less-than are false. A NaN value therefore counts as above any bound it compares directly, so
// the right-end check fails and NaN is not reported inside.
bool rightOpen=interval.GetRightOpen();
object leftBound=interval.GetLeftBound();
object rightBound=interval.GetRightBound();
if(leftOpen){if(rightOpen){return IsFloatGT(value_ren,leftBound) && IsFloatLT(value_ren
,rightBound);
}return IsFloatGT(value_ren,leftBound) && IsFloatLE(value_ren,rightBound
);
}if(rightOpen){return IsFloatGE(value_ren,leftBound) && IsFloatLT(value_ren
,rightBound);
}return IsFloatGE(value_ren,leftBound) && IsFloatLE(value_ren,rightBound
);
}[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsDoubleIn(double value_ren, IlrInterval interval){bool leftOpen=interval.GetLeftOpen();
// Double counterpart. Long bounds are converted to double inside CompareDouble, so a long bound of
// 9007199254740993 is compared as 9007199254740992.0.
bool rightOpen=interval.GetRightOpen();
object leftBound=interval.GetLeftBound();
object rightBound=interval.GetRightBound();
// For (0.0, 1.0) with both ends open, 0.5 passes IsDoubleGT and IsDoubleLT and returns true. The
// value 0.0 fails IsDoubleGT because its comparison result is 0, not 1.
if(leftOpen){if(rightOpen){return IsDoubleGT(value_ren,leftBound) && IsDoubleLT(value_ren
,rightBound);
}return IsDoubleGT(value_ren,leftBound) && IsDoubleLE(value_ren,rightBound
);
}if(rightOpen){return IsDoubleGE(value_ren,leftBound) && IsDoubleLT(value_ren
,rightBound);
}return IsDoubleGE(value_ren,leftBound) && IsDoubleLE(value_ren,rightBound
);
}[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsCharIn(char value_ren, IlrInterval interval){int value_renInt=value_ren;
// The char is tested by its UTF-16 code unit, so 'A' becomes 65 and lies in [60, 70].
return IsIntIn(value_renInt,interval);
}
/// <summary>
/// sbyte widens to int without loss, so Convert.ToInt32 cannot overflow here; -128 stays -128 for
/// the int interval test.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsSByteIn(sbyte value_ren, IlrInterval interval){int value_renInt=Convert.ToInt32(value_ren);
return IsIntIn(value_renInt,interval);
}
/// <summary>
/// Every ushort up to 65535 fits in int, so the int interval path is used unchanged.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsUShortIn(ushort value_ren, IlrInterval interval){int value_renInt=Convert.ToInt32(value_ren);
return IsIntIn(value_renInt,interval);
}
/// <summary>
/// uint is widened to long, not int, because values above 2147483647 would turn negative as int.
/// For example, 3000000000 stays 3000000000 and is tested by IsLongIn.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsUIntIn(uint value_ren, IlrInterval interval){long value_renInt=value_ren;
return IsLongIn(value_renInt,interval);
}
/// <summary>
/// ulong cannot be widened to long without loss. It keeps its own four-way selection, backed by
/// CompareULong, which hands every bound to SolbevanJITCSharpComparator.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsULongIn(ulong value_ren, IlrInterval interval){bool leftOpen=interval.GetLeftOpen();
bool rightOpen=interval.GetRightOpen();
object leftBound=interval.GetLeftBound();
object rightBound=interval.GetRightBound();
if(leftOpen){if(rightOpen){return IsULongGT(value_ren,leftBound) && IsULongLT(value_ren
,rightBound);
}return IsULongGT(value_ren,leftBound) && IsULongLE(value_ren,rightBound
);
}if(rightOpen){return IsULongGE(value_ren,leftBound) && IsULongLT(value_ren
,rightBound);
}return IsULongGE(value_ren,leftBound) && IsULongLE(value_ren,rightBound
);
}[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsDecimalIn(decimal value_ren, IlrInterval interval){bool leftOpen=interval.GetLeftOpen();
// Decimal uses the same open/closed selection. Each bound comparison goes through CompareDecimal
// and so through SolbevanJITCSharpComparator.
bool rightOpen=interval.GetRightOpen();
object leftBound=interval.GetLeftBound();
object rightBound=interval.GetRightBound();
if(leftOpen){if(rightOpen){return IsDecimalGT(value_ren,leftBound) && IsDecimalLT(
value_ren,rightBound);
}return IsDecimalGT(value_ren,leftBound) && IsDecimalLE(value_ren,rightBound
);
}if(rightOpen){return IsDecimalGE(value_ren,leftBound) && IsDecimalLT(
value_ren,rightBound);
}return IsDecimalGE(value_ren,leftBound) && IsDecimalLE(value_ren,rightBound
);
}[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsObjectIn(object value_ren, IlrInterval interval){if(value_ren is int?){int val=((int)value_ren);
return IsIntIn(val,interval);
}else if(value_ren is long?){long val=((long)value_ren);
return IsLongIn(val,interval);
}else if(value_ren is double?){double val=((double)value_ren);
return IsDoubleIn(val,interval);
}else if(value_ren is float?){float val=((float)value_ren);
return IsFloatIn(val,interval);
}else if(value_ren is byte?){byte val=((byte)value_ren);
return IsByteIn(val,interval);
}else if(value_ren is short?){short val=((short)value_ren);
return IsShortIn(val,interval);
}else if(value_ren is char?){char val=((char)value_ren);
return IsCharIn(val,interval);
}else if(value_ren is uint){uint val=((uint)value_ren);return IsUIntIn(val,interval);
}else if(value_ren is ulong){ulong val=((ulong)value_ren);return IsULongIn(val,interval);
}else if(value_ren is ushort){ushort val=((ushort)value_ren);return IsUShortIn(val,interval);
}else if(value_ren is sbyte){sbyte val=((sbyte)value_ren);return IsSByteIn(val,interval);
}else if(value_ren is decimal){decimal val=System.Convert.ToDecimal(((decimal)value_ren));return IsDecimalIn(val,interval);
}else{
// Reached for a null value and for any unlisted type, such as bool or string. Callers must
// therefore pass a boxed number or char.
throw new global::ILOG.J2CsMapping.RuntimeException();
}
}
/// <summary>
/// The four wrappers turn CompareInt's three-way result into a bool. LE and LT serve the right
/// bound of an interval, and GE and GT serve the left bound.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
private static bool IsIntLE(int first, object second){int comp=CompareInt(first,second);
return comp <= 0;
}
[EditorBrowsable(EditorBrowsableState.Never)]
private static bool IsIntLT(int first, object second){int comp=CompareInt(first,second);
return comp < 0;
}
[EditorBrowsable(EditorBrowsableState.Never)]
private static bool IsIntGE(int first, object second){int comp=CompareInt(first,second);
return comp >= 0;
}
[EditorBrowsable(EditorBrowsableState.Never)]
private static bool IsIntGT(int first, object second){int comp=CompareInt(first,second);
return comp > 0;
}
/// <summary>
/// Three-way comparison of an int with a boxed bound, returning -1, 0 or 1 when first is below,
/// equal to or above second. Bounds of int, long, double, float, char, byte, short, ushort and
/// sbyte are compared with C# numeric promotion. uint, ulong and decimal bounds are passed to
/// SolbevanJITCSharpComparator with the bound as the first argument, and its result is negated.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
private static int CompareInt(int first, object second){if(second is int?){int val=((int)second);
// When neither equality nor less-than holds, the branch returns 1. In the floating branches below
// this also covers a NaN bound, because both tests are false.
if(first == val){return 0;
}else if(first < val){return -1;
}else{return 1;
}}else if(second is long?){long val=((long)second);
if(first == val){return 0;
}else if(first < val){return -1;
}else{return 1;
}}else if(second is double?){double val=((double)second);
// The int is converted to double, which is exact for every int.
if(first == val){return 0;
}else if(first < val){return -1;
}else{return 1;
}}else if(second is float?){float val=((float)second);
// Here the int is converted to float, which keeps 24 bits of precision. So 16777217 becomes
// 16777216f and compares equal to a bound of 16777216f.
if(first == val){return 0;
}else if(first < val){return -1;
}else{return 1;
}}else if(second is char?){char val=((char)second);
// A char bound compares by its code unit: 'a' is 97, so a first value of 97 returns 0.
if(first == val){return 0;
}else if(first < val){return -1;
}else{return 1;
}}else if(second is byte?){byte val=((byte)second);
if(first == val){return 0;
}else if(first < val){return -1;
}else{return 1;
}}else if(second is short?){short val=((short)second);
if(first == val){return 0;
}else if(first < val){return -1;
}else{return 1;
}}else if(second is uint){uint val=((uint)second);return - SolbevanJITCSharpComparator.Compare(val,first);
}else if(second is ulong){ulong val=((ulong)second);return - SolbevanJITCSharpComparator.Compare(val,first);
}else if(second is ushort){ushort val=((ushort)second);int value=Convert.ToInt32(val);if(first == value){return 0;
}else if(first < value){return -1;
}else{return 1;
}}else if(second is sbyte){sbyte val=((sbyte)second);int value=Convert.ToInt32(val);if(first == value){return 0;
}else if(first < value){return -1;
}else{return 1;
}}else if(second is decimal){decimal val=System.Convert.ToDecimal(((decimal)second));return - SolbevanJITCSharpComparator.Compare(val,first);
}else{
// Null, bool, string and any other unlisted bound type end here. The array and collection
// overloads skip null elements before calling this method, but the interval tests pass their
// bounds straight through.
throw new global::ILOG.J2CsMapping.RuntimeException();
}
}
/// <summary>
/// Long counterparts of the int wrappers, used by IsLongIn and, through it, by IsUIntIn.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
private static bool IsLongLE(long first, object second){int comp=CompareLong(first,second);
return comp <= 0;
}
[EditorBrowsable(EditorBrowsableState.Never)]
private static bool IsLongLT(long first, object second){int comp=CompareLong(first,second);
return comp < 0;
}
[EditorBrowsable(EditorBrowsableState.Never)]
private static bool IsLongGE(long first, object second){int comp=CompareLong(first,second);
return comp >= 0;
}
[EditorBrowsable(EditorBrowsableState.Never)]
private static bool IsLongGT(long first, object second){int comp=CompareLong(first,second);
return comp > 0;
}
/// <summary>
/// Same dispatch as CompareInt, but with a long first operand; narrower bounds are promoted to
/// long. uint, ulong and decimal bounds go to SolbevanJITCSharpComparator with swapped arguments,
/// and its result is negated.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
private static int CompareLong(long first, object second){if(second is int?){int val=((int)second);
if(first == val){return 0;
}else if(first < val){return -1;
}else{return 1;
}}else if(second is long?){long val=((long)second);
if(first == val){return 0;
}else if(first < val){return -1;
}else{return 1;
}}else if(second is double?){double val=((double)second);
// The long is converted to double here, so above 2^53 neighbouring longs collapse together. For
// example, 9007199254740993 compares equal to a double bound of 9007199254740992.0.
if(first == val){return 0;
}else if(first < val){return -1;
}else{return 1;
}}else if(second is float?){float val=((float)second);
// For a float bound the long is converted to float, which rounds it to 24 bits of precision before
// comparing.
if(first == val){return 0;
}else if(first < val){return -1;
}else{return 1;
}}else if(second is char?){char val=((char)second);
if(first == val){return 0;
}else if(first < val){return -1;
}else{return 1;
}}else if(second is byte?){byte val=((byte)second);
if(first == val){return 0;
}else if(first < val){return -1;
}else{return 1;
}}else if(second is short?){short val=((short)second);
if(first == val){return 0;
}else if(first < val){return -1;
}else{return 1;
}}else if(second is uint){uint val=((uint)second);return - SolbevanJITCSharpComparator.Compare(val,first);
}else if(second is ulong){ulong val=((ulong)second);return - SolbevanJITCSharpComparator.Compare(val,first);
}else if(second is ushort){ushort val=((ushort)second);int value=Convert.ToInt32(val);if(first == value){return 0;
}else if(first < value){return -1;
}else{return 1;
}}else if(second is sbyte){sbyte val=((sbyte)second);int value=Convert.ToInt32(val);if(first == value){return 0;
}else if(first < value){return -1;
}else{return 1;
}}else if(second is decimal){decimal val=System.Convert.ToDecimal(((decimal)second));return - SolbevanJITCSharpComparator.Compare(val,first);
}else{
// Null and unsupported bounds throw here, as in CompareInt.
throw new global::ILOG.J2CsMapping.RuntimeException();
}
}
/// <summary>
/// Float wrappers. Their results follow CompareFloat, including its mapping of NaN to 1.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
private static bool IsFloatLE(float first, object second){int comp=CompareFloat(first,second);
return comp <= 0;
}
[EditorBrowsable(EditorBrowsableState.Never)]
private static bool IsFloatLT(float first, object second){int comp=CompareFloat(first,second);
return comp < 0;
}
[EditorBrowsable(EditorBrowsableState.Never)]
private static bool IsFloatGE(float first, object second){int comp=CompareFloat(first,second);
return comp >= 0;
}
[EditorBrowsable(EditorBrowsableState.Never)]
private static bool IsFloatGT(float first, object second){int comp=CompareFloat(first,second);
return comp > 0;
}
/// <summary>
/// Three-way comparison for a float first operand. Because the last else returns 1, a NaN on either
/// side in the directly compared branches yields 1. GT and GE then become true while LT and LE
/// become false.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
private static int CompareFloat(float first, object second){if(second is int?){int val=((int)second);
// An int bound is converted to float before comparing, so large ints round as described in
// CompareInt.
if(first == val){return 0;
}else if(first < val){return -1;
}else{return 1;
}}else if(second is long?){long val=((long)second);
if(first == val){return 0;
}else if(first < val){return -1;
}else{return 1;
}}else if(second is double?){double val=((double)second);
// The float is widened to double, which keeps its exact binary value. So 0.1f becomes
// 0.100000001490116..., which is above a double bound of 0.1, and the branch returns 1.
if(first == val){return 0;
}else if(first < val){return -1;
}else{return 1;
}}else if(second is float?){float val=((float)second);
if(first == val){return 0;
}else if(first < val){return -1;
}else{return 1;
}}else if(second is char?){char val=((char)second);
if(first == val){return 0;
}else if(first < val){return -1;
}else{return 1;
}}else if(second is byte?){byte val=((byte)second);
if(first == val){return 0;
}else if(first < val){return -1;
}else{return 1;
}}else if(second is short?){short val=((short)second);
if(first == val){return 0;
}else if(first < val){return -1;
}else{return 1;
}}else if(second is uint){uint val=((uint)second);return - SolbevanJITCSharpComparator.Compare(val,first);
}else if(second is ulong){ulong val=((ulong)second);return - SolbevanJITCSharpComparator.Compare(val,first);
}else if(second is ushort){ushort val=((ushort)second);int value=Convert.ToInt32(val);if(first == value){return 0;
}else if(first < value){return -1;
}else{return 1;
}}else if(second is sbyte){sbyte val=((sbyte)second);int value=Convert.ToInt32(val);if(first == value){return 0;
}else if(first < value){return -1;
}else{return 1;
}}else if(second is decimal){decimal val=System.Convert.ToDecimal(((decimal)second));return - SolbevanJITCSharpComparator.Compare(val,first);
}else{
// Null and unsupported bounds throw here as well.
throw new global::ILOG.J2CsMapping.RuntimeException();
}
}
/// <summary>
/// Double wrappers, used by IsDoubleIn.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
private static bool IsDoubleLE(double first, object second){int comp=CompareDouble(first,second);
return comp <= 0;
}
[EditorBrowsable(EditorBrowsableState.Never)]
private static bool IsDoubleLT(double first, object second){int comp=CompareDouble(first,second);
return comp < 0;
}
[EditorBrowsable(EditorBrowsableState.Never)]
private static bool IsDoubleGE(double first, object second){int comp=CompareDouble(first,second);
return comp >= 0;
}
[EditorBrowsable(EditorBrowsableState.Never)]
private static bool IsDoubleGT(double first, object second){int comp=CompareDouble(first,second);
return comp > 0;
}
/// <summary>
/// Double version of the dispatch. Int, char, byte, short, ushort and sbyte bounds convert to
/// double exactly, long bounds may round, and NaN on either side gives 1.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
private static int CompareDouble(double first, object second){if(second is int?){int val=((int)second);
if(first == val){return 0;
}else if(first < val){return -1;
}else{return 1;
}}else if(second is long?){long val=((long)second);
if(first == val){return 0;
}else if(first < val){return -1;
}else{return 1;
}}else if(second is double?){double val=((double)second);
if(first == val){return 0;
}else if(first < val){return -1;
}else{return 1;
}}else if(second is float?){float val=((float)second);
if(first == val){return 0;
}else if(first < val){return -1;
}else{return 1;
}}else if(second is char?){char val=((char)second);
if(first == val){return 0;
}else if(first < val){return -1;
}else{return 1;
}}else if(second is byte?){byte val=((byte)second);
if(first == val){return 0;
}else if(first < val){return -1;
}else{return 1;
}}else if(second is short?){short val=((short)second);
if(first == val){return 0;
}else if(first < val){return -1;
}else{return 1;
}}else if(second is uint){uint val=((uint)second);return - SolbevanJITCSharpComparator.Compare(val,first);
}else if(second is ulong){ulong val=((ulong)second);return - SolbevanJITCSharpComparator.Compare(val,first);
}else if(second is ushort){ushort val=((ushort)second);int value=Convert.ToInt32(val);if(first == value){return 0;
}else if(first < value){return -1;
}else{return 1;
}}else if(second is sbyte){sbyte val=((sbyte)second);int value=Convert.ToInt32(val);if(first == value){return 0;
}else if(first < value){return -1;
}else{return 1;
}}else if(second is decimal){decimal val=System.Convert.ToDecimal(((decimal)second));return - SolbevanJITCSharpComparator.Compare(val,first);
}else{
// Null and unsupported bounds throw.
throw new global::ILOG.J2CsMapping.RuntimeException();
}
}
/// <summary>
/// ulong wrappers over CompareULong, used by the ulong interval test.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
private static bool IsULongLE(ulong first, object second){int comp=CompareULong(first,second);
return comp <= 0;
}
[EditorBrowsable(EditorBrowsableState.Never)]
private static bool IsULongLT(ulong first, object second){int comp=CompareULong(first,second);
return comp < 0;
}
[EditorBrowsable(EditorBrowsableState.Never)]
private static bool IsULongGE(ulong first, object second){int comp=CompareULong(first,second);
return comp >= 0;
}
[EditorBrowsable(EditorBrowsableState.Never)]
private static bool IsULongGT(ulong first, object second){int comp=CompareULong(first,second);
return comp > 0;
}
/// <summary>
/// Unlike CompareInt and CompareLong, each branch here calls SolbevanJITCSharpComparator with the
/// ulong first and returns its result without negation. Char, byte, short, ushort and sbyte bounds
/// are widened to int first. Int, long, double, float, uint, ulong and decimal bounds are passed as
/// they are.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
private static int CompareULong(ulong first, object second){if(second is int?){int val=((int)second);
// An int bound may be negative. It reaches the comparator as an int, not converted to ulong, where
// -1 would become 18446744073709551615.
return SolbevanJITCSharpComparator.Compare(first,val);
}else if(second is long?){long val=((long)second);
return SolbevanJITCSharpComparator.Compare(first,val);
}else if(second is double?){double val=((double)second);
return SolbevanJITCSharpComparator.Compare(first,val);
}else if(second is float?){float val=((float)second);
return SolbevanJITCSharpComparator.Compare(first,val);
}else if(second is char?){char val=((char)second);int value=val;return SolbevanJITCSharpComparator.Compare(first,value);
}else if(second is byte?){byte val=((byte)second);int value=(int)val;return SolbevanJITCSharpComparator.Compare(first,value);
}else if(second is short?){short val=((short)second);int value=(int)val;return SolbevanJITCSharpComparator.Compare(first,value);
}else if(second is uint){uint val=((uint)second);return SolbevanJITCSharpComparator.Compare(first,val);
}else if(second is ulong){ulong val=((ulong)second);return SolbevanJITCSharpComparator.Compare(first,val);
}else if(second is ushort){ushort val=((ushort)second);int value=Convert.ToInt32(val);return SolbevanJITCSharpComparator.Compare(first,value);
}else if(second is sbyte){sbyte val=((sbyte)second);int value=Convert.ToInt32(val);return SolbevanJITCSharpComparator.Compare(first,value);
}else if(second is decimal){decimal val=System.Convert.ToDecimal(((decimal)second));return SolbevanJITCSharpComparator.Compare(first,val);
}else{
// Null and unsupported bounds throw here too.
throw new global::ILOG.J2CsMapping.RuntimeException();
}
}
/// <summary>
/// Decimal wrappers over CompareDecimal.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
private static bool IsDecimalLE(decimal first, object second){int comp=CompareDecimal(first,second);
return comp <= 0;
}
[EditorBrowsable(EditorBrowsableState.Never)]
private static bool IsDecimalLT(decimal first, object second){int comp=CompareDecimal(first,second);
return comp < 0;
}
[EditorBrowsable(EditorBrowsableState.Never)]
private static bool IsDecimalGE(decimal first, object second){int comp=CompareDecimal(first,second);
return comp >= 0;
}
[EditorBrowsable(EditorBrowsableState.Never)]
private static bool IsDecimalGT(decimal first, object second){int comp=CompareDecimal(first,second);
return comp > 0;
}
/// <summary>
/// Mirrors CompareULong with a decimal first operand. Small integral and char bounds widen to int,
/// the rest go to SolbevanJITCSharpComparator directly, and its result is returned unchanged.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
private static int CompareDecimal(decimal first, object second){if(second is int?){int val=((int)second);
return SolbevanJITCSharpComparator.Compare(first,val);
}else if(second is long?){long val=((long)second);
return SolbevanJITCSharpComparator.Compare(first,val);
}else if(second is double?){double val=((double)second);
return SolbevanJITCSharpComparator.Compare(first,val);
}else if(second is float?){float val=((float)second);
return SolbevanJITCSharpComparator.Compare(first,val);
}else if(second is char?){char val=((char)second);int value=val;return SolbevanJITCSharpComparator.Compare(first,value);
}else if(second is byte?){byte val=((byte)second);int value=(int)val;return SolbevanJITCSharpComparator.Compare(first,value);
}else if(second is short?){short val=((short)second);int value=(int)val;return SolbevanJITCSharpComparator.Compare(first,value);
}else if(second is uint){uint val=((uint)second);return SolbevanJITCSharpComparator.Compare(first,val);
}else if(second is ulong){ulong val=((ulong)second);return SolbevanJITCSharpComparator.Compare(first,val);
}else if(second is ushort){ushort val=((ushort)second);int value=Convert.ToInt32(val);return SolbevanJITCSharpComparator.Compare(first,value);
}else if(second is sbyte){sbyte val=((sbyte)second);int value=Convert.ToInt32(val);return SolbevanJITCSharpComparator.Compare(first,value);
}else if(second is decimal){decimal val=System.Convert.ToDecimal(((decimal)second));return SolbevanJITCSharpComparator.Compare(first,val);
}else{
// Null and unsupported bounds throw.
throw new global::ILOG.J2CsMapping.RuntimeException();
}
}
/// <summary>
/// Scans a bool array in order. A null or empty array yields false, and the first equal element
/// returns true.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsBooleanIn(bool value_ren, bool[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){if(value_ren == array[i]){return true;
}}return false;
}
/// <summary>
/// Null elements are skipped and any other element is unboxed to bool. A non-bool element, such as
/// a boxed int, raises InvalidCastException if it is reached before a match.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsBooleanIn(bool value_ren, object[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){object val=array[i];if(val != null && value_ren == (bool)val){return true;
}}return false;
}
/// <summary>
/// Byte membership tests widen to int and reuse the IsIntIn array overloads, which do the null
/// check and the per-element conversion.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsByteIn(byte value_ren, byte[] array){return IsIntIn((int)value_ren,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsByteIn(byte value_ren, short[] array){return IsIntIn((int)value_ren,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsByteIn(byte value_ren, int[] array){return IsIntIn((int)value_ren,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsByteIn(byte value_ren, long[] array){return IsIntIn((int)value_ren,array);
}
/// <summary>
/// The widened int is compared as float inside IsIntIn.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsByteIn(byte value_ren, float[] array){return IsIntIn((int)value_ren,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsByteIn(byte value_ren, double[] array){return IsIntIn((int)value_ren,array);
}
/// <summary>
/// Matches by code unit, so byte 65 finds 'A'.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsByteIn(byte value_ren, char[] array){return IsIntIn((int)value_ren,array);
}
/// <summary>
/// Goes through IsIntIn(int, object[]) and therefore CompareInt, so a boxed long 5 or double 5.0
/// matches byte 5.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsByteIn(byte value_ren, object[] array){return IsIntIn((int)value_ren,array);
}
/// <summary>
/// Both sides become int, so byte 255 does not match sbyte -1 even though they share a bit pattern.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsByteIn(byte value_ren, sbyte[] array){return IsIntIn((int)value_ren,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsByteIn(byte value_ren, ushort[] array){return IsIntIn((int)value_ren,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsByteIn(byte value_ren, uint[] array){return IsIntIn((int)value_ren,array);
}
/// <summary>
/// The ulong elements are compared through SolbevanJITCSharpComparator inside IsIntIn.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsByteIn(byte value_ren, ulong[] array){return IsIntIn((int)value_ren,array);
}
/// <summary>
/// The decimal elements are compared through SolbevanJITCSharpComparator inside IsIntIn.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsByteIn(byte value_ren, decimal[] array){return IsIntIn((int)value_ren,array);
}
/// <summary>
/// Short overloads mirror the byte ones: widen to int, then defer to IsIntIn.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsShortIn(short value_ren, byte[] array){return IsIntIn((int)value_ren,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsShortIn(short value_ren, short[] array){return IsIntIn((int)value_ren,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsShortIn(short value_ren, int[] array){return IsIntIn((int)value_ren,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsShortIn(short value_ren, long[] array){return IsIntIn((int)value_ren,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsShortIn(short value_ren, float[] array){return IsIntIn((int)value_ren,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsShortIn(short value_ren, double[] array){return IsIntIn((int)value_ren,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsShortIn(short value_ren, char[] array){return IsIntIn((int)value_ren,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsShortIn(short value_ren, object[] array){return IsIntIn((int)value_ren,array);
}
/// <summary>
/// short -1 finds sbyte -1, because both widen to int -1.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsShortIn(short value_ren, sbyte[] array){return IsIntIn((int)value_ren,array);
}
/// <summary>
/// short -1 does not match ushort 65535, because the ushort element becomes int 65535 before the
/// equality test.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsShortIn(short value_ren, ushort[] array){return IsIntIn((int)value_ren,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsShortIn(short value_ren, uint[] array){return IsIntIn((int)value_ren,array);
}
/// <summary>
/// ulong elements reach SolbevanJITCSharpComparator through IsIntIn.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsShortIn(short value_ren, ulong[] array){return IsIntIn((int)value_ren,array);
}
/// <summary>
/// Each byte is promoted to int for ==, so a negative int never matches.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsIntIn(int value_ren, byte[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){if(value_ren == array[i]){return true;
}}return false;
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsIntIn(int value_ren, short[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){if(value_ren == array[i]){return true;
}}return false;
}
/// <summary>
/// Plain int equality scan; duplicates do not matter because the first hit returns.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsIntIn(int value_ren, int[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){if(value_ren == array[i]){return true;
}}return false;
}
/// <summary>
/// The int is promoted to long for ==.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsIntIn(int value_ren, long[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){if(value_ren == array[i]){return true;
}}return false;
}
/// <summary>
/// The int is converted to float for ==, so 16777217 matches an element of 16777216f.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsIntIn(int value_ren, float[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){if(value_ren == array[i]){return true;
}}return false;
}
/// <summary>
/// Conversion to double is exact for int, so only equal values match.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsIntIn(int value_ren, double[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){if(value_ren == array[i]){return true;
}}return false;
}
/// <summary>
/// Each char is taken as its int code before comparing.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsIntIn(int value_ren, char[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){char val=array[i];int value=val;if(value_ren == value){return true;
}}return false;
}
/// <summary>
/// Elements may be any supported boxed type. Nulls are skipped before CompareInt, which would
/// otherwise throw. An element of an unsupported type, such as a string, throws if it is reached
/// before a match.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsIntIn(int value_ren, object[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){object val=array[i];if(val != null && CompareInt(value_ren,val) == 0){return true;
}}return false;
}
/// <summary>
/// Each sbyte widens to int and keeps its sign.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsIntIn(int value_ren, sbyte[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){sbyte val=array[i];int value=Convert.ToInt32(val);if(value_ren == value){return true;
}}return false;
}
/// <summary>
/// Each ushort widens to int without a sign change, so 65535 stays 65535.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsIntIn(int value_ren, ushort[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){ushort val=array[i];int value=Convert.ToInt32(val);if(value_ren == value){return true;
}}return false;
}
/// <summary>
/// Each uint is widened to long and the int is promoted to long for ==, so -1 does not match
/// 4294967295.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsIntIn(int value_ren, uint[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){uint val=array[i];long value=val;if(value_ren == value){return true;
}}return false;
}
/// <summary>
/// Each ulong element goes to SolbevanJITCSharpComparator with the element first; a zero result is
/// a match.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsIntIn(int value_ren, ulong[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){ulong val=array[i];if(SolbevanJITCSharpComparator.Compare(val,value_ren) == 0){return true;
}}return false;
}
/// <summary>
/// Each decimal element goes to SolbevanJITCSharpComparator with the element first; a zero result
/// is a match.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsIntIn(int value_ren, decimal[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){decimal val=array[i];if(SolbevanJITCSharpComparator.Compare(val,value_ren) == 0){return true;
}}return false;
}
/// <summary>
/// Long scans mirror the int ones with a long left side; byte, short and int elements are promoted
/// to long for ==.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsLongIn(long value_ren, byte[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){byte val=array[i];if(value_ren == val){return true;
}}return false;
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsLongIn(long value_ren, short[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){short val=array[i];if(value_ren == val){return true;
}}return false;
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsLongIn(long value_ren, int[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){int val=array[i];if(value_ren == val){return true;
}}return false;
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsLongIn(long value_ren, long[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){long val=array[i];if(value_ren == val){return true;
}}return false;
}
/// <summary>
/// The long is converted to float for ==, which rounds large longs to 24 bits of precision.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsLongIn(long value_ren, float[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){float val=array[i];if(value_ren == val){return true;
}}return false;
}
/// <summary>
/// The long is converted to double, so beyond 2^53 two different longs can match the same element.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsLongIn(long value_ren, double[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){double val=array[i];if(value_ren == val){return true;
}}return false;
}
/// <summary>
/// Each char is taken as its int code and promoted to long.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsLongIn(long value_ren, char[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){char val=array[i];int value=val;if(value_ren == value){return true;
}}return false;
}
/// <summary>
/// Skips nulls and compares boxed elements with CompareLong; IsUIntIn sends its object-array test
/// here.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsLongIn(long value_ren, object[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){object val=array[i];if(val != null && CompareLong(value_ren,val) == 0){return true;
}}return false;
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsLongIn(long value_ren, sbyte[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){sbyte val=array[i];int value=Convert.ToInt32(val);if(value_ren == value){return true;
}}return false;
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsLongIn(long value_ren, ushort[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){ushort val=array[i];int value=Convert.ToInt32(val);if(value_ren == value){return true;
}}return false;
}
/// <summary>
/// uint elements widen to long, so the comparison is long against long.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsLongIn(long value_ren, uint[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){uint val=array[i];long value=val;if(value_ren == value){return true;
}}return false;
}
/// <summary>
/// ulong elements are compared through SolbevanJITCSharpComparator with the element first.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsLongIn(long value_ren, ulong[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){ulong val=array[i];if(SolbevanJITCSharpComparator.Compare(val,value_ren) == 0){return true;
}}return false;
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsLongIn(long value_ren, decimal[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){decimal val=array[i];if(SolbevanJITCSharpComparator.Compare(val,value_ren) == 0){return true;
}}return false;
}
/// <summary>
/// Float scans compare with C# numeric promotion: byte, short, int and long elements become float.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsFloatIn(float value_ren, byte[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){byte val=array[i];if(value_ren == val){return true;
}}return false;
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsFloatIn(float value_ren, short[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){short val=array[i];if(value_ren == val){return true;
}}return false;
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsFloatIn(float value_ren, int[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){int val=array[i];if(value_ren == val){return true;
}}return false;
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsFloatIn(float value_ren, long[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){long val=array[i];if(value_ren == val){return true;
}}return false;
}
/// <summary>
/// Float equality never holds for NaN, not even against a NaN element, so a NaN value yields false
/// here.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsFloatIn(float value_ren, float[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){float val=array[i];if(value_ren == val){return true;
}}return false;
}
/// <summary>
/// The float is widened to double, so 0.1f does not find 0.1 in the array.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsFloatIn(float value_ren, double[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){double val=array[i];if(value_ren == val){return true;
}}return false;
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsFloatIn(float value_ren, char[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){char val=array[i];int value=val;if(value_ren == value){return true;
}}return false;
}
/// <summary>
/// Skips nulls and compares boxed elements with CompareFloat.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsFloatIn(float value_ren, object[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){object val=array[i];if(val != null && CompareFloat(value_ren,val) == 0){return true;
}}return false;
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsFloatIn(float value_ren, sbyte[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){sbyte val=array[i];int value=Convert.ToInt32(val);if(value_ren == value){return true;
}}return false;
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsFloatIn(float value_ren, ushort[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){ushort val=array[i];int value=Convert.ToInt32(val);if(value_ren == value){return true;
}}return false;
}
/// <summary>
/// Each uint widens to long, which is then converted to float for ==.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsFloatIn(float value_ren, uint[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){uint val=array[i];long value=val;if(value_ren == value){return true;
}}return false;
}
/// <summary>
/// ulong elements are compared through SolbevanJITCSharpComparator with the element first.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsFloatIn(float value_ren, ulong[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){ulong val=array[i];if(SolbevanJITCSharpComparator.Compare(val,value_ren) == 0){return true;
}}return false;
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsFloatIn(float value_ren, decimal[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){decimal val=array[i];if(SolbevanJITCSharpComparator.Compare(val,value_ren) == 0){return true;
}}return false;
}
/// <summary>
/// Double scans mirror the float ones; byte, short and int elements convert exactly.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsDoubleIn(double value_ren, byte[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){byte val=array[i];if(value_ren == val){return true;
}}return false;
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsDoubleIn(double value_ren, short[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){short val=array[i];if(value_ren == val){return true;
}}return false;
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsDoubleIn(double value_ren, int[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){int val=array[i];if(value_ren == val){return true;
}}return false;
}
/// <summary>
/// Long elements are converted to double and may round above 2^53.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsDoubleIn(double value_ren, long[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){long val=array[i];if(value_ren == val){return true;
}}return false;
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsDoubleIn(double value_ren, float[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){float val=array[i];if(value_ren == val){return true;
}}return false;
}
/// <summary>
/// NaN never equals any element, so a NaN value yields false.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsDoubleIn(double value_ren, double[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){double val=array[i];if(value_ren == val){return true;
}}return false;
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsDoubleIn(double value_ren, char[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){char val=array[i];int value=val;if(value_ren == value){return true;
}}return false;
}
/// <summary>
/// Skips nulls and compares boxed elements with CompareDouble.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsDoubleIn(double value_ren, object[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){object val=array[i];if(val != null && CompareDouble(value_ren,val) == 0){return true;
}}return false;
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsDoubleIn(double value_ren, sbyte[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){sbyte val=array[i];int value=Convert.ToInt32(val);if(value_ren == value){return true;
}}return false;
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsDoubleIn(double value_ren, ushort[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){ushort val=array[i];int value=Convert.ToInt32(val);if(value_ren == value){return true;
}}return false;
}
/// <summary>
/// Each uint widens to long, then converts exactly to double.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsDoubleIn(double value_ren, uint[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){uint val=array[i];long value=val;if(value_ren == value){return true;
}}return false;
}
/// <summary>
/// ulong elements are compared through SolbevanJITCSharpComparator with the element first.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsDoubleIn(double value_ren, ulong[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){ulong val=array[i];if(SolbevanJITCSharpComparator.Compare(val,value_ren) == 0){return true;
}}return false;
}
/// <summary>
/// decimal elements are compared through SolbevanJITCSharpComparator with the element first.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsDoubleIn(double value_ren, decimal[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){decimal val=array[i];if(SolbevanJITCSharpComparator.Compare(val,value_ren) == 0){return true;
}}return false;
}
/// <summary>
/// Char overloads take the char's int code and defer to the IsIntIn array overloads, so 'A' finds
/// byte 65, int 65 or double 65.0.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsCharIn(char value_ren, byte[] array){int value_renInt=value_ren;
return IsIntIn(value_renInt,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsCharIn(char value_ren, short[] array){int value_renInt=value_ren;
return IsIntIn(value_renInt,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsCharIn(char value_ren, int[] array){int value_renInt=value_ren;
return IsIntIn(value_renInt,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsCharIn(char value_ren, long[] array){int value_renInt=value_ren;
return IsIntIn(value_renInt,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsCharIn(char value_ren, float[] array){int value_renInt=value_ren;
return IsIntIn(value_renInt,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsCharIn(char value_ren, double[] array){int value_renInt=value_ren;
return IsIntIn(value_renInt,array);
}
/// <summary>
/// Char against a char array still goes through int codes; the outcome matches direct char
/// equality.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsCharIn(char value_ren, char[] array){int value_renInt=value_ren;
return IsIntIn(value_renInt,array);
}
/// <summary>
/// Goes through CompareInt. A boxed char element matches via its char branch, and a boxed int 65
/// also matches 'A'.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsCharIn(char value_ren, object[] array){int value_renInt=value_ren;
return IsIntIn(value_renInt,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsCharIn(char value_ren, sbyte[] array){int value_renInt=value_ren;
return IsIntIn(value_renInt,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsCharIn(char value_ren, ushort[] array){int value_renInt=value_ren;
return IsIntIn(value_renInt,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsCharIn(char value_ren, uint[] array){int value_renInt=value_ren;
return IsIntIn(value_renInt,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsCharIn(char value_ren, ulong[] array){int value_renInt=value_ren;
return IsIntIn(value_renInt,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsCharIn(char value_ren, decimal[] array){int value_renInt=value_ren;
return IsIntIn(value_renInt,array);
}
/// <summary>
/// sbyte overloads widen with Convert.ToInt32, which cannot overflow for sbyte, then defer to
/// IsIntIn.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsSByteIn(sbyte value_ren, byte[] array){int value_renInt=Convert.ToInt32(value_ren);
return IsIntIn(value_renInt,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsSByteIn(sbyte value_ren, short[] array){int value_renInt=Convert.ToInt32(value_ren);
return IsIntIn(value_renInt,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsSByteIn(sbyte value_ren, int[] array){int value_renInt=Convert.ToInt32(value_ren);
return IsIntIn(value_renInt,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsSByteIn(sbyte value_ren, long[] array){int value_renInt=Convert.ToInt32(value_ren);
return IsIntIn(value_renInt,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsSByteIn(sbyte value_ren, float[] array){int value_renInt=Convert.ToInt32(value_ren);
return IsIntIn(value_renInt,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsSByteIn(sbyte value_ren, double[] array){int value_renInt=Convert.ToInt32(value_ren);
return IsIntIn(value_renInt,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsSByteIn(sbyte value_ren, char[] array){int value_renInt=Convert.ToInt32(value_ren);
return IsIntIn(value_renInt,array);
}
/// <summary>
/// Boxed elements are compared with CompareInt after the widening.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsSByteIn(sbyte value_ren, object[] array){int value_renInt=Convert.ToInt32(value_ren);
return IsIntIn(value_renInt,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsSByteIn(sbyte value_ren, sbyte[] array){int value_renInt=Convert.ToInt32(value_ren);
return IsIntIn(value_renInt,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsSByteIn(sbyte value_ren, ushort[] array){int value_renInt=Convert.ToInt32(value_ren);
return IsIntIn(value_renInt,array);
}
/// <summary>
/// sbyte -1 is compared as long against each widened uint, so it cannot match 4294967295.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsSByteIn(sbyte value_ren, uint[] array){int value_renInt=Convert.ToInt32(value_ren);
return IsIntIn(value_renInt,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsSByteIn(sbyte value_ren, ulong[] array){int value_renInt=Convert.ToInt32(value_ren);
return IsIntIn(value_renInt,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsSByteIn(sbyte value_ren, decimal[] array){int value_renInt=Convert.ToInt32(value_ren);
return IsIntIn(value_renInt,array);
}
/// <summary>
/// ushort overloads widen to int, keeping values up to 65535 positive, then defer to IsIntIn.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsUShortIn(ushort value_ren, byte[] array){int value_renInt=Convert.ToInt32(value_ren);
return IsIntIn(value_renInt,array);
}
/// <summary>
/// ushort 65535 does not match short -1, because both sides are compared as int.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsUShortIn(ushort value_ren, short[] array){int value_renInt=Convert.ToInt32(value_ren);
return IsIntIn(value_renInt,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsUShortIn(ushort value_ren, int[] array){int value_renInt=Convert.ToInt32(value_ren);
return IsIntIn(value_renInt,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsUShortIn(ushort value_ren, long[] array){int value_renInt=Convert.ToInt32(value_ren);
return IsIntIn(value_renInt,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsUShortIn(ushort value_ren, float[] array){int value_renInt=Convert.ToInt32(value_ren);
return IsIntIn(value_renInt,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsUShortIn(ushort value_ren, double[] array){int value_renInt=Convert.ToInt32(value_ren);
return IsIntIn(value_renInt,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsUShortIn(ushort value_ren, char[] array){int value_renInt=Convert.ToInt32(value_ren);
return IsIntIn(value_renInt,array);
}
/// <summary>
/// Boxed elements are compared with CompareInt after the widening.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsUShortIn(ushort value_ren, object[] array){int value_renInt=Convert.ToInt32(value_ren);
return IsIntIn(value_renInt,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsUShortIn(ushort value_ren, sbyte[] array){int value_renInt=Convert.ToInt32(value_ren);
return IsIntIn(value_renInt,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsUShortIn(ushort value_ren, ushort[] array){int value_renInt=Convert.ToInt32(value_ren);
return IsIntIn(value_renInt,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsUShortIn(ushort value_ren, uint[] array){int value_renInt=Convert.ToInt32(value_ren);
return IsIntIn(value_renInt,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsUShortIn(ushort value_ren, ulong[] array){int value_renInt=Convert.ToInt32(value_ren);
return IsIntIn(value_renInt,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsUShortIn(ushort value_ren, decimal[] array){int value_renInt=Convert.ToInt32(value_ren);
return IsIntIn(value_renInt,array);
}
/// <summary>
/// uint overloads widen to long, not int, and defer to the IsLongIn array overloads, so uint
/// 4294967295 is tested as a positive long.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsUIntIn(uint value_ren, byte[] array){long value_renInt=value_ren;
return IsLongIn(value_renInt,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsUIntIn(uint value_ren, short[] array){long value_renInt=value_ren;
return IsLongIn(value_renInt,array);
}
/// <summary>
/// uint 4294967295 does not match int -1, because the int element is promoted to long.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsUIntIn(uint value_ren, int[] array){long value_renInt=value_ren;
return IsLongIn(value_renInt,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsUIntIn(uint value_ren, long[] array){long value_renInt=value_ren;
return IsLongIn(value_renInt,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsUIntIn(uint value_ren, float[] array){long value_renInt=value_ren;
return IsLongIn(value_renInt,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsUIntIn(uint value_ren, double[] array){long value_renInt=value_ren;
return IsLongIn(value_renInt,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsUIntIn(uint value_ren, char[] array){long value_renInt=value_ren;
return IsLongIn(value_renInt,array);
}
/// <summary>
/// Boxed elements are compared with CompareLong after the widening.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsUIntIn(uint value_ren, object[] array){long value_renInt=value_ren;
return IsLongIn(value_renInt,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsUIntIn(uint value_ren, sbyte[] array){long value_renInt=value_ren;
return IsLongIn(value_renInt,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsUIntIn(uint value_ren, ushort[] array){long value_renInt=value_ren;
return IsLongIn(value_renInt,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsUIntIn(uint value_ren, uint[] array){long value_renInt=value_ren;
return IsLongIn(value_renInt,array);
}
/// <summary>
/// The widened uint is compared with each ulong element through SolbevanJITCSharpComparator in
/// IsLongIn.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsUIntIn(uint value_ren, ulong[] array){long value_renInt=value_ren;
return IsLongIn(value_renInt,array);
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsUIntIn(uint value_ren, decimal[] array){long value_renInt=value_ren;
return IsLongIn(value_renInt,array);
}
/// <summary>
/// ulong scans never convert the ulong itself. Each element, widened to int when it is narrower
/// than int, is passed to SolbevanJITCSharpComparator with the ulong first, and a zero result is a
/// match.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsULongIn(ulong value_ren, byte[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){byte val=array[i];int value=val;if(SolbevanJITCSharpComparator.Compare(value_ren,value) == 0){return true;
}}return false;
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsULongIn(ulong value_ren, short[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){short val=array[i];int value=val;if(SolbevanJITCSharpComparator.Compare(value_ren,value) == 0){return true;
}}return false;
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsULongIn(ulong value_ren, int[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){int val=array[i];int value=val;if(SolbevanJITCSharpComparator.Compare(value_ren,value) == 0){return true;
}}return false;
}
/// <summary>
/// Long elements reach the comparator as long.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsULongIn(ulong value_ren, long[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){long val=array[i];long value=val;if(SolbevanJITCSharpComparator.Compare(value_ren,value) == 0){return true;
}}return false;
}
/// <summary>
/// Float elements reach the comparator as float, without conversion.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsULongIn(ulong value_ren, float[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){float val=array[i];float value=val;if(SolbevanJITCSharpComparator.Compare(value_ren,value) == 0){return true;
}}return false;
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsULongIn(ulong value_ren, double[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){double val=array[i];double value=val;if(SolbevanJITCSharpComparator.Compare(value_ren,value) == 0){return true;
}}return false;
}
/// <summary>
/// Each char reaches the comparator as its int code.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsULongIn(ulong value_ren, char[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){char val=array[i];int value=val;if(SolbevanJITCSharpComparator.Compare(value_ren,value) == 0){return true;
}}return false;
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsULongIn(ulong value_ren, sbyte[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){sbyte val=array[i];int value=Convert.ToInt32(val);if(SolbevanJITCSharpComparator.Compare(value_ren,value) == 0){return true;
}}return false;
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsULongIn(ulong value_ren, ushort[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){ushort val=array[i];int value=Convert.ToInt32(val);if(SolbevanJITCSharpComparator.Compare(value_ren,value) == 0){return true;
}}return false;
}
/// <summary>
/// uint elements reach the comparator as uint.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsULongIn(ulong value_ren, uint[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){uint val=array[i];if(SolbevanJITCSharpComparator.Compare(value_ren,val) == 0){return true;
}}return false;
}
/// <summary>
/// ulong elements are compared with the ulong value through the comparator.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsULongIn(ulong value_ren, ulong[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){ulong val=array[i];if(SolbevanJITCSharpComparator.Compare(value_ren,val) == 0){return true;
}}return false;
}
/// <summary>
/// decimal elements are compared with the ulong value through the comparator.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsULongIn(ulong value_ren, decimal[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){decimal val=array[i];if(SolbevanJITCSharpComparator.Compare(value_ren,val) == 0){return true;
}}return false;
}
/// <summary>
/// Decimal scans follow the ulong pattern: narrow elements widen to int, and the decimal is passed
/// first to SolbevanJITCSharpComparator.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsDecimalIn(decimal value_ren, byte[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){byte val=array[i];int value=val;if(SolbevanJITCSharpComparator.Compare(value_ren,value) == 0){return true;
}}return false;
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsDecimalIn(decimal value_ren, short[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){short val=array[i];int value=val;if(SolbevanJITCSharpComparator.Compare(value_ren,value) == 0){return true;
}}return false;
}
/// <summary>
/// Int elements are passed directly, with no widening.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsDecimalIn(decimal value_ren, int[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){int val=array[i];if(SolbevanJITCSharpComparator.Compare(value_ren,val) == 0){return true;
}}return false;
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsDecimalIn(decimal value_ren, long[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){long val=array[i];if(SolbevanJITCSharpComparator.Compare(value_ren,val) == 0){return true;
}}return false;
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsDecimalIn(decimal value_ren, float[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){float val=array[i];if(SolbevanJITCSharpComparator.Compare(value_ren,val) == 0){return true;
}}return false;
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsDecimalIn(decimal value_ren, double[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){double val=array[i];if(SolbevanJITCSharpComparator.Compare(value_ren,val) == 0){return true;
}}return false;
}
/// <summary>
/// Each char reaches the comparator as its int code.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsDecimalIn(decimal value_ren, char[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){char val=array[i];int value=val;if(SolbevanJITCSharpComparator.Compare(value_ren,value) == 0){return true;
}}return false;
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsDecimalIn(decimal value_ren, sbyte[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){sbyte val=array[i];int value=Convert.ToInt32(val);if(SolbevanJITCSharpComparator.Compare(value_ren,value) == 0){return true;
}}return false;
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsDecimalIn(decimal value_ren, ushort[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){ushort val=array[i];int value=Convert.ToInt32(val);if(SolbevanJITCSharpComparator.Compare(value_ren,value) == 0){return true;
}}return false;
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsDecimalIn(decimal value_ren, uint[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){uint val=array[i];if(SolbevanJITCSharpComparator.Compare(value_ren,val) == 0){return true;
}}return false;
}
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsDecimalIn(decimal value_ren, ulong[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){ulong val=array[i];if(SolbevanJITCSharpComparator.Compare(value_ren,val) == 0){return true;
}}return false;
}
/// <summary>
/// Decimal against decimal still goes through SolbevanJITCSharpComparator; a zero result is a
/// match.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsDecimalIn(decimal value_ren, decimal[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){decimal val=array[i];if(SolbevanJITCSharpComparator.Compare(value_ren,val) == 0){return true;
}}return false;
}
/// <summary>
/// Uses null-aware Equals instead of numeric comparison: two nulls match, and otherwise
/// value_ren.Equals decides. So a boxed int 1 does not match a boxed long 1L, unlike the numeric
/// overloads that use the Compare helpers.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsObjectIn(object value_ren, object[] array){if(array == null){return false;
}int length=array.Length;for(int i=0; i < length; ++i){object val=array[i];if((val == null && value_ren == null) ||(val != null && value_ren != null && value_ren.Equals(val))){return true;
}}return false;
}
/// <summary>
/// Collection overloads wrap the collection's enumerator in an IteratorAdapter, loop while HasNext,
/// and return at the first match; a null or empty collection yields false. Non-null elements are
/// unboxed to bool, so a non-bool element throws InvalidCastException when reached.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsBooleanIn(bool value_ren, System.Collections.ICollection collection){if(collection == null){return false;
}IIterator iter=new IteratorAdapter(collection.GetEnumerator());while(iter.HasNext()){object obj=iter.Next();if(obj != null && value_ren == (bool)obj){return true;
}}return false;
}
/// <summary>
/// A byte widens to int and uses the int collection scan.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsByteIn(byte value_ren, System.Collections.ICollection collection){return IsIntIn((int)value_ren,collection);
}
/// <summary>
/// A short widens to int and uses the int collection scan.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsShortIn(short value_ren, System.Collections.ICollection collection){return IsIntIn((int)value_ren,collection);
}
/// <summary>
/// Skips null elements and compares the rest with CompareInt, so boxed values of any supported
/// numeric type can match. An unsupported element throws when reached.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsIntIn(int value_ren, System.Collections.ICollection collection){if(collection == null){return false;
}IIterator iter=new IteratorAdapter(collection.GetEnumerator());while(iter.HasNext()){object obj=iter.Next();if(obj != null && CompareInt(value_ren,obj) == 0){return true;
}}return false;
}
/// <summary>
/// Same scan as the int version, using CompareLong.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsLongIn(long value_ren, System.Collections.ICollection collection){if(collection == null){return false;
}IIterator iter=new IteratorAdapter(collection.GetEnumerator());while(iter.HasNext()){object obj=iter.Next();if(obj != null && CompareLong(value_ren,obj) == 0){return true;
}}return false;
}
/// <summary>
/// Same scan, using CompareFloat; a NaN value never gives 0 against directly compared element
/// types.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsFloatIn(float value_ren, System.Collections.ICollection collection){if(collection == null){return false;
}IIterator iter=new IteratorAdapter(collection.GetEnumerator());while(iter.HasNext()){object obj=iter.Next();if(obj != null && CompareFloat(value_ren,obj) == 0){return true;
}}return false;
}
/// <summary>
/// Same scan, using CompareDouble.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsDoubleIn(double value_ren, System.Collections.ICollection collection){if(collection == null){return false;
}IIterator iter=new IteratorAdapter(collection.GetEnumerator());while(iter.HasNext()){object obj=iter.Next();if(obj != null && CompareDouble(value_ren,obj) == 0){return true;
}}return false;
}
/// <summary>
/// A char is tested by its int code through the int collection scan.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsCharIn(char value_ren, System.Collections.ICollection collection){int value_renInt=value_ren;
return IsIntIn(value_renInt,collection);
}
/// <summary>
/// Null-aware Equals, as in the object-array version, so boxed values of different types do not
/// match.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsObjectIn(object value_ren, System.Collections.ICollection collection){if(collection == null){return false;
}IIterator iter=new IteratorAdapter(collection.GetEnumerator());while(iter.HasNext()){object obj=iter.Next();if((obj == null && value_ren == null) ||(obj != null && value_ren != null && value_ren.Equals(obj))){return true;
}}return false;
}
/// <summary>
/// An sbyte widens to int, keeping its sign, and uses the int collection scan.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsSByteIn(sbyte value_ren, System.Collections.ICollection collection){int value_renInt=Convert.ToInt32(value_ren);
return IsIntIn(value_renInt,collection);
}
/// <summary>
/// A ushort widens to int and uses the int collection scan.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsUShortIn(ushort value_ren, System.Collections.ICollection collection){int value_renInt=Convert.ToInt32(value_ren);
return IsIntIn(value_renInt,collection);
}
/// <summary>
/// A uint widens to long, so it is matched through CompareLong.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsUIntIn(uint value_ren, System.Collections.ICollection collection){long value_renInt=value_ren;
return IsLongIn(value_renInt,collection);
}
/// <summary>
/// Skips nulls and compares the rest with CompareULong, which hands each element to
/// SolbevanJITCSharpComparator.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsULongIn(ulong value_ren, System.Collections.ICollection collection){if(collection == null){return false;
}IIterator iter=new IteratorAdapter(collection.GetEnumerator());while(iter.HasNext()){object obj=iter.Next();if(obj != null && CompareULong(value_ren,obj) == 0){return true;
}}return false;
}
/// <summary>
/// Skips nulls and compares the rest with CompareDecimal; an unsupported element throws when
/// reached.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static bool IsDecimalIn(decimal value_ren, System.Collections.ICollection collection){if(collection == null){return false;
}IIterator iter=new IteratorAdapter(collection.GetEnumerator());while(iter.HasNext()){object obj=iter.Next();if(obj != null && CompareDecimal(value_ren,obj) == 0){return true;
}}return false;
}
}
}
