/*
 * Decides for each log record whether it is loggable.
 */
using ILOG.J2CsMapping.Util.Logging;

namespace ILOG.CoreRuleEngine.Util.Logging {
    public interface Filter {
        bool IsLoggable(LogRecord logrecord);
    }
}
