/*
 * Hands out a single in-process rule session service that every caller shares, instead of one
 * session per caller. The provider singleton and its session are both created lazily under the
 * same SynchroObject, and the null test runs inside the lock, so each one is built exactly once
 * even when threads race on first use. Nothing in this class clears the session, so after the
 * first CreateSession every later call returns that same object. The obsolete overloads ignore
 * their arguments and forward to the no-argument versions.
 */
using System.ServiceModel.Channels;
using ILOG.Rules.ExecutionServer.Util;

namespace ILOG.Rules.ExecutionServer.Session
{
    public class DirectRuleSessionProvider : IRuleSessionProvider
    {
        /// <summary>
        /// One lock guards both lazy creations: the provider in Provider and the session in
        /// RuleSession.
        /// </summary>
        private static SynchroObject hostLock = new SynchroObject("HostLock");

        // host provider is defined as a singleton.
        private static DirectRuleSessionProvider provider;

        // hosted service.
        private IRuleSessionContract mSession;

        /// <summary>
        /// Private, so the only instance is the one Provider creates.
        /// </summary>
        private DirectRuleSessionProvider()
        {
        }
     
        /// <summary>
        /// Gets the hosted provider.
        /// </summary>
        public static DirectRuleSessionProvider Provider
        {
            get
            {
                try
                {
                    SynchroUtil.Lock("DirectRuleSessionProvider.CreateProvider", hostLock);

                    if (provider == null)
                    {
                        provider = new DirectRuleSessionProvider();
                    }
                }
                finally
                {
                    SynchroUtil.Unlock("DirectRuleSessionProvider.CreateProvider", hostLock);
                }

                return provider;
            }
        }

        /// <summary>
        /// Gets the underlying rule session contract.
        /// </summary>
        private IRuleSessionContract RuleSession
        {
            get
            {
                try
                {
                    SynchroUtil.Lock("DirectRuleSessionProvider.GetRuleSession", hostLock);

                    if (mSession == null)
                    {
                        mSession = new RuleSessionService(true);
                    }
                }
                finally
                {
                    SynchroUtil.Unlock("DirectRuleSessionProvider.GetRuleSession", hostLock);
                }

                return mSession;
            }
        }

        #region IRuleSessionProvider
        /// <summary>
        /// Obsolete method, use the default no args method.
        /// </summary>
        /// <param name="binding"></param>
        /// <param name="serviceAddress"></param>
        /// <returns></returns>
        [System.Obsolete("Use the CreateSession() method")]
        public IRuleSessionContract CreateSession(Binding binding , string serviceAddress)
        {
            return this.CreateSession();
        }
        public IRuleSessionContract CreateSession()
        {
            // Reads the static singleton rather than this. Because the constructor is private, the
            // two can only be the same object.
            return provider.RuleSession;
        }

        /// <summary>
        /// Release a session.
        /// </summary>
        /// <param name="pSession"></param>
        [System.Obsolete("Use the ReleaseSession() method")]
        public void ReleaseSession(IRuleSessionContract pSession)
        {
           this.ReleaseSession();
        }
        /// <summary>
        /// Nothing to release: every caller shares the one session, and it stays in place for later
        /// CreateSession calls.
        /// </summary>
        public void ReleaseSession()
        {
        }
        #endregion
    }
}
