using System;
using System.ServiceModel.Channels;

namespace ILOG.Rules.ExecutionServer.Session
{
    /// <summary>
    /// Provides an execution session.
    /// </summary>
    [ Obsolete( "Use the classes DirectRuleSessionProvider, LocalRuleSessionProvider or RemoteRuleSessionProvider directly.")]
    public interface IRuleSessionProvider
    {
        /// <summary>
        /// Creates an execution session.
        /// </summary>
        /// <param name="binding">The binding</param>
        /// <param name="serviceAddress">The service address.</param>
        IRuleSessionContract CreateSession( Binding binding, String serviceAddress);

        /// <summary>
        /// Releases the specified session.
        /// </summary>
        /// <param name="session">The session.</param>
        void ReleaseSession(IRuleSessionContract session);
    }    
}
