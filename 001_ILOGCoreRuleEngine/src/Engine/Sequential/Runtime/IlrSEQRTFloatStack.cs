/*
 * A growable stack of floats built on the count size inherited from IlrSEQRTStack. Push enlarges
 * the array by 32 slots when it is full, and Pop just lowers the count.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime {
    using System;
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQRTFloatStack : IlrSEQRTStack {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private float[] elements;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQRTFloatStack() {
            this.elements = new float[32];
        }

        /// <summary>
        /// Returns the last pushed value; on an empty stack this throws IndexOutOfRangeException.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public float Top() {
            return this.elements[this.size - 1];
        }

        /// <summary>
        /// Overwrites the top value without changing the count.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Top(float element) {
            this.elements[this.size - 1] = element;
        }

        /// <summary>
        /// The count is raised before the capacity check. For example, the 33rd push makes size 33,
        /// copies 32 values into a 64-slot array and writes the new value at index 32.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Push(float element) {
            if (++this.size > this.elements.Length) {
                float[] newElements = new float[this.elements.Length + 32];
                Array.Copy(this.elements, 0, newElements, 0, this.elements.Length);
                this.elements = newElements;
            }
            this.elements[this.size - 1] = element;
       }
       
       /// <summary>
       /// The old value stays in its slot until the next Push overwrites it.
       /// </summary>
       [EditorBrowsable(EditorBrowsableState.Never)]
       public sealed override void Pop() {
          --this.size;
       }
    }

}
