/*
 * Maps ulong values to int addresses where each address is reached by a group of values. The
 * table's Add appends a group with a fixed capacity and address, and the group's Add stores values
 * while keeping its smallest and largest. GetAddress binary-searches the groups: it returns the
 * middle group's address if the group holds the value, otherwise it uses that group's min and max
 * to pick a side. The search works only when groups are added in ascending order and their [min,
 * max] spans do not overlap.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime
{
    using ILOG.CoreRuleEngine.Jit;
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrSEQRTULongEnumBinaryJumpTable
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private Element[] elements;
        /// <summary>
        /// Next free slot for the table-level Add. Adding more groups than the size given at
        /// construction throws IndexOutOfRangeException.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private int index;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrSEQRTULongEnumBinaryJumpTable()
        {
            elements = null;
            index = 0;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQRTULongEnumBinaryJumpTable(int size)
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
        public int GetAddress(ulong value_ren)
        {
            return GetAddress(value_ren, 0, elements.Length);
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private int GetAddress(ulong value_ren, int beginIndex, int endIndex)
        {
            if (beginIndex >= endIndex)
            {
                return -1;
            }
            // Midpoint of [begin, end) as begin plus half the width.
            int i = beginIndex + ((int)((uint)(endIndex - beginIndex) >> 1));
            Element element = elements[i];
            // Membership in the middle group is checked before any ordering, so a held value
            // returns at once.
            if (element.Contains(value_ren))
            {
                return element.GetAddress();
            }
            int compareValue = SolbevanJITCSharpComparator.Compare(value_ren, element.GetMin());
            // Below this group's minimum, only earlier groups can contain the value.
            if (compareValue < 0)
            {
                return GetAddress(value_ren, beginIndex, i);
            }
            else
            {
                // Above the maximum only later groups can. Otherwise the value lies inside this
                // group's span without being one of its values, which is a miss; e.g. a middle
                // group {10, 20} and value 15 return -1.
                compareValue = SolbevanJITCSharpComparator.Compare(value_ren, element.GetMax());
                if (compareValue > 0)
                {
                    return GetAddress(value_ren, i + 1, endIndex);
                }
                else
                {
                    return -1;
                }
            }
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public sealed class Element
        {
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            private ulong[] values;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            private int index;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            private ulong min;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            private ulong max;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            private int address;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public Element() : this(0, 0)
            {
            }
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public Element(int size, int address_0)
            {
                values = new ulong[size];
                index = 0;
                this.address = address_0;
            }
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public int Size()
            {
                return values.Length;
            }
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public ulong Get(int index_0)
            {
                return values[index_0];
            }
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public ulong GetMin()
            {
                return this.min;
            }
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public ulong GetMax()
            {
                return this.max;
            }
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public int GetAddress()
            {
                return address;
            }
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public void Add(ulong value_ren)
            {
                values[index++] = value_ren;
                // index was already incremented, so 1 marks the first value, which sets both
                // bounds.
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
            public bool Contains(ulong value_ren)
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
