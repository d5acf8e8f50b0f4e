/*
 * List that remembers ints by index, prefilled so that index i holds i for 0 to 9. GetInteger
 * returns a non-positive value straight away without touching the list. For a positive value it
 * reads that index and returns the stored element, or the value itself when the slot is null.
 */
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;
namespace ILOG.CoreRuleEngine.Jit.Util
{
    using System;
    [Serializable]
    public class SolbevanJITIntegerTab : ILOG.J2CsMapping.Collections.LinkedList
  
    {
        private const int INITIAL_CAPACITY = 10;

        public SolbevanJITIntegerTab()
        {
            for (int i = 0; i < INITIAL_CAPACITY; i++)
            {
                Collections.Add(this,i);
            }
        }

        public int GetInteger(int value_ren)
        {
            int
       integer;
            if (value_ren > 0)
            {
                try
                {
                    object element = base[value_ren];
                    integer = element != null ? (int)element : value_ren;
                }
                catch (IndexOutOfRangeException
  javaLangIndexOutOfBoundsException)
                {
                    // When the index lookup throws IndexOutOfRangeException, the list is padded
                    // and extended. Example with 10 entries and value 12: nulls go in at indexes
                    // 10 and 11, then 12 is appended at index 12, so the next call finds it there.
                    for (int i = base.Count; i < value_ren; i++)
                    {
                        Collections.Add(this,null);
                    }
                    integer = value_ren;
                    Collections.Add(this,integer);
                }
            }
            else
            {
                return value_ren;
            }
            return integer;
        }
    }
}
