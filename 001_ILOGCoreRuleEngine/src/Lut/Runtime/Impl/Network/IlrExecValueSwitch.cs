/*
 * An execution statement holding a fixed number of values and statements in two arrays of equal
 * size, plus an input tuple index and an optional default statement. An explorer reads these
 * public fields through ExploreStatement.
 */
namespace ILOG.CoreRuleEngine.Lut.Runtime.Impl.Network
{
    using ILOG.J2CsMapping.Collections;
    using ILOG.J2CsMapping.Util;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrExecValueSwitch : IlrExecStatement
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object[] values;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int inputTupleIx;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public ILOG.CoreRuleEngine.Lut.Runtime.Impl.Network.IlrExecStatement[] statements;

        /// <summary>
        /// Stays null until assigned, because the constructor does not set it.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public ILOG.CoreRuleEngine.Lut.Runtime.Impl.Network.IlrExecStatement defaultStatement;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrExecValueSwitch(int inputTupleIx_0, int size)
        {
            // Both arrays get the same length and start filled with null, so callers fill
            // values[i] and statements[i] by index. A size of 3 gives three empty slots in each
            // array, and a negative size throws OverflowException.
            this.values = new object[size];
            this.inputTupleIx = inputTupleIx_0;
            this.statements = new ILOG.CoreRuleEngine.Lut.Runtime.Impl.Network.IlrExecStatement[size];
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override object ExploreStatement(IlrExecStatementExplorer explorer)
        {
            return explorer.ExploreStatement(this);
        }
    }
}
