/*
 * Maps a float to an address by binary search over entries that each hold one value. Set fills
 * slots, creating an Element on first use and updating it after that. GetAddress searches all
 * slots and returns the address of the entry with exactly that value, or -1. Entries must be in
 * ascending order of value, and every slot must be set before a lookup.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime {
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQRTFloatBinaryJumpTable {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Element[] elements;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQRTFloatBinaryJumpTable() {
            this.elements = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQRTFloatBinaryJumpTable(int size) {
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
        /// Overwrites an existing Element rather than replacing it, so references obtained from Get
        /// see the new value and address.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Set(int index, float value_ren, int address_0) {
            Element element = this.elements[index];
            if (element == null) {
                element = new Element(value_ren, address_0);
                this.elements[index] = element;
            } else {
                element.Set(value_ren, address_0);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetAddress(float value_ren) {
            return GetAddress(value_ren, 0, this.elements.Length);
        }

        /// <summary>
        /// Matches only on exact float equality. For example, with values {1, 3, 8} and a lookup of
        /// 8, the middle is index 1 (value 3); 8 &gt; 3 narrows the range to [2,3), and index 2
        /// holds 8 and returns its address. A NaN fails both comparisons, keeps going right and
        /// ends with -1.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int GetAddress(float value_ren, int beginIndex, int endIndex) {
            if (beginIndex >= endIndex) {
                return -1;
            }
            int middleIndex = beginIndex + ((endIndex - beginIndex) >> 1);
            Element element = this.elements[middleIndex];
            float middleValue = element.value_ren;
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
            public float value_ren;

            [EditorBrowsable(EditorBrowsableState.Never)]
            public int address;

            [EditorBrowsable(EditorBrowsableState.Never)]
            public Element() : this(0.0f, 0) {}

            [EditorBrowsable(EditorBrowsableState.Never)]
            public Element(float value_ren, int address_0) {
                this.value_ren = value_ren;
                this.address = address_0;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public void Set(float value_ren, int address_0) {
                this.value_ren = value_ren;
                this.address = address_0;
            }
        }
    }

}
