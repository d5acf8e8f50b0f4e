/*
 * Holds an interpreter's working state and a large set of conversion helpers between the built-in
 * numeric types, char and DateTime. One constructor stores a reflection session and reads a node
 * factory from it once. The other leaves both null. A type tag plus one field per kind of value
 * hold the current value. The Is overloads test whether a value of one type fits another by
 * calling Convert.To and turning OverflowException into false. The Get overloads convert with
 * plain casts that truncate or wrap instead of checking.
 */
using System;

namespace ILOG.CoreRuleEngine.Jit.Vm
{
	using SolbevanJITReflect = ILOG.CoreRuleEngine.Jit.SolbevanJITReflect;
	using SolbevanJITType = ILOG.CoreRuleEngine.Jit.SolbevanJITType;
	using SolbevanJITAnnotationFactory = ILOG.CoreRuleEngine.Jit.SolbevanJITAnnotationFactory;
	using SolbevanJITNodeFactory = ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITNodeFactory;
	
	internal partial class SolbevanJITCSharpInterpreter:SolbevanJITNativeInterpreter, ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExprVisitor, ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITMutableExprVisitor
	{
		// Type constants.
		
		private const int VARIABLE = 0;
		/// <summary>
		/// The tags run from 0 to 18 and are all distinct. VARIABLE (0) is the tag both
		/// constructors store into type, and every other tag matches one of the value fields
		/// declared below, such as INT with intValue or DATE with dateValue.
		/// </summary>
		private const int BOOLEAN = 1;
		private const int BYTE = 2;
		private const int SHORT = 3;
		private const int INT = 4;
		private const int LONG = 5;
		private const int FLOAT = 6;
		private const int DOUBLE = 7;
		private const int CHAR = 8;
		private const int NULL = 9;
		private const int STRING = 10;
		private const int TYPE = 11;
		private const int ANNOTATION = 12;
		private const int SBYTE = 13;
		private const int USHORT = 14;
		private const int UINT = 15;
		private const int ULONG = 16;
		private const int DECIMAL = 17;
		private const int DATE = 18;
		
		// Value members.			
		
		[NonSerialized]
		private int type;
		/// <summary>
		/// The type tag and every value field carry NonSerialized, so binary serialization skips
		/// them. A deserialized instance therefore comes back with type 0 (VARIABLE), false, zeros,
		/// DateTime.MinValue and null references, whatever value it held before.
		/// </summary>
		[NonSerialized]
		private bool booleanValue;
		[NonSerialized]
		private byte byteValue;
		[NonSerialized]
		private short shortValue;
		[NonSerialized]
		private int intValue;
		[NonSerialized]
		private long longValue;
		[NonSerialized]
		private float floatValue;
		[NonSerialized]
		private double doubleValue;
		[NonSerialized]
		private sbyte sbyteValue;
		[NonSerialized]
		private ushort ushortValue;
		[NonSerialized]
		private uint uintValue;
		[NonSerialized]
		private ulong ulongValue;
		[NonSerialized]
		private decimal decimalValue;
		[NonSerialized]
		private System.DateTime dateValue;
		
		/// <summary>
		/// The char, string, type and annotation holders follow the same rule. The last three are
		/// references and default to null.
		/// </summary>
		[NonSerialized]
		private char charValue;
		[NonSerialized]
		private System.String stringValue;
		[NonSerialized]
		private SolbevanJITType typeValue;
		[NonSerialized]
		private SolbevanJITAnnotationFactory annotationValue;
		
		
		/// <summary> The reflection session the interpreter is working on.</summary>
		private SolbevanJITReflect reflect;
		
		/// <summary> The node factory that belongs to the reflection session
		/// being intepreted from.
		/// 
		/// </summary>
		private SolbevanJITNodeFactory nodeFactory;
		
		/// <summary> Allocates an interpreter with no reflection session; it starts with no
		/// current value, and the session and node factory stay null.
		/// </summary>
		internal SolbevanJITCSharpInterpreter()
		{
			// This constructor leaves reflect and nodeFactory null, so anything that reads them on
			// such an instance gets null.
			type = VARIABLE;
		}
		
		
		/// <summary> Allocates an interpreter for a given reflection session.
		/// 
		/// </summary>
		/// <param name="ilxjitreflect">the reflection session that the interpreter
		/// will be reading subject expressions and
		/// statements from.
		/// 
		/// </param>
		public SolbevanJITCSharpInterpreter(SolbevanJITReflect ilxjitreflect)
		{
			// reflect is assigned before the factory is fetched, so a null ilxjitreflect makes the
			// next line throw NullReferenceException and construction fails.
			reflect = ilxjitreflect;
			// The factory is read once here and cached, so later reads of nodeFactory do not go
			// back to the session.
			nodeFactory = reflect.GetNodeFactory();
			type = VARIABLE;
		}
		
		
		/// <summary> Returns the dynamic reflection session the interpreter is using.
		/// 
		/// </summary>
		/// <returns> the dynamic reflection session.
		/// </returns>
		public SolbevanJITReflect GetReflect()
		{
			// Returns null for an instance built with the parameterless constructor.
			return reflect;
		}
		
		
		public bool GetDefaultBoolean()
		{
			return false;
		}
		
