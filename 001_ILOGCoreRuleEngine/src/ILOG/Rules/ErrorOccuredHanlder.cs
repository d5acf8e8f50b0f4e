/*
 * Declares the callback shape for error events: a sender plus ErrorEventArgs.
 */
namespace ILOG.Rules {
    public delegate void ErrorOccuredHandler(object sender, ErrorEventArgs args);
}
