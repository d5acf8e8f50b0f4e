namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime
{
using Arrays = ILOG.J2CsMapping.Collections.Arrays;
using IlrMeta = ILOG.CoreRuleEngine.Util.IlrMeta;

/// <summary> 
/// A dynamic bitset, i.e., a flag vector that handles boolean flags
/// to mark indices.  Only with a fixed size
/// This class is VERY internal, and should only be used by
/// the rewriting compiled code.  Beware that the compiled code
/// might reference this class through classloading, so it should
/// not be renamed.
/// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrSEQRTBitSet
    {
        /// <summary>
        /// 2^5 = 32 bits per int word.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private const int INT_SHIFT_SIZE = 5;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private const int INT_BIT_SIZE = 32;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private int[] words;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private int size;
        /// <summary>
        /// Number of true bits, kept in step by Set so the count queries don't scan the words.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private int setCount;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrSEQRTBitSet()
        {
            words = null;
            size = 0;
            setCount = 0;
        }
		
        /// <summary> 
        /// Creates a new bitset of size <code>size</code>, initially false.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrSEQRTBitSet(int size) : this()
        {
            // the number of Integer needed
            this.words = new int[GetWordIndex(size + (INT_BIT_SIZE - 1))];
            this.size = size;
            this.setCount = 0;
        }

        /// <summary> 
        /// Imposes <code>false</code> for all the bits.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void  Clear()
        {
            ILOG.J2CsMapping.Collections.Arrays.Fill(words, 0);
            setCount = 0;
        }//Clear

        /// <summary> 
        /// Returns the total size of the bit set.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int Size()
        {
            return size;
        }//Size

        /// <summary> 
        /// Returns the number of bits set to <code>true</code>.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int GetSetSize()
        {
            return setCount;
        }

        /// <summary> 
        /// Returns <code>true</code> only if <code>setCount</code> is
        /// equal to <code>size</code>.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool IsFull()
        {
            return setCount == size;
        }

        /// <summary> 
        /// Returns <code>true</code> only if <code>setCount</code> is 0.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool IsEmpty()
        {
            return setCount == 0;
        }

        /// <summary> 
        /// Returns the bit value at <code>index</code>.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool Get(int index)
        {
            int wordIndex = GetWordIndex(index);
            int bit_mask = GetBitMask(wordIndex, index);
            return ((words[wordIndex] & bit_mask) != 0);
        }

        /// <summary> 
        /// Sets the bit at index <code>index</code> with  a boolean value
        /// <code>bit</code>, i.e., <code>true</code> or <code>false</code>.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void  Set(int index, bool bit)
        {
            int wordIndex = GetWordIndex(index);
            int bit_mask = GetBitMask(wordIndex, index);
            // The old bit value decides whether setCount changes, so setting a bit that is already
            // set, or clearing one that is already clear, leaves the count unchanged.
            int oldWord = (words[wordIndex] & bit_mask);
            if (bit)
            {
                words[wordIndex] = words[wordIndex] | bit_mask;
                if (oldWord == 0)
                {
                    setCount++;
                }
            }
            else
            {
                words[wordIndex] = words[wordIndex] & IlrMeta.BitwiseNot(bit_mask);
                if (oldWord != 0)
                {
                    setCount--;
                }
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private static int GetWordIndex(int bitIndex)
        {
            return bitIndex >> INT_SHIFT_SIZE;
        }
		
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private static int GetBitMask(int wordIndex, int bitIndex)
        {
            int bit_index = bitIndex - (wordIndex << INT_SHIFT_SIZE);
            return 1 << bit_index;
        }
    }
}
