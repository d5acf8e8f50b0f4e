/*
 * Declares a factory that fills an existing relation set from an array of runtime tests; it
 * returns nothing and so works by changing the passed set.
 */
using ILOG.CoreRuleEngine.Engine.Base;
namespace ILOG.CoreRuleEngine.Engine.Sequential.Test
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public interface IlrRtTestRelationSetFactory
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void UpdateTestRelationSet(IlrRtTestRelationSet relations, IlrRtTest[] tests);

    }
}
