namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime {
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Object stack that grows in steps of 32 slots. An index counts down from the top: 0 is the
    /// top element. Top and Pop assume the stack is not empty and do not check.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQRTObjectStack : IlrSEQRTStack {

        [EditorBrowsable(EditorBrowsableState.Never)]
        private object[] elements;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQRTObjectStack() {
            this.elements = new object[32];
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Top() {
            return this.elements[this.size - 1];
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Top(int index) {
            return this.elements[this.size - 1 - index];
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Top(int index, object element) {
            this.elements[this.size - 1 - index] = element;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Push(object element) {
            if (++this.size > this.elements.Length) {
                object[] newElements = new object[this.elements.Length + 32];
                Array.Copy(this.elements, 0, newElements, 0, this.elements.Length);
                this.elements = newElements;
            }
            this.elements[this.size - 1] = element;
        }

        /// <summary>
        /// Pushes the element count times, for example to reserve count null slots.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Push(int count, object element) {
            for (int i = 0; i < count; i++) {
                Push(element);
            }
        }

        /// <summary>
        /// The popped slot is nulled so the stack does not keep the object alive.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Pop() {
            this.elements[--this.size] = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Pop(int count) {
            for (int i = 0; i < count; i++) {
                Pop();
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear() {
            Array.Clear(this.elements, 0, this.size);
            base.Clear();
        }
    }

}
