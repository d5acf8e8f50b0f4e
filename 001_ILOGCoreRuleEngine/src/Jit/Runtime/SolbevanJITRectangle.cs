/*
 * Five rectangular arrays with fixed element types share one pattern. Each constructor passes the
 * rank, the lengths and a rectangle type from SolbevanJITRuntime to SolbevanJITRectangle, then
 * allocates a flat backing array of GetSize() slots. Every Get and Set first passes its indexes to
 * the base Check, then turns them into one offset with GetBaseIndex and reads or writes that slot.
 * Shape, bounds and offset arithmetic stay in the base class, and each subclass owns only its
 * typed storage. Each element type has a two-index overload, a three-index overload and an
 * index-array overload.
 */
namespace ILOG.CoreRuleEngine.Jit.Runtime
{
    /// <summary>
    /// Holds decimal cells. The rectangle type handed to the base is whatever
    /// SolbevanJITRuntime.GetDoubleRectangleType returns for the rank.
    /// </summary>
    class SolbevanJITDecimalRectangle : SolbevanJITRectangle
    {
        /// <summary>
        /// Every cell lives in this one flat array. Its length is fixed when the instance is built,
        /// and each cell starts at 0m.
        /// </summary>
        private decimal[] elements;
        /// <summary>
        /// Leaves elements null. Being private, it can only be called from inside this class.
        /// </summary>
        private SolbevanJITDecimalRectangle() : base()
        {
            elements = null;
        }
        /// <summary>
        /// The base constructor runs before this body, so the lengths are already stored when
        /// GetSize() is called to size the array.
        /// </summary>
        public SolbevanJITDecimalRectangle(int length1, int length2)
            : base(SolbevanJITRuntime.GetDoubleRectangleType(2), length1, length2)
        {
            elements = new decimal[GetSize()];
        }
        public SolbevanJITDecimalRectangle(int length1, int length2, int length3)
            : base(SolbevanJITRuntime.GetDoubleRectangleType(3), length1, length2, length3)
        {
            elements = new decimal[GetSize()];
        }
        /// <summary>
        /// lengths.Length is read while the base arguments are built, so a null lengths throws
        /// NullReferenceException before the base constructor starts. The array's length gives the
        /// rank.
        /// </summary>
        public SolbevanJITDecimalRectangle(int[] lengths)
            : base(SolbevanJITRuntime.GetDoubleRectangleType(lengths.Length), lengths)
        {
            elements = new decimal[GetSize()];
        }
        /// <summary>
        /// Check runs before the offset is computed, so the base sees the raw indexes first. If the
        /// resulting offset still fell outside elements, the array access would throw
        /// IndexOutOfRangeException.
        /// </summary>
        public decimal Get(int index1, int index2)
        {
            Check(index1, index2);
            int index = GetBaseIndex(index1, index2);
            return elements[index];
        }
        public decimal Get(int index1, int index2, int index3)
        {
            Check(index1, index2, index3);
            int index = GetBaseIndex(index1, index2, index3);
            return elements[index];
        }
        public decimal Get(int[] indexes)
        {
            Check(indexes);
            int index = GetBaseIndex(indexes);
            return elements[index];
        }
        /// <summary>
        /// Set returns the value it stored, so a call can stand where an assignment's value is
        /// used. For example, Set(0, 1, 2.5m) yields 2.5m.
        /// </summary>
        public decimal Set(int index1, int index2, decimal value)
        {
            Check(index1, index2);
            int index = GetBaseIndex(index1, index2);
            elements[index] = value;
            return value;
        }
        public decimal Set(int index1, int index2, int index3, decimal value)
        {
            Check(index1, index2, index3);
            int index = GetBaseIndex(index1, index2, index3);
            elements[index] = value;
            return value;
        }
        /// <summary>
        /// indexes is handed unchanged to both Check and GetBaseIndex, so those two base helpers
        /// decide how its length relates to the rank.
        /// </summary>
        public decimal Set(int[] indexes, decimal value)
        {
            Check(indexes);
            int index = GetBaseIndex(indexes);
            elements[index] = value;
            return value;
        }
    }
}

