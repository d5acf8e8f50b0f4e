/*
 * Maps uint values to int addresses where one address is reached by a whole group of values.
 * Groups are built in two steps: the table's Add appends a group with a fixed value capacity and
 * an address, then the group's own Add stores each value while tracking the group's smallest and
 * largest value. GetAddress binary-searches the groups, first testing membership in the middle
 * group, then using its min and max to decide which side to keep. Groups must be added in
 * ascending order with non-overlapping [min, max] spans for the search to find their values.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime
{
    using ILOG.CoreRuleEngine.Jit;
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrSEQRTUIntEnumBinaryJumpTable
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private Element[] elements;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private int index;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrSEQRTUIntEnumBinaryJumpTable()
        {
            elements = null;
            index = 0;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQRTUIntEnumBinaryJumpTable(int size)
        {
            elements = new Element[size];
            index = 0;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int Size()
        {
            return elements.Length;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Element Get(int index_0)
        {
            return elements[index_0];
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Element Add(int size, int address_0)
        {
            Element element = new Element(size, address_0);
            elements[index++] = element;
            return element;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int GetAddress(uint value_ren)
        {
            return GetAddress(value_ren, 0, elements.Length);
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private int GetAddress(uint value_ren, int beginIndex, int endIndex)
        {
            if (beginIndex >= endIndex)
            {
                return -1;
            }
            // Midpoint of [begin, end) as begin plus half the width; with three groups the first
            // call examines index 1.
            int i = beginIndex + ((int)((uint)(endIndex - beginIndex) >> 1));
            Element element = elements[i];
            // Membership is tested first, so a value held by the middle group returns that group's
            // address without any ordering checks.
            if (element.Contains(value_ren))
            {
                return element.GetAddress();
            }
            int compareValue = SolbevanJITCSharpComparator.Compare(value_ren, element.GetMin());
            // A value below this group's minimum can only belong to an earlier group, so the
            // search keeps the left half.
            if (compareValue < 0)
            {
                return GetAddress(value_ren, beginIndex, i);
            }
            compareValue = SolbevanJITCSharpComparator.Compare(value_ren, element.GetMax());
            // A value above the maximum goes right. A value between min and max that Contains
            // rejected sits in a gap of this group and is a miss, since spans do not overlap; e.g.
            // a middle group {2, 5, 9} and value 7 end here with -1.
            if (compareValue > 0)
            {
                return GetAddress(value_ren, i + 1, endIndex);
            }
            return -1;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public sealed class Element
        {
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            private uint[] values;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            private int index;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            private uint min;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            private uint max;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            private int address;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public Element() : this(0, 0)
            {
            }
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public Element(int size, int address_0)
            {
                values = new uint[size];
                index = 0;
                this.address = address_0;
            }
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public int Size()
            {
                return values.Length;
            }
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public uint Get(int index_0)
            {
                return values[index_0];
            }
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public uint GetMin()
            {
                return this.min;
            }
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public uint GetMax()
            {
                return this.max;
            }
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public int GetAddress()
            {
                return address;
            }
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public void Add(uint value_ren)
            {
                values[index++] = value_ren;
                // index has already been incremented, so 1 means this was the first value and it
                // sets both bounds outright.
                if (index == 1)
                {
                    this.min = value_ren;
                    this.max = value_ren;
                }
                else
                {
                    int compareValue = SolbevanJITCSharpComparator.Compare(value_ren, this.min);
                    if (compareValue < 0)
                    {
                        this.min = value_ren;
                    }
                    compareValue = SolbevanJITCSharpComparator.Compare(value_ren, this.max);
                    if (compareValue > 0)
                    {
                        this.max = value_ren;
                    }
                }
            }
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public bool Contains(uint value_ren)
            {
                int compareValue = SolbevanJITCSharpComparator.Compare(value_ren, this.min);
                if (compareValue >= 0)
                {
                    compareValue = SolbevanJITCSharpComparator.Compare(value_ren, this.max);
                    if (compareValue <= 0)
                    {
                        int maxIndex = values.Length;
                        for (int i = maxIndex - 1; i >= 0; i--)
                        {
                            compareValue = SolbevanJITCSharpComparator.Compare(value_ren, values[i]);
                            if (compareValue == 0)
                            {
                                return true;
                            }
                        }
                    }
                }
                return false;
            }
        }
    }
}
