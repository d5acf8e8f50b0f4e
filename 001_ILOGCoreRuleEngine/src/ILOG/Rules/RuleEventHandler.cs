/*
 * Declares an assembly-internal callback for rule events: a sender plus RuleEventArgs.
 */
namespace ILOG.Rules {
    internal delegate void RuleEventHandler(object sender, RuleEventArgs args);
}
