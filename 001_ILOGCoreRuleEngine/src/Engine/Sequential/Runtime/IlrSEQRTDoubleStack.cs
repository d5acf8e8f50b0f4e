/*
 * A growable stack of doubles built on the count size inherited from IlrSEQRTStack. Push grows the
 * array in steps of 32, and Pop only lowers the count.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime {
    using System;
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQRTDoubleStack : IlrSEQRTStack {

        [EditorBrowsable(EditorBrowsableState.Never)]
        private double[] elements;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQRTDoubleStack() {
            this.elements = new double[32];
        }

        /// <summary>
        /// Reads the last pushed value; on an empty stack this throws IndexOutOfRangeException.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double Top() {
            return this.elements[this.size - 1];
        }

        /// <summary>
        /// Replaces the top value in place without changing the count.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Top(double element) {
            this.elements[this.size - 1] = element;
        }

        /// <summary>
        /// size is raised before the check, so the array grows when size passes the capacity. For
        /// example, the 33rd push makes size 33, copies the 32 old values into a 64-slot array and
        /// stores the new value at index 32.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Push(double element) {
            if (++this.size > this.elements.Length) {
                double[] newElements = new double[this.elements.Length + 32];
                Array.Copy(this.elements, 0, newElements, 0, this.elements.Length);
                this.elements = newElements;
            }
            this.elements[this.size - 1] = element;
       }
       
       /// <summary>
       /// The popped slot keeps its value until a later Push overwrites it.
       /// </summary>
       [EditorBrowsable(EditorBrowsableState.Never)]
       public sealed override void Pop() {
          --this.size;
       }
    }

}
