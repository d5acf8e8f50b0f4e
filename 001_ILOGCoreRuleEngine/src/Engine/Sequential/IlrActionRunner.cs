/*
 * Declares the common runner contract: run a set of initial actions, run a set of final actions,
 * and attach or query a jitter debugger. The interface imposes no calling order. Any ordering of
 * these actions, or any rule about when the debugger may change, is left to the implementer.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public interface IlrActionRunner
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void RunInitialActions();

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void RunFinalActions();

        /// <summary>
        /// HasDebugger gives a separate yes/no check. The interface does not say what GetDebugger
        /// returns when no debugger has been set.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        bool HasDebugger();

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        IlrJitterDebugger GetDebugger();

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void SetDebugger(IlrJitterDebugger debugger);

    }
}
