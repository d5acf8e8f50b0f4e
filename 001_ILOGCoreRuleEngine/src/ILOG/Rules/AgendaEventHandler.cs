/*
 * Declares the callback shape for agenda events: a sender plus AgendaEventArgs.
 */
namespace ILOG.Rules {
    public delegate void AgendaEventHandler(object sender, AgendaEventArgs instance);
}
