/*
 * An execution statement that holds an output tuple index, a row index and a value in public
 * fields and does no work itself. An IlrExecStatementExplorer reaches it through ExploreStatement.
 */
namespace ILOG.CoreRuleEngine.Lut.Runtime.Impl.Network
{
    using ILOG.J2CsMapping.Collections;
    using ILOG.J2CsMapping.Util;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrExecOutputTupleSetter : IlrExecStatement
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int outputTupleIndex;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int rowIndex;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object value_ren;

        /// <summary>
        /// The argument order is index, value, row, which differs from the field declaration order,
        /// so callers must pass the value second.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrExecOutputTupleSetter(int outputTupleIndex_0, object value_ren, int rowIndex_1)
        {
            this.outputTupleIndex = outputTupleIndex_0;
            this.value_ren = value_ren;
            this.rowIndex = rowIndex_1;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override object ExploreStatement(IlrExecStatementExplorer explorer)
        {
            // Double dispatch: the call selects the explorer's ExploreStatement overload for this
            // class and returns its result.
            return explorer.ExploreStatement(this);
        }
    }
}
