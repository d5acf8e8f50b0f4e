/*
 * Evaluates a wrapped computing value and stores the result in a location of the match context, so
 * one expression both yields a value and saves it for later access by index.
 */
using System;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Util;
using ILOG.J2CsMapping.Util.Logging;

namespace ILOG.CoreRuleEngine.Inset {
    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class
        IlrExecStoreValue : IlrExecValue {
        /// <summary>
        /// Create an IlrExecStoreValue.
        /// </summary>
        ///
        /// <param name="index"> the location index.
        ///
        /// </param>
        /// <param name="value_ren"> the value to store in the location.
        ///
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrExecStoreValue(int index, IlrComputingValue value_ren) {
            this.index = index;
            this.value_ren = value_ren;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Object GetValue(IlrMatchContext env) {
            // The wrapped value is evaluated again on every GetValue call; nothing is cached in
            // this object.
            Object result = value_ren.GetValue(env);
            // The result is replaced by what SetLocationValue returns, so callers get that call's
            // return value rather than the computed value directly.
            result = env.SetLocationValue(index, result);
            return result;
        }

        // Explorer interaction
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Object Explore(IlrExecValueExplorer explorer) {
            return explorer.ExploreValue(this);
        }

        /// <summary>
        /// Location slot written on each evaluation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int index;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrComputingValue value_ren;
    }
}
