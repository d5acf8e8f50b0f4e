/*
 * An execution statement that maps values to statements in a table, with an input tuple index
 * fixed at construction and an optional default statement. An explorer reads these public fields
 * through ExploreStatement.
 */
namespace ILOG.CoreRuleEngine.Lut.Runtime.Impl.Network
{
    using System.Collections;
    using ILOG.J2CsMapping.Collections;
    using ILOG.J2CsMapping.Util;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrExecValueHashSwitch : IlrExecStatement
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public System.Collections.Hashtable statementFromValue;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int inputTupleIx;

        /// <summary>
        /// No constructor sets this field, so it stays null until a caller assigns it.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrExecStatement defaultStatement;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrExecValueHashSwitch(int inputTupleIx_0)
        {
            // The table starts empty, and branches arrive only through AddBranch.
            this.statementFromValue = new System.Collections.Hashtable();
            this.inputTupleIx = inputTupleIx_0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void AddBranch(object value_ren, IlrExecStatement stmt)
        {
            System.Collections.IDictionary ENCLOSING_INST = this.statementFromValue;
            // The value is the key and the statement is the entry, so lookups go from a value to
            // its statement.
            ILOG.J2CsMapping.Collections.Collections.Put(ENCLOSING_INST, value_ren, stmt);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override object ExploreStatement(IlrExecStatementExplorer explorer)
        {
            return explorer.ExploreStatement(this);
        }
    }
}
