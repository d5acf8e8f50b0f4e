/*
 * Declares a visitor over a rule's then block and else block statements. Visit returns void, so
 * any result must be held by the visitor.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public interface IlrSEQStatementVisitor
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQRuleThenBlock statement);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQRuleElseBlock statement);

    }
}
