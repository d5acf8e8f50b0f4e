/*
 * Collects diagnostics: errors carry a message and an exception, warnings only a message.
 */
namespace ILOG.CoreRuleEngine.Util {
    using System;
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrReporter {
        [EditorBrowsable(EditorBrowsableState.Never)]
        void AddError(string message, Exception exception);

        [EditorBrowsable(EditorBrowsableState.Never)]
        void AddWarning(string message);
    }
}
