/*
 * Extends the action runner with RunBody, so one object can run initial actions, a body and final
 * actions. The interface leaves the order of these calls to its callers.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public interface IlrBodyRunner : IlrActionRunner
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void RunBody();

    }
}
