/*
 * Maps an int to an address by binary search over entries that each hold one key. Set fills slots,
 * creating an Element on first use and updating it in place afterwards. GetAddress searches all
 * slots and returns the address of the entry with that exact key, or -1. Keys must be in ascending
 * order, and every slot must be set before a lookup.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime {
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQRTIntBinaryJumpTable {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Element[] elements;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQRTIntBinaryJumpTable() {
            this.elements = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQRTIntBinaryJumpTable(int size) {
            this.elements = new Element[size];
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Size() {
            return this.elements.Length;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Element Get(int index) {
            return this.elements[index];
        }

        /// <summary>
        /// Updates an existing Element in place rather than replacing it, so references from Get
        /// see the new key and address.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Set(int index, int value_ren, int address_0) {
            Element element = this.elements[index];
            if (element == null) {
                element = new Element(value_ren, address_0);
                this.elements[index] = element;
            } else {
                element.Set(value_ren, address_0);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetAddress(int value_ren) {
            return GetAddress(value_ren, 0, this.elements.Length);
        }

        /// <summary>
        /// Halves the range on each comparison. For example, with keys {2, 7, 11, 20} and a lookup
        /// of 11, the middle index 2 holds 11 and returns at once; a lookup of 5 goes left to
        /// [0,2), checks index 1 (key 7), goes left to [0,1), misses key 2 and ends with -1.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int GetAddress(int value_ren, int beginIndex, int endIndex) {
            if (beginIndex >= endIndex) {
                return -1;
            }
            int middleIndex = beginIndex + ((endIndex - beginIndex) >> 1);
            Element element = this.elements[middleIndex];
            int middleValue = element.value_ren;
            if (value_ren == middleValue) {
                return element.address;
            }
            if (value_ren < middleValue) {
                return GetAddress(value_ren, beginIndex, middleIndex);
            }
            return GetAddress(value_ren, middleIndex + 1, endIndex);
        }

        /// <summary>
        /// One key and the address it maps to; the search reads both fields directly.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed class Element {
            [EditorBrowsable(EditorBrowsableState.Never)]
            public int value_ren;

            [EditorBrowsable(EditorBrowsableState.Never)]
            public int address;

            [EditorBrowsable(EditorBrowsableState.Never)]
            public Element() : this(0, 0) {}

            [EditorBrowsable(EditorBrowsableState.Never)]
            public Element(int value_ren, int address_0) {
                this.value_ren = value_ren;
                this.address = address_0;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public void Set(int value_ren, int address_0) {
                this.value_ren = value_ren;
                this.address = address_0;
            }
        }
    }

}
