/*
 * Defines an exception type, derived from IlrRuntimeException, whose two queries inspect only the
 * first recorded stack-trace element and compare its where field against a fixed code; both return
 * false when no usable first element exists.
 */
using System;
using ILOG.CoreRuleEngine.Engine;

namespace ILOG.Rules {
    using ILOG.CoreRuleEngine.Engine;
    public class UserRuntimeException : IlrRuntimeException {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public UserRuntimeException(System.Exception target, System.Reflection.MemberInfo member):base(target, member) {
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public UserRuntimeException(System.Exception target):base(target) {
        }
        /// <summary>
        /// Returns true only when elements is non-null and non-empty, its first entry is non-null,
        /// and that entry's where equals 1; every other case falls through to false.
        /// </summary>
        public bool IsInConditions() {
            if (this.elements != null && this.elements.Count > 0 && (this.elements[0] != null)) {
                ILOG.CoreRuleEngine.Engine.IlrStackTraceElement elt = (ILOG.CoreRuleEngine.Engine.IlrStackTraceElement)this.elements[0];
                if (elt != null) {
                    return elt.where == 1;
                }
            }
            return false;
        }
        /// <summary>
        /// Same checks as IsInConditions but compares where with 2, so at most one of the two
        /// queries is true for a given exception.
        /// </summary>
        public bool IsInActions() {
            if (this.elements != null && this.elements.Count > 0 && (this.elements[0] != null)) {
                ILOG.CoreRuleEngine.Engine.IlrStackTraceElement elt = (ILOG.CoreRuleEngine.Engine.IlrStackTraceElement)this.elements[0];
                if (elt != null) {
                    return elt.where == 2;
                }
            }
            return false;
        }
    }
}
