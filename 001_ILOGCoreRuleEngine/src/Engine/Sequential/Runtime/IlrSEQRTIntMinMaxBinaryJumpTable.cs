/*
 * Maps an int to a jump address by finding the interval that contains it. Each Element is an
 * interval from min to max plus an address. Each bound is open or closed according to the minOpen
 * and maxOpen flags inherited from IlrSEQRTMinMaxInterval. Set creates or reuses the Element at a
 * given slot. GetAddress runs a recursive binary search over the slots, which expects every slot
 * to be set and the intervals to be in ascending order without overlap. A value that no interval
 * contains gives -1.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime
{
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQRTIntMinMaxBinaryJumpTable
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Element[] elements;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQRTIntMinMaxBinaryJumpTable()
        { 
            elements = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQRTIntMinMaxBinaryJumpTable(int size)
        {
            // Slots start null; Set must be called for every index before GetAddress, which
            // dereferences each slot it visits.
            elements = new Element[size];
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Size()
        {
            return elements.Length;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Element Get(int index)
        {
            return elements[index];
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Set(int index, bool minOpen, int min, int max, bool maxOpen, int address)
        {
            Element element = elements[index];
            if (element == null)
            {
                element = new Element(minOpen, min, max, maxOpen, address);
                elements[index] = element;
                return;
            }
            element.Set(minOpen, min, max, maxOpen, address);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetAddress(int value_Renamed)
        {
            return GetAddress(value_Renamed, 0, elements.Length);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private int GetAddress(int value_Renamed, int beginIndex, int endIndex)
        {
            if (beginIndex >= endIndex)
            {
                return -1;
            }
            int middleIndex = beginIndex + ((endIndex - beginIndex) >> 1);
            Element element = elements[middleIndex];
            if (element.Contains(value_Renamed))
            {
                return element.address;
            }
            // Using <= sends a value equal to an open min to the left half, where the previous
            // interval may close on that same value, as in the trace above.
            if (value_Renamed <= element.min)
            {
                return GetAddress(value_Renamed, beginIndex, middleIndex);
            }
            // Any value not contained and above min goes right, including one between two
            // intervals; the search then ends with -1 when the range empties.
            return GetAddress(value_Renamed, middleIndex + 1, endIndex);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed class Element : IlrSEQRTMinMaxInterval
        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            public int min;
            
            [EditorBrowsable(EditorBrowsableState.Never)]
            public int max;
            
            [EditorBrowsable(EditorBrowsableState.Never)]
            public int address;
            
            [EditorBrowsable(EditorBrowsableState.Never)]
            public Element() : this(false, 0, 0, false, 0)
            {
            }
            
            [EditorBrowsable(EditorBrowsableState.Never)]
            public Element(bool minOpen, int min, int max, bool maxOpen, int address): base(minOpen, maxOpen)
            {
                this.min = min;
                this.max = max;
                this.address = address;
            }
            
            [EditorBrowsable(EditorBrowsableState.Never)]
            public void Set(bool minOpen, int min, int max, bool maxOpen, int address)
            {
                // Passes the open flags to the inherited SetLimits before the bounds and address
                // are replaced.
                SetLimits(minOpen, maxOpen);
                this.min = min;
                this.max = max;
                this.address = address;
            }
            
            [EditorBrowsable(EditorBrowsableState.Never)]
            public bool Contains(int value_Renamed)
            {
                if (minOpen)
                {
                    if (maxOpen)
                    {
                        return (value_Renamed > min) && (value_Renamed < max);
                    }
                    else
                    {
                        return (value_Renamed > min) && (value_Renamed <= max);
                    }
                }
                else
                {
                    if (maxOpen)
                    {
                        return (value_Renamed >= min) && (value_Renamed < max);
                    }
                    else
                    {
                        return (value_Renamed >= min) && (value_Renamed <= max);
                    }
                }
            }
        }
    }
}
