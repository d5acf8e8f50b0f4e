/*
 * Receives condition expressions one call at a time through AddCondition.
 */
namespace ILOG.CoreRuleEngine.Parser {
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrConditionContainer {
        [EditorBrowsable(EditorBrowsableState.Never)]
        void AddCondition(IlrConditionExpression condition);
    }
}
