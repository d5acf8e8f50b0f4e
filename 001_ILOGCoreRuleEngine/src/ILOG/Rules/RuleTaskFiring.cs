/*
 * Byte-backed rule task firing mode; Rule is 0 and therefore the default value.
 */
namespace ILOG.Rules {
    public enum RuleTaskFiring : byte {
        Rule,
        AllRules
    }
}
