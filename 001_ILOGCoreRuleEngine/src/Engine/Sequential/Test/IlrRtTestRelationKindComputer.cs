/*
 * Declares a computation of an int relation kind between two runtime tests, with argument order
 * possibly affecting the result.
 */
using ILOG.CoreRuleEngine.Engine.Base;
namespace ILOG.CoreRuleEngine.Engine.Sequential.Test
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public interface IlrRtTestRelationKindComputer
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        int GetRelationKind(IlrRtTest first, IlrRtTest second);

    }
}
