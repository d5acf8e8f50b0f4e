/*
 * Holds a program's data tables and moves them to and from a binary stream. The tables are type
 * names, constant objects, jump tables keyed by int, long, float, double, uint, ulong, decimal and
 * date values that map keys to int addresses, object hash jump tables, and tuple mappings. Read
 * fills every array field from a BinaryReader, and Write emits the same fields through a
 * BinaryWriter in the same fixed section order. The stream carries no section markers, so the two
 * orders must match exactly. Each array is an Int32 count followed by its items, and each table is
 * its own count-prefixed list of entries. Constant-object hash tables are initialised against this
 * instance while they are read, which depends on constantObjects being loaded earlier in the same
 * Read.
 */
using System.ComponentModel;
using System.IO;
using ILOG.CoreRuleEngine.Jit;
namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime
{
/// <summary>
/// Every data field is public and mutable, so callers may replace any array directly. Write reads
/// whatever each field holds at that moment, so every array field must be non-null before Write
/// runs or it throws NullReferenceException at the first null section.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public class IlrSEQRTProgramData
{
		//This class must stay unchanged from one version to another. It is a compatibility issue. It means it can not be modified even internally.

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQRTTypeName[] typeNames;

		/// <summary>
		/// Only System.String and boxed System.DateTime values survive a round trip.
		/// WriteConstantObject throws NotSupportedException for any other type, including a null
		/// element, because neither of its type tests matches null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Object[] constantObjects;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public const int ILLEGAL_CONSTANT = 0;
    /// <summary>
    /// Each constant object in the stream starts with one of these tags as an Int32 and is followed
    /// by its payload, so a string constant begins with the 4-byte value 1.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public const int STRING_CONSTANT = 1;
    /// <summary>
    /// A date constant stores a single Int64 after the tag, holding DateTime.Ticks divided by
    /// 10000, which is whole milliseconds since DateTime's zero point.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public const int DATE_CONSTANT = 2;

	  /// <summary>
	  /// Each int jump table holds an int offset, a size, and size addresses stored by index. In
	  /// the stream it takes 8 + 4×size bytes.
	  /// </summary>
	  [EditorBrowsable(EditorBrowsableState.Never)]
	  public IlrSEQRTIntJumpTable[] intJumpTables;
	  /// <summary>
	  /// Each int binary jump table is a list of (value, address) pairs, 8 bytes per pair in the
	  /// stream.
	  /// </summary>
	  [EditorBrowsable(EditorBrowsableState.Never)]
	  public IlrSEQRTIntBinaryJumpTable[] intBinaryJumpTables;
	  /// <summary>
	  /// Each int min-max table entry is a range with minOpen and maxOpen flags on its bounds and
	  /// one address, 14 bytes in the stream (1 + 4 + 4 + 1 + 4).
	  /// </summary>
	  [EditorBrowsable(EditorBrowsableState.Never)]
	  public IlrSEQRTIntMinMaxBinaryJumpTable[] intMinMaxBinaryJumpTables;
	  /// <summary>
	  /// Each int enum table entry groups several int values under one shared address. The stream
	  /// stores the value count and the address before the values themselves.
	  /// </summary>
	  [EditorBrowsable(EditorBrowsableState.Never)]
	  public IlrSEQRTIntEnumBinaryJumpTable[] intEnumBinaryJumpTables;

	  /// <summary>
	  /// The long tables use the same four layouts as the int ones, but keys, offsets and bounds
	  /// are Int64. Sizes, counts and addresses stay Int32.
	  /// </summary>
	  [EditorBrowsable(EditorBrowsableState.Never)]
	  public IlrSEQRTLongJumpTable[] longJumpTables;
	  [EditorBrowsable(EditorBrowsableState.Never)]
	  public IlrSEQRTLongBinaryJumpTable[] longBinaryJumpTables;
	  [EditorBrowsable(EditorBrowsableState.Never)]
	  public IlrSEQRTLongMinMaxBinaryJumpTable[] longMinMaxBinaryJumpTables;
	  [EditorBrowsable(EditorBrowsableState.Never)]
	  public IlrSEQRTLongEnumBinaryJumpTable[] longEnumBinaryJumpTables;

	  /// <summary>
	  /// The float tables mirror the int layouts with 4-byte IEEE single keys, so a float entry has
	  /// the same byte size as its int counterpart.
	  /// </summary>
	  [EditorBrowsable(EditorBrowsableState.Never)]
	  public IlrSEQRTFloatJumpTable[] floatJumpTables;
	  [EditorBrowsable(EditorBrowsableState.Never)]
	  public IlrSEQRTFloatBinaryJumpTable[] floatBinaryJumpTables;
	  [EditorBrowsable(EditorBrowsableState.Never)]
	  public IlrSEQRTFloatMinMaxBinaryJumpTable[] floatMinMaxBinaryJumpTables;
	  [EditorBrowsable(EditorBrowsableState.Never)]
	  public IlrSEQRTFloatEnumBinaryJumpTable[] floatEnumBinaryJumpTables;

	  /// <summary>
	  /// The double tables mirror the long layouts in byte size, because each key, offset or bound
	  /// is an 8-byte IEEE double.
	  /// </summary>
	  [EditorBrowsable(EditorBrowsableState.Never)]
	  public IlrSEQRTDoubleJumpTable[] doubleJumpTables;
	  [EditorBrowsable(EditorBrowsableState.Never)]
	  public IlrSEQRTDoubleBinaryJumpTable[] doubleBinaryJumpTables;
	  [EditorBrowsable(EditorBrowsableState.Never)]
	  public IlrSEQRTDoubleMinMaxBinaryJumpTable[] doubleMinMaxBinaryJumpTables;
	  [EditorBrowsable(EditorBrowsableState.Never)]
	  public IlrSEQRTDoubleEnumBinaryJumpTable[] doubleEnumBinaryJumpTables;

    /// <summary>
    /// The uint tables store their keys through the ReadUInt and WriteUInt helpers rather than the
    /// BinaryReader primitives. Sizes, counts and addresses still use plain Int32.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTUIntJumpTable[] uintJumpTables;
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTUIntBinaryJumpTable[] uintBinaryJumpTables;
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTUIntMinMaxBinaryJumpTable[] uintMinMaxBinaryJumpTables;
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTUIntEnumBinaryJumpTable[] uintEnumBinaryJumpTables;

    /// <summary>
    /// The ulong tables route every key through ReadULong and WriteULong, while the surrounding
    /// counts and addresses stay Int32.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTULongJumpTable[] ulongJumpTables;
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTULongBinaryJumpTable[] ulongBinaryJumpTables;
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTULongMinMaxBinaryJumpTable[] ulongMinMaxBinaryJumpTables;
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTULongEnumBinaryJumpTable[] ulongEnumBinaryJumpTables;

    /// <summary>
    /// Decimal and date jump tables are declared here, apart from their binary, min-max and enum
    /// siblings below. The stream order is set by Read and Write, not by field order: all four
    /// decimal sections come before all four date sections.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTDecimalJumpTable[] decimalJumpTables;
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTDateJumpTable[] dateJumpTables;

    /// <summary>
    /// Decimal binary, min-max and enum tables store every decimal key through ReadDecimal and
    /// WriteDecimal.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTDecimalBinaryJumpTable[] decimalBinaryJumpTables;
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTDecimalMinMaxBinaryJumpTable[] decimalMinMaxBinaryJumpTables;
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTDecimalEnumBinaryJumpTable[] decimalEnumBinaryJumpTables;

    /// <summary>
    /// Date binary, min-max and enum tables store every DateTime key through ReadDate and
    /// WriteDate. Date constants in constantObjects use a different path: an Int64 of Ticks/10000.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTDateBinaryJumpTable[] dateBinaryJumpTables;
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTDateMinMaxBinaryJumpTable[] dateMinMaxBinaryJumpTables;
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTDateEnumBinaryJumpTable[] dateEnumBinaryJumpTables;

    /// <summary>
    /// Each object hash jump table is a list of (objectId, jumpAddress) Int32 pairs.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTObjectHashJumpTable[] objectHashJumpTables;
    /// <summary>
    /// Each constant-object hash jump table is a list of (constantId, jumpAddress) Int32 pairs.
    /// Each table's Initialize receives this whole instance, so the table can depend on the other
    /// fields loaded here.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTConstantObjectHashJumpTable[] constantObjectHashJumpTables;
	  /// <summary>
	  /// A jagged array whose rows may differ in length. In the stream it is a row count, then for
	  /// each row its length followed by its Int32 values.
	  /// </summary>
	  [EditorBrowsable(EditorBrowsableState.Never)]
	  public System.Int32[][] tupleMappings;

    /// <summary>
    /// Leaves every array field null, so an instance built this way must be filled by Read or by
    /// direct assignment before Write or InitializeConstantObjectHashJumpTables is called.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTProgramData()
    {
        constantObjectHashJumpTables = null;
        objectHashJumpTables = null;
        dateEnumBinaryJumpTables = null;
        dateMinMaxBinaryJumpTables = null;
        dateBinaryJumpTables = null;
        decimalEnumBinaryJumpTables = null;
        decimalMinMaxBinaryJumpTables = null;
        decimalBinaryJumpTables = null;
        dateJumpTables = null;
        decimalJumpTables = null;
        ulongEnumBinaryJumpTables = null;
        ulongMinMaxBinaryJumpTables = null;
        ulongBinaryJumpTables = null;
        ulongJumpTables = null;
        uintEnumBinaryJumpTables = null;
        uintMinMaxBinaryJumpTables = null;
        uintBinaryJumpTables = null;
        uintJumpTables = null;
        doubleEnumBinaryJumpTables = null;
        doubleMinMaxBinaryJumpTables = null;
        doubleBinaryJumpTables = null;
        doubleJumpTables = null;
        floatEnumBinaryJumpTables = null;
        floatMinMaxBinaryJumpTables = null;
        floatBinaryJumpTables = null;
        floatJumpTables = null;
        longEnumBinaryJumpTables = null;
        longMinMaxBinaryJumpTables = null;
        longBinaryJumpTables = null;
        longJumpTables = null;
        intEnumBinaryJumpTables = null;
        intMinMaxBinaryJumpTables = null;
        intBinaryJumpTables = null;
        intJumpTables = null;
        constantObjects = null;
        typeNames = null;
    }

    /// <summary>
    /// Runs the parameterless constructor first and then Read. A truncated stream therefore
    /// surfaces as the BinaryReader's EndOfStreamException, and no partly built instance is
    /// returned.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrSEQRTProgramData(System.IO.BinaryReader input) : this() { Read(input); }

		// Initialization of the hash jump tables for constant objects. This function must be called
    // after all the constant objects have been loaded.
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void InitializeConstantObjectHashJumpTables()
    {
	    // This throws NullReferenceException if the array is still null, which is the case after
	    // the parameterless constructor and before Read or assignment. An empty array makes the
	    // loop do nothing.
	    int length = constantObjectHashJumpTables.Length;
	    for (int i = 0; i < length; i++)
	    {
		    // ReadConstantObjectHashJumpTable already calls Initialize(this) on each table during
		    // Read. Calling this method afterwards runs Initialize again on every table, now with
		    // the constants present in their final state.
		    IlrSEQRTConstantObjectHashJumpTable table = constantObjectHashJumpTables[i];
		    table.Initialize(this);
	    }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void Read(BinaryReader input) {
	    // Type names come first. Every other section is located only by how many bytes the earlier
	    // sections consumed, so a mismatch in any section shifts all the ones after it.
	    ReadTypeNames(input);
	    // Constant objects must be read before the object tables at ReadObjectTables, because each
	    // constant-object hash table calls Initialize(this) as soon as it is read. That order
	    // makes the loaded constants visible at that point.
	    ReadConstantObjects(input);
	    ReadIntTables(input);
	    ReadLongTables(input);
	    ReadFloatTables(input);
	    ReadDoubleTables(input);
      // The uint, ulong, decimal and date sections come after double. This order must match Write
      // below, not the order in which the fields are declared.
      ReadUIntTables(input); 
      ReadULongTables(input); 
      ReadDecimalTables(input); 
      ReadDateTables(input); 
	    // Object tables come after every keyed table. Within this step, plain object hash tables
	    // come before constant-object hash tables.
	    ReadObjectTables(input);
	    // Tuple mappings close the stream, so this is the only section whose trailing bytes are
	    // never followed by another section.
	    ReadTupleMappings(input);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void Write(BinaryWriter output) {
	    // Each Write step mirrors the Read step at the same position. Reordering, adding or
	    // dropping a step on only one side misaligns every section after it when the stream is
	    // read back.
	    WriteTypeNames(output);
	    WriteConstantObjects(output);
	    WriteIntTables(output);
	    WriteLongTables(output);
	    WriteFloatTables(output);
	    WriteDoubleTables(output);
      // The uint, ulong, decimal and date sections go out in the same relative order that Read
      // expects them.
      WriteUIntTables(output);
      WriteULongTables(output);
      WriteDecimalTables(output);
      WriteDateTables(output);
	    // Object hash tables are written before constant-object hash tables, matching
	    // ReadObjectTables.
	    WriteObjectTables(output);
	    WriteTupleMappings(output);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static System.UInt32 ReadUInt(BinaryReader input)
    {
      throw new SolbevanJITCSharpException();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static System.UInt64 ReadULong(BinaryReader input)
    {
      throw new SolbevanJITCSharpException();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static System.Decimal ReadDecimal(BinaryReader input)
    {
      throw new SolbevanJITCSharpException();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static System.DateTime ReadDate(BinaryReader input)
    {
      throw new SolbevanJITCSharpException();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static void WriteULong(System.UInt64 value_ren, BinaryWriter output)
    {
      throw new SolbevanJITCSharpException();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static void WriteUInt(System.UInt32 value_ren, BinaryWriter output)
    {
      throw new SolbevanJITCSharpException();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static void WriteDecimal(System.Decimal value_ren, BinaryWriter output)
    {
      throw new SolbevanJITCSharpException();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static void WriteDate(System.DateTime value_ren, BinaryWriter output)
    {
      throw new SolbevanJITCSharpException();
    }

		/// <summary>
		/// The type-name array is replaced by a new one sized from the stream. A negative count
		/// makes the array allocation throw OverflowException, and a count of 0 yields an empty
		/// array.
		/// </summary>
		void ReadTypeNames(BinaryReader input) {
				int size = input.ReadInt32();
				typeNames = new IlrSEQRTTypeName[size];
				for (int i = 0; i < size; i++) {
						// Each type name reads its own bytes through IlrSEQRTTypeName.Read, so
						// that method and IlrSEQRTTypeName.Write must consume and produce the same
						// layout.
						IlrSEQRTTypeName typeName = ReadTypeName(input);
						typeNames[i] = typeName;
				}
		  }

		  IlrSEQRTTypeName ReadTypeName(BinaryReader input)
		  {
        // A fresh IlrSEQRTTypeName is created for each slot, so no two entries of typeNames share
        // an instance.
        IlrSEQRTTypeName result = new IlrSEQRTTypeName();
        result.Read(input);
        return result;
		  }

		void WriteTypeNames(BinaryWriter output) {
			// The count written is the array length. A null element makes typeName.Write throw
			// before anything is written for that slot.
			int size = typeNames.Length;
			output.Write(size);
			for (int i = 0; i < size; i++) {
				IlrSEQRTTypeName typeName = typeNames[i];
				WriteTypeName(typeName, output);
			}
		}

		  void WriteTypeName(IlrSEQRTTypeName typeName, BinaryWriter output)
		  {
			  typeName.Write(output);
		  }

		void ReadConstantObjects(BinaryReader input) {
			// The constant count is an Int32, and each constant that follows carries its own tag.
			// Variable-length string payloads are therefore fine, because the reader never needs
			// the total byte size up front.
			int size = input.ReadInt32();
			constantObjects = new System.Object[size];
			for (int i = 0; i < size; i++)
			{
				System.Object constantObject = ReadConstantObject(input);
				constantObjects[i] = constantObject;
			}
		}

		System.Object ReadConstantObject(BinaryReader input)
		{
			// The tag chooses how the rest of this constant is decoded. It must be one of the
			// values written by WriteConstantObject.
			int typeConstantId = input.ReadInt32();
			switch (typeConstantId)
			{
        // The string payload format belongs to IlrSEQRTCSharpUtil.ReadString, which must stay
        // paired with IlrSEQRTCSharpUtil.WriteString at the write side.
        case STRING_CONSTANT: return IlrSEQRTCSharpUtil.ReadString(input); 
        case DATE_CONSTANT:
          {
            // nano is a count of 10000-tick units, which are milliseconds, because DateTime ticks
            // are 100 ns each.
            long nano = input.ReadInt64();
            // Scaling by 10000 turns milliseconds back into ticks. For example, nano 1234 becomes
            // 12,340,000 ticks. A stored value whose ticks fall outside DateTime's range makes the
            // DateTime constructor throw ArgumentOutOfRangeException.
            System.DateTime date = new System.DateTime(nano * 10000);
            return date;
          }
				// Any other tag, including ILLEGAL_CONSTANT (0), throws NotSupportedException,
				// which ends the whole Read.
				default: throw new System.NotSupportedException();
			}
		}

		void WriteConstantObjects(BinaryWriter output) {
			// Each element is written with its own tag. Elements may be mixed strings and dates in
			// any order, and the reader restores them in the same order.
			int size = constantObjects.Length;
			output.Write(size);
			for (int i = 0; i < size; i++)
			{
				System.Object constantObject = constantObjects[i];
				WriteConstantObject(constantObject, output);
			}
		}

		void WriteConstantObject(System.Object obj, BinaryWriter output) {
			// The string test comes first. The two accepted types cannot overlap, so the order of
			// the two tests does not change which branch a value takes.
			if (obj is System.String) 
			{
				System.String s = (System.String)obj;
				// The tag goes out before the payload, because ReadConstantObject reads the tag
				// first to choose a decoder.
				output.Write(STRING_CONSTANT);
				IlrSEQRTCSharpUtil.WriteString(s, output);
				return;
			}
			// A DateTime reaches here boxed as object. The is-test and unboxing cast below recover
			// the value.
			if (obj is System.DateTime) 
			{
				System.DateTime date = (System.DateTime)obj;
        // Integer division drops sub-millisecond ticks. For example, Ticks 12,345,678 gives nano
        // 1234, which reads back as 12,340,000 ticks, so a date constant round-trips only to the
        // millisecond.
        long nano = date.Ticks / 10000;
				output.Write(DATE_CONSTANT);
				output.Write(nano);
				return;
			}
			// Every other type, and null, ends here with NotSupportedException. Anything already
			// written for earlier constants remains in the output.
			throw new System.NotSupportedException();
		}

		void ReadIntTables(BinaryReader input)
		{
			// The int group always holds four sections in this order: plain jump tables, binary,
			// min-max, then enum. WriteIntTables emits them in the same order.
			ReadIntJumpTables(input);
			ReadIntBinaryJumpTables(input);
			ReadIntMinMaxBinaryJumpTables(input);
      ReadIntEnumBinaryJumpTables(input);
		}

		void ReadIntJumpTables(BinaryReader input)
		{
			// A table-count prefix precedes each table kind. Zero tables still cost those 4 bytes,
			// so the reader always knows where the next kind starts.
			int length = input.ReadInt32();
			intJumpTables = new IlrSEQRTIntJumpTable[length];
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTIntJumpTable table = ReadIntJumpTable(input);
				intJumpTables[i] = table;
			}
		}

		void ReadIntBinaryJumpTables(BinaryReader input)
		{
			int length = input.ReadInt32();
			// The array is sized from the count before any table is read, so every slot is filled
			// in order from index 0.
			intBinaryJumpTables = new IlrSEQRTIntBinaryJumpTable[length];
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTIntBinaryJumpTable table = ReadIntBinaryJumpTable(input);
				intBinaryJumpTables[i] = table;
			}
		}

		void ReadIntMinMaxBinaryJumpTables(BinaryReader input)
		{
			int length = input.ReadInt32();
			// Like the other readers, this replaces the field with a new array on each Read
			// instead of appending, so reading twice keeps only the second stream's tables.
			intMinMaxBinaryJumpTables = new IlrSEQRTIntMinMaxBinaryJumpTable[length];
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTIntMinMaxBinaryJumpTable table = ReadIntMinMaxBinaryJumpTable(input);
				intMinMaxBinaryJumpTables[i] = table;
			}
		}

		void ReadIntEnumBinaryJumpTables(BinaryReader input)
		{
			int length = input.ReadInt32();
			// The enum tables are the last int section, and ReadLongTables starts immediately
			// after them.
			intEnumBinaryJumpTables = new IlrSEQRTIntEnumBinaryJumpTable[length];
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTIntEnumBinaryJumpTable table = ReadIntEnumBinaryJumpTable(input);
				intEnumBinaryJumpTables[i] = table;
			}
		}

		IlrSEQRTIntJumpTable ReadIntJumpTable(BinaryReader input)
		{
			// Layout: Int32 offset, Int32 size, then size Int32 addresses. For example, size 3
			// takes 4 + 4 + 12 = 20 bytes.
			int offset = input.ReadInt32();
			int size = input.ReadInt32();
			// The table is created with its size before the addresses are read, so Set(i, address)
			// fills slots 0 to size−1 in stream order.
			IlrSEQRTIntJumpTable table = new IlrSEQRTIntJumpTable(offset, size);
			for (int i = 0; i < size; i++) 
			{
				int address = input.ReadInt32();
				table.Set(i, address);
			}
			return table;
		}

		IlrSEQRTIntBinaryJumpTable ReadIntBinaryJumpTable(BinaryReader input)
		{
			// Layout: an Int32 entry count, then each entry as an Int32 value followed by an Int32
			// address. For example, 5 entries take 4 + 5×8 = 44 bytes.
			int length = input.ReadInt32();
			IlrSEQRTIntBinaryJumpTable table = new IlrSEQRTIntBinaryJumpTable(length);
			for (int i = 0; i < length; i++) 
			{
				int value_ren = input.ReadInt32();
				int address = input.ReadInt32();
				// Entries are stored at their stream index. Any ordering the binary lookup relies
				// on comes from the order in which they were written.
				table.Set(i, value_ren, address);
			}
			return table;
		}

		IlrSEQRTIntMinMaxBinaryJumpTable ReadIntMinMaxBinaryJumpTable(BinaryReader input)
		{
			// Layout per entry: bool minOpen, Int32 min, Int32 max, bool maxOpen, Int32 address,
			// which is 14 bytes. BinaryWriter writes a bool as a single byte.
			int length = input.ReadInt32();
			IlrSEQRTIntMinMaxBinaryJumpTable table = new IlrSEQRTIntMinMaxBinaryJumpTable(length);
			for (int i = 0; i < length; i++) 
			{
				bool minOpen = input.ReadBoolean();
				int min = input.ReadInt32();
				int max = input.ReadInt32();
				bool maxOpen = input.ReadBoolean();
				int address = input.ReadInt32();
				// The five fields must be read in exactly the order WriteIntMinMaxBinaryJumpTable
				// writes them. Swapping min and max, or the two flags, would silently store wrong
				// ranges rather than fail.
				table.Set(i, minOpen, min, max, maxOpen, address);
			}
			return table;
		}

		IlrSEQRTIntEnumBinaryJumpTable ReadIntEnumBinaryJumpTable(BinaryReader input)
		{
			// Layout per entry: an Int32 value count, an Int32 address, then that many Int32
			// values. For example, an entry with 3 values takes 4 + 4 + 12 = 20 bytes.
			int size = input.ReadInt32();
			IlrSEQRTIntEnumBinaryJumpTable table = new IlrSEQRTIntEnumBinaryJumpTable(size);
			for (int i = 0; i < size; i++) 
			{
				int elements = input.ReadInt32();
				int address = input.ReadInt32();
				// Add receives the count and address before the values are read and returns the
				// entry, so the inner loop can fill it in place.
				IlrSEQRTIntEnumBinaryJumpTable.Element entry = table.Add(elements, address);
				// An entry with a count of 0 reads no values but still keeps its address.
				for (int j = 0; j < elements; j++) 
				{
					int element = input.ReadInt32();
					entry.Add(element);
				}
			}
			return table;
		}

		void WriteIntTables(BinaryWriter output)
		{
			// The order here must match ReadIntTables exactly: plain, binary, min-max, enum.
			WriteIntJumpTables(output);
			WriteIntBinaryJumpTables(output);
			WriteIntMinMaxBinaryJumpTables(output);
      WriteIntEnumBinaryJumpTables(output);
		}

		void WriteIntJumpTables(BinaryWriter output)
		{
			// This throws NullReferenceException if intJumpTables was never set. An empty array
			// writes just the 4-byte count 0.
			int length = intJumpTables.Length;
			output.Write(length);
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTIntJumpTable table = intJumpTables[i];
				WriteIntJumpTable(table, output);
			}
		}

		void WriteIntBinaryJumpTables(BinaryWriter output)
		{
			// Each table kind is written as its own count-prefixed block, which
			// ReadIntBinaryJumpTables reads back one to one.
			int length = intBinaryJumpTables.Length;
			output.Write(length);
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTIntBinaryJumpTable table = intBinaryJumpTables[i];
				WriteIntBinaryJumpTable(table, output);
			}
		}

		void WriteIntMinMaxBinaryJumpTables(BinaryWriter output)
		{
			int length = intMinMaxBinaryJumpTables.Length;
			output.Write(length);
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTIntMinMaxBinaryJumpTable table = intMinMaxBinaryJumpTables[i];
				WriteIntMinMaxBinaryJumpTable(table, output);
			}
		}

		void WriteIntEnumBinaryJumpTables(BinaryWriter output)
		{
			int length = intEnumBinaryJumpTables.Length;
			output.Write(length);
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTIntEnumBinaryJumpTable table = intEnumBinaryJumpTables[i];
				WriteIntEnumBinaryJumpTable(table, output);
			}
		}

		void WriteIntJumpTable(IlrSEQRTIntJumpTable table, BinaryWriter output)
		{
			// The offset is written before the size, matching ReadIntJumpTable. Only Size()
			// addresses are written, fetched by index through Get.
			int offset = table.GetOffset();
			int size = table.Size();
			output.Write(offset);
			output.Write(size);
			for (int i = 0; i < size; i++) 
			{
				int address = table.Get(i);
				output.Write(address);
			}
		}

		void WriteIntBinaryJumpTable(IlrSEQRTIntBinaryJumpTable table, BinaryWriter output)
		{
			// Each element's value_ren is written before its address, the same order in which
			// ReadIntBinaryJumpTable passes them to Set.
			int length = table.Size();
			output.Write(length);
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTIntBinaryJumpTable.Element element = table.Get(i);
				int value_ren = element.value_ren;
				int address = element.address;
				output.Write(value_ren);
				output.Write(address);
			}
		}

		void WriteIntMinMaxBinaryJumpTable(IlrSEQRTIntMinMaxBinaryJumpTable table, BinaryWriter output)
		{
			// Size() becomes the count the reader passes to the table constructor.
			int length = table.Size();
			output.Write(length);
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTIntMinMaxBinaryJumpTable.Element element = table.Get(i);
				bool minOpen = element.minOpen;
				int min = element.min;
				int max = element.max;
				bool maxOpen = element.maxOpen;
				int address = element.address;
				// BinaryWriter chooses the overload from the static type of each local, so the
				// bools take 1 byte and the ints 4. Changing a local's declared type would change
				// the byte layout.
				output.Write(minOpen);
				output.Write(min);
				output.Write(max);
				output.Write(maxOpen);
				output.Write(address);
			}
		}

		void WriteIntEnumBinaryJumpTable(IlrSEQRTIntEnumBinaryJumpTable table, BinaryWriter output)
		{
			// The entry count here is the number of groups, and each group then gets its own
			// element count.
			int size = table.Size();
			output.Write(size);
			for (int i = 0; i < size; i++) 
			{
				IlrSEQRTIntEnumBinaryJumpTable.Element entry = table.Get(i);
				int elements = entry.Size();
				// The element count and address go out before the elements, because
				// ReadIntEnumBinaryJumpTable needs both to call Add before reading any values.
				output.Write(elements);
				output.Write(entry.GetAddress());
				for (int j = 0; j < elements; j++)
				{
					int element = entry.Get(j);
					output.Write(element);
				}
			}
		}

		void ReadLongTables(BinaryReader input)
		{
			// The long group repeats the four-section order of the int group. The long sections
			// follow the int sections directly in the stream.
			ReadLongJumpTables(input);
			ReadLongBinaryJumpTables(input);
			ReadLongMinMaxBinaryJumpTables(input);
      ReadLongEnumBinaryJumpTables(input);
		}

		void ReadLongJumpTables(BinaryReader input)
		{
			// The count prefix is still an Int32 even though the table keys are longs.
			int length = input.ReadInt32();
			longJumpTables = new IlrSEQRTLongJumpTable[length];
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTLongJumpTable table = ReadLongJumpTable(input);
				longJumpTables[i] = table;
			}
		}

		void ReadLongBinaryJumpTables(BinaryReader input)
		{
			int length = input.ReadInt32();
			longBinaryJumpTables = new IlrSEQRTLongBinaryJumpTable[length];
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTLongBinaryJumpTable table = ReadLongBinaryJumpTable(input);
				longBinaryJumpTables[i] = table;
			}
		}

		void ReadLongMinMaxBinaryJumpTables(BinaryReader input)
		{
			int length = input.ReadInt32();
			longMinMaxBinaryJumpTables = new IlrSEQRTLongMinMaxBinaryJumpTable[length];
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTLongMinMaxBinaryJumpTable table = ReadLongMinMaxBinaryJumpTable(input);
				longMinMaxBinaryJumpTables[i] = table;
			}
		}

		void ReadLongEnumBinaryJumpTables(BinaryReader input)
		{
			int length = input.ReadInt32();
			longEnumBinaryJumpTables = new IlrSEQRTLongEnumBinaryJumpTable[length];
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTLongEnumBinaryJumpTable table = ReadLongEnumBinaryJumpTable(input);
				longEnumBinaryJumpTables[i] = table;
			}
		}

		IlrSEQRTLongJumpTable ReadLongJumpTable(BinaryReader input)
		{
			// Only the offset is widened to Int64. Size and addresses stay Int32, so size 2 takes
			// 8 + 4 + 8 = 20 bytes.
			long offset = input.ReadInt64();
			int size = input.ReadInt32();
			IlrSEQRTLongJumpTable table = new IlrSEQRTLongJumpTable(offset, size);
			for (int i = 0; i < size; i++) 
			{
				int address = input.ReadInt32();
				table.Set(i, address);
			}
			return table;
		}

		IlrSEQRTLongBinaryJumpTable ReadLongBinaryJumpTable(BinaryReader input)
		{
			// Each entry is an Int64 value followed by an Int32 address, 12 bytes. For example, 3
			// entries take 4 + 36 = 40 bytes.
			int length = input.ReadInt32();
			IlrSEQRTLongBinaryJumpTable table = new IlrSEQRTLongBinaryJumpTable(length);
			for (int i = 0; i < length; i++) 
			{
				long value_ren = input.ReadInt64();
				int address = input.ReadInt32();
				table.Set(i, value_ren, address);
			}
			return table;
		}

		IlrSEQRTLongMinMaxBinaryJumpTable ReadLongMinMaxBinaryJumpTable(BinaryReader input)
		{
			// Each entry is bool, Int64 min, Int64 max, bool, Int32 address, which is 22 bytes.
			int length = input.ReadInt32();
			IlrSEQRTLongMinMaxBinaryJumpTable table = new IlrSEQRTLongMinMaxBinaryJumpTable(length);
			for (int i = 0; i < length; i++) 
			{
				bool minOpen = input.ReadBoolean();
				long min = input.ReadInt64();
				long max = input.ReadInt64();
				bool maxOpen = input.ReadBoolean();
				int address = input.ReadInt32();
				table.Set(i, minOpen, min, max, maxOpen, address);
			}
			return table;
		}

		IlrSEQRTLongEnumBinaryJumpTable ReadLongEnumBinaryJumpTable(BinaryReader input)
		{
			// The element count and address are Int32, and each grouped value is an Int64 read
			// with ReadInt64.
			int size = input.ReadInt32();
			IlrSEQRTLongEnumBinaryJumpTable table = new IlrSEQRTLongEnumBinaryJumpTable(size);
			for (int i = 0; i < size; i++) 
			{
				int elements = input.ReadInt32();
				int address = input.ReadInt32();
				IlrSEQRTLongEnumBinaryJumpTable.Element entry = table.Add(elements, address);
				for (int j = 0; j < elements; j++) 
				{
					long element = input.ReadInt64();
					entry.Add(element);
				}
			}
			return table;
		}

		void WriteLongTables(BinaryWriter output)
		{
			// The order must match ReadLongTables.
			WriteLongJumpTables(output);
			WriteLongBinaryJumpTables(output);
			WriteLongMinMaxBinaryJumpTables(output);
      WriteLongEnumBinaryJumpTables(output);
		}

		void WriteLongJumpTables(BinaryWriter output)
		{
			// This throws NullReferenceException if longJumpTables is null. An empty array writes
			// only the count.
			int length = longJumpTables.Length;
			output.Write(length);
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTLongJumpTable table = longJumpTables[i];
				WriteLongJumpTable(table, output);
			}
		}

		void WriteLongBinaryJumpTables(BinaryWriter output)
		{
			int length = longBinaryJumpTables.Length;
			output.Write(length);
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTLongBinaryJumpTable table = longBinaryJumpTables[i];
				WriteLongBinaryJumpTable(table, output);
			}
		}

		void WriteLongMinMaxBinaryJumpTables(BinaryWriter output)
		{
			int length = longMinMaxBinaryJumpTables.Length;
			output.Write(length);
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTLongMinMaxBinaryJumpTable table = longMinMaxBinaryJumpTables[i];
				WriteLongMinMaxBinaryJumpTable(table, output);
			}
		}

		void WriteLongEnumBinaryJumpTables(BinaryWriter output)
		{
			int length = longEnumBinaryJumpTables.Length;
			output.Write(length);
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTLongEnumBinaryJumpTable table = longEnumBinaryJumpTables[i];
				WriteLongEnumBinaryJumpTable(table, output);
			}
		}

		void WriteLongJumpTable(IlrSEQRTLongJumpTable table, BinaryWriter output)
		{
			// The local is declared long, so output.Write picks the 8-byte overload that ReadInt64
			// expects. The size that follows uses the 4-byte int overload.
			long offset = table.GetOffset();
			int size = table.Size();
			output.Write(offset);
			output.Write(size);
			for (int i = 0; i < size; i++) 
			{
				int address = table.Get(i);
				output.Write(address);
			}
		}

		void WriteLongBinaryJumpTable(IlrSEQRTLongBinaryJumpTable table, BinaryWriter output)
		{
			// The count is the number of pairs. Each pair writes a long value_ren and an int
			// address.
			int length = table.Size();
			output.Write(length);
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTLongBinaryJumpTable.Element element = table.Get(i);
				long value_ren = element.value_ren;
				int address = element.address;
				output.Write(value_ren);
				output.Write(address);
			}
		}

		void WriteLongMinMaxBinaryJumpTable(IlrSEQRTLongMinMaxBinaryJumpTable table, BinaryWriter output)
		{
			// The long min-max field order matches ReadLongMinMaxBinaryJumpTable: minOpen, min,
			// max, maxOpen, address.
			int length = table.Size();
			output.Write(length);
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTLongMinMaxBinaryJumpTable.Element element = table.Get(i);
				bool minOpen = element.minOpen;
				long min = element.min;
				long max = element.max;
				bool maxOpen = element.maxOpen;
				int address = element.address;
				output.Write(minOpen);
				output.Write(min);
				output.Write(max);
				output.Write(maxOpen);
				output.Write(address);
			}
		}

		void WriteLongEnumBinaryJumpTable(IlrSEQRTLongEnumBinaryJumpTable table, BinaryWriter output)
		{
			// Groups are written in index order, and each group's long values follow its count and
			// address.
			int size = table.Size();
			output.Write(size);
			for (int i = 0; i < size; i++) 
			{
				IlrSEQRTLongEnumBinaryJumpTable.Element entry = table.Get(i);
				int elements = entry.Size();
				output.Write(elements);
				output.Write(entry.GetAddress());
				for (int j = 0; j < elements; j++)
				{
					long element = entry.Get(j);
					output.Write(element);
				}
			}
		}

		void ReadFloatTables(BinaryReader input)
		{
			// The float group follows the long group and keeps the same four-section order.
			ReadFloatJumpTables(input);
			ReadFloatBinaryJumpTables(input);
			ReadFloatMinMaxBinaryJumpTables(input);
      ReadFloatEnumBinaryJumpTables(input);
		}

		void ReadFloatJumpTables(BinaryReader input)
		{
			// The count prefix is an Int32, like every other section count.
			int length = input.ReadInt32();
			floatJumpTables = new IlrSEQRTFloatJumpTable[length];
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTFloatJumpTable table = ReadFloatJumpTable(input);
				floatJumpTables[i] = table;
			}
		}

		void ReadFloatBinaryJumpTables(BinaryReader input)
		{
			int length = input.ReadInt32();
			floatBinaryJumpTables = new IlrSEQRTFloatBinaryJumpTable[length];
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTFloatBinaryJumpTable table = ReadFloatBinaryJumpTable(input);
				floatBinaryJumpTables[i] = table;
			}
		}

		void ReadFloatMinMaxBinaryJumpTables(BinaryReader input)
		{
			int length = input.ReadInt32();
			floatMinMaxBinaryJumpTables = new IlrSEQRTFloatMinMaxBinaryJumpTable[length];
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTFloatMinMaxBinaryJumpTable table = ReadFloatMinMaxBinaryJumpTable(input);
				floatMinMaxBinaryJumpTables[i] = table;
			}
		}

		void ReadFloatEnumBinaryJumpTables(BinaryReader input)
		{
			int length = input.ReadInt32();
			floatEnumBinaryJumpTables = new IlrSEQRTFloatEnumBinaryJumpTable[length];
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTFloatEnumBinaryJumpTable table = ReadFloatEnumBinaryJumpTable(input);
				floatEnumBinaryJumpTables[i] = table;
			}
		}

		IlrSEQRTFloatJumpTable ReadFloatJumpTable(BinaryReader input)
		{
			// ReadSingle consumes 4 bytes, so a float jump table header is 8 bytes, just like the
			// int version.
			float offset = input.ReadSingle();
			int size = input.ReadInt32();
			IlrSEQRTFloatJumpTable table = new IlrSEQRTFloatJumpTable(offset, size);
			for (int i = 0; i < size; i++) 
			{
				int address = input.ReadInt32();
				table.Set(i, address);
			}
			return table;
		}

		IlrSEQRTFloatBinaryJumpTable ReadFloatBinaryJumpTable(BinaryReader input)
		{
			// Each pair is a 4-byte float and a 4-byte address. Float keys round-trip bit for bit
			// because both sides use the IEEE single form.
			int length = input.ReadInt32();
			IlrSEQRTFloatBinaryJumpTable table = new IlrSEQRTFloatBinaryJumpTable(length);
			for (int i = 0; i < length; i++) 
			{
				float value_ren = input.ReadSingle();
				int address = input.ReadInt32();
				table.Set(i, value_ren, address);
			}
			return table;
		}

		IlrSEQRTFloatMinMaxBinaryJumpTable ReadFloatMinMaxBinaryJumpTable(BinaryReader input)
		{
			// Each entry is bool, float min, float max, bool, Int32 address, which is 14 bytes.
			int length = input.ReadInt32();
			IlrSEQRTFloatMinMaxBinaryJumpTable table = new IlrSEQRTFloatMinMaxBinaryJumpTable(length);
			for (int i = 0; i < length; i++) 
			{
				bool minOpen = input.ReadBoolean();
				float min = input.ReadSingle();
				float max = input.ReadSingle();
				bool maxOpen = input.ReadBoolean();
				int address = input.ReadInt32();
				table.Set(i, minOpen, min, max, maxOpen, address);
			}
			return table;
		}

		IlrSEQRTFloatEnumBinaryJumpTable ReadFloatEnumBinaryJumpTable(BinaryReader input)
		{
			// Each grouped value is read as a 4-byte single. The count and address before it are
			// Int32.
			int size = input.ReadInt32();
			IlrSEQRTFloatEnumBinaryJumpTable table = new IlrSEQRTFloatEnumBinaryJumpTable(size);
			for (int i = 0; i < size; i++) 
			{
				int elements = input.ReadInt32();
				int address = input.ReadInt32();
				IlrSEQRTFloatEnumBinaryJumpTable.Element entry = table.Add(elements, address);
				for (int j = 0; j < elements; j++) 
				{
					float element = input.ReadSingle();
					entry.Add(element);
				}
			}
			return table;
		}

		void WriteFloatTables(BinaryWriter output)
		{
			// The order must match ReadFloatTables.
			WriteFloatJumpTables(output);
			WriteFloatBinaryJumpTables(output);
			WriteFloatMinMaxBinaryJumpTables(output);
      WriteFloatEnumBinaryJumpTables(output);
		}

		void WriteFloatJumpTables(BinaryWriter output)
		{
			// Null here throws. An empty array writes only the 4-byte count.
			int length = floatJumpTables.Length;
			output.Write(length);
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTFloatJumpTable table = floatJumpTables[i];
				WriteFloatJumpTable(table, output);
			}
		}

		void WriteFloatBinaryJumpTables(BinaryWriter output)
		{
			int length = floatBinaryJumpTables.Length;
			output.Write(length);
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTFloatBinaryJumpTable table = floatBinaryJumpTables[i];
				WriteFloatBinaryJumpTable(table, output);
			}
		}

		void WriteFloatMinMaxBinaryJumpTables(BinaryWriter output)
		{
			int length = floatMinMaxBinaryJumpTables.Length;
			output.Write(length);
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTFloatMinMaxBinaryJumpTable table = floatMinMaxBinaryJumpTables[i];
				WriteFloatMinMaxBinaryJumpTable(table, output);
			}
		}

		void WriteFloatEnumBinaryJumpTables(BinaryWriter output)
		{
			int length = floatEnumBinaryJumpTables.Length;
			output.Write(length);
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTFloatEnumBinaryJumpTable table = floatEnumBinaryJumpTables[i];
				WriteFloatEnumBinaryJumpTable(table, output);
			}
		}

		void WriteFloatJumpTable(IlrSEQRTFloatJumpTable table, BinaryWriter output)
		{
			// Declaring offset as float selects the 4-byte Write(float) overload that ReadSingle
			// expects.
			float offset = table.GetOffset();
			int size = table.Size();
			output.Write(offset);
			output.Write(size);
			for (int i = 0; i < size; i++) 
			{
				int address = table.Get(i);
				output.Write(address);
			}
		}

		void WriteFloatBinaryJumpTable(IlrSEQRTFloatBinaryJumpTable table, BinaryWriter output)
		{
			// Each pair is a float value_ren followed by an int address.
			int length = table.Size();
			output.Write(length);
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTFloatBinaryJumpTable.Element element = table.Get(i);
				float value_ren = element.value_ren;
				int address = element.address;
				output.Write(value_ren);
				output.Write(address);
			}
		}

		void WriteFloatMinMaxBinaryJumpTable(IlrSEQRTFloatMinMaxBinaryJumpTable table, BinaryWriter output)
		{
			// The min-max fields go out in the order ReadFloatMinMaxBinaryJumpTable reads them
			// back.
			int length = table.Size();
			output.Write(length);
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTFloatMinMaxBinaryJumpTable.Element element = table.Get(i);
				bool minOpen = element.minOpen;
				float min = element.min;
				float max = element.max;
				bool maxOpen = element.maxOpen;
				int address = element.address;
				output.Write(minOpen);
				output.Write(min);
				output.Write(max);
				output.Write(maxOpen);
				output.Write(address);
			}
		}

		void WriteFloatEnumBinaryJumpTable(IlrSEQRTFloatEnumBinaryJumpTable table, BinaryWriter output)
		{
			// Each group writes its count, then its address, then its float values.
			int size = table.Size();
			output.Write(size);
			for (int i = 0; i < size; i++) 
			{
				IlrSEQRTFloatEnumBinaryJumpTable.Element entry = table.Get(i);
				int elements = entry.Size();
				output.Write(elements);
				output.Write(entry.GetAddress());
				for (int j = 0; j < elements; j++)
				{
					float element = entry.Get(j);
					output.Write(element);
				}
			}
		}

		void ReadDoubleTables(BinaryReader input)
		{
			// The double group follows float. It is the last group whose keys use BinaryReader
			// primitives directly.
			ReadDoubleJumpTables(input);
			ReadDoubleBinaryJumpTables(input);
			ReadDoubleMinMaxBinaryJumpTables(input);
      ReadDoubleEnumBinaryJumpTables(input);
		}

		void ReadDoubleJumpTables(BinaryReader input)
		{
			// Count prefix as Int32.
			int length = input.ReadInt32();
			doubleJumpTables = new IlrSEQRTDoubleJumpTable[length];
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTDoubleJumpTable table = ReadDoubleJumpTable(input);
				doubleJumpTables[i] = table;
			}
		}

		void ReadDoubleBinaryJumpTables(BinaryReader input)
		{
			int length = input.ReadInt32();
			doubleBinaryJumpTables = new IlrSEQRTDoubleBinaryJumpTable[length];
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTDoubleBinaryJumpTable table = ReadDoubleBinaryJumpTable(input);
				doubleBinaryJumpTables[i] = table;
			}
		}

		void ReadDoubleMinMaxBinaryJumpTables(BinaryReader input)
		{
			int length = input.ReadInt32();
			doubleMinMaxBinaryJumpTables = new IlrSEQRTDoubleMinMaxBinaryJumpTable[length];
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTDoubleMinMaxBinaryJumpTable table = ReadDoubleMinMaxBinaryJumpTable(input);
				doubleMinMaxBinaryJumpTables[i] = table;
			}
		}

		void ReadDoubleEnumBinaryJumpTables(BinaryReader input)
		{
			int length = input.ReadInt32();
			doubleEnumBinaryJumpTables = new IlrSEQRTDoubleEnumBinaryJumpTable[length];
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTDoubleEnumBinaryJumpTable table = ReadDoubleEnumBinaryJumpTable(input);
				doubleEnumBinaryJumpTables[i] = table;
			}
		}

		IlrSEQRTDoubleJumpTable ReadDoubleJumpTable(BinaryReader input)
		{
			// ReadDouble takes 8 bytes. With the Int32 size, size 4 gives 8 + 4 + 16 = 28 bytes.
			double offset = input.ReadDouble();
			int size = input.ReadInt32();
			IlrSEQRTDoubleJumpTable table = new IlrSEQRTDoubleJumpTable(offset, size);
			for (int i = 0; i < size; i++) 
			{
				int address = input.ReadInt32();
				table.Set(i, address);
			}
			return table;
		}

		IlrSEQRTDoubleBinaryJumpTable ReadDoubleBinaryJumpTable(BinaryReader input)
		{
			// Each pair is an 8-byte double and a 4-byte address, 12 bytes.
			int length = input.ReadInt32();
			IlrSEQRTDoubleBinaryJumpTable table = new IlrSEQRTDoubleBinaryJumpTable(length);
			for (int i = 0; i < length; i++) 
			{
				double value_ren = input.ReadDouble();
				int address = input.ReadInt32();
				table.Set(i, value_ren, address);
			}
			return table;
		}

		IlrSEQRTDoubleMinMaxBinaryJumpTable ReadDoubleMinMaxBinaryJumpTable(BinaryReader input)
		{
			// Each entry is bool, double min, double max, bool, Int32 address, which is 22 bytes.
			int length = input.ReadInt32();
			IlrSEQRTDoubleMinMaxBinaryJumpTable table = new IlrSEQRTDoubleMinMaxBinaryJumpTable(length);
			for (int i = 0; i < length; i++) 
			{
				bool minOpen = input.ReadBoolean();
				double min = input.ReadDouble();
				double max = input.ReadDouble();
				bool maxOpen = input.ReadBoolean();
				int address = input.ReadInt32();
				table.Set(i, minOpen, min, max, maxOpen, address);
			}
			return table;
		}

		IlrSEQRTDoubleEnumBinaryJumpTable ReadDoubleEnumBinaryJumpTable(BinaryReader input)
		{
			// Each grouped value is an 8-byte double following the Int32 count and address.
			int size = input.ReadInt32();
			IlrSEQRTDoubleEnumBinaryJumpTable table = new IlrSEQRTDoubleEnumBinaryJumpTable(size);
			for (int i = 0; i < size; i++) 
			{
				int elements = input.ReadInt32();
				int address = input.ReadInt32();
				IlrSEQRTDoubleEnumBinaryJumpTable.Element entry = table.Add(elements, address);
				for (int j = 0; j < elements; j++) 
				{
					double element = input.ReadDouble();
					entry.Add(element);
				}
			}
			return table;
		}

		void WriteDoubleTables(BinaryWriter output)
		{
			// The order must match ReadDoubleTables.
			WriteDoubleJumpTables(output);
			WriteDoubleBinaryJumpTables(output);
			WriteDoubleMinMaxBinaryJumpTables(output);
      WriteDoubleEnumBinaryJumpTables(output);
		}

		void WriteDoubleJumpTables(BinaryWriter output)
		{
			// Null throws here. An empty array writes a zero count.
			int length = doubleJumpTables.Length;
			output.Write(length);
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTDoubleJumpTable table = doubleJumpTables[i];
				WriteDoubleJumpTable(table, output);
			}
		}

		void WriteDoubleBinaryJumpTables(BinaryWriter output)
		{
			int length = doubleBinaryJumpTables.Length;
			output.Write(length);
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTDoubleBinaryJumpTable table = doubleBinaryJumpTables[i];
				WriteDoubleBinaryJumpTable(table, output);
			}
		}

		void WriteDoubleMinMaxBinaryJumpTables(BinaryWriter output)
		{
			int length = doubleMinMaxBinaryJumpTables.Length;
			output.Write(length);
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTDoubleMinMaxBinaryJumpTable table = doubleMinMaxBinaryJumpTables[i];
				WriteDoubleMinMaxBinaryJumpTable(table, output);
			}
		}

		void WriteDoubleEnumBinaryJumpTables(BinaryWriter output)
		{
			int length = doubleEnumBinaryJumpTables.Length;
			output.Write(length);
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTDoubleEnumBinaryJumpTable table = doubleEnumBinaryJumpTables[i];
				WriteDoubleEnumBinaryJumpTable(table, output);
			}
		}

		void WriteDoubleJumpTable(IlrSEQRTDoubleJumpTable table, BinaryWriter output)
		{
			// The local is a double, so Write uses the 8-byte overload that ReadDouble reads.
			double offset = table.GetOffset();
			int size = table.Size();
			output.Write(offset);
			output.Write(size);
			for (int i = 0; i < size; i++) 
			{
				int address = table.Get(i);
				output.Write(address);
			}
		}

		void WriteDoubleBinaryJumpTable(IlrSEQRTDoubleBinaryJumpTable table, BinaryWriter output)
		{
			// Each double value_ren is written before its address.
			int length = table.Size();
			output.Write(length);
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTDoubleBinaryJumpTable.Element element = table.Get(i);
				double value_ren = element.value_ren;
				int address = element.address;
				output.Write(value_ren);
				output.Write(address);
			}
		}

		void WriteDoubleMinMaxBinaryJumpTable(IlrSEQRTDoubleMinMaxBinaryJumpTable table, BinaryWriter output)
		{
			// The field order matches ReadDoubleMinMaxBinaryJumpTable.
			int length = table.Size();
			output.Write(length);
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTDoubleMinMaxBinaryJumpTable.Element element = table.Get(i);
				bool minOpen = element.minOpen;
				double min = element.min;
				double max = element.max;
				bool maxOpen = element.maxOpen;
				int address = element.address;
				output.Write(minOpen);
				output.Write(min);
				output.Write(max);
				output.Write(maxOpen);
				output.Write(address);
			}
		}

		void WriteDoubleEnumBinaryJumpTable(IlrSEQRTDoubleEnumBinaryJumpTable table, BinaryWriter output)
		{
			// Each group writes its count and address before its doubles.
			int size = table.Size();
			output.Write(size);
			for (int i = 0; i < size; i++) 
			{
				IlrSEQRTDoubleEnumBinaryJumpTable.Element entry = table.Get(i);
				int elements = entry.Size();
				output.Write(elements);
				output.Write(entry.GetAddress());
				for (int j = 0; j < elements; j++)
				{
					double element = entry.Get(j);
					output.Write(element);
				}
			}
		}

    void ReadUIntTables(BinaryReader input)
    {
      // The uint group follows double in both Read and Write and keeps the four-section order.
      ReadUIntJumpTables(input);
      ReadUIntBinaryJumpTables(input);
      ReadUIntMinMaxBinaryJumpTables(input);
      ReadUIntEnumBinaryJumpTables(input);
    }

    void ReadUIntJumpTables(BinaryReader input)
    {
      // Section counts remain plain Int32 even though the keys use the uint helper.
      int length = input.ReadInt32();
      uintJumpTables = new IlrSEQRTUIntJumpTable[length];
      for (int i = 0; i < length; i++)
      {
        IlrSEQRTUIntJumpTable table = ReadUIntJumpTable(input);
        uintJumpTables[i] = table;
      }
    }

    void ReadUIntBinaryJumpTables(BinaryReader input)
    {
      int length = input.ReadInt32();
      uintBinaryJumpTables = new IlrSEQRTUIntBinaryJumpTable[length];
      for (int i = 0; i < length; i++)
      {
        IlrSEQRTUIntBinaryJumpTable table = ReadUIntBinaryJumpTable(input);
        uintBinaryJumpTables[i] = table;
      }
    }

    void ReadUIntMinMaxBinaryJumpTables(BinaryReader input)
    {
      int length = input.ReadInt32();
      uintMinMaxBinaryJumpTables = new IlrSEQRTUIntMinMaxBinaryJumpTable[length];
      for (int i = 0; i < length; i++)
      {
        IlrSEQRTUIntMinMaxBinaryJumpTable table = ReadUIntMinMaxBinaryJumpTable(input);
        uintMinMaxBinaryJumpTables[i] = table;
      }
    }

    void ReadUIntEnumBinaryJumpTables(BinaryReader input)
    {
      int length = input.ReadInt32();
      uintEnumBinaryJumpTables = new IlrSEQRTUIntEnumBinaryJumpTable[length];
      for (int i = 0; i < length; i++)
      {
        IlrSEQRTUIntEnumBinaryJumpTable table = ReadUIntEnumBinaryJumpTable(input);
        uintEnumBinaryJumpTables[i] = table;
      }
    }

    IlrSEQRTUIntJumpTable ReadUIntJumpTable(BinaryReader input)
    {
      // The offset goes through ReadUInt, which must stay paired with WriteUInt at
      // WriteUIntJumpTable. The size and addresses after it are plain Int32.
      uint offset = ReadUInt(input);
      int size = input.ReadInt32();
      IlrSEQRTUIntJumpTable table = new IlrSEQRTUIntJumpTable(offset, size);
      for (int i = 0; i < size; i++)
      {
        int address = input.ReadInt32();
        table.Set(i, address);
      }
      return table;
    }

    IlrSEQRTUIntBinaryJumpTable ReadUIntBinaryJumpTable(BinaryReader input)
    {
      int length = input.ReadInt32();
      IlrSEQRTUIntBinaryJumpTable table = new IlrSEQRTUIntBinaryJumpTable(length);
      for (int i = 0; i < length; i++)
      {
        // Each key comes through ReadUInt and its address through ReadInt32, in the same order
        // WriteUIntBinaryJumpTable emits them.
        uint value_ren = ReadUInt(input);
        int address = input.ReadInt32();
        table.Set(i, value_ren, address);
      }
      return table;
    }

    IlrSEQRTUIntMinMaxBinaryJumpTable ReadUIntMinMaxBinaryJumpTable(BinaryReader input)
    {
      int length = input.ReadInt32();
      IlrSEQRTUIntMinMaxBinaryJumpTable table = new IlrSEQRTUIntMinMaxBinaryJumpTable(length);
      for (int i = 0; i < length; i++)
      {
        bool minOpen = input.ReadBoolean();
        // Both bounds use the uint helper, while the two flags and the address use the bool and
        // Int32 primitives.
        uint min = ReadUInt(input);
        uint max = ReadUInt(input);
        bool maxOpen = input.ReadBoolean();
        int address = input.ReadInt32();
        table.Set(i, minOpen, min, max, maxOpen, address);
      }
      return table;
    }

    IlrSEQRTUIntEnumBinaryJumpTable ReadUIntEnumBinaryJumpTable(BinaryReader input)
    {
      int size = input.ReadInt32();
      IlrSEQRTUIntEnumBinaryJumpTable table = new IlrSEQRTUIntEnumBinaryJumpTable(size);
      for (int i = 0; i < size; i++)
      {
        int elements = input.ReadInt32();
        int address = input.ReadInt32();
        IlrSEQRTUIntEnumBinaryJumpTable.Element entry = table.Add(elements, address);
        for (int j = 0; j < elements; j++)
        {
          // Every grouped value is read with ReadUInt. The count and address before them are
          // Int32.
          uint element = ReadUInt(input);
          entry.Add(element);
        }
      }
      return table;
    }

    void WriteUIntTables(BinaryWriter output)
    {
      // The order must match ReadUIntTables.
      WriteUIntJumpTables(output);
      WriteUIntBinaryJumpTables(output);
      WriteUIntMinMaxBinaryJumpTables(output);
      WriteUIntEnumBinaryJumpTables(output);
    }

    void WriteUIntJumpTables(BinaryWriter output)
    {
      // Null throws here. An empty array writes only the count.
      int length = uintJumpTables.Length;
      output.Write(length);
      for (int i = 0; i < length; i++)
      {
        IlrSEQRTUIntJumpTable table = uintJumpTables[i];
        WriteUIntJumpTable(table, output);
      }
    }

    void WriteUIntBinaryJumpTables(BinaryWriter output)
    {
      int length = uintBinaryJumpTables.Length;
      output.Write(length);
      for (int i = 0; i < length; i++)
      {
        IlrSEQRTUIntBinaryJumpTable table = uintBinaryJumpTables[i];
        WriteUIntBinaryJumpTable(table, output);
      }
    }

    void WriteUIntMinMaxBinaryJumpTables(BinaryWriter output)
    {
      int length = uintMinMaxBinaryJumpTables.Length;
      output.Write(length);
      for (int i = 0; i < length; i++)
      {
        IlrSEQRTUIntMinMaxBinaryJumpTable table = uintMinMaxBinaryJumpTables[i];
        WriteUIntMinMaxBinaryJumpTable(table, output);
      }
    }

    void WriteUIntEnumBinaryJumpTables(BinaryWriter output)
    {
      int length = uintEnumBinaryJumpTables.Length;
      output.Write(length);
      for (int i = 0; i < length; i++)
      {
        IlrSEQRTUIntEnumBinaryJumpTable table = uintEnumBinaryJumpTables[i];
        WriteUIntEnumBinaryJumpTable(table, output);
      }
    }

    void WriteUIntJumpTable(IlrSEQRTUIntJumpTable table, BinaryWriter output)
    {
      uint offset = table.GetOffset();
      int size = table.Size();
      // WriteUInt is called for the offset, and output.Write is then used for the Int32 size,
      // mirroring ReadUIntJumpTable.
      WriteUInt(offset, output);
      output.Write(size);
      for (int i = 0; i < size; i++)
      {
        int address = table.Get(i);
        output.Write(address);
      }
    }

    void WriteUIntBinaryJumpTable(IlrSEQRTUIntBinaryJumpTable table, BinaryWriter output)
    {
      int length = table.Size();
      output.Write(length);
      for (int i = 0; i < length; i++)
      {
        IlrSEQRTUIntBinaryJumpTable.Element element = table.Get(i);
        uint value_ren = element.value_ren;
        int address = element.address;
        // The key goes through WriteUInt and the address through the int overload.
        WriteUInt(value_ren, output);
        output.Write(address);
      }
    }

    void WriteUIntMinMaxBinaryJumpTable(IlrSEQRTUIntMinMaxBinaryJumpTable table, BinaryWriter output)
    {
      int length = table.Size();
      output.Write(length);
      for (int i = 0; i < length; i++)
      {
        IlrSEQRTUIntMinMaxBinaryJumpTable.Element element = table.Get(i);
        bool minOpen = element.minOpen;
        uint min = element.min;
        uint max = element.max;
        bool maxOpen = element.maxOpen;
        int address = element.address;
        output.Write(minOpen);
        // The bounds go through WriteUInt, placed between the two bool flags as the reader
        // expects.
        WriteUInt(min, output);
        WriteUInt(max, output);
        output.Write(maxOpen);
        output.Write(address);
      }
    }

    void WriteUIntEnumBinaryJumpTable(IlrSEQRTUIntEnumBinaryJumpTable table, BinaryWriter output)
    {
      int size = table.Size();
      output.Write(size);
      for (int i = 0; i < size; i++)
      {
        IlrSEQRTUIntEnumBinaryJumpTable.Element entry = table.Get(i);
        int elements = entry.Size();
        output.Write(elements);
        output.Write(entry.GetAddress());
        for (int j = 0; j < elements; j++)
        {
          uint element = entry.Get(j);
          // Each group's values go through WriteUInt after its Int32 count and address.
          WriteUInt(element, output);
        }
      }
    }

		void ReadULongTables(BinaryReader input)
		{
			// The ulong group follows uint and keeps the four-section order.
			ReadULongJumpTables(input);
			ReadULongBinaryJumpTables(input);
			ReadULongMinMaxBinaryJumpTables(input);
      ReadULongEnumBinaryJumpTables(input);
		}

    void ReadULongJumpTables(BinaryReader input)
		{
			// The count prefix is an Int32.
			int length = input.ReadInt32();
			ulongJumpTables = new IlrSEQRTULongJumpTable[length];
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTULongJumpTable table = ReadULongJumpTable(input);
				ulongJumpTables[i] = table;
			}
		}

    void ReadULongBinaryJumpTables(BinaryReader input)
		{
			int length = input.ReadInt32();
			ulongBinaryJumpTables = new IlrSEQRTULongBinaryJumpTable[length];
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTULongBinaryJumpTable table = ReadULongBinaryJumpTable(input);
				ulongBinaryJumpTables[i] = table;
			}
		}

    void ReadULongMinMaxBinaryJumpTables(BinaryReader input)
		{
			int length = input.ReadInt32();
			ulongMinMaxBinaryJumpTables = new IlrSEQRTULongMinMaxBinaryJumpTable[length];
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTULongMinMaxBinaryJumpTable table = ReadULongMinMaxBinaryJumpTable(input);
				ulongMinMaxBinaryJumpTables[i] = table;
			}
		}

    void ReadULongEnumBinaryJumpTables(BinaryReader input)
		{
			int length = input.ReadInt32();
			ulongEnumBinaryJumpTables = new IlrSEQRTULongEnumBinaryJumpTable[length];
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTULongEnumBinaryJumpTable table = ReadULongEnumBinaryJumpTable(input);
				ulongEnumBinaryJumpTables[i] = table;
			}
		}

    IlrSEQRTULongJumpTable ReadULongJumpTable(BinaryReader input)
		{
      // The offset uses ReadULong, paired with WriteULong at WriteULongJumpTable. Size and
      // addresses stay Int32.
      ulong offset = ReadULong(input);
			int size = input.ReadInt32();
			IlrSEQRTULongJumpTable table = new IlrSEQRTULongJumpTable(offset, size);
			for (int i = 0; i < size; i++) 
			{
				int address = input.ReadInt32();
				table.Set(i, address);
			}
			return table;
		}

    IlrSEQRTULongBinaryJumpTable ReadULongBinaryJumpTable(BinaryReader input)
		{
			int length = input.ReadInt32();
			IlrSEQRTULongBinaryJumpTable table = new IlrSEQRTULongBinaryJumpTable(length);
			for (int i = 0; i < length; i++) 
			{
        // Each key is read with ReadULong, then its Int32 address.
        ulong value_ren = ReadULong(input);
				int address = input.ReadInt32();
				table.Set(i, value_ren, address);
			}
			return table;
		}

    IlrSEQRTULongMinMaxBinaryJumpTable ReadULongMinMaxBinaryJumpTable(BinaryReader input)
		{
			int length = input.ReadInt32();
			IlrSEQRTULongMinMaxBinaryJumpTable table = new IlrSEQRTULongMinMaxBinaryJumpTable(length);
			for (int i = 0; i < length; i++) 
			{
				bool minOpen = input.ReadBoolean();
        // Both bounds use ReadULong, with bool flags on either side.
        ulong min = ReadULong(input);
        ulong max = ReadULong(input);
				bool maxOpen = input.ReadBoolean();
				int address = input.ReadInt32();
				table.Set(i, minOpen, min, max, maxOpen, address);
			}
			return table;
		}

    IlrSEQRTULongEnumBinaryJumpTable ReadULongEnumBinaryJumpTable(BinaryReader input)
		{
			int size = input.ReadInt32();
			IlrSEQRTULongEnumBinaryJumpTable table = new IlrSEQRTULongEnumBinaryJumpTable(size);
			for (int i = 0; i < size; i++) 
			{
				int elements = input.ReadInt32();
				int address = input.ReadInt32();
				IlrSEQRTULongEnumBinaryJumpTable.Element entry = table.Add(elements, address);
				for (int j = 0; j < elements; j++) 
				{
          // Grouped values use ReadULong. The count and address before them are Int32.
          ulong element = ReadULong(input);
					entry.Add(element);
				}
			}
			return table;
		}

    void WriteULongTables(BinaryWriter output)
		{
			// The order must match ReadULongTables.
			WriteULongJumpTables(output);
			WriteULongBinaryJumpTables(output);
			WriteULongMinMaxBinaryJumpTables(output);
      WriteULongEnumBinaryJumpTables(output);
		}

    void WriteULongJumpTables(BinaryWriter output)
		{
			// Null throws. An empty array writes only the count.
			int length = ulongJumpTables.Length;
			output.Write(length);
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTULongJumpTable table = ulongJumpTables[i];
				WriteULongJumpTable(table, output);
			}
		}

    void WriteULongBinaryJumpTables(BinaryWriter output)
		{
			int length = ulongBinaryJumpTables.Length;
			output.Write(length);
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTULongBinaryJumpTable table = ulongBinaryJumpTables[i];
				WriteULongBinaryJumpTable(table, output);
			}
		}

    void WriteULongMinMaxBinaryJumpTables(BinaryWriter output)
		{
			int length = ulongMinMaxBinaryJumpTables.Length;
			output.Write(length);
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTULongMinMaxBinaryJumpTable table = ulongMinMaxBinaryJumpTables[i];
				WriteULongMinMaxBinaryJumpTable(table, output);
			}
		}

    void WriteULongEnumBinaryJumpTables(BinaryWriter output)
		{
			int length = ulongEnumBinaryJumpTables.Length;
			output.Write(length);
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTULongEnumBinaryJumpTable table = ulongEnumBinaryJumpTables[i];
				WriteULongEnumBinaryJumpTable(table, output);
			}
		}

		void WriteULongJumpTable(IlrSEQRTULongJumpTable table, BinaryWriter output)
		{
			ulong offset = table.GetOffset();
			int size = table.Size();
      // The offset goes through WriteULong, and the size through the Int32 overload.
      WriteULong(offset, output);
			output.Write(size);
			for (int i = 0; i < size; i++) 
			{
				int address = table.Get(i);
				output.Write(address);
			}
		}

		void WriteULongBinaryJumpTable(IlrSEQRTULongBinaryJumpTable table, BinaryWriter output)
		{
			int length = table.Size();
			output.Write(length);
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTULongBinaryJumpTable.Element element = table.Get(i);
        ulong value_ren = element.value_ren;
				int address = element.address;
				// The key goes through WriteULong, then the address as an Int32.
				WriteULong(value_ren, output);
				output.Write(address);
			}
		}

		void WriteULongMinMaxBinaryJumpTable(IlrSEQRTULongMinMaxBinaryJumpTable table, BinaryWriter output)
		{
			int length = table.Size();
			output.Write(length);
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTULongMinMaxBinaryJumpTable.Element element = table.Get(i);
				bool minOpen = element.minOpen;
        ulong min = element.min;
        ulong max = element.max;
				bool maxOpen = element.maxOpen;
				int address = element.address;
				output.Write(minOpen);
				// The bounds go through WriteULong between the bool flags.
				WriteULong(min, output);
				WriteULong(max, output);
				output.Write(maxOpen);
				output.Write(address);
			}
		}

		void WriteULongEnumBinaryJumpTable(IlrSEQRTULongEnumBinaryJumpTable table, BinaryWriter output)
		{
			int size = table.Size();
			output.Write(size);
			for (int i = 0; i < size; i++) 
			{
				IlrSEQRTULongEnumBinaryJumpTable.Element entry = table.Get(i);
				int elements = entry.Size();
				output.Write(elements);
				output.Write(entry.GetAddress());
				for (int j = 0; j < elements; j++)
				{
          ulong element = entry.Get(j);
					// The values go through WriteULong after the group's count and address.
					WriteULong(element, output);
				}
			}
		}

		void ReadDecimalTables(BinaryReader input)
		{
			// The decimal group follows ulong, and the date group follows decimal.
			ReadDecimalJumpTables(input);
			ReadDecimalBinaryJumpTables(input);
			ReadDecimalMinMaxBinaryJumpTables(input);
      ReadDecimalEnumBinaryJumpTables(input);
		}

    void ReadDecimalJumpTables(BinaryReader input)
		{
			// The count prefix is an Int32.
			int length = input.ReadInt32();
			decimalJumpTables = new IlrSEQRTDecimalJumpTable[length];
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTDecimalJumpTable table = ReadDecimalJumpTable(input);
				decimalJumpTables[i] = table;
			}
		}

    void ReadDecimalBinaryJumpTables(BinaryReader input)
		{
			int length = input.ReadInt32();
			decimalBinaryJumpTables = new IlrSEQRTDecimalBinaryJumpTable[length];
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTDecimalBinaryJumpTable table = ReadDecimalBinaryJumpTable(input);
				decimalBinaryJumpTables[i] = table;
			}
		}

    void ReadDecimalMinMaxBinaryJumpTables(BinaryReader input)
		{
			int length = input.ReadInt32();
			decimalMinMaxBinaryJumpTables = new IlrSEQRTDecimalMinMaxBinaryJumpTable[length];
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTDecimalMinMaxBinaryJumpTable table = ReadDecimalMinMaxBinaryJumpTable(input);
				decimalMinMaxBinaryJumpTables[i] = table;
			}
		}

    void ReadDecimalEnumBinaryJumpTables(BinaryReader input)
		{
			int length = input.ReadInt32();
			decimalEnumBinaryJumpTables = new IlrSEQRTDecimalEnumBinaryJumpTable[length];
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTDecimalEnumBinaryJumpTable table = ReadDecimalEnumBinaryJumpTable(input);
				decimalEnumBinaryJumpTables[i] = table;
			}
		}

    IlrSEQRTDecimalJumpTable ReadDecimalJumpTable(BinaryReader input)
		{
      // The offset uses ReadDecimal, paired with WriteDecimal at WriteDecimalJumpTable. Size and
      // addresses stay Int32.
      decimal offset = ReadDecimal(input);
			int size = input.ReadInt32();
			IlrSEQRTDecimalJumpTable table = new IlrSEQRTDecimalJumpTable(offset, size);
			for (int i = 0; i < size; i++) 
			{
				int address = input.ReadInt32();
				table.Set(i, address);
			}
			return table;
		}

    IlrSEQRTDecimalBinaryJumpTable ReadDecimalBinaryJumpTable(BinaryReader input)
		{
			int length = input.ReadInt32();
			IlrSEQRTDecimalBinaryJumpTable table = new IlrSEQRTDecimalBinaryJumpTable(length);
			for (int i = 0; i < length; i++) 
			{
        // Each key is read with ReadDecimal, then its Int32 address.
        decimal value_ren = ReadDecimal(input);
				int address = input.ReadInt32();
				table.Set(i, value_ren, address);
			}
			return table;
		}

    IlrSEQRTDecimalMinMaxBinaryJumpTable ReadDecimalMinMaxBinaryJumpTable(BinaryReader input)
		{
			int length = input.ReadInt32();
			IlrSEQRTDecimalMinMaxBinaryJumpTable table = new IlrSEQRTDecimalMinMaxBinaryJumpTable(length);
			for (int i = 0; i < length; i++) 
			{
				bool minOpen = input.ReadBoolean();
        // Both bounds use ReadDecimal, with bool flags on either side.
        decimal min = ReadDecimal(input);
        decimal max = ReadDecimal(input);
				bool maxOpen = input.ReadBoolean();
				int address = input.ReadInt32();
				table.Set(i, minOpen, min, max, maxOpen, address);
			}
			return table;
		}

    IlrSEQRTDecimalEnumBinaryJumpTable ReadDecimalEnumBinaryJumpTable(BinaryReader input)
		{
			int size = input.ReadInt32();
			IlrSEQRTDecimalEnumBinaryJumpTable table = new IlrSEQRTDecimalEnumBinaryJumpTable(size);
			for (int i = 0; i < size; i++) 
			{
				int elements = input.ReadInt32();
				int address = input.ReadInt32();
				IlrSEQRTDecimalEnumBinaryJumpTable.Element entry = table.Add(elements, address);
				for (int j = 0; j < elements; j++) 
				{
          // Grouped values use ReadDecimal after the Int32 count and address.
          decimal element = ReadDecimal(input);
					entry.Add(element);
				}
			}
			return table;
		}

		void WriteDecimalTables(BinaryWriter output)
		{
			// The order must match ReadDecimalTables.
			WriteDecimalJumpTables(output);
			WriteDecimalBinaryJumpTables(output);
			WriteDecimalMinMaxBinaryJumpTables(output);
      WriteDecimalEnumBinaryJumpTables(output);
		}

    void WriteDecimalJumpTables(BinaryWriter output)
		{
			// Null throws. An empty array writes a zero count.
			int length = decimalJumpTables.Length;
			output.Write(length);
			for (int i = 0; i < length; i++) 
			{
        IlrSEQRTDecimalJumpTable table = decimalJumpTables[i];
				WriteDecimalJumpTable(table, output);
			}
		}

    void WriteDecimalBinaryJumpTables(BinaryWriter output)
		{
			int length = decimalBinaryJumpTables.Length;
			output.Write(length);
			for (int i = 0; i < length; i++) 
			{
        IlrSEQRTDecimalBinaryJumpTable table = decimalBinaryJumpTables[i];
				WriteDecimalBinaryJumpTable(table, output);
			}
		}

    void WriteDecimalMinMaxBinaryJumpTables(BinaryWriter output)
		{
			int length = decimalMinMaxBinaryJumpTables.Length;
			output.Write(length);
			for (int i = 0; i < length; i++) 
			{
        IlrSEQRTDecimalMinMaxBinaryJumpTable table = decimalMinMaxBinaryJumpTables[i];
				WriteDecimalMinMaxBinaryJumpTable(table, output);
			}
		}

    void WriteDecimalEnumBinaryJumpTables(BinaryWriter output)
		{
			int length = decimalEnumBinaryJumpTables.Length;
			output.Write(length);
			for (int i = 0; i < length; i++) 
			{
        IlrSEQRTDecimalEnumBinaryJumpTable table = decimalEnumBinaryJumpTables[i];
				WriteDecimalEnumBinaryJumpTable(table, output);
			}
		}

    void WriteDecimalJumpTable(IlrSEQRTDecimalJumpTable table, BinaryWriter output)
		{
			decimal offset = table.GetOffset();
			int size = table.Size();
      // The offset goes through WriteDecimal, and the size through the Int32 overload.
      WriteDecimal(offset, output);
			output.Write(size);
			for (int i = 0; i < size; i++) 
			{
				int address = table.Get(i);
				output.Write(address);
			}
		}

    void WriteDecimalBinaryJumpTable(IlrSEQRTDecimalBinaryJumpTable table, BinaryWriter output)
		{
			int length = table.Size();
			output.Write(length);
			for (int i = 0; i < length; i++) 
			{
        IlrSEQRTDecimalBinaryJumpTable.Element element = table.Get(i);
        decimal value_ren = element.value_ren;
				int address = element.address;
				// The key goes through WriteDecimal, then the address as an Int32.
				WriteDecimal(value_ren, output);
				output.Write(address);
			}
		}

    void WriteDecimalMinMaxBinaryJumpTable(IlrSEQRTDecimalMinMaxBinaryJumpTable table, BinaryWriter output)
		{
			int length = table.Size();
			output.Write(length);
			for (int i = 0; i < length; i++) 
			{
        IlrSEQRTDecimalMinMaxBinaryJumpTable.Element element = table.Get(i);
				bool minOpen = element.minOpen;
        decimal min = element.min;
        decimal max = element.max;
				bool maxOpen = element.maxOpen;
				int address = element.address;
				output.Write(minOpen);
				// The bounds go through WriteDecimal between the two bool flags.
				WriteDecimal(min, output);
				WriteDecimal(max, output);
				output.Write(maxOpen);
				output.Write(address);
			}
		}

    void WriteDecimalEnumBinaryJumpTable(IlrSEQRTDecimalEnumBinaryJumpTable table, BinaryWriter output)
		{
			int size = table.Size();
			output.Write(size);
			for (int i = 0; i < size; i++) 
			{
        IlrSEQRTDecimalEnumBinaryJumpTable.Element entry = table.Get(i);
				int elements = entry.Size();
				output.Write(elements);
				output.Write(entry.GetAddress());
				for (int j = 0; j < elements; j++)
				{
          decimal element = entry.Get(j);
					// The values go through WriteDecimal after the group's count and address.
					WriteDecimal(element, output);
				}
			}
		}

    void ReadDateTables(BinaryReader input)
		{
			// The date group is the last keyed group before the object tables.
			ReadDateJumpTables(input);
			ReadDateBinaryJumpTables(input);
			ReadDateMinMaxBinaryJumpTables(input);
      ReadDateEnumBinaryJumpTables(input);
		}

    void ReadDateJumpTables(BinaryReader input)
		{
			// The count prefix is an Int32.
			int length = input.ReadInt32();
			dateJumpTables = new IlrSEQRTDateJumpTable[length];
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTDateJumpTable table = ReadDateJumpTable(input);
				dateJumpTables[i] = table;
			}
		}

    void ReadDateBinaryJumpTables(BinaryReader input)
		{
			int length = input.ReadInt32();
			dateBinaryJumpTables = new IlrSEQRTDateBinaryJumpTable[length];
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTDateBinaryJumpTable table = ReadDateBinaryJumpTable(input);
				dateBinaryJumpTables[i] = table;
			}
		}

    void ReadDateMinMaxBinaryJumpTables(BinaryReader input)
		{
			int length = input.ReadInt32();
			dateMinMaxBinaryJumpTables = new IlrSEQRTDateMinMaxBinaryJumpTable[length];
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTDateMinMaxBinaryJumpTable table = ReadDateMinMaxBinaryJumpTable(input);
				dateMinMaxBinaryJumpTables[i] = table;
			}
		}

    void ReadDateEnumBinaryJumpTables(BinaryReader input)
		{
			int length = input.ReadInt32();
			dateEnumBinaryJumpTables = new IlrSEQRTDateEnumBinaryJumpTable[length];
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTDateEnumBinaryJumpTable table = ReadDateEnumBinaryJumpTable(input);
				dateEnumBinaryJumpTables[i] = table;
			}
		}

    IlrSEQRTDateJumpTable ReadDateJumpTable(BinaryReader input)
		{
      // Date keys use ReadDate, paired with WriteDate, not the Ticks/10000 Int64 form used for
      // date constants in ReadConstantObject.
      System.DateTime offset = ReadDate(input);
			int size = input.ReadInt32();
			IlrSEQRTDateJumpTable table = new IlrSEQRTDateJumpTable(offset, size);
			for (int i = 0; i < size; i++) 
			{
				int address = input.ReadInt32();
				table.Set(i, address);
			}
			return table;
		}

    IlrSEQRTDateBinaryJumpTable ReadDateBinaryJumpTable(BinaryReader input)
		{
			int length = input.ReadInt32();
			IlrSEQRTDateBinaryJumpTable table = new IlrSEQRTDateBinaryJumpTable(length);
			for (int i = 0; i < length; i++) 
			{
        // Each key is read with ReadDate, then its Int32 address.
        System.DateTime value_ren = ReadDate(input);
				int address = input.ReadInt32();
				table.Set(i, value_ren, address);
			}
			return table;
		}

    IlrSEQRTDateMinMaxBinaryJumpTable ReadDateMinMaxBinaryJumpTable(BinaryReader input)
		{
			int length = input.ReadInt32();
			IlrSEQRTDateMinMaxBinaryJumpTable table = new IlrSEQRTDateMinMaxBinaryJumpTable(length);
			for (int i = 0; i < length; i++) 
			{
				bool minOpen = input.ReadBoolean();
        // Both bounds use ReadDate, with bool flags on either side.
        System.DateTime min = ReadDate(input);
        System.DateTime max = ReadDate(input);
				bool maxOpen = input.ReadBoolean();
				int address = input.ReadInt32();
				table.Set(i, minOpen, min, max, maxOpen, address);
			}
			return table;
		}

    IlrSEQRTDateEnumBinaryJumpTable ReadDateEnumBinaryJumpTable(BinaryReader input)
		{
			int size = input.ReadInt32();
			IlrSEQRTDateEnumBinaryJumpTable table = new IlrSEQRTDateEnumBinaryJumpTable(size);
			for (int i = 0; i < size; i++) 
			{
				int elements = input.ReadInt32();
				int address = input.ReadInt32();
				IlrSEQRTDateEnumBinaryJumpTable.Element entry = table.Add(elements, address);
				for (int j = 0; j < elements; j++) 
				{
          // Grouped values use ReadDate after the Int32 count and address.
          System.DateTime element = ReadDate(input);
					entry.Add(element);
				}
			}
			return table;
		}

		void WriteDateTables(BinaryWriter output)
		{
			// The order must match ReadDateTables.
			WriteDateJumpTables(output);
			WriteDateBinaryJumpTables(output);
			WriteDateMinMaxBinaryJumpTables(output);
      WriteDateEnumBinaryJumpTables(output);
		}

    void WriteDateJumpTables(BinaryWriter output)
		{
			// Null throws. An empty array writes a zero count.
			int length = dateJumpTables.Length;
			output.Write(length);
			for (int i = 0; i < length; i++) 
			{
        IlrSEQRTDateJumpTable table = dateJumpTables[i];
				WriteDateJumpTable(table, output);
			}
		}

    void WriteDateBinaryJumpTables(BinaryWriter output)
		{
			int length = dateBinaryJumpTables.Length;
			output.Write(length);
			for (int i = 0; i < length; i++) 
			{
        IlrSEQRTDateBinaryJumpTable table = dateBinaryJumpTables[i];
				WriteDateBinaryJumpTable(table, output);
			}
		}

    void WriteDateMinMaxBinaryJumpTables(BinaryWriter output)
		{
			int length = dateMinMaxBinaryJumpTables.Length;
			output.Write(length);
			for (int i = 0; i < length; i++) 
			{
        IlrSEQRTDateMinMaxBinaryJumpTable table = dateMinMaxBinaryJumpTables[i];
				WriteDateMinMaxBinaryJumpTable(table, output);
			}
		}

    void WriteDateEnumBinaryJumpTables(BinaryWriter output)
		{
			int length = dateEnumBinaryJumpTables.Length;
			output.Write(length);
			for (int i = 0; i < length; i++) 
			{
        IlrSEQRTDateEnumBinaryJumpTable table = dateEnumBinaryJumpTables[i];
				WriteDateEnumBinaryJumpTable(table, output);
			}
		}

    void WriteDateJumpTable(IlrSEQRTDateJumpTable table, BinaryWriter output)
		{
			System.DateTime offset = table.GetOffset();
			int size = table.Size();
      // The offset goes through WriteDate, and the size through the Int32 overload.
      WriteDate(offset, output);
			output.Write(size);
			for (int i = 0; i < size; i++) 
			{
				int address = table.Get(i);
				output.Write(address);
			}
		}

    void WriteDateBinaryJumpTable(IlrSEQRTDateBinaryJumpTable table, BinaryWriter output)
		{
			int length = table.Size();
			output.Write(length);
			for (int i = 0; i < length; i++) 
			{
        IlrSEQRTDateBinaryJumpTable.Element element = table.Get(i);
        System.DateTime value_ren = element.value_ren;
				int address = element.address;
				// The key goes through WriteDate, then the address as an Int32.
				WriteDate(value_ren, output);
				output.Write(address);
			}
		}

    void WriteDateMinMaxBinaryJumpTable(IlrSEQRTDateMinMaxBinaryJumpTable table, BinaryWriter output)
		{
			int length = table.Size();
			output.Write(length);
			for (int i = 0; i < length; i++) 
			{
        IlrSEQRTDateMinMaxBinaryJumpTable.Element element = table.Get(i);
				bool minOpen = element.minOpen;
        System.DateTime min = element.min;
        System.DateTime max = element.max;
				bool maxOpen = element.maxOpen;
				int address = element.address;
				output.Write(minOpen);
				// The bounds go through WriteDate between the two bool flags.
				WriteDate(min, output);
				WriteDate(max, output);
				output.Write(maxOpen);
				output.Write(address);
			}
		}

    void WriteDateEnumBinaryJumpTable(IlrSEQRTDateEnumBinaryJumpTable table, BinaryWriter output)
		{
			int size = table.Size();
			output.Write(size);
			for (int i = 0; i < size; i++) 
			{
        IlrSEQRTDateEnumBinaryJumpTable.Element entry = table.Get(i);
				int elements = entry.Size();
				output.Write(elements);
				output.Write(entry.GetAddress());
				for (int j = 0; j < elements; j++)
				{
          System.DateTime element = entry.Get(j);
					// The values go through WriteDate after the group's count and address.
					WriteDate(element, output);
				}
			}
		}

		void ReadObjectTables(BinaryReader input)
		{
			// Object hash tables are read before constant-object hash tables, matching
			// WriteObjectTables.
			ReadObjectHashJumpTables(input);
			ReadConstantObjectHashJumpTables(input);
		}

		void ReadObjectHashJumpTables(BinaryReader input)
		{
			// The count prefix is an Int32. A count of 0 leaves an empty array.
			int length = input.ReadInt32();
			objectHashJumpTables = new IlrSEQRTObjectHashJumpTable[length];
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTObjectHashJumpTable table = ReadObjectHashJumpTable(input);
				objectHashJumpTables[i] = table;
			}
		}

		void ReadConstantObjectHashJumpTables(BinaryReader input)
		{
			// Each table read here is initialised immediately, see
			// ReadConstantObjectHashJumpTable.
			int length = input.ReadInt32();
			constantObjectHashJumpTables = new IlrSEQRTConstantObjectHashJumpTable[length];
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTConstantObjectHashJumpTable table = ReadConstantObjectHashJumpTable(input);
				constantObjectHashJumpTables[i] = table;
			}
		}

		IlrSEQRTObjectHashJumpTable ReadObjectHashJumpTable(BinaryReader input)
		{
			// Each entry is an Int32 objectId followed by an Int32 jumpAddress, 8 bytes. For
			// example, 4 entries take 4 + 32 = 36 bytes.
			int length = input.ReadInt32();
			IlrSEQRTObjectHashJumpTable table = new IlrSEQRTObjectHashJumpTable(length);
			for (int i = 0; i < length; i++) 
			{
				int objectId = input.ReadInt32();
				int jumpAddress = input.ReadInt32();
				// Set places each pair at its stream index i, so slots 0 to length−1 are filled in
				// order.
				table.Set(i, objectId, jumpAddress);
			}
			return table;
		}

		IlrSEQRTConstantObjectHashJumpTable ReadConstantObjectHashJumpTable(BinaryReader input)
		{
			// The layout matches the object hash table: an Int32 count, then (constantId,
			// jumpAddress) Int32 pairs.
			int length = input.ReadInt32();
			IlrSEQRTConstantObjectHashJumpTable table = new IlrSEQRTConstantObjectHashJumpTable(length);
			for (int i = 0; i < length; i++) 
			{
				int constantId = input.ReadInt32();
				int jumpAddress = input.ReadInt32();
				table.Set(i, constantId, jumpAddress);
			}
			// Initialize runs only after all pairs are set. It receives this instance, whose
			// constantObjects were already filled because Read calls ReadConstantObjects first.
			table.Initialize(this);
			return table;
		}

		void WriteObjectTables(BinaryWriter output)
		{
			// The order must match ReadObjectTables.
			WriteObjectHashJumpTables(output);
			WriteConstantObjectHashJumpTables(output);
		}

		void WriteObjectHashJumpTables(BinaryWriter output)
		{
			// Null throws. An empty array writes a zero count.
			int length = objectHashJumpTables.Length;
			output.Write(length);
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTObjectHashJumpTable table = objectHashJumpTables[i];
				WriteObjectHashJumpTable(table, output);
			}
		}

		void WriteConstantObjectHashJumpTables(BinaryWriter output)
		{
			int length = constantObjectHashJumpTables.Length;
			output.Write(length);
			for (int i = 0; i < length; i++) 
			{
				IlrSEQRTConstantObjectHashJumpTable table = constantObjectHashJumpTables[i];
				WriteConstantObjectHashJumpTable(table, output);
			}
		}

		void WriteObjectHashJumpTable(IlrSEQRTObjectHashJumpTable table, BinaryWriter output)
		{
			// The count written is GetEntries().Length. On reading, that same number sizes the
			// table and drives Set for indexes 0 to count−1.
			IlrSEQRTObjectHashJumpTable.Entry[] entries = table.GetEntries();
			int count = entries.Length;
			output.Write(count);
			for (int i = 0; i < count; i++) 
			{
				IlrSEQRTObjectHashJumpTable.Entry entry = entries[i];
				int objectId = entry.object_id;
				int jumpAddress = entry.jump_address;
				// objectId goes before jumpAddress, the order ReadObjectHashJumpTable passes them
				// to Set.
				output.Write(objectId);
				output.Write(jumpAddress);
			}
		}

		void WriteConstantObjectHashJumpTable(IlrSEQRTConstantObjectHashJumpTable table, BinaryWriter output)
		{
			// This also uses GetEntries().Length as the count, so the reader rebuilds exactly that
			// many (constantId, jumpAddress) slots.
			IlrSEQRTConstantObjectHashJumpTable.Entry[] entries = table.GetEntries();
			int count = entries.Length;
			output.Write(count);
			for (int i = 0; i < count; i++) 
			{
				IlrSEQRTConstantObjectHashJumpTable.Entry entry = entries[i];
				int constantId = entry.constant_id;
				int jumpAddress = entry.jump_address;
				// constantId goes before jumpAddress, matching ReadConstantObjectHashJumpTable.
				output.Write(constantId);
				output.Write(jumpAddress);
			}
		}

		void ReadTupleMappings(BinaryReader input)
		{
			// The row count is an Int32. Each row is then read with its own length prefix, so rows
			// may differ in length.
			int count = input.ReadInt32();
			tupleMappings = new int[count][];
			for (int i = 0; i < count; i++)
			{
				int[] tupleMapping = ReadTupleMapping(input);
				tupleMappings[i] = tupleMapping;
			}
		}

		int[] ReadTupleMapping(BinaryReader input)
		{
			// A row is an Int32 length followed by that many Int32 values. A length of 0 gives an
			// empty row rather than null.
			int length = input.ReadInt32();
			int[] result = new int[length];
			for (int i = 0; i < length; i++) 
			{
				int value_ren = input.ReadInt32();
        result[i] = value_ren;
			}
			return result;
		}

		void WriteTupleMappings(BinaryWriter output)
		{
			// For example, rows [[2,0],[1]] are written as the Int32s 2, 2, 2, 0, 1, 1, which is
			// 24 bytes in all.
			int count = tupleMappings.Length;
			output.Write(count);
			for (int i = 0; i < count; i++) 
			{
				int[] tupleMapping = tupleMappings[i];
				WriteTupleMapping(tupleMapping, output);
			}
		}

		void WriteTupleMapping(int[] tupleMapping, BinaryWriter output)
		{
			// A null row throws NullReferenceException here, so every row must be non-null before
			// Write.
			int length = tupleMapping.Length;
			output.Write(length);
			for (int i = 0; i < length; i++) 
			{
				int value_ren = tupleMapping[i];
				output.Write(value_ren);
			}
		}
	}
}
