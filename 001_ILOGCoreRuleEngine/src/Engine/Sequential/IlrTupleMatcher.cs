/*
 * Declares a matcher that runs objects against rules. It has switches for ordered matching and for
 * matching all, plus a firing limit. MatchObjects takes the objects to match, and other methods
 * select rules or list the domain.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public interface IlrTupleMatcher : IlrActionRunner
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        bool IsOrderedMatch();

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void SetOrderedMatch(bool on);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        bool IsMatchingAll();

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void SetMatchingAll(bool on);

        /// <summary>
        /// The firing limit is a plain int. The interface does not fix a range or say what zero or
        /// a negative value means.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        int GetFiringLimit();

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void SetFiringLimit(int limit);

        /// <summary>
        /// MatchObjects returns an int. SelectRule reports a single rule as a bool, while
        /// SelectRules returns a RuleBase array built from the given domain.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        int MatchObjects(object[] objects);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        bool SelectRule(ILOG.Rules.RuleBase rule);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        ILOG.Rules.RuleBase[] SelectRules(ILOG.Rules.RuleBase[] domain);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        ILOG.Rules.RuleBase[] GetDomainRules();

    }
}
