/*
 * Declares the callback shape for task events: a sender plus TaskEventArgs.
 */
namespace ILOG.Rules {
    public delegate void TaskEventHandler(object sender, TaskEventArgs args);
}
