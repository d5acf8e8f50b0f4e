/*
 * Declares a predicate delegate that takes one RuleInstance and returns bool.
 */
namespace ILOG.Rules {
    public delegate bool AgendaFilter(RuleInstance instance);
}
