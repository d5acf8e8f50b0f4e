/*
 * Declares a factory that updates a given value equivalence set from an array of runtime values,
 * changing the passed set rather than returning a new one.
 */
using ILOG.CoreRuleEngine.Engine.Base;
namespace ILOG.CoreRuleEngine.Engine.Sequential.Test
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public interface IlrRtValueEquivalenceSetFactory
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void UpdateValueEquivalenceSet(IlrRtValueEquivalenceSet set, IlrRtValue[] values);

    }
}
