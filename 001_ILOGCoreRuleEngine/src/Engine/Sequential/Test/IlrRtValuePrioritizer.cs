/*
 * Declares how to assign an int priority to a runtime value, a counterpart to the test prioritizer
 * that works on values instead.
 */
using ILOG.CoreRuleEngine.Engine.Base;
namespace ILOG.CoreRuleEngine.Engine.Sequential.Test
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public interface IlrRtValuePrioritizer
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        int GetPriority(IlrRtValue value_ren);

    }
}
