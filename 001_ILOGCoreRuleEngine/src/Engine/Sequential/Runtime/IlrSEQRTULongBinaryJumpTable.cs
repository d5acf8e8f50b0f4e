/*
 * Maps ulong keys to int addresses by binary search over an array of key/address pairs that
 * callers fill slot by slot through Set. GetAddress halves a half-open [begin, end) range
 * recursively, ordering keys with SolbevanJITCSharpComparator.Compare, and returns -1 when no key
 * matches. The table's size is fixed at construction. Lookups find keys only if the slots are
 * filled in ascending key order with no null slot.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime
{
    using ILOG.CoreRuleEngine.Jit;
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrSEQRTULongBinaryJumpTable
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private Element[] elements;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrSEQRTULongBinaryJumpTable()
        {
            elements = null;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQRTULongBinaryJumpTable(int size)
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
        public void Set(int index, ulong value_ren, int address_0)
        {
            Element element = elements[index];
            if (element == null)
            {
                element = new Element(value_ren, address_0);
                elements[index] = element;
                return;
            }
            element.Set(value_ren, address_0);
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int GetAddress(ulong value_ren)
        {
            // Searches the whole array as [0, Length); an empty table returns -1 immediately.
            return GetAddress(value_ren, 0, elements.Length);
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private int GetAddress(ulong value_ren, int beginIndex, int endIndex)
        {
            if (beginIndex >= endIndex)
            {
                return -1;
            }
            // The midpoint is begin plus half the width, and the width and index stay int even
            // though keys are ulong; e.g. begin 0, end 7 gives index 3.
            int i = beginIndex + ((int)((uint)(endIndex - beginIndex) >> 1));
            Element element = elements[i];
            int compareValue = SolbevanJITCSharpComparator.Compare(value_ren, element.value_ren);
            if (compareValue == 0)
            {
                return element.address;
            }
            else
            {
                // A smaller key continues in [begin, i) and a larger one in [i + 1, end). The
                // middle slot is excluded each time, so the range shrinks to empty and yields -1
                // on a miss.
                if (compareValue < 0)
                {
                    return GetAddress(value_ren, beginIndex, i);
                }
                else
                {
                    return GetAddress(value_ren, i + 1, endIndex);
                }
            }
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public sealed class Element
        {
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public ulong value_ren;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public int address;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public Element()
            {
            }
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public Element(ulong value_ren, int address_0)
            {
                this.value_ren = value_ren;
                this.address = address_0;
            }
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public void Set(ulong value_ren, int address_0)
            {
                this.value_ren = value_ren;
                this.address = address_0;
            }
        }
    }
}