namespace ILOG.CoreRuleEngine.Jit.Runtime
{
    /// <summary>
    /// Holds sbyte cells in the same layout as the decimal variant. The base receives the type from
    /// GetByteRectangleType.
    /// </summary>
    class SolbevanJITSByteRectangle : SolbevanJITRectangle
    {
        /// <summary>
        /// The cells hold signed values from -128 to 127 and each starts at 0.
        /// </summary>
        private sbyte[] elements;
        private SolbevanJITSByteRectangle() : base()
        {
            elements = null;
        }
        public SolbevanJITSByteRectangle(int length1, int length2)
            : base(SolbevanJITRuntime.GetByteRectangleType(2), length1, length2)
        {
            elements = new sbyte[GetSize()];
        }
        public SolbevanJITSByteRectangle(int length1, int length2, int length3)
            : base(SolbevanJITRuntime.GetByteRectangleType(3), length1, length2, length3)
        {
            elements = new sbyte[GetSize()];
        }
        /// <summary>
        /// A null lengths fails on lengths.Length before the base constructor runs, as in the
        /// decimal variant.
        /// </summary>
        public SolbevanJITSByteRectangle(int[] lengths)
            : base(SolbevanJITRuntime.GetByteRectangleType(lengths.Length), lengths)
        {
            elements = new sbyte[GetSize()];
        }
        public sbyte Get(int index1, int index2)
        {
            Check(index1, index2);
            int index = GetBaseIndex(index1, index2);
            return elements[index];
        }
        public sbyte Get(int index1, int index2, int index3)
        {
            Check(index1, index2, index3);
            int index = GetBaseIndex(index1, index2, index3);
            return elements[index];
        }
        public sbyte Get(int[] indexes)
        {
            Check(indexes);
            int index = GetBaseIndex(indexes);
            return elements[index];
        }
        /// <summary>
        /// The parameter type keeps the stored value in range, so a caller holding a wider integer
        /// must narrow it to sbyte first.
        /// </summary>
        public sbyte Set(int index1, int index2, sbyte value)
        {
            Check(index1, index2);
            int index = GetBaseIndex(index1, index2);
            elements[index] = value;
            return value;
        }
        public sbyte Set(int index1, int index2, int index3, sbyte value)
        {
            Check(index1, index2, index3);
            int index = GetBaseIndex(index1, index2, index3);
            elements[index] = value;
            return value;
        }
        public sbyte Set(int[] indexes, sbyte value)
        {
            Check(indexes);
            int index = GetBaseIndex(indexes);
            elements[index] = value;
            return value;
        }
    }
}

namespace ILOG.CoreRuleEngine.Jit.Runtime
{
    /// <summary>
    /// Holds uint cells. The base receives the type from GetIntRectangleType for the rank.
    /// </summary>
    class SolbevanJITUIntRectangle : SolbevanJITRectangle
    {
        /// <summary>
        /// The cells hold unsigned 32-bit values from 0 to 4294967295 and each starts at 0.
        /// </summary>
        private uint[] elements;
        private SolbevanJITUIntRectangle() : base()
        {
            elements = null;
        }
        public SolbevanJITUIntRectangle(int length1, int length2)
            : base(SolbevanJITRuntime.GetIntRectangleType(2), length1, length2)
        {
            elements = new uint[GetSize()];
        }
        public SolbevanJITUIntRectangle(int length1, int length2, int length3)
            : base(SolbevanJITRuntime.GetIntRectangleType(3), length1, length2, length3)
        {
            elements = new uint[GetSize()];
        }
        public SolbevanJITUIntRectangle(int[] lengths)
            : base(SolbevanJITRuntime.GetIntRectangleType(lengths.Length), lengths)
        {
            elements = new uint[GetSize()];
        }
        public uint Get(int index1, int index2)
        {
            Check(index1, index2);
            int index = GetBaseIndex(index1, index2);
            return elements[index];
        }
        public uint Get(int index1, int index2, int index3)
        {
            Check(index1, index2, index3);
            int index = GetBaseIndex(index1, index2, index3);
            return elements[index];
        }
        /// <summary>
        /// The index-array overload follows the same order: Check, then GetBaseIndex, then the
        /// read.
        /// </summary>
        public uint Get(int[] indexes)
        {
            Check(indexes);
            int index = GetBaseIndex(indexes);
            return elements[index];
        }
        public uint Set(int index1, int index2, uint value)
        {
            Check(index1, index2);
            int index = GetBaseIndex(index1, index2);
            elements[index] = value;
            return value;
        }
        public uint Set(int index1, int index2, int index3, uint value)
        {
            Check(index1, index2, index3);
            int index = GetBaseIndex(index1, index2, index3);
            elements[index] = value;
            return value;
        }
        /// <summary>
        /// The value is returned unchanged after it is written to the slot chosen by GetBaseIndex.
        /// </summary>
        public uint Set(int[] indexes, uint value)
        {
            Check(indexes);
            int index = GetBaseIndex(indexes);
            elements[index] = value;
            return value;
        }
    }
}

