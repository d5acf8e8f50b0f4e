using System;
using System.Text;

namespace ILOG.Rules.ExecutionServer.Util
{
    /// <summary>
    /// Text of an exception for logs, traces and faults.
    /// </summary>
    internal static class ExceptionUtil
    {
        /// <summary>
        /// The type and message of the exception and of each inner exception, then the stack trace of the outermost.
        /// </summary>
        internal static String ToString(System.Exception e)
        {
            StringBuilder text = new StringBuilder();
            for (System.Exception current = e; current != null; current = current.InnerException)
            {
                if (current != e)
                {
                    text.Append(" ---> ");
                }
                text.Append(current.GetType().FullName).Append(": ").Append(current.Message);
            }
            if (e != null && e.StackTrace != null)
            {
                text.Append(Environment.NewLine).Append(e.StackTrace);
            }
            return text.ToString();
        }
    }
}
