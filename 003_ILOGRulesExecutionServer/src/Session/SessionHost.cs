/*
 * Pairs a WCF ServiceHost with a count of the sessions using it; AddSession raises the count and
 * RemoveSession lowers it.
 */
using System.Net.Sockets;
using System.ServiceModel;

using ILOG.Rules.ExecutionServer.Trace;

namespace ILOG.Rules.ExecutionServer.Session
{
    class SessionHost
    {
        int sessionCount = 0;
        ServiceHost host;

        internal int SessionCount
        {
            get { return sessionCount; }
        }

        internal ServiceHost Host
        {
            get { return host; }
        }

        internal SessionHost(ServiceHost host)
        {
            this.host = host;
        }

        internal void AddSession()
        {
            sessionCount++;
        }

        internal void RemoveSession()
        {
            // No floor is enforced, so a RemoveSession without a matching AddSession drives the
            // count below zero.
            sessionCount--;
        }
    }
}
