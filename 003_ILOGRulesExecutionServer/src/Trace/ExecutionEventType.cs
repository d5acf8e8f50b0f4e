/*
 * Names the three kinds of element an execution event can concern.
 */
namespace ILOG.Rules.ExecutionServer.Trace
{
    public enum ExecutionEventType
    {
        Rule, Ruleflow, Task
    }
}
