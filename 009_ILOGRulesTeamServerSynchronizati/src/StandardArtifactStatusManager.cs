/*
 * Tracks whether each rule artifact is in sync between a client repository and a server
 * repository. Most of the bookkeeping is delegated to a StandardSyncStatusAnalyzer that the
 * constructor builds. Initialize runs the analyzer over the status file. GetClientArtifactStatus
 * and GetServerArtifactStatus then stamp each descriptor with a state, taken from the analyzer's
 * signature table and rule lists. ComputeRuleStatus combines one server and one client descriptor
 * into a RuleArtifactStatus. Ids passed to UpdateSynchronizationStatus and
 * RemoveSynchronizationStatus are only queued until SaveSynchronizationStatus hands them to the
 * analyzer, and BeginTransaction/EndTransaction keep a backup of the status file so a rollback can
 * restore it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;

namespace ILOG.Rules.TeamServer.Synchronization
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class StandardArtifactStatusManager : IArtifactStatusManager
    {
        #region Constructors

        /// <summary>
        /// Instantiates a <see cref="StandardArtifactStatusManager"/> with a
        /// <see cref="Notification"/> and a status file name.
        /// </summary>
        public StandardArtifactStatusManager(Notification notification, String statusFile, String teamServerName, String synchronizationLanguage, String synchronizationQueryFile, IRuleArtifactManager clientManager, IRuleArtifactManager serverManager, bool isFirstPublish)
        {
            this._notification = notification;
            this._synchronizationLanguage = synchronizationLanguage;
            this._synchronizationQueryFile = synchronizationQueryFile;
            this._clientManager = clientManager;
            this._serverManager = serverManager;
            this._statusFile = statusFile;
            this._inTransaction = false;

            // The cast requires the client manager's RepositoryDriver to be an ITeamServerDriver,
            // otherwise an InvalidCastException is thrown; its factory is kept for both Analyze
            // and Save.
            ITeamServerDriver client = (ITeamServerDriver)clientManager.RepositoryDriver;
            _clientDriverFactory = client.Factory;

             _analyzer = StandardSyncStatusAnalyzer.CreateStandardSyncStatusAnalyzer(teamServerName, clientManager, serverManager);

            _analyzer.Language = synchronizationLanguage;
            _analyzer.QueryFile = synchronizationQueryFile;
             
            // NewVersion starts as whatever version the freshly created analyzer carries, before
            // Analyze has run, and is written back to the analyzer on save.
            this.NewVersion = _analyzer.Version;

            _modifiedArtifactIds = new List<String>();
            _removedArtifactIds = new List<String>();
            // ForcePublishAll can also be switched on later by Initialize when the client
            // repository is empty.
            this.ForcePublishAll = isFirstPublish;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// These nine server flags read straight through to the analyzer, and MustBePublished uses
        /// them to republish server artifacts that are themselves unchanged.
        /// </summary>
        public bool AreServerRulesetParametersDeleted
        {
            get { return _analyzer.AreRuleSetParametersDeleted; }
        }

        public bool AreServerRulesetParametersModified
        {
            get { return _analyzer.AreRuleSetParametersModified; }
        }

        public bool AreServerRulesetParametersNew
        {
            get { return _analyzer.AreRuleSetParametersNew; }
        }

        public bool AreServerUserSchemasDeleted
        {
            get { return _analyzer.AreUserSchemasDeleted; }
        }

        public bool AreServerUserSchemasModified
        {
            get { return _analyzer.AreUserSchemasModified; }
        }

        public bool AreServerUserSchemasNew
        {
            get { return _analyzer.AreUserSchemasNew; }
        }

        /// <summary>
        /// When true, ComputeRuleStatus treats a client-side deletion as absence and marks
        /// artifacts that exist only on the server as Created on the server side, instead of
        /// Deleted on the client.
        /// </summary>
        public bool ForcePublishAll
        {
            get;
            set;
        }

        public bool IsServerBusinessModelDeleted
        {
            get { return _analyzer.IsBomDeleted; }
        }

        public bool IsServerBusinessModelModified
        {
            get { return _analyzer.IsBomModified; }
        }

        public bool IsServerBusinessModelNew
        {
            get { return _analyzer.IsBomNew; }
        }

        public int NewVersion
        {
           get;
            protected set;
        }

        public String SynchronizationLanguage
        {
            get 
            {
                return _synchronizationLanguage;
            }
        }

        public String SynchronizationQueryFile
        {
            get 
            {
                return this._synchronizationQueryFile; 
            }
        }

        #endregion Properties

        #region Methods
        /// <summary>
        /// A backup is made only when a status file exists. Otherwise _inTransaction stays false
        /// and EndTransaction does nothing. A leftover backup file is overwritten.
        /// </summary>
        public void BeginTransaction(Notification notification)
        {
            if (!String.IsNullOrEmpty(_statusFile))
            {
                if (File.Exists(_statusFile))
                {
                    File.Copy(_statusFile, _statusFile + _backupExtension, true);
                    // Set only after the copy succeeds, so a failed copy leaves EndTransaction
                    // with nothing to do.
                    _inTransaction = true;
                }
            }
        }

        /// <summary>
        /// At least one of server and client must be non-null, because the state helpers and the
        /// Uuid/Type lookup dereference whichever is missing.
        /// </summary>
        public RuleArtifactStatus ComputeRuleStatus(RuleArtifactDescriptor server,
                                                    RuleArtifactDescriptor client, 
                                                    string fullName, 
                                                    SynchronizeOperation operation)
        {
            RuleArtifactState serverState = ComputeServerState(server, client);
            RuleArtifactState clientState = ComputeClientState(server, client);

            // Example: server Unchanged, client null, and server status Synchronized gives client
            // Deleted; with ForcePublishAll it becomes DoesNotExist, which the next block turns
            // into server Created.
            if (clientState == RuleArtifactState.Deleted)
            {

                if (ForcePublishAll)
                {
                    clientState = RuleArtifactState.DoesNotExist;
                }
            }

            if (clientState == RuleArtifactState.DoesNotExist)
            {
                // Without forcing, a server artifact the client lacks is reported as deleted on
                // the client side.
                if ((serverState == RuleArtifactState.Unchanged) ||(serverState == RuleArtifactState.Modified))
                {
                    if (ForcePublishAll )
                    {
                        serverState = RuleArtifactState.Created;
                    }
                    else
                    {
                        clientState = RuleArtifactState.Deleted;
                    }
                }
            }
            // Server DoesNotExist arises only when the client's status is Created, so an unchanged
            // or modified local artifact is reported as newly created.
            if (serverState == RuleArtifactState.DoesNotExist)
            {
                if ((clientState == RuleArtifactState.Unchanged) || (clientState == RuleArtifactState.Modified))
                {
                    clientState = RuleArtifactState.Created;
                }
            }

            // An unchanged server artifact can still be forced to Modified when the language or
            // shared models changed; see MustBePublished.
            if (MustBePublished(serverState, client, operation))
            {
                serverState = RuleArtifactState.Modified;
            }
            // Uuid and Type come from the server descriptor when it exists, otherwise from the
            // client one.
            return new RuleArtifactStatus(fullName, (server == null ? client.Uuid : server.Uuid), serverState, clientState, operation,(server == null ? client.Type : server.Type));

        }

        public void EndTransaction(Notification notification, bool commit, CultureInfo culture)
        {
            if (_inTransaction)
            {
                // Commit keeps the rewritten status file and discards the backup.
                if (commit)
                {
                    File.Delete(_statusFile + _backupExtension);
                }
                else
                {
                    // Rollback first moves the current file aside, because File.Move fails when
                    // the destination exists; then it restores the backup and deletes the
                    // set-aside copy.
                    File.Move(_statusFile, _statusFile + ".Temp");
                    File.Move(_statusFile + _backupExtension, _statusFile);
                    File.Delete(_statusFile + ".Temp");
                }
                _inTransaction = false;
            }
        }

        public IEnumerable<RuleArtifactDescriptor> GetClientArtifactStatus(Notification notification)
        {
            // A null filter asks the client manager for all descriptors.
            IEnumerable<RuleArtifactDescriptor> descriptors = ClientManager.GetRuleArtifactDescriptors(notification, null);
            foreach (RuleArtifactDescriptor descriptor in descriptors)
            {
                // Besides returning a state, this registers the id in one of the analyzer's client
                // lists as a side effect.
                SynchronizationStatus status = GetClientRuleArtifactStatus(descriptor);
                descriptor.SynchronizationStatus = status.State;
            }
            return descriptors;
        }

        public IEnumerable<RuleArtifactDescriptor> GetServerArtifactStatus(Notification notification, Guid[] filteredRules)
        {
            // filteredRules is passed through to the server manager to restrict which descriptors
            // are returned.
            IEnumerable<RuleArtifactDescriptor> descriptors = ServerManager.GetRuleArtifactDescriptors(notification, filteredRules);
            foreach (RuleArtifactDescriptor descriptor in descriptors)
            {
                SynchronizationStatus status = GetServerRuleArtifactStatus(descriptor);
                descriptor.SynchronizationStatus = status.State;
            }
            return descriptors;
        }

        public void Initialize()
        {
            // Once true, ForcePublishAll stays true; an empty client forces every server artifact
            // to be treated as new.
            ForcePublishAll = ForcePublishAll || _clientManager.IsEmpty;
            _analyzer.Analyze(_statusFile, _clientDriverFactory, ForcePublishAll);
        }

        public void RemoveSynchronizationStatus(Notification notification, String artifactid)
        {
            // Nothing is written here; duplicate ids are kept as they are added.
            _removedArtifactIds.Add(artifactid);
        }

        public void SaveSynchronizationStatus(CultureInfo publishingCulture, IRuleArtifactManager clientArtifactManager, bool isPublishing)
        {
            // The analyzer is refreshed from the current values, so language or query-file changes
            // made after construction are saved.
            _analyzer.Version = this.NewVersion;
            _analyzer.Language = this.SynchronizationLanguage;
            _analyzer.QueryFile = this.SynchronizationQueryFile;
            _analyzer.Save(this._statusFile, this._modifiedArtifactIds, this._removedArtifactIds, this._clientDriverFactory, clientArtifactManager, isPublishing);
        }

        public void UpdateSynchronizationStatus(Notification notification, String artifactId)
        {
            _modifiedArtifactIds.Add(artifactId);
        }
        public void UpdateSynchronizationLanguage(String language)
        {
                // Only the local value changes; it reaches the analyzer at save and is compared in
                // MustBePublished.
                _synchronizationLanguage = language;
 
        }
        public void UpdateSynchronizationQueryFile(String queryFile)
        {
            _synchronizationQueryFile = queryFile;
        }

        #endregion Methods

        #region Protected methods

        protected IRuleArtifactManager ClientManager
        {
            get { return _clientManager; }
        }

        protected Notification Notification
        {
            get { return _notification; }
        }

        protected IRuleArtifactManager ServerManager
        {
            get { return _serverManager; }
        }


        #endregion Protected methods

        #region Private methods

        /// <summary>
        /// Example: a server descriptor flagged IsNew while a client descriptor is also present
        /// gives a warning and Modified, not Created.
        /// </summary>
        private RuleArtifactState ComputeServerState(RuleArtifactDescriptor server, RuleArtifactDescriptor client)
        {
            RuleArtifactState serverState = RuleArtifactState.DoesNotExist;

            if (server != null)
            {
                RuleArtifactDescriptor descriptor = server;
                if (descriptor.IsNew)
                {
                    serverState = RuleArtifactState.Created;

                    if (client != null)
                    {
                        Notification.Message(Notification.MessageLevel.Warning, String.Format(CultureInfo.CurrentCulture,
                                                                     TeamServerSynchronizationResources.GetString("Process.InconsistentStateFile"),
                                                                     descriptor.FullName));
                        serverState = RuleArtifactState.Modified;
                    }

                }
                else
                {
                    serverState = descriptor.IsModified ? RuleArtifactState.Modified : RuleArtifactState.Unchanged;
                }
            }
            else
            {
                // With no server descriptor, the client's status, as stamped by
                // GetClientArtifactStatus, decides: anything but Created means the status file
                // knew it, so it was deleted on the server.
                if (IsDeleted(client))
                {
                    serverState = RuleArtifactState.Deleted;
                }
            }
            return serverState;
        }

        /// <summary>
        /// Mirror of ComputeServerState without the inconsistency warning, so it can be static.
        /// </summary>
        private static RuleArtifactState ComputeClientState(RuleArtifactDescriptor server, RuleArtifactDescriptor client)
        {
            RuleArtifactState clientState = RuleArtifactState.DoesNotExist;
            if (client != null)
            {
                if (client.IsNew)
                {
                    clientState = RuleArtifactState.Created;
                }
                else
                {
                    clientState = client.IsModified ? RuleArtifactState.Modified : RuleArtifactState.Unchanged;
                }
            }
            else
            {
                if (IsDeleted(server))
                {
                    clientState = RuleArtifactState.Deleted;
                }
            }
            return clientState;
        }

        /// <summary>
        /// The client signature is compared ordinally with the one recorded for the id: equal gives
        /// Synchronized, different gives Modified, and an id that is not recorded gives Created.
        /// </summary>
        private SynchronizationStatus GetClientRuleArtifactStatus(RuleArtifactDescriptor descriptor)
        {
            String id = descriptor.Id;
            String clientSignature = ClientManager.GetSignature(descriptor);
            SynchronizationStatusState state;
            Dictionary<String, StatusInfo> artifactsTagList = _analyzer.Signatures;
              if (artifactsTagList.ContainsKey(id))
              {
                  if (String.CompareOrdinal(clientSignature, artifactsTagList[id].ClientSignature) == 0)
                  {
                      state = SynchronizationStatusState.Synchronized;
                      // The analyzer lists are checked first, so repeated calls update an entry
                      // rather than adding it twice.
                      if (!(_analyzer.UnchangedClientRules.Contains(id)))
                          _analyzer.AddClientUnchangedArtifact(id);
                  }
                  else
                  {
                      state = SynchronizationStatusState.Modified;
                      if (_analyzer.ModifiedClientRules.Contains(id))
                          _analyzer.ModifyClientModifiedArtifact(id, clientSignature);
                      else
                          _analyzer.AddClientModifiedArtifact(id, clientSignature);
                  }
              }
              else
              {
                  state = SynchronizationStatusState.Created;
                  if (_analyzer.AddedClientRules.Contains(id))
                      _analyzer.ModifyClientAddedArtifact(id, clientSignature);
                  else
                      _analyzer.AddClientAddedArtifact(id, clientSignature);
              }

            return new SynchronizationStatus(state);
        }

        /// <summary>
        /// The three lists are scanned in order and a later match overrides an earlier one, so an
        /// id in both Added and Unchanged ends up Synchronized; an id found nowhere stays
        /// Uninitialized.
        /// </summary>
        private SynchronizationStatus GetServerRuleArtifactStatus(RuleArtifactDescriptor descriptor)
        {
            String id = descriptor.Id;
            SynchronizationStatusState state = SynchronizationStatusState.Uninitialized;

            foreach (String artifactId in _analyzer.AddedServerRules)
            {
                if (String.CompareOrdinal(artifactId, id) == 0)
                {
                    state = SynchronizationStatusState.Created;
                    break;
                }
            }
            foreach (String artifactId in _analyzer.ModifiedServerRules)
            {
                if (String.CompareOrdinal(artifactId, id) == 0)
                {
                    state = SynchronizationStatusState.Modified;
                    break;
                }
            }
            foreach (String artifactId in _analyzer.UnchangedServerRules)
            {
                if (String.CompareOrdinal(artifactId, id) == 0)
                {
                    state = SynchronizationStatusState.Synchronized;
                    break;
                }
            }
            return new SynchronizationStatus(state);
        }

        /// <summary>
        /// Any status other than Created, including Uninitialized, counts as previously
        /// synchronized; a null descriptor throws.
        /// </summary>
        private static bool IsDeleted(RuleArtifactDescriptor descriptor)
        {
            return descriptor.SynchronizationStatus != SynchronizationStatusState.Created;
        }

        /// <summary>
        /// Update operations never republish; otherwise only an unchanged server artifact with a
        /// client descriptor qualifies.
        /// </summary>
        private bool MustBePublished(RuleArtifactState serverState, RuleArtifactDescriptor client, SynchronizeOperation operation)
        {
            if (operation == SynchronizeOperation.Update)
                return false;
            if (serverState != RuleArtifactState.Unchanged)
                return false;
            if (client == null)
                return false;

            RuleArtifactContainerDescriptor containerDescriptor = client.ContainerDescriptor;

            // True when the container's publishing language differs from the current
            // synchronization language, or when the business model, ruleset parameters or user
            // schemas were deleted, modified or added.
            return ((SynchronizationLanguage != containerDescriptor.PublishingLanguage)
                || (IsServerBusinessModelDeleted || IsServerBusinessModelModified || IsServerBusinessModelNew)
                || (AreServerRulesetParametersDeleted || AreServerRulesetParametersModified || AreServerRulesetParametersNew)
                || (AreServerUserSchemasDeleted || AreServerUserSchemasModified || AreServerUserSchemasNew)
                );
        }

        #endregion Private methods

        /// <summary>
        /// Appended to the status file path to name the backup copy.
        /// </summary>
        private const String _backupExtension = ".BAK";

        private readonly StandardSyncStatusAnalyzer _analyzer;

        private readonly TeamServerDriverFactory _clientDriverFactory;

        private readonly IRuleArtifactManager _clientManager;

        /// <summary>
        /// True only between a BeginTransaction that found an existing status file and the next
        /// EndTransaction.
        /// </summary>
        bool _inTransaction;

        /// <summary>
        /// Ids queued by UpdateSynchronizationStatus and passed to the analyzer's Save.
        /// </summary>
        private readonly List<String> _modifiedArtifactIds;

        private readonly Notification _notification;

        /// <summary>
        /// Ids queued by RemoveSynchronizationStatus and passed to the analyzer's Save.
        /// </summary>
        private readonly List<String> _removedArtifactIds;

        private readonly String _statusFile;

        private readonly IRuleArtifactManager _serverManager;

        private String _synchronizationLanguage;

        private String _synchronizationQueryFile;

    }
}