		public byte GetDefaultByte()
		{
			return (byte) 0;
		}
		
		/// <summary> Returns the the default short value.
		/// 
		/// </summary>
		/// <returns>       short   0.
		/// </returns>
		public short GetDefaultShort()
		{
			return (short) 0;
		}
		
		/// <summary> Returns the default int value.
		/// 
		/// </summary>
		/// <returns>       int     0.
		/// </returns>
		public int GetDefaultInt()
		{
			return (int) 0;
		}
		
		/// <summary> Returns the default long value.
		/// 
		/// </summary>
		/// <returns> long    0.
		/// </returns>
		public long GetDefaultLong()
		{
			return (long) 0L;
		}
		
		/// <summary> Returns the default float value.
		/// 
		/// </summary>
		/// <returns>       float 0.
		/// </returns>
		public float GetDefaultFloat()
		{
			return (float) 0.0f;
		}
		
		/// <summary> Returns the default double value.
		/// 
		/// </summary>
		/// <returns>       double    0.
		/// </returns>
		public double GetDefaultDouble()
		{
			return (double) 0.0;
		}
		
		public char GetDefaultChar()
		{
			return '\u0000';
		}
		
		public sbyte GetDefaultSByte()
		{
			return (sbyte) 0;
		}
		
		public ushort GetDefaultUShort()
		{
			return (ushort) 0;
		}
		
		public uint GetDefaultUInt()
		{
			return (uint) 0;
		}
		
		public ulong GetDefaultULong()
		{
			return (ulong) 0;
		}
		
		public decimal GetDefaultDecimal()
		{
			return (decimal) 0;
		}
		
		/// <summary>
		/// Unlike the other defaults this is not a constant. Each call reads the local clock, so
		/// two calls can return different values.
		/// </summary>
		public System.DateTime GetDefaultDate()
		{
			return System.DateTime.Now;
		}
		
		/// <summary>
		/// For a byte argument, every value 0..255 fits short, int, long, float, double, ushort,
		/// uint, ulong and decimal. Those overloads return true without looking at the argument.
		/// </summary>
		public bool IsShort(byte i)
		{
			return true;
		}
		
		public bool IsInt(byte i)
		{
			return true;
		}
		
		public bool IsLong(byte i)
		{
			return true;
		}
		
		public bool IsFloat(byte i)
		{
			return true;
		}
		
		public bool IsDouble(byte i)
		{
			return true;
		}
		
