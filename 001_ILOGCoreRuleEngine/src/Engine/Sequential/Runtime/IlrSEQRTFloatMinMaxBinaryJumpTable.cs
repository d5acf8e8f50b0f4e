/*
 * Maps a float to an address by binary search over intervals whose ends may each be open or
 * closed. Set creates or updates the interval in a slot. GetAddress returns the address of the
 * interval that holds the value, or -1. Intervals must be in ascending order without overlap, and
 * every slot must be set before a lookup.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime {
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQRTFloatMinMaxBinaryJumpTable {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Element[] elements;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQRTFloatMinMaxBinaryJumpTable() {
            this.elements = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQRTFloatMinMaxBinaryJumpTable(int size) {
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
        /// Creates the Element only the first time a slot is set; after that it is updated in
        /// place, so earlier references from Get stay current.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Set(int index, bool minOpen, float min_0, float max_1, bool maxOpen, int address_2) {
            Element element = this.elements[index];
            if (element == null) {
                element = new Element(minOpen, min_0, max_1, maxOpen, address_2);
                this.elements[index] = element;
            } else {
                element.Set(minOpen, min_0, max_1, maxOpen, address_2);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetAddress(float value_ren) {
            return GetAddress(value_ren, 0, this.elements.Length);
        }

        /// <summary>
        /// When the middle interval misses, a value at or below its min goes left and any other
        /// value goes right. For example, with slots [0,5), [5,9] and [9,12] and the value 9, the
        /// middle is slot 1, whose closed max 9 contains it, so slot 1's address is returned.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int GetAddress(float value_ren, int beginIndex, int endIndex) {
            if (beginIndex >= endIndex) {
                return -1;
            }
            int middleIndex = beginIndex + ((endIndex - beginIndex) >> 1);
            Element element = this.elements[middleIndex];
            if (element.Contains(value_ren)) {
                return element.address;
            }
            // Using <= sends a value equal to an open min to the left, where a neighbour closed at
            // that point can match it.
            float min = element.min;
            if (value_ren <= min) {
                return GetAddress(value_ren, beginIndex, middleIndex);
            }
            return GetAddress(value_ren, middleIndex + 1, endIndex);
        }

        /// <summary>
        /// An interval and its address. Contains reads the minOpen and maxOpen flags inherited from
        /// IlrSEQRTMinMaxInterval, and Set passes new flags through SetLimits.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed class Element : IlrSEQRTMinMaxInterval {
            [EditorBrowsable(EditorBrowsableState.Never)]
            public float min;

            [EditorBrowsable(EditorBrowsableState.Never)]
            public float max;

            [EditorBrowsable(EditorBrowsableState.Never)]
            public int address;

            [EditorBrowsable(EditorBrowsableState.Never)]
            public Element() : this(false, 0.0f, 0.0f, false, 0) { }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public Element(bool minOpen, float min_0, float max_1, bool maxOpen, int address_2)
              : base(minOpen, maxOpen) {
                this.min = min_0;
                this.max = max_1;
                this.address = address_2;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public void Set(bool minOpen, float min_0, float max_1, bool maxOpen, int address_2) {
                SetLimits(minOpen, maxOpen);
                this.min = min_0;
                this.max = max_1;
                this.address = address_2;
            }

            /// <summary>
            /// Chooses among four comparisons by which ends are open. For example, min 2, max 4
            /// with both ends open holds 3 but neither 2 nor 4.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public bool Contains(float value_ren) {
                if (this.minOpen) {
                    if (this.maxOpen) {
                        return this.min < value_ren && value_ren < this.max;
                    } else {
                        return this.min < value_ren && value_ren <= this.max;
                    }
                } else {
                    if (this.maxOpen) {
                        return this.min <= value_ren && value_ren < this.max;
                    } else {
                        return this.min <= value_ren && value_ren <= this.max;
                    }
                }
            }
        }
    }

}
