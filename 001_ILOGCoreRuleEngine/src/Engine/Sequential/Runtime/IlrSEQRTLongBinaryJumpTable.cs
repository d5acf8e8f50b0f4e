/*
 * Maps a long to a jump address by exact match. Each Element pairs one value with an address. Set
 * fills or reuses a slot by index. GetAddress runs a recursive binary search over the slots, which
 * needs every slot to be set and the values to be in ascending order. A value not in the table
 * gives -1.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime
{
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQRTLongBinaryJumpTable
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Element[] elements;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQRTLongBinaryJumpTable()
        { 
            elements = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQRTLongBinaryJumpTable(int size)
        {
            // Slots start null; each index must be given a value through Set before GetAddress can
            // read it.
            elements = new Element[size];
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
        public void Set(int index, long value_Renamed, int address)
        {
            Element element = elements[index];
            if (element == null)
            {
                element = new Element(value_Renamed, address);
                elements[index] = element;
                return;
            }
            element.Set(value_Renamed, address);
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
            long elementValue = element.value_ren;
            if (value_Renamed == elementValue)
            {
                return element.address;
            }
            if (value_Renamed < elementValue)
            {
                return GetAddress(value_Renamed, beginIndex, middleIndex);
            }
            return GetAddress(value_Renamed, middleIndex + 1, endIndex);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed class Element
        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            public long value_ren;

            [EditorBrowsable(EditorBrowsableState.Never)]
            public int address;

            [EditorBrowsable(EditorBrowsableState.Never)]
            public Element() : this(0, 0)
            {
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public Element(long value_Renamed, int address)
            {
                this.value_ren = value_Renamed;
                this.address = address;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public void Set(long value_Renamed, int address)
            {
                this.value_ren = value_Renamed;
                this.address = address;
            }
        }
    }
}
