/*
 * Declares the callback shape for working memory events: a sender plus WorkingMemoryEventArgs.
 */
namespace ILOG.Rules {
    public delegate void WorkingMemoryEventHandler(object sender, WorkingMemoryEventArgs args);
}
