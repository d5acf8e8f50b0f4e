/*
 * Byte-backed rule task ordering; Default is 0, Explicit 1, Priority 2.
 */
namespace ILOG.Rules {
    public enum RuleTaskOrdering : byte {
        Default,
        Explicit,
        Priority
    }
}
