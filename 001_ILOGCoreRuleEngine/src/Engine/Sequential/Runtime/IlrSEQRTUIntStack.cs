/*
 * Growable stack of uint values built on IlrSEQRTStack, whose size count this class reads and
 * updates. Push grows the backing array in steps of 32, Top reads or overwrites the topmost value,
 * and Pop only lowers the count, leaving the old value in the array.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrSEQRTUIntStack : IlrSEQRTStack
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private uint[] elements;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQRTUIntStack()
        {
            elements = new uint[32];
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public uint Top()
        {
            // On an empty stack size - 1 is -1, and the read throws IndexOutOfRangeException.
            return elements[size - 1];
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void Top(uint element)
        {
            elements[size - 1] = element;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void Push(uint element)
        {
            // size is incremented before the capacity test, so the 33rd push on a fresh stack
            // grows the array from 32 to 64 and then writes slot 32.
            if (++size > elements.Length)
            {
                uint[] newElements = new uint[elements.Length + 32];
                System.Array.Copy(elements, 0, newElements, 0, elements.Length);
                elements = newElements;
            }
            elements[size - 1] = element;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public sealed override void Pop()
        {
            size--;
        }
    }
}
