/*
 * Keeps one current IRulesetExecution per canonical ruleset path and pairs each with an AppDomain
 * created for it. A lookup first turns a logical path into a canonical one through a WCF
 * persistence channel and caches the answer in canonicalPathes. A missing ruleset is loaded by
 * deserializing its archive, building its AppDomain, and initializing the context pool and then
 * the ruleset. Update, add, remove and property notifications invalidate the affected entries,
 * unload their AppDomain when no execution is pending, and flush the matching path mappings. Most
 * changes to the three shared maps happen while rulesetPoolLock is held through SynchroUtil, and
 * some methods take that lock again while already holding it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using ILOG.Rules.Engine.Archive;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Security.Policy;
using ILOG.Rules.ExecutionServer.Util;
using System.ServiceModel;
using ILOG.Rules.ExecutionServer.Session;
using ILOG.Rules.ExecutionServer.Model;
using ILOG.Rules.ExecutionServer.Execution.Properties;
using ILOG.Rules.ExecutionServer.Session.Logging;
using ILOG.Rules.ExecutionServer.Persistence;
using ILOG.Rules.ExecutionServer.Model.Memory;
using ILOG.Rules.ExecutionServer.Trace;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace ILOG.Rules.ExecutionServer.Xu
{
	class RulesetPool
	{
		static internal RepositoryFactoryImpl _repositoryFactory = new RepositoryFactoryImpl();
		/// <summary>
		/// Static initializers run in textual order, so _repositoryFactory is already set when the
		/// property is read here.
		/// </summary>
		static internal IRepository repository = repositoryFactory.CreateRepository();

		/// <summary>
		/// Setting the factory to null is tolerated, because the next read creates a fresh
		/// RepositoryFactoryImpl.
		/// </summary>
		static internal RepositoryFactoryImpl repositoryFactory
		{
            set { _repositoryFactory = value; }
            get
            {
                if (_repositoryFactory == null) 
                {
                    _repositoryFactory = new RepositoryFactoryImpl();
                }

                return _repositoryFactory;
            }
		}


		/// <summary>
		/// Maps a canonical ruleset path to its current execution object; invalidated versions are
		/// removed so the next lookup builds a new one.
		/// </summary>
		private Hashtable rulesets;
		/// <summary>
		/// Keyed by the execution object rather than by path, so a domain can still be found and
		/// unloaded after its ruleset has left rulesets.
		/// </summary>
		private Hashtable appDomains = new Hashtable();
		/// <summary>
		/// Caches logical (non-canonical) path to canonical path, so repeated lookups skip the
		/// remote persistence call.
		/// </summary>
		private Hashtable canonicalPathes = new Hashtable();

		private IPersistenceService persistenceService;
		/// <summary>
		/// Size passed to InitPool for each new ruleset; the config value replaces it.
		/// </summary>
		private int contextPoolSize = 10;
        private IPathParser parser;
		
		private SynchroObject rulesetPoolLock = new SynchroObject("RulesetPoolLock");
        private ChannelFactory<IPersistenceService> persistenceChannelFactory;

        /// <summary>
        /// When true, rulesets execute in the current domain, though a separate AppDomain is still
        /// created and recorded for each one.
        /// </summary>
        private bool mUseLocalAppDomain;


        protected internal Hashtable AppDomains
        {
            get { return appDomains; }
        }

		internal RulesetPool(bool useLocalAppDomain)
		{
            mUseLocalAppDomain = useLocalAppDomain;
			// Initialize runs before the parser is fetched, and GetRulesetExecution needs both the
			// persistence channel and the parser.
			Initialize();
            parser = repositoryFactory.GetPathParser();
		}

		private void Initialize()
		{
			rulesets = new Hashtable();
			InitializeFromConfig();
			InitializePersistenceService();
			LoggingUtil.ExecutionConfigurationSource.AddSectionChangeHandler("loggingConfiguration",
				new ConfigurationChangedEventHandler(ConfigChangedEvent));
		}

		private void InitializeFromConfig()
		{
			String poolSize = ConfigurationManager.AppSettings.Get("ILOG.Rules.ExecutionServer.Execution.Pool");
			// A missing key keeps the default of 10; a non-numeric value makes Int32.Parse throw
			// FormatException and the constructor fails.
			if (poolSize != null)
				contextPoolSize = Int32.Parse(poolSize);
		}

		private void InitializePersistenceService()
		{
            // The endpoint address and binding come from the configuration entry named here.
            persistenceChannelFactory = new ChannelFactory<IPersistenceService>("TCPPersistenceEndPoint");
            persistenceService = persistenceChannelFactory.CreateChannel();
        }

		// configuration event handling
		private void ConfigChangedEvent(object sender, ConfigurationChangedEventArgs e)
		{
			// A logging configuration change refreshes the shared logger and then tells each
			// loaded ruleset to update its logger status.
			LoggingUtil.UpdateLogger();
			foreach (DictionaryEntry entry in rulesets)
			{
				((IRulesetExecution)entry.Value).SetLoggerStatus();
			}
		}

		internal IRulesetExecution GetRulesetExecution(String rulesetPath)
		{
            // Parsing happens before the lock is taken, so a malformed path fails without blocking
            // other callers.
            IPath path = this.parser.Parse(rulesetPath);

			SynchroUtil.Lock("RulesetPool.GetRulesetExecution", rulesetPoolLock);
            String canonicalRulesetPath;
			IRulesetExecution ruleset;
			try
			{
                if (!path.IsCanonical())
                {
                    canonicalRulesetPath = (string)canonicalPathes[rulesetPath];
                    if (canonicalRulesetPath == null)
                    {
                        try
                        {
                            // Only a ServiceExceptionMessage fault is turned into
                            // RulesetNotFoundException; other exceptions propagate unchanged.
                            canonicalRulesetPath = persistenceService.GetCanonicalRulesetPath(rulesetPath);
                        }
                        catch (FaultException<ServiceExceptionMessage> excep)
                        {
                            LoggingUtil.LogError(ExecutionCodeMessage.GetMessage(
                                "RESES_PERSISTENCE_0002", rulesetPath));
                            throw new RulesetNotFoundException(rulesetPath, excep);
                        }

                        CheckCanonicalRulesetPath(canonicalRulesetPath, rulesetPath);
                        // The mapping is stored only after the null check, so a path that does not
                        // resolve is never cached.
                        canonicalPathes[rulesetPath] = canonicalRulesetPath;
                    }
                }
                else
                {
                    canonicalRulesetPath = rulesetPath;
                }
                
                // Lookup and creation happen under one lock, so two concurrent callers for the
                // same path cannot both build an AppDomain.
                ruleset = FindRuleset(canonicalRulesetPath);
				if (ruleset == null)
					ruleset = CreateRulesetExecution(canonicalRulesetPath);
			}
			finally
			{
				SynchroUtil.Unlock("RulesetPool.GetRulesetExecution", rulesetPoolLock);
			}

			return ruleset;
		}

        private void CheckCanonicalRulesetPath(string canonicalPath, string initialPath)
        {
        	if (canonicalPath == null)
        	{
                LoggingUtil.LogError(ExecutionCodeMessage.GetMessage(
                    "RESES_PERSISTENCE_0002", initialPath));
                throw new RulesetNotFoundException(initialPath);
        	}
        }

        internal IRulesetExecution FindRuleset(String rulesetPath)
		{
			return (IRulesetExecution)rulesets[rulesetPath];
		}

		/// <summary>
		/// Splits a path of up to four '/' segments into cumulative directories. For example,
		/// "/a/b/c/d" yields "a;a\b;a\b\c;a\b\c\d". A fifth segment overflows dirTab and raises
		/// IndexOutOfRangeException. With fewer segments, the null entries concatenate as empty
		/// strings, so "/a/b" gives "a;a\b;a\b\;a\b\\".
		/// </summary>
		private String GenerateSubDirectories(String canonicalRulesetPath)
		{
			String[] dirTab = new String[4];
			Int32 i = 0;
			// Starting at index 1 skips the leading '/'.
			Int32 beginIndex = 1;
			Int32 endIndex = 1;
			while (endIndex < canonicalRulesetPath.Length)
			{
				while (endIndex < canonicalRulesetPath.Length
					&& canonicalRulesetPath[endIndex] != '/')
					endIndex++;
				dirTab[i++] = canonicalRulesetPath.Substring(beginIndex, endIndex - beginIndex);
				beginIndex = endIndex = endIndex + 1;
			}
			String dir1 = dirTab[0];
			String dir2 = dir1 + '\\' + dirTab[1];
			String dir3 = dir2 + '\\' + dirTab[2];
			String dir4 = dir3 + '\\' + dirTab[3];
			return dir1 + ';' + dir2 + ';' + dir3 + ';' + dir4;
		}

		internal IRulesetExecution CreateRulesetExecution(String rulesetPath)
		{
			return CreateRulesetExecution(rulesetPath, true/*insert in map*/);
		}

		/// <summary>
		/// With insert false the new object is returned without touching rulesets, so an older
		/// version stays reachable until the caller swaps it in.
		/// </summary>
		internal IRulesetExecution CreateRulesetExecution(String rulesetPath, bool insert)
		{
			IRulesetArchiveInformation archiveInfo = GetArchiveFromPersistence(rulesetPath);
			RulesetArchive archive = (RulesetArchive)archiveInfo.GetRulesetArchive();
			IRulesetArchiveProperties properties = archiveInfo.GetProperties();
			IRulesetExecution ruleset = CreateRulesetExecution(rulesetPath, archive.Brc,
				archiveInfo.GetDisplayName(), archiveInfo.GetDescription(),
				TraceConstant.DEBUG_TRACE_ENABLED_TRUE.Equals(
					properties.GetValue(TraceConstant.DEBUG_TRACE_ENABLED)));
			// Properties are applied after InitRuleset has run on the new object.
			ruleset.UpdateProperties(properties);
			if (insert)
				rulesets[rulesetPath] = ruleset;
			return ruleset;
		}

		private IRulesetExecution CreateRulesetExecution(String rulesetPath, byte[] brc, String displayName,
			String description, bool debugEnabled)
		{
			AppDomainSetup info = new AppDomainSetup();
			// The new domain reuses the current domain's configuration file and loader
			// optimization.
			info.ConfigurationFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
			info.LoaderOptimization = AppDomain.CurrentDomain.SetupInformation.LoaderOptimization;
			String applicationBase = ConfigurationManager.AppSettings.Get("ILOG.Rules.ExecutionServer.Execution.BaseDirectory");
			// When the setting is absent or ".", the process's current directory is used; a
			// directory that does not exist aborts with ApplicationException before any domain is
			// created.
			if ((applicationBase == null) || applicationBase.Equals("."))
			{
				applicationBase = Environment.CurrentDirectory;
			}
			info.ApplicationBase = applicationBase;
			if (!Directory.Exists(applicationBase))
			{
				String message = ExecutionCodeMessage.GetMessage(
							"RESES_EXECUTION_0017", applicationBase);
				throw new ApplicationException(message);
			}

			String relativeRulesetPath = rulesetPath.Replace('/', '\\');
			relativeRulesetPath = relativeRulesetPath.Substring(1, relativeRulesetPath.Length - 1);
			// Probing covers "Private Assemblies" plus every prefix of the ruleset path;
			// "/a/b/c/d" gives "Private Assemblies;a;a\b;a\b\c;a\b\c\d".
			info.PrivateBinPath = "Private Assemblies;" + GenerateSubDirectories(rulesetPath);

			// The domain is named after the ruleset path and gets a copy of the current domain's
			// evidence.
			AppDomain appDomain = AppDomain.CreateDomain(rulesetPath, new Evidence(AppDomain.CurrentDomain.Evidence), info);
			
			IRulesetExecution rulesetExecution;
			
			// In local mode the domain created above stays unused for execution but is still
			// recorded, so Invalidate and UnLoad unload it.
			if (mUseLocalAppDomain)
            {
                rulesetExecution = new RulesetExecutionLocal();
            }
            else
            {
		        rulesetExecution = new RulesetExecutionDomainCaller(appDomain);
            }
            // The pool must exist before InitRuleset loads the ruleset into it.
            rulesetExecution.InitPool(contextPoolSize);
			
			rulesetExecution.InitRuleset(rulesetPath, brc, displayName, description, debugEnabled);
			// This write runs without the pool lock when reached from NotifyUpdate.
			appDomains[rulesetExecution] = appDomain;

            return rulesetExecution;
		}

        /// <summary>
        /// A RuleSessionExceptionDetail fault becomes RulesetNotFoundException, and any other
        /// retrieval failure becomes PersistenceException carrying only the message.
        /// Deserialization sits outside the try, so its errors propagate as thrown.
        /// </summary>
        internal IRulesetArchiveInformation GetArchiveFromPersistence(String rulesetPath)
        {
            IRulesetArchiveInformation archiveInfo;
            Stream s;
            try
            {
                LoggingUtil.LogDebug(ExecutionCodeMessage.GetMessage(
                     "RESES_EXECUTION_0003", rulesetPath));
                s = persistenceService.GetRulesetArchive(rulesetPath);
            }
            catch (FaultException<RuleSessionExceptionDetail> excep)
            {
                LoggingUtil.LogError(ExecutionCodeMessage.GetMessage(
                    "RESES_PERSISTENCE_0002", rulesetPath));
                throw new RulesetNotFoundException(rulesetPath, excep);
            }
            catch (Exception e)
            {
                LoggingUtil.LogError(ExecutionCodeMessage.GetMessage(
                    "RESES_PERSISTENCE_0001", e.StackTrace));
                throw new PersistenceException(e.Message);
            }

            BinaryFormatter binaryFormatter = new BinaryFormatter();
            archiveInfo = (IRulesetArchiveInformation)binaryFormatter.Deserialize(s);

            return archiveInfo;
        }

        /// <summary>
        /// A null updatedPath drops every cached mapping. Otherwise it drops each mapping whose
        /// canonical path satisfies PathImpl.IsUpperOrEqualsVersionOf against updatedPath, and
        /// invalidates and removes that ruleset.
        /// </summary>
        void CleanRulesetPathMapping(string updatedPath)
        {
            SynchroUtil.Lock("RulesetPool.CleanRulesetPathMapping", rulesetPoolLock);
            try
            {
                if (updatedPath == null)
                {
                    // clean all the canonicalPath entries
                    canonicalPathes.Clear();
                    return;
                }

                // find the logical paths whose canonical path is a version of updatedPath
                //  and invalidate them
                List<string> toInvalidateLogicalPathes = new List<string>();
                IPath pPath, logRSPath;
                foreach (string logicalPath in canonicalPathes.Keys)
                {
                    pPath = parser.Parse((string)canonicalPathes[logicalPath]); //the physical path (canonical path)
                    logRSPath = parser.Parse(updatedPath); //the logical path
                    if (PathImpl.IsUpperOrEqualsVersionOf(logRSPath, pPath))
                    {
                        toInvalidateLogicalPathes.Add(logicalPath);
                    }
                }

                if (toInvalidateLogicalPathes.Count != 0)
                {
                    foreach (string logicalPath in toInvalidateLogicalPathes)
                    {
                        string canonicalPath = canonicalPathes[logicalPath] as string;
                        canonicalPathes.Remove(logicalPath);
                        // we do not verify if canonicalPath is the same as the updatedPath,
                        // since the canonicalPath has not changed and this method has been called
                        // in order to force a full update
                        Invalidate(canonicalPath, true);
                    }
                }
            }
            finally
            {
                SynchroUtil.Unlock("RulesetPool.CleanRulesetPathMapping", rulesetPoolLock);
            }
        }

		/// <summary>
		/// An unresolved path throws RulesetNotFoundException, and a ruleset that is not loaded is
		/// left for lazy loading. Otherwise the new version is built before the lock is taken, then
		/// swapped in, and stale mappings are flushed.
		/// </summary>
		public void NotifyUpdate(String rulesetPath)
		{
            string canonicalRulesetPath = persistenceService.GetCanonicalRulesetPath(rulesetPath);

            CheckCanonicalRulesetPath(canonicalRulesetPath, rulesetPath);

            if (FindRuleset(canonicalRulesetPath) == null)
                return;

            IRulesetExecution ruleset = NewRulesetVersion(canonicalRulesetPath);
            // Old and new paths are the same here, so the entry is removed by Invalidate and then
            // rewritten under the same key with the new version.
            NewRulesetVersionReady(canonicalRulesetPath, canonicalRulesetPath, ruleset);
            CleanRulesetPathMapping(canonicalRulesetPath);
		}

		private IRulesetExecution NewRulesetVersion(String rulesetPath)
		{
			// Create NewVersion of ruleset execution object
			IRulesetExecution ruleset = CreateRulesetExecution(rulesetPath, false);
			return ruleset;
		}

		private void NewRulesetVersionReady(String oldRulesetPath, String newRulesetPath, IRulesetExecution newRulesetExecution)
		{
			try
			{
				// We enter in critical section, to avoid someone deleting stolenRes in between of
				// Test and use
				SynchroUtil.Lock("RulesetPool.NewRulesetVersionReady", rulesetPoolLock);
				// Invalidate(oldRulesetPath) so Execute starts creating and continuing new ruleset execution
				Invalidate(oldRulesetPath, true);
				// Add snapshot in ruleSession list
				// rulesets[oldRulesetPath] will be deleted when the ruleset execution object will be replaced
				// by the new version.
				rulesets[newRulesetPath] = newRulesetExecution;
				LoggingUtil.LogDebug(ExecutionCodeMessage.GetMessage(
					"RESES_RULESET_0003", newRulesetPath));
			}
			finally
			{
				SynchroUtil.Unlock("RulesetPool.NewRulesetVersionReady", rulesetPoolLock);
			}
		}

		/// <summary>
		/// An unknown path is a no-op. When executions are still pending, the domain stays in
		/// appDomains after the ruleset leaves rulesets.
		/// </summary>
		private void Invalidate(String rulesetPath, bool removeFromRulesetPool)
		{
			try
			{
				SynchroUtil.Lock("RulesetPool.Invalidate", rulesetPoolLock);
				IRulesetExecution ruleset = (IRulesetExecution)rulesets[rulesetPath];
				if (ruleset == null)
					return;
				ruleset.Invalidate();
				LoggingUtil.LogDebug(ExecutionCodeMessage.GetMessage(
					"RESES_RULESET_0002" , rulesetPath));
				// The next look-up for ruleset will be new-one, even while executions are pending
				if (removeFromRulesetPool)
				    rulesets.Remove(rulesetPath);
				// We unload the AppDomain only if there are no pending execution; otherwise the
				// last pending execution unloads it
				if (ruleset.Invalidated && ruleset.PendingExecution == 0)
				{
					AppDomain appDomain = (AppDomain)appDomains[ruleset];
					if (appDomain != null)
					{
						appDomains.Remove(ruleset);
						AppDomain.Unload(appDomain);
					}
				}
			}
			finally
			{
				SynchroUtil.Unlock("RulesetPool.Invalidate", rulesetPoolLock);
			}
		}

		// Only called by RuleSession.Dispose method
		internal void UnLoad(IRulesetExecution rulesetExecution)
		{
			try
			{
				SynchroUtil.Lock("RulesetPool.UnLoad", rulesetPoolLock);
				AppDomain appDomain = (AppDomain)appDomains[rulesetExecution];
				appDomains.Remove(rulesetExecution);
				AppDomain.Unload(appDomain);
			}
			finally
			{
				SynchroUtil.Unlock("RulesetPool.UnLoad", rulesetPoolLock);
			}
		}

		/// <summary>
		/// Adding only flushes the path mappings that PathImpl.IsUpperOrEqualsVersionOf matches
		/// against the new path, so those logical paths are resolved again on next use.
		/// </summary>
		public void AddRuleset(string newRulesetPath)
		{
            this.CleanRulesetPathMapping(newRulesetPath);
		}

		public void RemoveRuleset(String rulesetPath)
		{			
			try
			{
				SynchroUtil.Lock("RulesetPool.RemoveRuleset", rulesetPoolLock);
			    Invalidate(rulesetPath, true);
			    // Invalidate has already removed the entry, and Hashtable.Remove on a missing key
			    // does nothing.
			    rulesets.Remove(rulesetPath);
			}
			finally
			{
				SynchroUtil.Unlock("RulesetPool.RemoveRuleset", rulesetPoolLock);
			}

            // The mapping cleanup runs after the lock is released and takes the lock itself.
            CleanRulesetPathMapping(rulesetPath);
		}

		/// <summary>
		/// Only loaded rulesets are updated, and of the fetched properties only KEY_STATUS is
		/// forwarded. For example, a status of "enabled" becoming "disabled" calls
		/// UpdateRulesetProperty(KEY_STATUS, "enabled", "disabled").
		/// </summary>
		public void UpdateRulesetProperties(String rulesetPath)
		{
			try
			{
				SynchroUtil.Lock("RulesetPool.UpdateRulesetProperties", rulesetPoolLock);
				IRulesetExecution ruleset = FindRuleset(rulesetPath);
				if (ruleset != null)
				{
					RulesetArchivePropertiesImpl properties;
					try
					{
						LoggingUtil.LogDebug(ExecutionCodeMessage.GetMessage("RESES_EXECUTION_0010", rulesetPath));
						properties = persistenceService.GetRulesetProperties(rulesetPath);
					}
					catch (FaultException<RuleSessionExceptionDetail> excep)
					{
						LoggingUtil.LogError(ExecutionCodeMessage.GetMessage(
					    "RESES_PERSISTENCE_0002", rulesetPath));
						throw new RulesetNotFoundException(rulesetPath, excep);
					}
					catch (Exception e)
					{
						LoggingUtil.LogError(ExecutionCodeMessage.GetMessage(
					    "RESES_PERSISTENCE_0001", e.StackTrace));
						throw new PersistenceException(e.Message);
					}
					Dictionary<String,String> currentRulesetPropertiesMap = ruleset.ArchiveProperties.GetDefaultProperties();
					Dictionary<String,String> newRulesetPropertiesMap = properties.GetDefaultProperties();
					foreach (KeyValuePair<String,String> entry in newRulesetPropertiesMap)
					{
						String key = entry.Key;
						String newValue = entry.Value;
						String currentValue;
						// When the current properties lack the key, currentValue stays null and
						// null is passed as the old value.
						currentRulesetPropertiesMap.TryGetValue(key, out currentValue);
						// Only send notification for the status property
						if (key.Equals(IRulesetArchivePropertiesFields.KEY_STATUS))
							ruleset.UpdateRulesetProperty(key, currentValue, newValue);
					}
				}
			}
			finally
			{
				SynchroUtil.Unlock("RulesetPool.UpdateRulesetProperties", rulesetPoolLock);
			}

            CleanRulesetPathMapping(rulesetPath);
		}

		public void InvalidateAllRulesets()
		{
			try
			{
				SynchroUtil.Lock("RulesetPool.InvalidAllRulesets", rulesetPoolLock);
				foreach (string rulesetPath in rulesets.Keys)
				{
					// Passing false avoids removing from rulesets while its Keys are being
					// enumerated; the single Clear afterwards empties it.
					Invalidate(rulesetPath, false);
				}
				rulesets.Clear();
			}
			finally
			{
				SynchroUtil.Unlock("RulesetPool.InvalidAllRulesets", rulesetPoolLock);
			}

            // A null path clears every logical-to-canonical mapping.
            CleanRulesetPathMapping(null);
		}
	}
}
