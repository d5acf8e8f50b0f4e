/*
 * Maps DateTime values to jump addresses by binary search over an array of elements. The table is
 * sized once, filled through Set and queried with GetAddress, which returns -1 when the value is
 * absent.
 */
using System;
using ILOG.CoreRuleEngine.Jit;
namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime
{
    public class IlrSEQRTDateBinaryJumpTable
    {
        private Element[] elements;
        private IlrSEQRTDateBinaryJumpTable()
        {
            this.elements = null;
        }
        /// <summary>
        /// All slots start null; every slot must be filled through Set before GetAddress, which
        /// reads the value of each element it probes.
        /// </summary>
        public IlrSEQRTDateBinaryJumpTable(int size)
        {
            this.elements = new Element[size];
        }
        public int Size()
        {
            return this.elements.Length;
        }
        public Element Get(int index)
        {
            return this.elements[index];
        }
        public void Set(int index, DateTime value, int address)
        {
            // An existing element is updated in place instead of replaced. GetAddress needs the
            // values stored in ascending order across indices.
            Element element = this.elements[index];
            if (element == null)
            {
                element = new Element(value, address);
                this.elements[index] = element;
            }
            else
            {
                element.Set(value, address);
            }
        }
        public int GetAddress(DateTime value)
        {
            return this.GetAddress(value, 0, this.elements.Length);
        }
        private int GetAddress(DateTime value, int beginIndex, int endIndex)
        {
            // Searches the half-open range [beginIndex, endIndex). Example: in a table of 3 the
            // first probe is index 0 + (3 >> 1) = 1; a smaller value continues in [0, 1) and a
            // larger one in [2, 3). An empty range gives -1.
            if (beginIndex >= endIndex)
            {
                return -1;
            }
            int index = beginIndex + ((endIndex - beginIndex) >> 1);
            Element element = this.elements[index];
            int n = SolbevanJITCSharpComparator.Compare(value, element.value_ren);
            if (n == 0)
            {
                return element.address;
            }
            if (n < 0)
            {
                return this.GetAddress(value, beginIndex, index);
            }
            return this.GetAddress(value, index + 1, endIndex);
        }
        public class Element
        {
            public DateTime value_ren;
            public int address;
            public Element()
            {
            }
            public Element(DateTime value, int address)
            {
                this.value_ren = value;
                this.address = address;
            }
            public void Set(DateTime value, int address)
            {
                this.value_ren = value;
                this.address = address;
            }
        }
    }
}
