/*
 * An execution statement with a then branch, an else branch and an input tuple index, which an
 * explorer reads through ExploreStatement.
 */
namespace ILOG.CoreRuleEngine.Lut.Runtime.Impl.Network
{
    using ILOG.J2CsMapping.Collections;
    using ILOG.J2CsMapping.Util;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrExecWildcardTester : IlrExecStatement
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrExecStatement thenStmt;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrExecStatement elseStmt;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int inputTupleIx;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrExecWildcardTester(int inputTupleIx_0)
        {
            this.inputTupleIx = inputTupleIx_0;
            // Both branches start as empty blocks rather than null, so builders can add statements
            // and explorers can visit them without null checks. Replacing either field discards
            // its block.
            this.thenStmt = new IlrExecStatementBlock();
            this.elseStmt = new IlrExecStatementBlock();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override object ExploreStatement(IlrExecStatementExplorer explorer)
        {
            return explorer.ExploreStatement(this);
        }
    }
}
