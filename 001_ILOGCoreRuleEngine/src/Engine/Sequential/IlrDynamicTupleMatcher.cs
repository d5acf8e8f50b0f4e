/*
 * Adds rule activation to a tuple matcher. Rules can be activated as objects or by name, each from
 * either an untyped collection or an array, and all of them can be switched on or off at once.
 * IlrActionRunner is already inherited through IlrTupleMatcher, so naming it again adds no
 * members.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public interface IlrDynamicTupleMatcher : IlrTupleMatcher, IlrActionRunner
    {
        /// <summary>
        /// The ICollection overloads take untyped elements, so the compiler cannot check element
        /// types there. The array overloads fix them to RuleBase or string.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void ActivateRules(System.Collections.ICollection rules);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void ActivateRules(ILOG.Rules.RuleBase[] rules);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void ActivateNamedRules(System.Collections.ICollection names);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void ActivateNamedRules(string[] names);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void ActivateAllRules();

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void DeactivateAllRules();

    }
}
