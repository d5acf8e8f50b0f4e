/*
 * An execution statement that groups child statements in a list, which an explorer visits through
 * ExploreStatement.
 */
namespace ILOG.CoreRuleEngine.Lut.Runtime.Impl.Network
{
    using System.Collections;
    using ILOG.J2CsMapping.Collections;
    using ILOG.J2CsMapping.Util;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrExecStatementBlock : IlrExecStatement
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public System.Collections.ArrayList statements;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrExecStatementBlock()
        {
            // Starts with capacity 0, so an empty block reserves no slots until the first
            // statement is added.
            this.statements = new System.Collections.ArrayList(0);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void AddStatement(IlrExecStatement stmt)
        {
            // The list is public, so explorers read the children directly from statements.
            System.Collections.ICollection ENCLOSING_INST = this.statements;
            ILOG.J2CsMapping.Collections.Collections.Add(ENCLOSING_INST, stmt);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override object ExploreStatement(IlrExecStatementExplorer explorer)
        {
            return explorer.ExploreStatement(this);
        }
    }
}
