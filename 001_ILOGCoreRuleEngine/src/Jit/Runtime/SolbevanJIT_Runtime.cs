/*
 * Runtime values: rectangular arrays of bool, byte, char, double, float, int and long with two,
 * three or any number of dimensions, plus a runtime type wrapping a System.Type and an enum base
 * class. Each rectangle keeps its dimension lengths in the shared base class and its elements in
 * one flat typed array, sized by the product of the lengths. Every Get and Set runs Check first,
 * which rejects a wrong rank or an out-of-range index. It then maps the indexes to a flat position
 * in row-major order with GetBaseIndex. The enum base orders by ordinal and finds values through
 * reflection.
 */
using System;
using System.Reflection;
namespace ILOG.CoreRuleEngine.Jit.Runtime {
    /// <summary>
    /// Callers holding a SolbevanJITRuntimeObject reference reach this GetType, not object.GetType,
    /// because the two share a name and an empty parameter list.
    /// </summary>
    public abstract class SolbevanJITRuntimeObject {
        public abstract SolbevanJITRuntimeType GetType();
        protected internal SolbevanJITRuntimeObject() {
        }
    }
    public abstract class SolbevanJITRectangle : SolbevanJITRuntimeObject {
        /// <summary>
        /// The rectangle type for the element kind and rank, looked up by each subclass
        /// constructor.
        /// </summary>
        private SolbevanJITRectangleType type = null;
        /// <summary>
        /// One entry per dimension. Its Length is the rank, and entry i is the size of dimension i.
        /// </summary>
        private int[] lengths = null;
        /// <summary>
        /// Leaves lengths null, so GetDimensionCount, GetSize and every Check throw
        /// NullReferenceException on such an instance. The subclasses' private parameterless
        /// constructors call it.
        /// </summary>
        protected internal SolbevanJITRectangle() {
            type = null;
            lengths = null;
        }
        protected internal SolbevanJITRectangle(SolbevanJITRectangleType type, int l1, int l2) {
            this.type = type;
            this.lengths = new int[]{l1, l2};
        }
        protected internal SolbevanJITRectangle(SolbevanJITRectangleType type, int l1, int l2, int l3) {
            this.type = type;
            this.lengths = new int[]{l1, l2, l3};
        }
        /// <summary>
        /// The array is kept as given, not copied. A caller that later changes it changes the
        /// lengths used by the checks and offsets, but not the element array already allocated.
        /// </summary>
        protected internal SolbevanJITRectangle(SolbevanJITRectangleType type, int[] lengths) {
            this.type = type;
            this.lengths = lengths;
        }
        public SolbevanJITRectangleType GetRectangleType() {
            return type;
        }
        public sealed override SolbevanJITRuntimeType GetType() {
            return type;
        }
        /// <summary>
        /// The rank comes straight from the lengths array; no separate count is stored.
        /// </summary>
        public int GetDimensionCount() {
            return lengths.Length;
        }
        public int GetLength(int index) {
            return lengths[index];
        }
        /// <summary>
        /// The total element count is the product of all lengths: 2 by 3 by 4 gives 24, and any
        /// zero length gives 0. Rank 0 returns 0 rather than the empty product 1, so such a
        /// rectangle gets an empty element array.
        /// </summary>
        public int GetSize() {
            int dimensionCount = GetDimensionCount();
            if (dimensionCount == 0) {
                return 0;
            }
            int length = 1;
            for (int index = dimensionCount - 1; index >= 0; index--) {
                int dimensionLength = GetLength(index);
                length *= dimensionLength;
            }
            return length;
        }
        /// <summary>
        /// The bounds check used by the two-index Get and Set. Each index must lie from 0 to its
        /// length minus 1. With lengths 2 and 3, (1, 3) throws IndexOutOfRangeException with the
        /// message "3".
        /// </summary>
        protected internal void Check(int i1, int i2) {
            int dimensionCount = GetDimensionCount();
            int length0 = GetLength(0);
            int length1 = GetLength(1);
            if (dimensionCount != 2) {
                throw new InvalidCastException();
            }
            // The message carries only the offending index value, not which dimension it belongs
            // to.
            if (i1 < 0 || i1 >= length0) {
                throw new IndexOutOfRangeException(i1.ToString());
            }
            if (i2 < 0 || i2 >= length1) {
                throw new IndexOutOfRangeException(i2.ToString());
            }
        }
        /// <summary>
        /// Three-dimensional form of the same check. A rank mismatch throws InvalidCastException
        /// and an index out of range throws IndexOutOfRangeException.
        /// </summary>
        protected internal void Check(int i1, int i2, int i3) {
            int dimensionCount = GetDimensionCount();
            int length0 = GetLength(0);
            int length1 = GetLength(1);
            int length2 = GetLength(2);
            if (dimensionCount != 3) {
                throw new InvalidCastException();
            }
            if (i1 < 0 || i1 >= length0) {
                throw new IndexOutOfRangeException(i1.ToString());
            }
            if (i2 < 0 || i2 >= length1) {
                throw new IndexOutOfRangeException(i2.ToString());
            }
            if (i3 < 0 || i3 >= length2) {
                throw new IndexOutOfRangeException(i3.ToString());
            }
        }
        /// <summary>
        /// The number of indexes must equal the rank. Indexes are tested from the last dimension
        /// back, so when several are out of range the one reported is the highest-numbered dimension.
        /// </summary>
        protected internal void Check(int[] indexes) {
            int dimensionCount = GetDimensionCount();
            int indexesLength = indexes.Length;
            if (dimensionCount != indexesLength) {
                throw new InvalidCastException();
            }
            for (int index = indexesLength - 1; index >= 0; index--) {
                int i = indexes[index];
                int length = GetLength(index);
                if (i < 0 || i >= length) {
                    throw new IndexOutOfRangeException(i.ToString());
                }
            }
        }
        /// <summary>
        /// Row-major position for two indexes: i1 skips whole rows of length1 elements. With
        /// lengths 2 and 3, (1, 2) gives 1*3+2 = 5, the last slot of a 6-element array. No checking
        /// happens here, so callers run Check first.
        /// </summary>
        protected internal int GetBaseIndex(int i1, int i2) {
            int length1 = GetLength(1);
            return i1 * length1 + i2;
        }
        /// <summary>
        /// Three-index row-major position: i1 skips blocks of length1*length2 elements, and i2
        /// skips rows of length2. With lengths 2, 3 and 4, (1, 2, 3) gives 1*12 + 2*4 + 3 = 23, the
        /// last of 24 slots. Length 0 is never read.
        /// </summary>
        protected internal int GetBaseIndex(int i1, int i2, int i3) {
            int length2 = GetLength(2);
            int length1 = GetLength(1);
            return i1 * (length1 * length2) + i2 * length2 + i3;
        }
        /// <summary>
        /// General form that walks from the last dimension to the first while stride grows by each
        /// length. For lengths {2, 3, 4} and indexes {1, 2, 3}: dimension 2 adds 3, stride 4;
        /// dimension 1 adds 8, stride 12; dimension 0 adds 12. The total, 23, matches the
        /// three-index overload.
        /// </summary>
        protected internal int GetBaseIndex(int[] indexes) {
            int baseIndex = 0;
            int stride = 1;
            int indexesLength = indexes.Length;
            // The loop length comes from the indexes, so Check must first confirm that their count
            // equals the rank.
            for (int index = indexesLength - 1; index >= 0; index--) {
                int length = GetLength(index);
                baseIndex += indexes[index] * stride;
                stride *= length;
            }
            return baseIndex;
        }
    }
    /// <summary>
    /// A rectangle of bool values. The byte, char, double, float, int and long rectangles in this
    /// namespace repeat this code, changing only the element type and the runtime type getter.
    /// </summary>
    public class SolbevanJITBooleanRectangle : SolbevanJITRectangle {
        /// <summary>
        /// Flat row-major storage of GetSize() elements, all false at creation.
        /// </summary>
        private bool[] elements = null;
        /// <summary>
        /// Leaves the element array, and the base class's type and lengths, all null.
        /// </summary>
        private SolbevanJITBooleanRectangle() : base() {
            elements = null;
        }
        /// <summary>
        /// Takes the runtime type for rank 2. elements is sized after the base constructor has
        /// stored the lengths, which GetSize reads. A 2 by 3 rectangle gets 6 elements.
        /// </summary>
        public SolbevanJITBooleanRectangle(int l1, int l2) : base(SolbevanJITRuntime.GetBooleanRectangleType(2), l1, l2) {
            elements = new bool[GetSize()];
        }
        public SolbevanJITBooleanRectangle(int l1, int l2, int l3) : base(SolbevanJITRuntime.GetBooleanRectangleType(3), l1, l2, l3) {
            elements = new bool[GetSize()];
        }
        /// <summary>
        /// The rank passed to the type getter is lengths.Length, so a null lengths array throws
        /// NullReferenceException before the base constructor runs.
        /// </summary>
        public SolbevanJITBooleanRectangle(int[] lengths) : base(SolbevanJITRuntime.GetBooleanRectangleType(lengths.Length), lengths) {
            elements = new bool[GetSize()];
        }
        /// <summary>
        /// Checking before indexing matters. Without it, (0, 3) in a 2 by 3 rectangle would map to
        /// flat slot 3 and quietly read element (1, 0).
        /// </summary>
        public bool Get(int i1, int i2) {
            Check(i1, i2);
            int baseIndex = GetBaseIndex(i1, i2);
            return elements[baseIndex];
        }
        public bool Get(int i1, int i2, int i3) {
            Check(i1, i2, i3);
            int baseIndex = GetBaseIndex(i1, i2, i3);
            return elements[baseIndex];
        }
        public bool Get(int[] indexes) {
            Check(indexes);
            int baseIndex = GetBaseIndex(indexes);
            return elements[baseIndex];
        }
        /// <summary>
        /// Returns the value just stored, not the previous one.
        /// </summary>
        public bool Set(int i1, int i2, bool value) {
            Check(i1, i2);
            int baseIndex = GetBaseIndex(i1, i2);
            elements[baseIndex] = value;
            return value;
        }
        public bool Set(int i1, int i2, int i3, bool value) {
            Check(i1, i2, i3);
            int baseIndex = GetBaseIndex(i1, i2, i3);
            elements[baseIndex] = value;
            return value;
        }
        public bool Set(int[] indexes, bool value) {
            Check(indexes);
            int baseIndex = GetBaseIndex(indexes);
            elements[baseIndex] = value;
            return value;
        }
    }
    /// <summary>
    /// Same layout and checks as the bool rectangle, with byte elements that start at 0.
    /// </summary>
    public class SolbevanJITByteRectangle : SolbevanJITRectangle {
        private byte[] elements = null;
        private SolbevanJITByteRectangle() : base() {
            elements = null;
        }
        public SolbevanJITByteRectangle(int l1, int l2) : base(SolbevanJITRuntime.GetByteRectangleType(2), l1, l2) {
            elements = new byte[GetSize()];
        }
        public SolbevanJITByteRectangle(int l1, int l2, int l3) : base(SolbevanJITRuntime.GetByteRectangleType(3), l1, l2, l3) {
            elements = new byte[GetSize()];
        }
        public SolbevanJITByteRectangle(int[] lengths) : base(SolbevanJITRuntime.GetByteRectangleType(lengths.Length), lengths) {
            elements = new byte[GetSize()];
        }
        public byte Get(int i1, int i2) {
            Check(i1, i2);
            int baseIndex = GetBaseIndex(i1, i2);
            return elements[baseIndex];
        }
        public byte Get(int i1, int i2, int i3) {
            Check(i1, i2, i3);
            int baseIndex = GetBaseIndex(i1, i2, i3);
            return elements[baseIndex];
        }
        public byte Get(int[] indexes) {
            Check(indexes);
            int baseIndex = GetBaseIndex(indexes);
            return elements[baseIndex];
        }
        public byte Set(int i1, int i2, byte value) {
            Check(i1, i2);
            int baseIndex = GetBaseIndex(i1, i2);
            elements[baseIndex] = value;
            return value;
        }
        public byte Set(int i1, int i2, int i3, byte value) {
            Check(i1, i2, i3);
            int baseIndex = GetBaseIndex(i1, i2, i3);
            elements[baseIndex] = value;
            return value;
        }
        public byte Set(int[] indexes, byte value) {
            Check(indexes);
            int baseIndex = GetBaseIndex(indexes);
            elements[baseIndex] = value;
            return value;
        }
    }
    /// <summary>
    /// Same layout and checks as the bool rectangle, with char elements that start as '\0'.
    /// </summary>
    public class SolbevanJITCharRectangle : SolbevanJITRectangle {
        private char[] elements = null;
        private SolbevanJITCharRectangle() : base() {
            elements = null;
        }
        public SolbevanJITCharRectangle(int l1, int l2) : base(SolbevanJITRuntime.GetCharRectangleType(2), l1, l2) {
            elements = new char[GetSize()];
        }
        public SolbevanJITCharRectangle(int l1, int l2, int l3) : base(SolbevanJITRuntime.GetCharRectangleType(3), l1, l2, l3) {
            elements = new char[GetSize()];
        }
        public SolbevanJITCharRectangle(int[] lengths) : base(SolbevanJITRuntime.GetCharRectangleType(lengths.Length), lengths) {
            elements = new char[GetSize()];
        }
        public char Get(int i1, int i2) {
            Check(i1, i2);
            int baseIndex = GetBaseIndex(i1, i2);
            return elements[baseIndex];
        }
        public char Get(int i1, int i2, int i3) {
            Check(i1, i2, i3);
            int baseIndex = GetBaseIndex(i1, i2, i3);
            return elements[baseIndex];
        }
        public char Get(int[] indexes) {
            Check(indexes);
            int baseIndex = GetBaseIndex(indexes);
            return elements[baseIndex];
        }
        public char Set(int i1, int i2, char value) {
            Check(i1, i2);
            int baseIndex = GetBaseIndex(i1, i2);
            elements[baseIndex] = value;
            return value;
        }
        public char Set(int i1, int i2, int i3, char value) {
            Check(i1, i2, i3);
            int baseIndex = GetBaseIndex(i1, i2, i3);
            elements[baseIndex] = value;
            return value;
        }
        public char Set(int[] indexes, char value) {
            Check(indexes);
            int baseIndex = GetBaseIndex(indexes);
            elements[baseIndex] = value;
            return value;
        }
    }
    /// <summary>
    /// A runtime type that wraps a System.Type. The public constructor computes a small integer
    /// kind for it once and caches it.
    /// </summary>
    public class SolbevanJITClassType : SolbevanJITRuntimeType {
        private Type clazz = null;
        /// <summary>
        /// -1 after the private constructor, or for a primitive type that GetKind does not list.
        /// </summary>
        private int kind = -1;
        private SolbevanJITClassType() {
            clazz = null;
            kind = -1;
        }
        public SolbevanJITClassType(Type clazz) {
            this.clazz = clazz;
            this.kind = SolbevanJITClassType.GetKind(clazz);
        }
        public Type GetNativeClass() {
            return clazz;
        }
        public int GetKind() {
            return kind;
        }
        /// <summary>
        /// Maps primitive types to codes: bool 0, byte 1, short 2, int 3, long 4, float 5, double
        /// 6, char 7. Other primitives, such as sbyte, ushort, uint or ulong, give -1. Any
        /// non-primitive, including decimal and string, gives 9. clazz must not be null.
        /// </summary>
        public static int GetKind(Type clazz) {
            if (clazz.IsPrimitive) {
                if (clazz.Equals(typeof(bool))) {
                    return 0;
                }
                if (clazz.Equals(typeof(byte))) {
                    return 1;
                }
                if (clazz.Equals(typeof(short))) {
                    return 2;
                }
                if (clazz.Equals(typeof(int))) {
                    return 3;
                }
                if (clazz.Equals(typeof(long))) {
                    return 4;
                }
                if (clazz.Equals(typeof(float))) {
                    return 5;
                }
                if (clazz.Equals(typeof(double))) {
                    return 6;
                }
                if (clazz.Equals(typeof(char))) {
                    return 7;
                }
                if (clazz.Equals(typeof(void))) {
                    return 8;
                }
                return -1;
            }
            return 9;
        }
        /// <summary>
        /// Only another class type can match. The Type comparison is left to
        /// SolbevanJITRuntime.IsSubTypeOf, and any other runtime type, or null, gives false.
        /// </summary>
        public virtual bool IsSubTypeOf(SolbevanJITRuntimeType other) {
            if (other is SolbevanJITClassType) {
                SolbevanJITClassType otherClass = (SolbevanJITClassType)other;
                return SolbevanJITRuntime.IsSubTypeOf(clazz, otherClass.clazz);
            }
            return false;
        }
    }
    /// <summary>
    /// Same pattern as the bool rectangle for double elements, which start at 0.0.
    /// </summary>
    public class SolbevanJITDoubleRectangle : SolbevanJITRectangle {
        private double[] elements = null;
        private SolbevanJITDoubleRectangle() : base() {
            elements = null;
        }
        public SolbevanJITDoubleRectangle(int l1, int l2) : base(SolbevanJITRuntime.GetDoubleRectangleType(2), l1, l2) {
            elements = new double[GetSize()];
        }
        public SolbevanJITDoubleRectangle(int l1, int l2, int l3) : base(SolbevanJITRuntime.GetDoubleRectangleType(3), l1, l2, l3) {
            elements = new double[GetSize()];
        }
        public SolbevanJITDoubleRectangle(int[] lengths) : base(SolbevanJITRuntime.GetDoubleRectangleType(lengths.Length), lengths) {
            elements = new double[GetSize()];
        }
        public double Get(int i1, int i2) {
            Check(i1, i2);
            int baseIndex = GetBaseIndex(i1, i2);
            return elements[baseIndex];
        }
        public double Get(int i1, int i2, int i3) {
            Check(i1, i2, i3);
            int baseIndex = GetBaseIndex(i1, i2, i3);
            return elements[baseIndex];
        }
        public double Get(int[] indexes) {
            Check(indexes);
            int baseIndex = GetBaseIndex(indexes);
            return elements[baseIndex];
        }
        public double Set(int i1, int i2, double value) {
            Check(i1, i2);
            int baseIndex = GetBaseIndex(i1, i2);
            elements[baseIndex] = value;
            return value;
        }
        public double Set(int i1, int i2, int i3, double value) {
            Check(i1, i2, i3);
            int baseIndex = GetBaseIndex(i1, i2, i3);
            elements[baseIndex] = value;
            return value;
        }
        public double Set(int[] indexes, double value) {
            Check(indexes);
            int baseIndex = GetBaseIndex(indexes);
            elements[baseIndex] = value;
            return value;
        }
    }
    /// <summary>
    /// Base for enum-like classes: each instance carries a name and an ordinal. Equality is by
    /// reference, ordering is by ordinal, and values are found by field name through reflection.
    /// </summary>
    [Serializable]
    public abstract class SolbevanJITEnum : IComparable {
        private string name = null;
        private int ordinal = 0;
        protected internal SolbevanJITEnum() {
            name = null;
            ordinal = 0;
        }
        protected internal SolbevanJITEnum(string name, int ordinal) {
            this.name = name;
            this.ordinal = ordinal;
        }
        public string Name() {
            return name;
        }
        public int Ordinal() {
            return ordinal;
        }
        /// <summary>
        /// Returns the name, so an instance made with the parameterless constructor returns null
        /// here.
        /// </summary>
        public override string ToString() {
            return name;
        }
        /// <summary>
        /// Sealed to object's reference equality and hash. Two instances with the same name and
        /// ordinal are still different values, and subclasses cannot change this.
        /// </summary>
        public sealed override bool Equals(object other) {
            return base.Equals(other);
        }
        public sealed override int GetHashCode() {
            return base.GetHashCode();
        }
        /// <summary>
        /// Always throws, so no instance is duplicated through this method.
        /// </summary>
        protected internal object Clone() {
            throw new Exception();
        }
        /// <summary>
        /// Orders by the difference of ordinals: ordinals 2 and 5 give -3. A non-enum argument
        /// throws InvalidCastException at the cast; null throws NullReferenceException when its
        /// ordinal is read.
        /// </summary>
        public int CompareTo(object other) {
            SolbevanJITEnum otherEnum = (SolbevanJITEnum)other;
            return ordinal - otherEnum.ordinal;
        }
        /// <summary>
        /// Returns the runtime class of this instance, so for a subclass constant it is the
        /// subclass, not SolbevanJITEnum.
        /// </summary>
        public Type GetDeclaringClass() {
            return GetType();
        }
        /// <summary>
        /// Reads the public field called name from enumType with no instance, which only works for
        /// a static field, and casts the result. A missing field, an instance field, a value of
        /// another class, or a null enumType or name all end in the catch. The catch replaces the
        /// cause with a bare ArgumentException.
        /// </summary>
        public static SolbevanJITEnum ValueOf(Type enumType, string name) {
            try {
                FieldInfo f = enumType.GetField(name);
                Object o = f.GetValue(null);
                return (SolbevanJITEnum)o;
            } catch (Exception) {
                throw new ArgumentException();
            }
        }
    }
    /// <summary>
    /// Same pattern as the bool rectangle for float elements, which start at 0.
    /// </summary>
    public class SolbevanJITFloatRectangle : SolbevanJITRectangle {
        private float[] elements = null;
        private SolbevanJITFloatRectangle() : base() {
            elements = null;
        }
        public SolbevanJITFloatRectangle(int l1, int l2) : base(SolbevanJITRuntime.GetFloatRectangleType(2), l1, l2) {
            elements = new float[GetSize()];
        }
        public SolbevanJITFloatRectangle(int l1, int l2, int l3) : base(SolbevanJITRuntime.GetFloatRectangleType(3), l1, l2, l3) {
            elements = new float[GetSize()];
        }
        public SolbevanJITFloatRectangle(int[] lengths) : base(SolbevanJITRuntime.GetFloatRectangleType(lengths.Length), lengths) {
            elements = new float[GetSize()];
        }
        public float Get(int i1, int i2) {
            Check(i1, i2);
            int baseIndex = GetBaseIndex(i1, i2);
            return elements[baseIndex];
        }
        public float Get(int i1, int i2, int i3) {
            Check(i1, i2, i3);
            int baseIndex = GetBaseIndex(i1, i2, i3);
            return elements[baseIndex];
        }
        public float Get(int[] indexes) {
            Check(indexes);
            int baseIndex = GetBaseIndex(indexes);
            return elements[baseIndex];
        }
        public float Set(int i1, int i2, float value) {
            Check(i1, i2);
            int baseIndex = GetBaseIndex(i1, i2);
            elements[baseIndex] = value;
            return value;
        }
        public float Set(int i1, int i2, int i3, float value) {
            Check(i1, i2, i3);
            int baseIndex = GetBaseIndex(i1, i2, i3);
            elements[baseIndex] = value;
            return value;
        }
        public float Set(int[] indexes, float value) {
            Check(indexes);
            int baseIndex = GetBaseIndex(indexes);
            elements[baseIndex] = value;
            return value;
        }
    }
    /// <summary>
    /// Same pattern as the bool rectangle for int elements, which start at 0.
    /// </summary>
    public class SolbevanJITIntRectangle : SolbevanJITRectangle {
        private int[] elements = null;
        private SolbevanJITIntRectangle() : base() {
            elements = null;
        }
        public SolbevanJITIntRectangle(int l1, int l2) : base(SolbevanJITRuntime.GetIntRectangleType(2), l1, l2) {
            elements = new int[GetSize()];
        }
        public SolbevanJITIntRectangle(int l1, int l2, int l3) : base(SolbevanJITRuntime.GetIntRectangleType(3), l1, l2, l3) {
            elements = new int[GetSize()];
        }
        public SolbevanJITIntRectangle(int[] lengths) : base(SolbevanJITRuntime.GetIntRectangleType(lengths.Length), lengths) {
            elements = new int[GetSize()];
        }
        public int Get(int i1, int i2) {
            Check(i1, i2);
            int baseIndex = GetBaseIndex(i1, i2);
            return elements[baseIndex];
        }
        public int Get(int i1, int i2, int i3) {
            Check(i1, i2, i3);
            int baseIndex = GetBaseIndex(i1, i2, i3);
            return elements[baseIndex];
        }
        public int Get(int[] indexes) {
            Check(indexes);
            int baseIndex = GetBaseIndex(indexes);
            return elements[baseIndex];
        }
        public int Set(int i1, int i2, int value) {
            Check(i1, i2);
            int baseIndex = GetBaseIndex(i1, i2);
            elements[baseIndex] = value;
            return value;
        }
        public int Set(int i1, int i2, int i3, int value) {
            Check(i1, i2, i3);
            int baseIndex = GetBaseIndex(i1, i2, i3);
            elements[baseIndex] = value;
            return value;
        }
        public int Set(int[] indexes, int value) {
            Check(indexes);
            int baseIndex = GetBaseIndex(indexes);
            elements[baseIndex] = value;
            return value;
        }
    }
    /// <summary>
    /// Same pattern as the bool rectangle for long elements, which start at 0.
    /// </summary>
    public class SolbevanJITLongRectangle : SolbevanJITRectangle {
        private long[] elements = null;
        private SolbevanJITLongRectangle() : base() {
            elements = null;
        }
        public SolbevanJITLongRectangle(int l1, int l2) : base(SolbevanJITRuntime.GetLongRectangleType(2), l1, l2) {
            elements = new long[GetSize()];
        }
        public SolbevanJITLongRectangle(int l1, int l2, int l3) : base(SolbevanJITRuntime.GetLongRectangleType(3), l1, l2, l3) {
            elements = new long[GetSize()];
        }
        public SolbevanJITLongRectangle(int[] lengths) : base(SolbevanJITRuntime.GetLongRectangleType(lengths.Length), lengths) {
            elements = new long[GetSize()];
        }
        public long Get(int i1, int i2) {
            Check(i1, i2);
            int baseIndex = GetBaseIndex(i1, i2);
            return elements[baseIndex];
        }
        public long Get(int i1, int i2, int i3) {
            Check(i1, i2, i3);
            int baseIndex = GetBaseIndex(i1, i2, i3);
            return elements[baseIndex];
        }
        public long Get(int[] indexes) {
            Check(indexes);
            int baseIndex = GetBaseIndex(indexes);
            return elements[baseIndex];
        }
        public long Set(int i1, int i2, long value) {
            Check(i1, i2);
            int baseIndex = GetBaseIndex(i1, i2);
            elements[baseIndex] = value;
            return value;
        }
        public long Set(int i1, int i2, int i3, long value) {
            Check(i1, i2, i3);
            int baseIndex = GetBaseIndex(i1, i2, i3);
            elements[baseIndex] = value;
            return value;
        }
        public long Set(int[] indexes, long value) {
            Check(indexes);
            int baseIndex = GetBaseIndex(indexes);
            elements[baseIndex] = value;
            return value;
        }
    }
}
