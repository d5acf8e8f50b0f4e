/*
 * Maps a long to a jump address by finding the group of values that contains it. Each Element
 * holds a fixed-size array of long values and one address, and it tracks the smallest and largest
 * value as values are added. The table appends Elements in order through Add. GetAddress then runs
 * a recursive binary search, picking a half from each group's min and max and testing membership
 * with Array.BinarySearch. A value in no group gives -1. Lookups expect every slot to be filled,
 * the groups to be ordered by range without overlap, and each group's values to be added in
 * ascending order.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime
{
    using System.ComponentModel;
    using System;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQRTLongEnumBinaryJumpTable
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Element[] elements;

        /// <summary>
        /// The next free slot that Add writes to; it only ever grows, so groups keep the order in
        /// which they were added.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int index;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQRTLongEnumBinaryJumpTable()
        { 
            elements = null;
            index = 0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQRTLongEnumBinaryJumpTable(int size)
        {
            // Slots start null and Add fills them in order; GetAddress may read any slot, so all
            // size groups should be added before a lookup.
            elements = new Element[size];
            index = 0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Size()
        {
            return elements.Length;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Element Get(int index)
        {
            return elements[index];
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Element Add(int size, int address)
        {
            Element element = new Element(size, address);
            elements[index++] = element;
            return element;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetAddress(long value_Renamed)
        {
            return GetAddress(value_Renamed, 0, elements.Length);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private int GetAddress(long value_Renamed, int beginIndex, int endIndex)
        {
            if (beginIndex >= endIndex)
            {
                return -1;
            }
            // Halving the difference rather than the sum of the bounds keeps the midpoint from
            // overflowing int.
            int middleIndex = beginIndex + ((endIndex - beginIndex) >> 1);
            Element element = elements[middleIndex];
            if (element.Contains(value_Renamed))
            {
                return element.GetAddress();
            }
            if (value_Renamed < element.GetMin())
            {
                return GetAddress(value_Renamed, beginIndex, middleIndex);
            }
            if (value_Renamed > element.GetMax())
            {
                return GetAddress(value_Renamed, middleIndex + 1, endIndex);
            }
            return -1;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed class Element
        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            private long[] values;

            [EditorBrowsable(EditorBrowsableState.Never)]
            private int index;

            [EditorBrowsable(EditorBrowsableState.Never)]
            private long min;

            [EditorBrowsable(EditorBrowsableState.Never)]
            private long max;

            [EditorBrowsable(EditorBrowsableState.Never)]
            private int address;

            [EditorBrowsable(EditorBrowsableState.Never)]
            public Element() : this(0, 0)
            {
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public Element(int size, int address)
            {
                // Unwritten slots stay 0 and still take part in BinarySearch, so each group is
                // expected to be filled to its full size.
                values = new long[size];
                index = 0;
                // Starting min at MaxValue and max at MinValue lets the first Add set both; an
                // empty group has min > max, so Contains rejects every value.
                min = long.MaxValue;
                max = long.MinValue;
                this.address = address;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public int Size()
            {
                return values.Length;
            }
            
            [EditorBrowsable(EditorBrowsableState.Never)]
            public long Get(int index)
            {
                return values[index];
            }
            
            [EditorBrowsable(EditorBrowsableState.Never)]
            public long GetMin()
            {
                return min;
            }
            
            [EditorBrowsable(EditorBrowsableState.Never)]
            public long GetMax()
            {
                return max;
            }
            
            [EditorBrowsable(EditorBrowsableState.Never)]
            public int GetAddress()
            {
                return address;
            }
            
            [EditorBrowsable(EditorBrowsableState.Never)]
            public void Add(long value_Renamed)
            {
                values[index++] = value_Renamed;
                if (value_Renamed < min)
                {
                    min = value_Renamed;
                }
                if (value_Renamed > max)
                {
                    max = value_Renamed;
                }
            }
            
            [EditorBrowsable(EditorBrowsableState.Never)]
            public bool Contains(long value_Renamed)
            {
                return value_Renamed >= min && value_Renamed <= max && Array.BinarySearch(values, value_Renamed) >= 0;
            }
        }
    }
}
