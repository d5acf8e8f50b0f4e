/*
 * Holds the user name, host name and IP address of an execution server; the setters are internal,
 * so only this assembly fills them in.
 */
using System;
using ILOG.Rules.ExecutionServer.Util;
using ILOG.Rules.ExecutionServer.Execution.Properties;
using ILOG.Rules.ExecutionServer.Session.Logging;
using System.Diagnostics;

namespace ILOG.Rules.ExecutionServer.Trace
{
    [Serializable]
    public class ExecutionServerInfo
    {
        public ExecutionServerInfo() { }

        public string UserName { get; internal set; }
        public string HostName { get; internal set; }
        public string IPAddress { get; internal set; }
    }
}
