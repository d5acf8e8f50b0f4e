using System;
using System.ComponentModel;
using System.Reflection;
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
        IlrExecStaticFieldValue : IlrComputingValue, IlrExecAssignable {
        /// <summary>
        /// Create a static field value.
        /// </summary>
        ///
        /// <param name="field"> the accessed static field.
        ///
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrExecStaticFieldValue(FieldInfo field) {
            this.field = field;
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        ///
        /// <param name="env"> the evaluation environment.
        ///
        /// </param>
        /// <returns> the value.
        ///
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Object GetValue(IlrMatchContext env) {
            try {
                // A null target is used because the field is static.
                return field.GetValue(null);
            }
            catch (MemberAccessException exception) {
                // Access and argument errors are passed with true and any other exception with
                // false; the handler decides what that flag means.
                env.context.HandleException(exception, field, true);
            }
            catch (ArgumentException exception0) {
                env.context.HandleException(exception0, field, true);
            }
            catch (Exception exception1) {
                env.context.HandleException(exception1, field, false);
            }
            // Reached only when an exception was handled without being rethrown; the caller then
            // gets null.
            return null;
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        ///
        /// <param name="value_ren"> the value to set.
        /// </param>
        /// <param name="env"> the evaluation environment.
        ///
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetValue(Object value_ren, IlrMatchContext env) {
            try {
                // The start notification precedes the write, and the end notification is sent only
                // when the write succeeds.
                env.NotifyAssignStaticField(field, value_ren);
                field.SetValue(null, value_ren);
                env.NotifyEndAssignStaticField(field, value_ren);
            }
            catch (MemberAccessException exception) {
                env.context.HandleException(exception, field, true);
            }
            catch (ArgumentException exception0) {
                env.context.HandleException(exception0, field, true);
            }
            catch (Exception exception1) {
                env.context.HandleException(exception1, field, false);
            }
            return;
        }

        // Explorer interaction
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Object Explore(IlrExecValueExplorer explorer) {
            return explorer.ExploreValue(this);
        }

        /// <summary>
        /// The field.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public FieldInfo field;
    }
}
