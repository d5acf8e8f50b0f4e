/*
 * Maps a double to an integer address by binary search over groups of discrete values, and each
 * group carries one address. Add appends groups in order and returns each new Element, which the
 * caller then fills through its own Add. GetAddress halves the group array by comparing the value
 * with each group's min and max. A value that belongs to no group gives -1.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime {
    using System;
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQRTDoubleEnumBinaryJumpTable {
        /// <summary>
        /// Groups must be in ascending order with ranges that do not overlap, because GetAddress
        /// steers only by each group's min and max.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Element[] elements;

        /// <summary>
        /// Next free slot in elements: Add fills slots 0, 1, 2 and so on, and an Add past the array
        /// length throws IndexOutOfRangeException.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int index;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQRTDoubleEnumBinaryJumpTable() {
            this.elements = null;
            this.index = 0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQRTDoubleEnumBinaryJumpTable(int size) {
            this.elements = new Element[size];
            this.index = 0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Size() {
            return this.elements.Length;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Element Get(int index_0) {
            return this.elements[index_0];
        }

        /// <summary>
        /// Creates a group with room for size values and appends it; the caller must fill the
        /// returned Element with Element.Add before any lookup.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Element Add(int size, int address_0) {
            Element element = new Element(size, address_0);
            this.elements[this.index++] = element;
            return element;
        }

        /// <summary>
        /// Searches the whole array, so every one of the size slots must have been added first; a
        /// null slot reached by the search would throw.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetAddress(double value_ren) {
            return GetAddress(value_ren, 0, this.elements.Length);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private int GetAddress(double value_ren, int beginIndex, int endIndex) {
            if (beginIndex >= endIndex) {
                return -1;
            }
            // The midpoint is begin plus half the span. For example, begin 4 and end 9 give 4 + (5
            // >> 1) = 6.
            int middleIndex = beginIndex + ((endIndex - beginIndex) >> 1);
            Element element = this.elements[middleIndex];
            if (element.Contains(value_ren)) {
                return element.GetAddress();
            }
            double min = element.GetMin();
            if (value_ren < min) {
                return GetAddress(value_ren, beginIndex, middleIndex);
            }
            double max = element.GetMax();
            if (value_ren > max) {
                return GetAddress(value_ren, middleIndex + 1, endIndex);
            }
            // The value lies between this group's min and max but is not one of its values. With
            // groups that do not overlap, no other group can hold it, so the search ends with -1.
            return -1;
        }

        /// <summary>
        /// A group of values that share one address, with a running min and max kept so
        /// out-of-range values are rejected before the binary search.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed class Element {
            [EditorBrowsable(EditorBrowsableState.Never)]
            private double[] values;

            [EditorBrowsable(EditorBrowsableState.Never)]
            private int index;

            [EditorBrowsable(EditorBrowsableState.Never)]
            private double min;

            [EditorBrowsable(EditorBrowsableState.Never)]
            private double max;

            [EditorBrowsable(EditorBrowsableState.Never)]
            private int address;

            [EditorBrowsable(EditorBrowsableState.Never)]
            public Element() : this(0,0) {}

            /// <summary>
            /// min and max start at the opposite extremes, so the first Add sets both to that
            /// value.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public Element(int size, int address_0) {
                this.values = new double[size];
                this.index = 0;
                this.min = double.MaxValue;
                this.max = double.MinValue;
                this.address = address_0;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public int Size() {
                return this.values.Length;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public double Get(int index_0) {
                return this.values[index_0];
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public double GetMin() {
                return this.min;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public double GetMax() {
                return this.max;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public int GetAddress() {
                return this.address;
            }

            /// <summary>
            /// Values must be added in ascending order and all size slots filled, because Contains
            /// runs Array.BinarySearch over the whole array, which needs it sorted. Adding past
            /// size throws. For example, adding 2.0, 5.0 and 7.0 leaves min 2.0 and max 7.0.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public void Add(double value_ren) {
                this.values[this.index++] = value_ren;
                if (value_ren < this.min) {
                    this.min = value_ren;
                }
                if (value_ren > this.max) {
                    this.max = value_ren;
                }
            }

            /// <summary>
            /// The range test rejects a value cheaply before the binary search runs. For example,
            /// with values {2.0, 5.0, 7.0}, 5.0 is found, while 4.0 passes the range test but
            /// BinarySearch returns a negative index, so the result is false.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public bool Contains(double value_ren) {
                if (this.min <= value_ren &&
                    value_ren <= this.max &&
                    Array.BinarySearch(this.values, value_ren) >= 0) {
                    return true;
                }
                return false;
            }
        }
    }

}
