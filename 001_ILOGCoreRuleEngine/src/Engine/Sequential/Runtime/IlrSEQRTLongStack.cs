/*
 * A growable stack of longs built on IlrSEQRTStack, whose inherited size counts the stored
 * elements. Top reads or overwrites the last element, Push adds 32 slots whenever the array is
 * full, and Pop only lowers size.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime
{
    using System.ComponentModel;
    using System;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQRTLongStack : IlrSEQRTStack
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private long[] elements;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQRTLongStack()
        {
            elements = new long[32];
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public long Top()
        {
            return elements[size - 1];
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Top(long element)
        {
            elements[size - 1] = element;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Push(long element)
        {
            // size is raised first so it already counts the new element. For example, the 65th
            // push finds 65 > 64, copies into a 96-slot array and writes slot 64.
            if (++size > elements.Length)
            {
                long[] newElements = new long[elements.Length + 32];
                Array.Copy(elements, 0, newElements, 0, elements.Length);
                elements = newElements;
            }
            elements[size - 1] = element;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Pop()
        {
            // Only the count drops; the popped value stays in the array until a later Push
            // overwrites it.
            --size;
        }
    }
}
