/*
 * Maps a double to an address by binary search over intervals, and each end of an interval may be
 * open or closed. Set creates or updates the interval in a given slot. GetAddress then searches
 * the slots and returns the address of the interval that contains the value, or -1. Intervals must
 * sit in ascending order without overlap, and every slot must be set before a lookup.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime {
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQRTDoubleMinMaxBinaryJumpTable {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Element[] elements;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQRTDoubleMinMaxBinaryJumpTable() {
            this.elements = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQRTDoubleMinMaxBinaryJumpTable(int size) {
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
        /// Creates the Element only on first use of a slot; later calls overwrite it in place, so
        /// references returned by Get see the change.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Set(int index, bool minOpen, double min_0, double max_1, bool maxOpen, int address_2) {
            Element element = this.elements[index];
            if (element == null) {
                element = new Element(minOpen, min_0, max_1, maxOpen, address_2);
                this.elements[index] = element;
            } else {
                element.Set(minOpen, min_0, max_1, maxOpen, address_2);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetAddress(double value_ren) {
            return GetAddress(value_ren, 0, this.elements.Length);
        }

        /// <summary>
        /// When the middle interval does not contain the value, a value at or below its min goes
        /// left and anything else goes right. For example, with slots (0,10] and (10,20] and the
        /// value 10, the middle is slot 1, which excludes 10 because its min is open. Since 10
        /// &lt;= 10 the search goes left, and slot 0 contains 10 and returns its address.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int GetAddress(double value_ren, int beginIndex, int endIndex) {
            if (beginIndex >= endIndex) {
                return -1;
            }
            int middleIndex = beginIndex + ((endIndex - beginIndex) >> 1);
            Element element = this.elements[middleIndex];
            if (element.Contains(value_ren)) {
                return element.address;
            }
            // Using <= sends a value equal to an open min to the left, where a neighbour that is
            // closed at that point can hold it.
            double min = element.min;
            if (value_ren <= min) {
                return GetAddress(value_ren, beginIndex, middleIndex);
            }
            return GetAddress(value_ren, middleIndex + 1, endIndex);
        }

        /// <summary>
        /// An interval with its address. Contains reads the minOpen and maxOpen flags inherited
        /// from IlrSEQRTMinMaxInterval, and Set passes new flags through SetLimits.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed class Element : IlrSEQRTMinMaxInterval {
            [EditorBrowsable(EditorBrowsableState.Never)]
            public double min;

            [EditorBrowsable(EditorBrowsableState.Never)]
            public double max;

            [EditorBrowsable(EditorBrowsableState.Never)]
            public int address;

            [EditorBrowsable(EditorBrowsableState.Never)]
            public Element() : this(false, 0, 0, false, 0) { }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public Element(bool minOpen, double min_0, double max_1, bool maxOpen, int address_2)
              : base(minOpen, maxOpen) {
                this.min = min_0;
                this.max = max_1;
                this.address = address_2;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public void Set(bool minOpen, double min_0, double max_1, bool maxOpen, int address_2) {
                SetLimits(minOpen, maxOpen);
                this.min = min_0;
                this.max = max_1;
                this.address = address_2;
            }

            /// <summary>
            /// Picks one of four comparisons by the open flags: an open end excludes its bound and
            /// a closed end includes it. For example, min 1, max 5 with minOpen true and maxOpen
            /// false holds 5 but not 1.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public bool Contains(double value_ren) {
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
