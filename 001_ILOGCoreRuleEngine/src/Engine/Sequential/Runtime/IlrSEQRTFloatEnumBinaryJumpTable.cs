/*
 * Maps a float to an integer address by binary search over groups of discrete float values, and
 * each group has one address. Add appends groups in order and hands back each new Element for the
 * caller to fill with its own Add. GetAddress compares the value with each group's min and max to
 * choose a half. A value that belongs to no group gives -1.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime {
    using System;
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQRTFloatEnumBinaryJumpTable {
        /// <summary>
        /// Groups must be in ascending order with ranges that do not overlap, because the search
        /// steers only by each group's min and max.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Element[] elements;

        /// <summary>
        /// Next slot that Add fills; adding more groups than the constructor's size throws
        /// IndexOutOfRangeException.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int index;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQRTFloatEnumBinaryJumpTable() {
            this.elements = null;
            this.index = 0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQRTFloatEnumBinaryJumpTable(int size) {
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
        /// Appends an empty group with room for size values; it must be filled through Element.Add
        /// before lookups.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Element Add(int size, int address_0) {
            Element element = new Element(size, address_0);
            this.elements[this.index++] = element;
            return element;
        }

        /// <summary>
        /// Searches the whole array, so all size groups must have been added; a null slot reached
        /// by the search would throw.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetAddress(float value_ren) {
            return GetAddress(value_ren, 0, this.elements.Length);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private int GetAddress(float value_ren, int beginIndex, int endIndex) {
            if (beginIndex >= endIndex) {
                return -1;
            }
            // The midpoint is begin plus half the span. For example, begin 0 and end 5 give 0 + 2
            // = 2.
            int middleIndex = beginIndex + ((endIndex - beginIndex) >> 1);
            Element element = this.elements[middleIndex];
            if (element.Contains(value_ren)) {
                return element.GetAddress();
            }
            float min = element.GetMin();
            if (value_ren < min) {
                return GetAddress(value_ren, beginIndex, middleIndex);
            }
            float max = element.GetMax();
            if (value_ren > max) {
                return GetAddress(value_ren, middleIndex + 1, endIndex);
            }
            // The value falls inside this group's min..max range but is not one of its values.
            // With groups that do not overlap, no other group can hold it, so the search ends with
            // -1.
            return -1;
        }

        /// <summary>
        /// A group of float values that share one address, with a running min and max kept for a
        /// quick range test.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed class Element {
            [EditorBrowsable(EditorBrowsableState.Never)]
            private float[] values;

            [EditorBrowsable(EditorBrowsableState.Never)]
            private int index;

            [EditorBrowsable(EditorBrowsableState.Never)]
            private float min;

            [EditorBrowsable(EditorBrowsableState.Never)]
            private float max;

            [EditorBrowsable(EditorBrowsableState.Never)]
            private int address;

            [EditorBrowsable(EditorBrowsableState.Never)]
            public Element() : this(0,0) {}

            /// <summary>
            /// Starting min at float.MaxValue and max at float.MinValue makes the first Add set
            /// both.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public Element(int size, int address_0) {
                this.values = new float[size];
                this.index = 0;
                this.min = float.MaxValue;
                this.max = float.MinValue;
                this.address = address_0;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public int Size() {
                return this.values.Length;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public float Get(int index_0) {
                return this.values[index_0];
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public float GetMin() {
                return this.min;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public float GetMax() {
                return this.max;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public int GetAddress() {
                return this.address;
            }

            /// <summary>
            /// Values must come in ascending order and fill all size slots, because Contains relies
            /// on Array.BinarySearch over the whole array. For example, adding 1.5f, 4f and 9f
            /// gives min 1.5f and max 9f.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public void Add(float value_ren) {
                this.values[this.index++] = value_ren;
                if (value_ren < this.min) {
                    this.min = value_ren;
                }
                if (value_ren > this.max) {
                    this.max = value_ren;
                }
            }

            /// <summary>
            /// The range test short-circuits before the binary search. For example, with values
            /// {1.5f, 4f, 9f}, 4f is found, while 3f is in range but not present, so the result is
            /// false.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public bool Contains(float value_ren) {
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
