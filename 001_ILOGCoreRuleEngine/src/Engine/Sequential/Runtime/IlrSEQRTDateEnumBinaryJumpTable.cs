/*
 * Maps a DateTime to a jump address when each address stands for a set of dates instead of a
 * single one. Every Element holds its dates together with their minimum and maximum. GetAddress
 * binary searches the elements on those ranges, then checks for an exact match inside the range. A
 * table is either built in memory with Add followed by Element.Add for each date, or restored with
 * Read; Write emits the same layout that Read expects.
 */
using System;
using ILOG.CoreRuleEngine.Jit;
using System.IO;
namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime
{
    public class IlrSEQRTDateEnumBinaryJumpTable
    {
        private Element[] elements;
        /// <summary>
        /// Next free slot for Add, advanced by one on each call.
        /// </summary>
        private int index;
        private IlrSEQRTDateEnumBinaryJumpTable()
        {
            this.elements = null;
            this.index = 0;
        }
        public IlrSEQRTDateEnumBinaryJumpTable(int size)
        {
            this.elements = new Element[size];
            this.index = 0;
        }
        /// <summary>
        /// Runs the private constructor first, so elements stays null until Read replaces it with
        /// the array from the stream.
        /// </summary>
        public IlrSEQRTDateEnumBinaryJumpTable(BinaryReader input): this()
        {
            Read(input);
        }
        public int Size()
        {
            return this.elements.Length;
        }
        public Element Get(int index)
        {
            return this.elements[index];
        }
        public Element Add(int size, int address)
        {
            // Elements are stored in call order, so they must be added in ascending order of their
            // date ranges for the binary search to find them; each new element starts with no
            // dates.
            Element element = new Element(size, address);
            this.elements[this.index++] = element;
            return element;
        }
        public int GetAddress(DateTime value)
        {
            return this.GetAddress(value, 0, this.elements.Length);
        }
        private int GetAddress(DateTime value, int beginIndex, int endIndex)
        {
            // Goes left when the value is below the probed element's minimum and right when it is
            // above the maximum. A value inside the range but not among the element's dates
            // returns -1 at once, since with non-overlapping ranges neither half can hold it.
            if (beginIndex >= endIndex)
            {
                return -1;
            }
            int index = beginIndex + ((endIndex - beginIndex) >> 1);
            Element element = this.elements[index];
            if (element.Contains(value))
            {
                return element.GetAddress();
            }
            int res = SolbevanJITCSharpComparator.Compare(value, element.GetMin());
            if (res < 0)
            {
                return this.GetAddress(value, beginIndex, index);
            }
            res = SolbevanJITCSharpComparator.Compare(value, element.GetMax());
            if (res > 0)
            {
                return this.GetAddress(value, index + 1, endIndex);
            }
            return -1;
        }
        public void Read(BinaryReader input)
        {
            // Stream layout: an int count followed by that many elements, each in the form written
            // by Element.Write.
            int size = input.ReadInt32();
            this.elements = new Element[size];
            for (int i = 0; i < size; i++)
            {
                Element element = new Element(input);
                this.elements[i] = element;
            }
        }
        public void Write(BinaryWriter output)
        {
            int size = this.elements.Length;
            output.Write(size);
            for (int i = 0; i < size; i++)
            {
                Element element = this.elements[i];
                element.Write(output);
            }
        }
        public class Element
        {
            /// <summary>
            /// values is filled up to index by Add; min and max track the smallest and largest date
            /// added.
            /// </summary>
            private DateTime[] values;
            private int index;
            private DateTime min;
            private DateTime max;
            private int address;
            /// <summary>
            /// Creates an element with an empty date array and address 0, which Read then
            /// overwrites.
            /// </summary>
            private Element(): this(0, 0)
            {
            }
            public Element(int size, int address)
            {
                this.values = new DateTime[size];
                this.index = 0;
                this.address = address;
            }
            public Element(BinaryReader input): this()
            {
                Read(input);
            }
            public int Size()
            {
                return this.values.Length;
            }
            public DateTime Get(int index)
            {
                return this.values[index];
            }
            public DateTime GetMin()
            {
                return this.min;
            }
            public DateTime GetMax()
            {
                return this.max;
            }
            public int GetAddress()
            {
                return this.address;
            }
            public void Add(DateTime value)
            {
                // The first date sets both bounds, and later dates widen them only when they fall
                // outside. Example: adding D2, D1, D3 with D1 < D2 < D3 leaves min D1 and max D3.
                this.values[this.index++] = value;
                if (this.index == 1)
                {
                    this.min = value;
                    this.max = value;
                }
                else
                {
                    int res = SolbevanJITCSharpComparator.Compare(value, this.min);
                    if (res < 0)
                    {
                        this.min = value;
                    }
                    res = SolbevanJITCSharpComparator.Compare(value, this.max);
                    if (res > 0)
                    {
                        this.max = value;
                    }
                }
            }
            public bool Contains(DateTime value)
            {
                // The range test is a cheap filter: only a value within min..max triggers the
                // linear scan, which runs from the last date to the first.
                int res = SolbevanJITCSharpComparator.Compare(value, this.min);
                if (res >= 0)
                {
                    res = SolbevanJITCSharpComparator.Compare(value, this.max);
                    if (res <= 0)
                    {
                        int length = this.values.Length;
                        for (int i = length - 1; i >= 0; i--)
                        {
                            res = SolbevanJITCSharpComparator.Compare(value, this.values[i]);
                            if (res == 0)
                            {
                                return true;
                            }
                        }
                    }
                }
                return false;
            }
            public void Read(BinaryReader input)
            {
                // Element layout: an int date count, the dates, then min, max and the address,
                // with every date in IlrSEQRTProgramData's date format.
                int size = input.ReadInt32();
                this.values = new DateTime[size];
                for (int i = 0; i < size; i++)
                {
                    DateTime value = IlrSEQRTProgramData.ReadDate(input);
                    this.values[i] = value;
                }
                this.min = IlrSEQRTProgramData.ReadDate(input);
                this.max = IlrSEQRTProgramData.ReadDate(input);
                this.address = input.ReadInt32();
            }
            public void Write(BinaryWriter output)
            {
                int size = this.values.Length;
                output.Write(size);
                for (int i = 0; i < size; i++)
                {
                    DateTime value = this.values[i];
                    IlrSEQRTProgramData.WriteDate(value, output);
                }
                IlrSEQRTProgramData.WriteDate(this.min, output);
                IlrSEQRTProgramData.WriteDate(this.max, output);
                output.Write(this.address);
            }
        }
    }
}
