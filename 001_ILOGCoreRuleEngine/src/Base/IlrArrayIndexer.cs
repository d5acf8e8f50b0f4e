/*
 * Builds a lookup from each string in an array to its position, so a name can be turned back into
 * its array index; names that were never given come back as NO_VALUE. Size reports the table's
 * entry count.
 */
using System.Collections;
using System.ComponentModel;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Base
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrArrayIndexer
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int NO_VALUE = -1;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private Hashtable indexFromString;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrArrayIndexer(string[] strs)
        {
            indexFromString = new Hashtable();
            // The loop index becomes the stored value, so for the array {"a", "b"} the table holds
            // "a" at 0 and "b" at 1.
            for (int length = strs.Length, i = 0; i < length; ++i)
                Collections.Put(indexFromString, strs[i], i);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetIndex(string name)
        {
            // A name that is not in the table makes the nullable cast null, so GetIndex("c") on
            // the example above falls through to return -1.
            int? ind = (int?)Collections.Get(indexFromString, name);
            if (ind != null)
                return (int)ind;
            return NO_VALUE;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Size()
        {
            return indexFromString.Count;
        }
    }
}
