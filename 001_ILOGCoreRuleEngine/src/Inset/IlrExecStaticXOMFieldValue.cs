/*
 * Exposes a static value reached through class driver reader and writer objects as an assignable
 * execution value: GetValue delegates to the reader and SetValue to the writer, each with a null
 * target object. Neither method catches exceptions or sends assignment notifications, and the
 * evaluation environment passed to them is not consulted. Explore hands the value to an explorer
 * visitor.
 */
using System;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Util.Logging;

namespace ILOG.CoreRuleEngine.Inset {
    /// <summary>
    /// An execution value which accesses its enclosing class static field value.
    /// </summary>
    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class
        IlrExecStaticXOMFieldValue : IlrComputingValue, IlrExecAssignable {
        /// <summary>
        /// Create a static field value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrExecStaticXOMFieldValue(IlrClassDriver_Constants.Reader reader,
                                                IlrClassDriver_Constants.Writer writer)
            : base() {
            // Neither argument is checked here; a null reader or writer only shows up when
            // GetValue or SetValue is called.
            this.reader = reader;
            this.writer = writer;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Object GetValue(IlrMatchContext env) {
            // Null is passed as the target object because the accessed member is static.
            return reader.Get(null);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetValue(Object value_ren, IlrMatchContext env) {
            // Any exception thrown by the writer reaches the caller unchanged.
            writer.Set(null, value_ren);
        }

        // Explorer interaction
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Object Explore(IlrExecValueExplorer explorer) {
            return explorer.ExploreValue(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrClassDriver_Constants.Reader reader;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrClassDriver_Constants.Writer writer;
    }
}
