/*
 * A runtime exception, with or without a message, whose constructors are internal. IlrModelChecker
 * catches it when parsing a formatted actual value and reports its message as a badly formatted
 * value.
 */
using System;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Bom.Util {

    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Serializable]
    public class IlrMissingFormatException : ILOG.J2CsMapping.RuntimeException
    {

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrMissingFormatException()
            : base()
        {}
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrMissingFormatException(System.String msg)
            : base(msg)
        {}
    }
}
