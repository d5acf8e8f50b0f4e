/*
 * Keeps a list of runtime values in which no two are equivalent at a given level, handing out one
 * shared instance for each equivalence class. AddValue looks for a stored value that the new one
 * is equivalent to and returns that stored value. Only if none exists is the new value appended
 * and returned. Lookup is a linear scan in insertion order.
 */
using System.Collections;
using System.ComponentModel;

using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Engine.Base;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Test
{// Begin class IlrSEQValueSet
[EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public class IlrSEQValueSet
    {
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private ArrayList values;

	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public IlrSEQValueSet():base()
        {
            this.values = new ArrayList();
        }
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public int GetValueCount()
        {
            return this.values.Count;
        }
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public IlrRtValue GetValue(int index)
        {
            return (IlrRtValue) this.values[index];
        }
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public IlrRtValue AddValue(IlrRtValue value, int level)
        {
            // Example: if slot 0 holds a value equivalent to the new one at this level, slot 0's
            // value is returned and the list stays unchanged; otherwise the new value lands at the
            // index equal to the old count.
            int index = this.GetEquivalentValueIndex(value, level);
            if (index == -1)
            {
                index = this.GetValueCount();
                this.values.Add(value);
            }
            return this.GetValue(index);
        }
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private int GetEquivalentValueIndex(IlrRtValue value, int level)
        {
            int count = this.GetValueCount();
            for (int i = 0; i < count; i++)
            {
                IlrRtValue comparedValue = this.GetValue(i);
                // The first equivalent value in insertion order wins; level goes straight to
                // IsEquivalentTo, so the same value may match at one level and not at another.
                if (value.IsEquivalentTo(comparedValue, level))
                {
                    return i;
                }
            }
            return -1;
        }
    }// End class IlrSEQValueSet
}