namespace ILOG.CoreRuleEngine.Jit.Runtime
{
    /// <summary>
    /// Holds ulong cells. The base receives the type from GetLongRectangleType for the rank.
    /// </summary>
    class SolbevanJITULongRectangle : SolbevanJITRectangle
    {
        /// <summary>
        /// The cells hold unsigned 64-bit values and each starts at 0.
        /// </summary>
        private ulong[] elements;
        private SolbevanJITULongRectangle() : base()
        {
            elements = null;
        }
        public SolbevanJITULongRectangle(int length1, int length2)
            : base(SolbevanJITRuntime.GetLongRectangleType(2), length1, length2)
        {
            elements = new ulong[GetSize()];
        }
        public SolbevanJITULongRectangle(int length1, int length2, int length3)
            : base(SolbevanJITRuntime.GetLongRectangleType(3), length1, length2, length3)
        {
            elements = new ulong[GetSize()];
        }
        public SolbevanJITULongRectangle(int[] lengths)
            : base(SolbevanJITRuntime.GetLongRectangleType(lengths.Length), lengths)
        {
            elements = new ulong[GetSize()];
        }
        public ulong Get(int index1, int index2)
        {
            Check(index1, index2);
            int index = GetBaseIndex(index1, index2);
            return elements[index];
        }
        public ulong Get(int index1, int index2, int index3)
        {
            Check(index1, index2, index3);
            int index = GetBaseIndex(index1, index2, index3);
            return elements[index];
        }
        /// <summary>
        /// No conversion happens on read; the ulong is returned as stored.
        /// </summary>
        public ulong Get(int[] indexes)
        {
            Check(indexes);
            int index = GetBaseIndex(indexes);
            return elements[index];
        }
        public ulong Set(int index1, int index2, ulong value)
        {
            Check(index1, index2);
            int index = GetBaseIndex(index1, index2);
            elements[index] = value;
            return value;
        }
        public ulong Set(int index1, int index2, int index3, ulong value)
        {
            Check(index1, index2, index3);
            int index = GetBaseIndex(index1, index2, index3);
            elements[index] = value;
            return value;
        }
        /// <summary>
        /// The index-array form of Set, with the same check-then-offset order as the fixed-rank
        /// forms.
        /// </summary>
        public ulong Set(int[] indexes, ulong value)
        {
            Check(indexes);
            int index = GetBaseIndex(indexes);
            elements[index] = value;
            return value;
        }
    }
}

namespace ILOG.CoreRuleEngine.Jit.Runtime
{
    /// <summary>
    /// Holds ushort cells. The base receives the type from GetShortRectangleType for the rank.
    /// </summary>
    class SolbevanJITUShortRectangle : SolbevanJITRectangle
    {
        /// <summary>
        /// The cells hold unsigned 16-bit values from 0 to 65535 and each starts at 0.
        /// </summary>
        private ushort[] elements;
        private SolbevanJITUShortRectangle() : base()
        {
            elements = null;
        }
        public SolbevanJITUShortRectangle(int length1, int length2)
            : base(SolbevanJITRuntime.GetShortRectangleType(2), length1, length2)
        {
            elements = new ushort[GetSize()];
        }
        public SolbevanJITUShortRectangle(int length1, int length2, int length3)
            : base(SolbevanJITRuntime.GetShortRectangleType(3), length1, length2, length3)
        {
            elements = new ushort[GetSize()];
        }
        public SolbevanJITUShortRectangle(int[] lengths)
            : base(SolbevanJITRuntime.GetShortRectangleType(lengths.Length), lengths)
        {
            elements = new ushort[GetSize()];
        }
        public ushort Get(int index1, int index2)
        {
            Check(index1, index2);
            int index = GetBaseIndex(index1, index2);
            return elements[index];
        }
        /// <summary>
        /// Three indexes go through the three-argument Check and GetBaseIndex overloads of the base
        /// class.
        /// </summary>
        public ushort Get(int index1, int index2, int index3)
        {
            Check(index1, index2, index3);
            int index = GetBaseIndex(index1, index2, index3);
            return elements[index];
        }
        public ushort Get(int[] indexes)
        {
            Check(indexes);
            int index = GetBaseIndex(indexes);
            return elements[index];
        }
        public ushort Set(int index1, int index2, ushort value)
        {
            Check(index1, index2);
            int index = GetBaseIndex(index1, index2);
            elements[index] = value;
            return value;
        }
        public ushort Set(int index1, int index2, int index3, ushort value)
        {
            Check(index1, index2, index3);
            int index = GetBaseIndex(index1, index2, index3);
            elements[index] = value;
            return value;
        }
        /// <summary>
        /// Writes through the offset that GetBaseIndex computes from the whole index array, after
        /// Check has seen it.
        /// </summary>
        public ushort Set(int[] indexes, ushort value)
        {
            Check(indexes);
            int index = GetBaseIndex(indexes);
            elements[index] = value;
            return value;
        }
    }
}
