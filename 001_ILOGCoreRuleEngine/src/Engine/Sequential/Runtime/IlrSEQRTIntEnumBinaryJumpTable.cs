/*
 * Maps an int to a jump address by finding the group of values that contains it. Each Element
 * holds a fixed-size array of int values and one address, and it records the smallest and largest
 * value as values are added. The table appends Elements in order through Add. GetAddress then runs
 * a recursive binary search over them, using each Element's min and max to pick a half and
 * Array.BinarySearch to test membership. A value found in no group gives -1. A lookup expects
 * every slot to be filled, the groups to be ordered by range without overlap, and the values in
 * each group to be added in ascending order.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime
{
    using System.ComponentModel;
    using System;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQRTIntEnumBinaryJumpTable
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Element[] elements;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private int index;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQRTIntEnumBinaryJumpTable()
        { 
            elements = null;
            index = 0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQRTIntEnumBinaryJumpTable(int size)
        {
            // Slots start null and Add fills them one at a time; GetAddress may read any slot, so
            // all size groups should be added before a lookup.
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
        public int GetAddress(int value_Renamed)
        {
            return GetAddress(value_Renamed, 0, elements.Length);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private int GetAddress(int value_Renamed, int beginIndex, int endIndex)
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
            private int[] values;

            [EditorBrowsable(EditorBrowsableState.Never)]
            private int index;

            [EditorBrowsable(EditorBrowsableState.Never)]
            private int min;

            [EditorBrowsable(EditorBrowsableState.Never)]
            private int max;

            [EditorBrowsable(EditorBrowsableState.Never)]
            private int address;

            [EditorBrowsable(EditorBrowsableState.Never)]
            public Element() : this(0, 0)
            {
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public Element(int size, int address)
            {
                // Add writes values in order; unwritten slots stay 0 and still take part in
                // BinarySearch, so each group is expected to be filled to its full size.
                values = new int[size];
                index = 0;
                // Starting min at MaxValue and max at MinValue lets the first Add set both; an
                // empty group keeps min > max, so Contains rejects every value.
                min = int.MaxValue;
                max = int.MinValue;
                this.address = address;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public int Size()
            {
                return values.Length;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public int Get(int index)
            {
                return values[index];
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public int GetMin()
            {
                return min;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public int GetMax()
            {
                return max;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public int GetAddress()
            {
                return address;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public void Add(int value_Renamed)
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
            public bool Contains(int value_Renamed)
            {
                return value_Renamed >= min && value_Renamed <= max && Array.BinarySearch(values, value_Renamed) >= 0;
            }
        }
    }
}
