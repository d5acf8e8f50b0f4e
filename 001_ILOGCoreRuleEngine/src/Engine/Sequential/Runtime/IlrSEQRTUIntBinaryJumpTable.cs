/*
 * Maps uint keys to int addresses by binary search over an array of key/address pairs that callers
 * fill slot by slot. The table is sized once at construction and each slot is populated through
 * Set. GetAddress then halves a half-open [begin, end) range recursively, ordering keys with
 * SolbevanJITCSharpComparator.Compare, and returns -1 when no key matches. The search finds keys
 * only if the slots hold keys in ascending order and no slot is left null.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime
{
    using ILOG.CoreRuleEngine.Jit;
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrSEQRTUIntBinaryJumpTable
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private Element[] elements;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrSEQRTUIntBinaryJumpTable()
        {
            elements = null;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQRTUIntBinaryJumpTable(int size)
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
        public void Set(int index, uint value_ren, int address_0)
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
        public int GetAddress(uint value_ren)
        {
            // Searches the whole array as [0, Length); an empty table returns -1 at once.
            return GetAddress(value_ren, 0, elements.Length);
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private int GetAddress(uint value_ren, int beginIndex, int endIndex)
        {
            if (beginIndex >= endIndex)
            {
                return -1;
            }
            // The midpoint is taken as begin plus half the width, the unsigned shift doing the
            // halving; e.g. begin 4, end 9 gives 4 + (5 >> 1) = 6.
            int i = beginIndex + ((int)((uint)(endIndex - beginIndex) >> 1));
            Element element = elements[i];
            int compareValue = SolbevanJITCSharpComparator.Compare(value_ren, element.value_ren);
            if (compareValue == 0)
            {
                return element.address;
            }
            // A smaller key continues in [begin, i) and a larger one in [i + 1, end). Each call
            // drops the middle slot, so the range strictly shrinks until it is empty and the
            // search ends with -1.
            if (compareValue < 0)
            {
                return GetAddress(value_ren, beginIndex, i);
            }
            return GetAddress(value_ren, i + 1, endIndex);
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public sealed class Element
        {
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public uint value_ren;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public int address;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public Element()
            {
            }
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public Element(uint value_ren, int address_0)
            {
                this.value_ren = value_ren;
                this.address = address_0;
            }
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public void Set(uint value_ren, int address_0)
            {
                this.value_ren = value_ren;
                this.address = address_0;
            }
        }
    }
}
