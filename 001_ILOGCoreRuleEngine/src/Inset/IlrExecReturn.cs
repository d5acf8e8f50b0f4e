using System.ComponentModel;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Util.Logging;

namespace ILOG.CoreRuleEngine.Inset {
    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class
         IlrExecReturn : IlrExecStatement {
        /// <summary>
        /// Create a return with a returned value.
        /// </summary>
        ///
        /// <param name="value_ren"> the returned value.
        ///
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrExecReturn(IlrExecValue value_ren) {
            this.value_ren = value_ren;
        }

        /// <summary>
        /// Create a return with no returned value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrExecReturn() {
            this.value_ren = null;
        }

        /// <summary>
        /// Returns the number of statements that this execution statement
        /// contains.
        /// </summary>
        ///
        /// <returns> the number of statements that this execution statement
        /// contains.
        ///
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetStatementCount() {
            // Return has only 1 action to perform: the evaluation of the return
            // value.
            return 1;
        }

        /// <summary>
        /// Return.
        /// </summary>
        ///
        /// <param name="env"> the evaluation environment.
        ///
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Execute(IlrMatchContext env) {
            // One NextAction call matches the count of 1 from GetStatementCount.
            env.NextAction("Return");

            // A null value_ren marks a return without a value, as built by the parameterless
            // constructor; no value is evaluated in that case.
            if (value_ren == null) {
                // Control code 1 is used in both branches; only the presence of a returned value
                // differs.
                env.SetControl(1);
            }
            else {
                // The value is evaluated before control is set, so an exception during evaluation
                // leaves control unchanged.
                env.SetControl(1,
                               value_ren.GetValue(env));
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrExecValue value_ren;
    }
}