		public bool IsChar(byte i)
		{
			try
			{
				Convert.ToChar(i);
				return true;
			}
			catch (System.OverflowException _unused)
			{
				return false;
			}
		}
		/// <summary>
		/// Convert.ToSByte throws OverflowException above 127, and the catch turns that into false.
		/// So 127 gives true and 128 gives false.
		/// </summary>
		public bool IsSByte(byte i)
		{
			try
			{
				Convert.ToSByte(i);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsUShort(byte i)
		{
			return true;
		}
		public bool IsUInt(byte i)
		{
			return true;
		}
		public bool IsULong(byte i)
		{
			return true;
		}
		public bool IsDecimal(byte i)
		{
			return true;
		}
		/// <summary>
		/// Every IsDate overload for a numeric or char argument returns false without inspecting
		/// the value, so no number is ever treated as a date.
		/// </summary>
		public bool IsDate(byte value)
		{
			return false;
		}
		/// <summary>
		/// A negative sbyte makes Convert.ToByte throw, so -1 gives false and 0..127 give true. The
		/// same test on negatives decides IsChar, IsUShort, IsUInt and IsULong for sbyte.
		/// </summary>
		public bool IsByte(sbyte ilxjitsbyte)
		{
			try
			{
				Convert.ToByte(ilxjitsbyte);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		/// <summary>
		/// Every sbyte value -128..127 fits short, int, long, float, double and decimal, so those
		/// overloads return true unconditionally.
		/// </summary>
		public bool IsShort(sbyte ilxjitsbyte)
		{
			return true;
		}
		public bool IsInt(sbyte ilxjitsbyte)
		{
			return true;
		}
		public bool IsLong(sbyte ilxjitsbyte)
		{
			return true;
		}
		public bool IsFloat(sbyte ilxjitsbyte)
		{
			return true;
		}
		public bool IsDouble(sbyte ilxjitsbyte)
		{
			return true;
		}
		public bool IsChar(sbyte ilxjitsbyte)
		{
			try
			{
				Convert.ToChar(ilxjitsbyte);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsUShort(sbyte ilxjitsbyte)
		{
			try
			{
				Convert.ToUInt16(ilxjitsbyte);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsUInt(sbyte ilxjitsbyte)
		{
			try
			{
				Convert.ToUInt32(ilxjitsbyte);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsULong(sbyte ilxjitsbyte)
		{
			try
			{
				Convert.ToUInt64(ilxjitsbyte);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsDecimal(sbyte ilxjitsbyte)
		{
			return true;
		}
		public bool IsDate(sbyte value)
		{
			return false;
		}
		/// <summary>
		/// Only 0..255 pass. For example 255 gives true, while 256 and -1 make Convert.ToByte throw
		/// and give false.
		/// </summary>
		public bool IsByte(short i)
		{
			try
			{
				Convert.ToByte(i);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsInt(short i)
		{
			return true;
		}
		public bool IsLong(short i)
		{
			return true;
		}
		public bool IsFloat(short i)
		{
			return true;
		}
		public bool IsDouble(short i)
		{
			return true;
		}
		/// <summary>
		/// Only negative shorts fail here, since every non-negative short lies inside the char
		/// range 0..65535.
		/// </summary>
		public bool IsChar(short i)
		{
			try
			{
				Convert.ToChar(i);
				return true;
			}
			catch (System.OverflowException _unused)
			{
				return false;
			}
		}
		/// <summary>
		/// Passes for -128..127; 128 or -129 throws and gives false.
		/// </summary>
		public bool IsSByte(short i)
		{
			try
			{
				Convert.ToSByte(i);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		/// <summary>
		/// The unsigned targets reject only negative input. -1 gives false for ushort, uint and
		/// ulong, and any value from 0 to 32767 gives true.
		/// </summary>
		public bool IsUShort(short i)
		{
			try
			{
				Convert.ToUInt16(i);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsUInt(short i)
		{
			try
			{
				Convert.ToUInt32(i);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsULong(short i)
		{
			try
			{
				Convert.ToUInt64(i);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsDecimal(short i)
		{
			return true;
		}
		public bool IsDate(short value)
		{
			return false;
		}
		/// <summary>
		/// 255 gives true, 256 gives false.
		/// </summary>
		public bool IsByte(ushort ilxjitushort)
		{
			try
			{
				Convert.ToByte(ilxjitushort);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		/// <summary>
		/// A ushort above 32767 overflows Int16, so 32767 gives true and 32768 gives false.
		/// </summary>
		public bool IsShort(ushort ilxjitushort)
		{
			try
			{
				Convert.ToInt16(ilxjitushort);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsInt(ushort ilxjitushort)
		{
			return true;
		}
		public bool IsLong(ushort ilxjitushort)
		{
			return true;
		}
		public bool IsFloat(ushort ilxjitushort)
		{
			return true;
		}
		public bool IsDouble(ushort ilxjitushort)
		{
			return true;
		}
		public bool IsChar(ushort ilxjitushort)
		{
			try
			{
				Convert.ToChar(ilxjitushort);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		/// <summary>
		/// Passes only for 0..127.
		/// </summary>
		public bool IsSByte(ushort ilxjitushort)
		{
			try
			{
				Convert.ToSByte(ilxjitushort);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsUInt(ushort ilxjitushort)
		{
			return true;
		}
		public bool IsULong(ushort ilxjitushort)
		{
			return true;
		}
		public bool IsDecimal(ushort ilxjitushort)
		{
			return true;
		}
		public bool IsDate(ushort value)
		{
			return false;
		}
		/// <summary>
		/// Same rule as the short overload: only 0..255 pass, and any other int is caught as
		/// overflow.
		/// </summary>
		public bool IsByte(int i)
		{
			try
			{
				Convert.ToByte(i);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		/// <summary>
		/// Passes for -32768..32767. 40000 gives false.
		/// </summary>
		public bool IsShort(int i)
		{
			try
			{
				Convert.ToInt16(i);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsLong(int i)
		{
			return true;
		}
		public bool IsFloat(int i)
		{
			try
			{
				Convert.ToSingle(i);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsDouble(int i)
		{
			return true;
		}
		/// <summary>
		/// Passes for 0..65535, the char range. 65536 and -1 give false.
		/// </summary>
		public bool IsChar(int i)
		{
			try
			{
				Convert.ToChar(i);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsSByte(int i)
		{
			try
			{
				Convert.ToSByte(i);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsUShort(int i)
		{
			try
			{
				Convert.ToUInt16(i);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		/// <summary>
		/// Any negative int gives false, and every non-negative int fits uint.
		/// </summary>
		public bool IsUInt(int i)
		{
			try
			{
				Convert.ToUInt32(i);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsULong(int i)
		{
			try
			{
				Convert.ToUInt64(i);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsDecimal(int i)
		{
			return true;
		}
		public bool IsDate(int value)
		{
			return false;
		}
		public bool IsByte(uint ilxjituint)
		{
			try
			{
				Convert.ToByte(ilxjituint);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsShort(uint ilxjituint)
		{
			try
			{
				Convert.ToInt16(ilxjituint);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		/// <summary>
		/// 2147483647 gives true and 2147483648 gives false, since the check is against
		/// int.MaxValue.
		/// </summary>
		public bool IsInt(uint ilxjituint)
		{
			try
			{
				Convert.ToInt32(ilxjituint);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsLong(uint ilxjituint)
		{
			try
			{
				Convert.ToInt64(ilxjituint);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsFloat(uint ilxjituint)
		{
			try
			{
				Convert.ToSingle(ilxjituint);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsDouble(uint ilxjituint)
		{
			try
			{
				Convert.ToDouble(ilxjituint);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsChar(uint ilxjituint)
		{
			try
			{
				Convert.ToChar(ilxjituint);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsSByte(uint ilxjituint)
		{
			try
			{
				Convert.ToSByte(ilxjituint);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsUShort(uint ilxjituint)
		{
			try
			{
				Convert.ToUInt16(ilxjituint);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsULong(uint ilxjituint)
		{
			return true;
		}
		public bool IsDecimal(uint ilxjituint)
		{
			return true;
		}
		public bool IsDate(uint value)
		{
			return false;
		}
		public bool IsByte(long l)
		{
			try
			{
				Convert.ToByte(l);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsShort(long l)
		{
			try
			{
				Convert.ToInt16(l);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		/// <summary>
		/// A long outside -2147483648..2147483647 gives false. For example 2147483648L fails.
		/// </summary>
		public bool IsInt(long l)
		{
			try
			{
				Convert.ToInt32(l);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsFloat(long l)
		{
			try
			{
				Convert.ToSingle(l);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsDouble(long l)
		{
			try
			{
				Convert.ToDouble(l);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsChar(long l)
		{
			try
			{
				Convert.ToChar(l);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsSByte(long l)
		{
			try
			{
				Convert.ToSByte(l);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsUShort(long l)
		{
			try
			{
				Convert.ToUInt16(l);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsUInt(long l)
		{
			try
			{
				Convert.ToUInt32(l);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		/// <summary>
		/// Only negative longs fail, because ulong covers every non-negative long.
		/// </summary>
		public bool IsULong(long l)
		{
			try
			{
				Convert.ToUInt64(l);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsDecimal(long l)
		{
			return true;
		}
		public bool IsDate(long value)
		{
			return false;
		}
		public bool IsByte(ulong l)
		{
			try
			{
				Convert.ToByte(l);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsShort(ulong l)
		{
			try
			{
				Convert.ToInt16(l);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsInt(ulong l)
		{
			try
			{
				Convert.ToInt32(l);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		/// <summary>
		/// Values above long.MaxValue fail. 9223372036854775808 gives false.
		/// </summary>
		public bool IsLong(ulong l)
		{
			try
			{
				Convert.ToInt64(l);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsFloat(ulong l)
		{
			try
			{
				Convert.ToSingle(l);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsDouble(ulong l)
		{
			try
			{
				Convert.ToDouble(l);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsChar(ulong l)
		{
			try
			{
				Convert.ToChar(l);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsSByte(ulong l)
		{
			
			try
			{
				Convert.ToSByte(l);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsUShort(ulong l)
		{
			try
			{
				Convert.ToUInt16(l);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsUInt(ulong l)
		{
			try
			{
				Convert.ToUInt32(l);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsDecimal(ulong ilxjitulong)
		{
			return true;
		}
		public bool IsDate(ulong value)
		{
			return false;
		}
		/// <summary>
		/// For float input Convert rounds to the nearest integer, ties to even, before the range
		/// test. So IsByte(255.4f) is true, IsByte(255.6f) is false, and a fractional 3.7f still
		/// counts as fitting. NaN fails every range comparison and gives false.
		/// </summary>
		public bool IsByte(float f)
		{
			try
			{
				Convert.ToByte(f);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsShort(float f)
		{
			try
			{
				Convert.ToInt16(f);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		/// <summary>
		/// 2147483520f gives true; 3e9f is beyond int range and gives false.
		/// </summary>
		public bool IsInt(float f)
		{
			try
			{
				Convert.ToInt32(f);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsLong(float f)
		{
			try
			{
				Convert.ToInt64(f);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsDouble(float f)
		{
			try
			{
				Convert.ToDouble(f);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsChar(float f)
		{
			try
			{
				Convert.ToChar(f);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsSByte(float f)
		{
			try
			{
				Convert.ToSByte(f);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		/// <summary>
		/// Because rounding happens first, -0.4f rounds to 0 and passes, while -0.6f rounds to -1
		/// and fails.
		/// </summary>
		public bool IsUShort(float f)
		{
			try
			{
				Convert.ToUInt16(f);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsUInt(float f)
		{
			try
			{
				Convert.ToUInt32(f);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsULong(float f)
		{
			try
			{
				Convert.ToUInt64(f);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		/// <summary>
		/// Convert.ToDecimal throws OverflowException for NaN, infinity and magnitudes beyond
		/// decimal's range of about 7.9e28. So 1e30f gives false and 1e20f gives true.
		/// </summary>
		public bool IsDecimal(float f)
		{
			try
			{
				Convert.ToDecimal(f);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsDate(float value)
		{
			return false;
		}
		/// <summary>
		/// double input follows the same round-then-check rule as float. IsByte(255.4) is true and
		/// IsByte(255.5) is false.
		/// </summary>
		public bool IsByte(double d)
		{
			try
			{
				Convert.ToByte(d);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsShort(double d)
		{
			try
			{
				Convert.ToInt16(d);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsInt(double d)
		{
			try
			{
				Convert.ToInt32(d);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsLong(double d)
		{
			try
			{
				Convert.ToInt64(d);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsFloat(double d)
		{
			try
			{
				Convert.ToSingle(d);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsChar(double d)
		{
			try
			{
				Convert.ToChar(d);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsSByte(double d)
		{
			try
			{
				Convert.ToSByte(d);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsUShort(double d)
		{
			try
			{
				Convert.ToUInt16(d);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsUInt(double d)
		{
			try
			{
				Convert.ToUInt32(d);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsULong(double d)
		{
			try
			{
				Convert.ToUInt64(d);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		/// <summary>
		/// As with float, NaN, infinity and magnitudes beyond about 7.9e28 give false.
		/// </summary>
		public bool IsDecimal(double d)
		{
			try
			{
				Convert.ToDecimal(d);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsDate(double value)
		{
			return false;
		}
		/// <summary>
		/// Decimal input is rounded to even before the range check. So 254.5m rounds to 254 and
		/// passes, and 255.5m rounds to 256 and fails.
		/// </summary>
		public bool IsByte(decimal ilxjitdecimal)
		{
			try
			{
				Convert.ToByte(ilxjitdecimal);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsShort(decimal ilxjitdecimal)
		{
			try
			{
				Convert.ToInt16(ilxjitdecimal);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsInt(decimal ilxjitdecimal)
		{
			try
			{
				Convert.ToInt32(ilxjitdecimal);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsLong(decimal ilxjitdecimal)
		{
			try
			{
				Convert.ToInt64(ilxjitdecimal);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsFloat(decimal ilxjitdecimal)
		{
			try
			{
				Convert.ToSingle(ilxjitdecimal);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsDouble(decimal ilxjitdecimal)
		{
			try
			{
				Convert.ToDouble(ilxjitdecimal);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsChar(decimal ilxjitdecimal)
		{
			try
			{
				Convert.ToChar(ilxjitdecimal);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsSByte(decimal ilxjitdecimal)
		{
			try
			{
				Convert.ToSByte(ilxjitdecimal);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsUShort(decimal ilxjitdecimal)
		{
			try
			{
				Convert.ToUInt16(ilxjitdecimal);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsUInt(decimal ilxjitdecimal)
		{
			try
			{
				Convert.ToUInt32(ilxjitdecimal);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsULong(decimal ilxjitdecimal)
		{
			try
			{
				Convert.ToUInt64(ilxjitdecimal);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsDate(decimal value)
		{
			return false;
		}
		public bool IsByte(char c)
		{
			try
			{
				Convert.ToByte(c);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsShort(char c)
		{
			try
			{
				Convert.ToInt16(c);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		/// <summary>
		/// Every char 0..65535 fits int, long, float, double and decimal, so these overloads return
		/// true unconditionally.
		/// </summary>
		public bool IsInt(char c)
		{
			return true;
		}
		public bool IsLong(char c)
		{
			return true;
		}
		public bool IsFloat(char c)
		{
			return true;
		}
		public bool IsDouble(char c)
		{
			return true;
		}
		/// <summary>
		/// Passes only for code points 0..127.
		/// </summary>
		public bool IsSByte(char c)
		{			
			try
			{
				Convert.ToSByte(c);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsUShort(char c)
		{
			try
			{
				Convert.ToUInt16(c);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsUInt(char c)
		{
			try
			{
				Convert.ToUInt32(c);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsULong(char c)
		{
			try
			{
				Convert.ToUInt64(c);
				return true;
			}
			catch (System.OverflowException overflow)
			{
				return false;
			}
		}
		public bool IsDecimal(char c)
		{
			return true;
		}
		public bool IsDate(char value)
		{
			return false;
		}
		/// <summary>
		/// Every Is overload taking a DateTime returns false without inspecting it. A date never
		/// counts as convertible to a number or char.
		/// </summary>
		public bool IsByte(System.DateTime c)
		{
			return false;
		}
		public bool IsShort(System.DateTime c)
		{
			return false;
		}
		public bool IsInt(System.DateTime c)
		{
			return false;
		}
		public bool IsLong(System.DateTime c)
		{
			return false;
		}
		public bool IsFloat(System.DateTime c)
		{
			return false;
		}
		public bool IsDouble(System.DateTime c)
		{
			return false;
		}
		public bool IsSByte(System.DateTime c)
		{
			return false;
		}
		public bool IsUShort(System.DateTime c)
		{
			return false;
		}
		public bool IsUInt(System.DateTime c)
		{
			return false;
		}
		public bool IsULong(System.DateTime c)
		{
			return false;
		}
		public bool IsDecimal(System.DateTime c)
		{
			return false;
		}
		public bool IsChar(System.DateTime value)
		{
			return false;
		}
		/// <summary>
		/// The Get methods convert with plain casts and never test the range. In the default
		/// unchecked context, out-of-range integer input keeps only the low bits of the target
		/// width. The Is overload for the same pair of types tells beforehand whether the result
		/// keeps the value. Byte-to-wider conversions like this one are exact.
		/// </summary>
		public short GetShort(byte i)
		{
			return (short) i;
		}
		public int GetInt(byte i)
		{
			return (int) i;
		}
		public long GetLong(byte i)
		{
			return (long) i;
		}
		public float GetFloat(byte i)
		{
			return (float) i;
		}
		public double GetDouble(byte i)
		{
			return (double) i;
		}
		public char GetChar(byte i)
		{
			return (char) i;
		}
		/// <summary>
		/// A byte above 127 wraps: 200 gives -56.
		/// </summary>
		public sbyte GetSByte(byte i)
		{
			return (sbyte) i;
		}
		public ushort GetUShort(byte i)
		{
			return (ushort) i;
		}
		public uint GetUInt(byte i)
		{
			return (uint) i;
		}
		public ulong GetULong(byte i)
		{
			return (ulong) i;
		}
		public decimal GetDecimal(byte i)
		{
			return (decimal) i;
		}
		/// <summary>
		/// Only the low 8 bits survive: 300 gives 44 and -1 gives 255.
		/// </summary>
		public byte GetByte(short i)
		{
			return (byte) i;
		}
		public int GetInt(short i)
		{
			return i;
		}
		public long GetLong(short i)
		{
			return (long) i;
		}
		public float GetFloat(short i)
		{
			return (float) i;
		}
		public double GetDouble(short i)
		{
			return (double) i;
		}
		public char GetChar(short i)
		{
			return (char) i;
		}
		public sbyte GetSByte(short i)
		{
			return (sbyte) i;
		}
		public ushort GetUShort(short i)
		{
			return (ushort) i;
		}
		/// <summary>
		/// A short is sign-extended before reinterpretation, so -1 gives 4294967295 here and
		/// 18446744073709551615 from GetULong.
		/// </summary>
		public uint GetUInt(short i)
		{
			return (uint) i;
		}
		public ulong GetULong(short i)
		{
			return (ulong) i;
		}
		public decimal GetDecimal(short i)
		{
			return (decimal) i;
		}
		/// <summary>
		/// Keeps the low 8 bits: 300 gives 44 and 256 gives 0.
		/// </summary>
		public byte GetByte(int i)
		{
			return (byte) i;
		}
		/// <summary>
		/// 70000 gives 4464, the low 16 bits.
		/// </summary>
		public short GetShort(int i)
		{
			return (short) i;
		}
		public long GetLong(int i)
		{
			return (long) i;
		}
		/// <summary>
		/// float keeps 24 bits of precision, so 16777217 comes back as 16777216.
		/// </summary>
		public float GetFloat(int i)
		{
			return (float) i;
		}
		public double GetDouble(int i)
		{
			return (double) i;
		}
		public char GetChar(int i)
		{
			return (char) i;
		}
		public sbyte GetSByte(int i)
		{
			return (sbyte) i;
		}
		public ushort GetUShort(int i)
		{
			return (ushort) i;
		}
		public uint GetUInt(int i)
		{
			return (uint) i;
		}
		public ulong GetULong(int i)
		{
			return (ulong) i;
		}
		public decimal GetDecimal(int i)
		{
			return (decimal) i;
		}
		public byte GetByte(long l)
		{
			return (byte) l;
		}
		public short GetShort(long l)
		{
			return (short) l;
		}
		/// <summary>
		/// Keeps the low 32 bits: 4294967297L gives 1.
		/// </summary>
		public int GetInt(long l)
		{
			return (int) l;
		}
		public float GetFloat(long l)
		{
			return (float) l;
		}
		/// <summary>
		/// Longs beyond 2^53 in magnitude are rounded to the nearest representable double.
		/// </summary>
		public double GetDouble(long l)
		{
			return (double) l;
		}
		public char GetChar(long l)
		{
			return (char) l;
		}
		public sbyte GetSByte(long l)
		{
			return (sbyte) l;
		}
		public ushort GetUShort(long l)
		{
			return (ushort) l;
		}
		public uint GetUInt(long l)
		{
			return (uint) l;
		}
		public ulong GetULong(long l)
		{
			return (ulong) l;
		}
		public decimal GetDecimal(long l)
		{
			return (decimal) l;
		}
		/// <summary>
		/// The float is first truncated toward zero to int, then cut to 8 bits. 300.7f becomes 300
		/// and then 44, and -2.9f becomes -2 and then 254.
		/// </summary>
		public byte GetByte(float f)
		{
			return (byte) (int) f;
		}
		public short GetShort(float f)
		{
			return (short) (int) f;
		}
		/// <summary>
		/// This truncates toward zero rather than rounding like the Is overloads. So 2.6f gives 2
		/// here, while Convert would have rounded it to 3.
		/// </summary>
		public int GetInt(float f)
		{
			return (int) f;
		}
		public long GetLong(float f)
		{
			return (long) f;
		}
		public double GetDouble(float f)
		{
			return (double) f;
		}
		public char GetChar(float f)
		{
			return (char) (int) f;
		}
		public sbyte GetSByte(float f)
		{
			return (sbyte) f;
		}
		public ushort GetUShort(float f)
		{
			return (ushort) f;
		}
		public uint GetUInt(float f)
		{
			return (uint) f;
		}
		public ulong GetULong(float f)
		{
			return (ulong) f;
		}
		/// <summary>
		/// Unlike the other Get methods, an explicit conversion to decimal throws OverflowException
		/// for NaN, infinity or out-of-range float even in an unchecked context.
		/// </summary>
		public decimal GetDecimal(float f)
		{
			return (decimal) f;
		}
		/// <summary>
		/// Same two-step path as the float overload: 300.7 truncates to 300 and ends as 44.
		/// </summary>
		public byte GetByte(double d)
		{
			return (byte) (int) d;
		}
		public short GetShort(double d)
		{
			return (short) (int) d;
		}
		public int GetInt(double d)
		{
			return (int) d;
		}
		public long GetLong(double d)
		{
			return (long) d;
		}
		public float GetFloat(double d)
		{
			return (float) d;
		}
		public char GetChar(double d)
		{
			return (char) (int) d;
		}
		public sbyte GetSByte(double d)
		{
			return (sbyte) d;
		}
		public ushort GetUShort(double d)
		{
			return (ushort) d;
		}
		public uint GetUInt(double d)
		{
			return (uint) d;
		}
		public ulong GetULong(double d)
		{
			return (ulong) d;
		}
		/// <summary>
		/// As with float, NaN, infinity or a magnitude beyond decimal's range throws
		/// OverflowException instead of wrapping.
		/// </summary>
		public decimal GetDecimal(double d)
		{
			return (decimal) d;
		}
		public byte GetByte(char c)
		{
			return (byte) c;
		}
		/// <summary>
		/// Code points above 32767 become negative: 40000 gives -25536.
		/// </summary>
		public short GetShort(char c)
		{
			return (short) c;
		}
		public int GetInt(char c)
		{
			return (int) c;
		}
		public long GetLong(char c)
		{
			return (long) c;
		}
		public float GetFloat(char c)
		{
			return (float) c;
		}
		public double GetDouble(char c)
		{
			return (double) c;
		}
		public sbyte GetSByte(char c)
		{
			return (sbyte) c;
		}
		public ushort GetUShort(char c)
		{
			return (ushort) c;
		}
		public uint GetUInt(char c)
		{
			return (uint) c;
		}
		public ulong GetULong(char c)
		{
			return (ulong) c;
		}
		public decimal GetDecimal(char c)
		{
			return (decimal) c;
		}
		/// <summary>
		/// A negative sbyte maps to the byte with the same bits: -1 gives 255 and -128 gives 128.
		/// </summary>
		public byte GetByte(sbyte ilxjitsbyte)
		{
			return (byte) ilxjitsbyte;
		}
		public short GetShort(sbyte ilxjitsbyte)
		{
			return (short) ilxjitsbyte;
		}
		public int GetInt(sbyte ilxjitsbyte)
		{
			return (int) ilxjitsbyte;
		}
		public long GetLong(sbyte ilxjitsbyte)
		{
			return (long) ilxjitsbyte;
		}
		public float GetFloat(sbyte ilxjitsbyte)
		{
			return (float) ilxjitsbyte;
		}
		public double GetDouble(sbyte ilxjitsbyte)
		{
			return (double) ilxjitsbyte;
		}
		public char GetChar(sbyte ilxjitsbyte)
		{
			return (char) ilxjitsbyte;
		}

		/// <summary>
		/// Negative input is sign-extended first. -1 gives 65535 here, 4294967295 from GetUInt and
		/// 18446744073709551615 from GetULong.
		/// </summary>
		public ushort GetUShort(sbyte ilxjitsbyte)
		{
			return (ushort) ilxjitsbyte;
		}
		public uint GetUInt(sbyte ilxjitsbyte)
		{
			return (uint) ilxjitsbyte;
		}
		public ulong GetULong(sbyte ilxjitsbyte)
		{
			return (ulong) ilxjitsbyte;
		}
		public decimal GetDecimal(sbyte ilxjitsbyte)
		{
			return (decimal) ilxjitsbyte;
		}
		/// <summary>
		/// Keeps the low 8 bits: 256 gives 0 and 511 gives 255.
		/// </summary>
		public byte GetByte(ushort ilxjitushort)
		{
			return (byte) ilxjitushort;
		}
		/// <summary>
		/// Values above 32767 become negative: 65535 gives -1.
		/// </summary>
		public short GetShort(ushort ilxjitushort){
			return (short) ilxjitushort;
		}
		public int GetInt(ushort ilxjitushort)
		{
			return (int) ilxjitushort;
		}
		public long GetLong(ushort ilxjitushort)
		{
			return (long) ilxjitushort;
		}
		public float GetFloat(ushort ilxjitushort)
		{
			return (float) ilxjitushort;
		}
		public double GetDouble(ushort ilxjitushort)
		{
			return (double) ilxjitushort;
		}
		public char GetChar(ushort ilxjitushort)
		{
			return (char) ilxjitushort;
		}
		public sbyte GetSByte(ushort ilxjitushort)
		{
			return (sbyte) ilxjitushort;
		}
		public uint GetUInt(ushort ilxjitushort)
		{
			return (uint) ilxjitushort;
		}
		public ulong GetULong(ushort ilxjitushort)
		{
			return (ulong) ilxjitushort;
		}
		public decimal GetDecimal(ushort ilxjitushort)
		{
			return (decimal) ilxjitushort;
		}
		public byte GetByte(uint ilxjituint)
		{
			return (byte) ilxjituint;
		}
		public short GetShort(uint ilxjituint)
		{
			return (short) ilxjituint;
		}
		/// <summary>
		/// Values above int.MaxValue become negative: 4294967295 gives -1.
		/// </summary>
		public int GetInt(uint ilxjituint)
		{
			return (int) ilxjituint;
		}
		public long GetLong(uint ilxjituint)
		{
			return (long) ilxjituint;
		}
		public float GetFloat(uint ilxjituint)
		{
			return (float) ilxjituint;
		}
		public double GetDouble(uint ilxjituint)
		{
			return (double) ilxjituint;
		}
		/// <summary>
		/// Only the low 16 bits become the char: 65601 gives 'A' (65).
		/// </summary>
		public char GetChar(uint ilxjituint)
		{
			return (char) ilxjituint;
		}
		public sbyte GetSByte(uint ilxjituint)
		{
			return (sbyte) ilxjituint;
		}
		public ushort GetUShort(uint ilxjituint)
		{
			return (ushort) ilxjituint;
		}
		public ulong GetULong(uint ilxjituint)
		{
			return (ulong) ilxjituint;
		}
		public decimal GetDecimal(uint ilxjituint)
		{
			return (decimal) ilxjituint;
		}
		/// <summary>
		/// Keeps the low 8 bits: 257 gives 1.
		/// </summary>
		public byte GetByte(ulong ilxjitulong)
		{
			return (byte) ilxjitulong;
		}
	}
}
