/*
 * Declares a visitor over sequential test trees made of And, Or, Not and atom nodes. Visit returns
 * void, and whether child tests get visited depends on the visitor or the nodes, not on this
 * interface.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Test
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public interface IlrSEQTestVisitor
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQAndTest tree);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQOrTest tree);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQNotTest tree);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void Visit(IlrSEQAtomTest tree);

    }
}
