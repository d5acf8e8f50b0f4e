/*
 * Declares how to assign an int priority to a runtime test; what larger or smaller values mean is
 * up to the implementation and its caller.
 */
using ILOG.CoreRuleEngine.Engine.Base;
namespace ILOG.CoreRuleEngine.Engine.Sequential.Test
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public interface IlrRtTestPrioritizer
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        int GetPriority(IlrRtTest test);

    }
}
