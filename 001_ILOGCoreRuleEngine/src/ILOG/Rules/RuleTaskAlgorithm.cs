/*
 * Byte-backed rule task algorithm choice; Default is 0, so it is the default value.
 */
namespace ILOG.Rules {
    public enum RuleTaskAlgorithm : byte {
        Default,
        Sequential
    }
}
