/*
 * A growable stack of ints built on IlrSEQRTStack, whose inherited size counts the stored
 * elements. Top reads or overwrites the last element, Push grows the array by 32 slots when it is
 * full, and Pop only lowers size.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime
{
    using System.ComponentModel;
    using System;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQRTIntStack : IlrSEQRTStack
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int[] elements;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQRTIntStack()
        {
            elements = new int[32];
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Top()
        {
            return elements[size - 1];
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Top(int element)
        {
            elements[size - 1] = element;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Push(int element)
        {
            // size is raised first so it already counts the new element. For example, with 32
            // stored, the 33rd push sees 33 > 32, copies into a 64-slot array and writes slot 32.
            if (++size > elements.Length)
            {
                int[] newElements = new int[elements.Length + 32];
                Array.Copy(elements, 0, newElements, 0, elements.Length);
                elements = newElements;
            }
            elements[size - 1] = element;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Pop()
        {
            // Only the count drops; the old value stays in the array until a later Push overwrites
            // it.
            --size;
        }
    }
}
