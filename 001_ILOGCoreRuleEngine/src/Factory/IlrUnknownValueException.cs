/*
 * Defines a serializable runtime exception for the rule engine factory, with one constructor that
 * takes no message and one that passes a message to the RuntimeException base.
 */
using System;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;
using ILOG.J2CsMapping.Util.Logging;

namespace ILOG.CoreRuleEngine.Factory {
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Serializable]
    public class IlrUnknownValueException : ILOG.J2CsMapping.RuntimeException {

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrUnknownValueException() {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrUnknownValueException(String msg)
            : base(msg) {
        }
    }
}
