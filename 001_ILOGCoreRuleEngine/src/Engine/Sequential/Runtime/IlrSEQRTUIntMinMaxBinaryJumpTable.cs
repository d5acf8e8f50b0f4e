/*
 * Maps uint values to int addresses through an array of intervals, each with its own open or
 * closed bounds and an address. Set fills or refills a slot, and GetAddress binary-searches the
 * slots. At each step it tests the middle interval with Contains and, on a miss, uses the value's
 * order against that interval's min to choose a half. The open/closed flags live in
 * IlrSEQRTMinMaxInterval, which Element extends. Intervals must be set in ascending order without
 * overlaps, and no slot reached by the search may be null.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime
{
    using ILOG.CoreRuleEngine.Jit;
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrSEQRTUIntMinMaxBinaryJumpTable
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private Element[] elements;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrSEQRTUIntMinMaxBinaryJumpTable()
        {
            elements = null;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQRTUIntMinMaxBinaryJumpTable(int size)
        {
            elements = new Element[size];
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int Size()
        {
            return elements.Length;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Element Get(int index)
        {
            return elements[index];
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void Set(int index, bool minOpen, uint min_0, uint max_1, bool maxOpen, int address_2)
        {
            Element element = elements[index];
            if (element == null)
            {
                element = new Element(minOpen, min_0, max_1, maxOpen, address_2);
                elements[index] = element;
                return;
            }
            element.Set(minOpen, min_0, max_1, maxOpen, address_2);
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
            // Midpoint of [begin, end) as begin plus half the width.
            int i = beginIndex + ((int)((uint)(endIndex - beginIndex) >> 1));
            Element element = elements[i];
            if (element.Contains(value_ren))
            {
                return element.address;
            }
            int compareValue = SolbevanJITCSharpComparator.Compare(value_ren, element.min);
            // A value at or below min goes left: when min is an open bound, a value equal to it
            // can only lie in an earlier interval. E.g. with [0, 10] and (10, 20], value 10 first
            // misses (10, 20] at index 1, compares equal to its min, and is then found in [0, 10]
            // at index 0.
            if (compareValue <= 0)
            {
                return GetAddress(value_ren, beginIndex, i);
            }
            // Above min but not contained means the value is at or beyond max, so only later
            // intervals can hold it.
            return GetAddress(value_ren, i + 1, endIndex);
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public sealed class Element : IlrSEQRTMinMaxInterval
        {
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public uint min;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public uint max;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public int address;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public Element()
            {
            }
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public Element(bool minOpen, uint min_0, uint max_1, bool maxOpen, int address_2) : base(minOpen, maxOpen)
            {
                this.min = min_0;
                this.max = max_1;
                this.address = address_2;
            }
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public void Set(bool minOpen, uint min_0, uint max_1, bool maxOpen, int address_2)
            {
                // SetLimits replaces both bound kinds in the base class before the limits
                // themselves change.
                SetLimits(minOpen, maxOpen);
                this.min = min_0;
                this.max = max_1;
                this.address = address_2;
            }
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public bool Contains(uint value_ren)
            {
                if (minOpen)
                {
                    if (maxOpen)
                    {
                        return SolbevanJITCSharpComparator.Compare(value_ren, this.min) > 0 && SolbevanJITCSharpComparator.Compare(value_ren, this.max) < 0;
                    }
                    else
                    {
                        return SolbevanJITCSharpComparator.Compare(value_ren, this.min) > 0 && !(SolbevanJITCSharpComparator.Compare(value_ren, this.max) > 0);
                    }
                }
                else
                {
                    if (maxOpen)
                    {
                        return SolbevanJITCSharpComparator.Compare(value_ren, this.min) >= 0 && SolbevanJITCSharpComparator.Compare(value_ren, this.max) < 0;
                    }
                    else
                    {
                        return SolbevanJITCSharpComparator.Compare(value_ren, this.min) >= 0 && !(SolbevanJITCSharpComparator.Compare(value_ren, this.max) > 0);
                    }
                }
            }
        }
    }
}
