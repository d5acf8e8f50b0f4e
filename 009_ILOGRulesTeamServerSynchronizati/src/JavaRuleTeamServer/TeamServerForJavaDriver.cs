/*
 * Synchronizes a local rule-artifact container with a remote rule repository through a
 * message-based remote data access object. The constructor replaces the process-wide certificate
 * validation callback and connects at once; Dispose restores the callback and disconnects. Remote
 * artifact signatures are cached in a dictionary keyed by Uuid. ReadSignatures fills that cache
 * (reached through Lock or RemoteSignatures) and Update merges into it, while Find, GetSignature,
 * GetArtifacts, GetBOM and GetRulesetParameters read it, so a filling path has to run first. The
 * business object model, ruleset parameters and user schemas are fetched on first read while
 * connected and then kept. Nested task-notification classes route progress and error messages from
 * the remote calls into the caller's Notification or into exceptions.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using System.IO;
using System.Xml;

using ILOG.Rules.TeamServer.Synchronization.WSSTeamServer;

using Ilog.Rules.Synchronization;
using Ilog.Rules.Synchronization.Remote;

using System.Xml.Schema;
using Ilog.Rules.Synchronization.Remote.Xml;
using Ilog.Rules.Model;
using Ilog.Rules.Model.Signature;
using Ilog.Rules.Model.Dataaccess;
using System.Xml.Linq;
using System.Linq;
using System.Net.Security;
using System.Net;

namespace ILOG.Rules.TeamServer.Synchronization.JavaRuleTeamServer {
    // Cannot be Serializable anymore
    public class TeamServerForJavaDriver :
     ITeamServerDriver, IRepositoryDriver, IDisposable  {

        /// <summary>
        /// Business object model built by GetBOM. It stays null until BusinessObjectModel is first
        /// read while connected, and it stays null again if that fetch throws.
        /// </summary>
        private ILOG.Rules.BusinessModel.BomModel _bom = null;
        /// <summary>
        /// Query fragment that GetName places between the URL and the data source name. With data
        /// source "db1" and project "P", the name is the URL followed by "?datasource=db1/P".
        /// </summary>
        private const string _dataSourceQuery = "?datasource=";
        /// <summary>
        /// Passed to the connection as ConnectionInfo["DataSource"], with null replaced by an empty
        /// string. It is appended to Name only when it is non-empty.
        /// </summary>
        private readonly string _dataSource;
        /// <summary>
        /// Definition of an internal enum used to cache the Teamserver existance.
        /// </summary>
        private TeamServerExistence _doesTeamServerExist;
        /// <summary>
        /// Factory that created this driver, returned unchanged by the Factory property.
        /// </summary>
        private readonly TeamServerDriverFactory _factory;
        /// <summary>
        /// Written only by the constructor, from the remote IsConnected(), and by Dispose. The
        /// permission properties and the lazy fetchers read it.
        /// </summary>
        private bool _isConnected = false;
        private readonly string _login;
        private readonly string _password;
        /// <summary>
        /// Created and connected in the constructor and never reassigned. Every remote query,
        /// publish, checkin and schema push goes through it.
        /// </summary>
        private readonly Ilog.Rules.Synchronization.Remote.IRemoteRuleModelDataAccess _remoteRuleModelDataAccess;
        /// <summary>
        /// Separator used for the slash that RootPath guarantees at the end of Name, and returned
        /// by Separator.
        /// </summary>
        private const string _uriSeparator = "/";
        private readonly Uri _url;
        /// <summary>
        /// Null until ReadSignatures or UpdateSignatures first runs. Find, GetArtifacts, GetBOM and
        /// GetRulesetParameters dereference it directly, so they need it filled first.
        /// </summary>
        private Dictionary<string, RemoteArtifactSignature> _remoteSignatures = null;    // <Uid, Signature>
        /// <summary>
        /// Null means not fetched yet. An empty string means the project has no RuleProjectInfo
        /// signature, or the conversion gave null.
        /// </summary>
        private string _rulesetParameters;
        /// <summary>
        /// Static, so it is shared by all instances. It maps a bare language code of two or three
        /// letters to a full culture name and is built on the first lookup of a bare code.
        /// </summary>
        private static Dictionary<string, string> _superLanguages;    // <Language, SuperLanguage>
        /// <summary>
        /// Null means not fetched yet. An empty string means the server returned an empty schema
        /// set.
        /// </summary>
        private string _userSchemas;
        /// <summary>
        /// Holds the callback that was installed before the constructor replaced it, so that
        /// Dispose can put it back.
        /// </summary>
        private RemoteCertificateValidationCallback _oldCertificateValidationCallback;

        #region Constructors and destructors

        /// <summary>
        /// Constructor called by the factory to open a connection to the specified Team Server. The project name
        /// is mandatory in order to select a project in an existing Team Server.
        /// </summary>
        internal TeamServerForJavaDriver(TeamServerDriverFactory factory, Uri url,
                                         string dataSource, string login, string password, string projectName) {
            _factory = factory;
            _url = url;
            _dataSource = dataSource;
            _login = login;
            _password = password;
            // ServicePointManager is static, so the replacement on the next line applies to every
            // HTTPS connection in the process until Dispose restores this saved callback.
            _oldCertificateValidationCallback = ServicePointManager.ServerCertificateValidationCallback;
            // Accepts a server certificate only when SslPolicyErrors is None, meaning no name
            // mismatch, chain error or missing certificate was reported.
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => errors == SslPolicyErrors.None;
            // Set before connecting. The existence check uses it to look the project up, and
            // ReadSignatures and CheckinProject use it to address the project.
            ProjectName = projectName;

            // Must exist before the data access object, which receives it here and later sees the
            // schema set assigned in ReInitExtensionSchema.
            ExtensionModelProvider = new ExtensionModelProvider();

            var remoteProvider = new RemoteProvider();
            _remoteRuleModelDataAccess = new MessageBasedRemoteDataAccess(remoteProvider, this.ExtensionModelProvider);

            // Connection settings are the URL text, login and password. Lock rebuilds the same
            // settings when it reconnects.
            var syncConfiguration = new SyncConfiguration(_url.ToString(), _login, _password);
            syncConfiguration.ConnectionInfo["DataSource"] = _dataSource ?? "";
            _remoteRuleModelDataAccess.Connect(syncConfiguration);
            // The connection state is sampled once here; the permission properties and lazy
            // getters rely on this value.
            _isConnected = _remoteRuleModelDataAccess.IsConnected();
        }
        #endregion

        #region TeamServerDriver Members

        #region User context

        /// <summary>
        /// This and the three permission properties below it all return the connection state alone.
        /// Disconnected means every permission is false, and connected means every permission is
        /// true.
        /// </summary>
        public bool CanUserAddItemsToTeamServer {
            get { return _isConnected; } // as we only have one profile, the user has the permission
        }

        public bool CanUserCreateTeamServer {
            get { return _isConnected; } // as we only have one profile, the user has the permission
        }

        public bool CanUserEditItemsInTeamServer {
            get { return _isConnected; } // as we only have one profile, the user has the permission
        }

        public bool CanUserReadItemsInTeamServer {
            get { return _isConnected; } // as we only have one profile, the user has the permission
        }

        #endregion

        #region Teamserver

        /// <summary>
        /// Computed once and cached in _doesTeamServerExist. It is true when connected and either
        /// no project name is set or AllProjectNames(null) lists the project. ReadSignatures runs
        /// the same test on the same field, so whichever runs first fixes the value for the
        /// driver's lifetime.
        /// </summary>
        public bool DoesTeamServerExist {
            get {
                if (_doesTeamServerExist == TeamServerExistence.Uninitialized) // it's our default value so it's first time we check in this session
                    _doesTeamServerExist = (_isConnected && (ProjectName == null || _remoteRuleModelDataAccess.AllProjectNames(null).Contains(ProjectName)))
                        ? TeamServerExistence.True
                        : TeamServerExistence.False;
                return _doesTeamServerExist == TeamServerExistence.True;
            }
        }

        /// <summary>
        /// Returns null with no remote call, because the project is created by CheckinProject
        /// inside Update when it does not exist yet.
        /// </summary>
        public string InitializeTeamServer() {
            return null;
        }

        /// <summary>
        /// True when the project is missing on the server or the driver is not connected. That same
        /// cached state sends Update down the CheckinProject branch.
        /// </summary>
        public bool IsEmpty {
            get {
                return !DoesTeamServerExist;
            }
        }

        /// <summary>
        /// Recomputed on each read from the URL, data source and project name.
        /// </summary>
        public string Name {
            get {
                return GetName(_url, _dataSource, ProjectName);
            }
        }

        #endregion

        #region Local operations

        public void Add(Notification notification, List<RuleArtifactContainer> containers, CultureInfo currentCulture) {
            // This method should not be called for a Web based Server : the unique Add is done
            // in Update
        }

        public void Commit(Notification notification, List<RuleArtifactContainer> containers) {
            // This method should be called only when all the serialization has succeeded.
            // Since we offload that in WTS, it is already done.
            // Do not do anything.
        }

        /// <summary>
        /// Ignores the descriptor and always returns the one shared container.
        /// </summary>
        public RuleArtifactContainer GetRuleArtifactContainer(RuleArtifactContainerDescriptor descriptor) {
            // Web Servers only one project in the model
            return RuleArtifactRTSContainer;
        }

        #endregion

        #region Synchronization

        /// <summary>
        /// Rebuilds the container's single descriptor from the server. It reconnects if the
        /// constructor's connection was not up, cleans the shared container, reloads the signature
        /// cache and converts each signature into a rule artifact descriptor. The returned list
        /// always holds exactly one descriptor.
        /// </summary>
        public List<RuleArtifactContainerDescriptor> Lock(Notification notification) {
            if (!_isConnected) {
                // The reconnect uses the same settings as the constructor.
                var cfg = new SyncConfiguration(_url.ToString(), _login, _password);
                cfg.ConnectionInfo["DataSource"] = _dataSource ?? "";
                _remoteRuleModelDataAccess.Connect(cfg);
            }

            // Find all artifacts
            List<RuleArtifactContainerDescriptor> result = new List<RuleArtifactContainerDescriptor>();
            RuleArtifactContainerDescriptor resultContainerDescriptor = RuleArtifactRTSContainer.Descriptor;
            RuleArtifactRTSContainer.Clean();
            result.Add(resultContainerDescriptor);

            // Collect the signatures of all artifacts requested for the given selector
            ReadSignatures();

            // The actual transformation can't be done in ReadSignatures because ReadSignatures is called only once
            // per teamserver, whereas Lock is called as many times as there are conflicts detected
            foreach (RemoteArtifactSignature signature in _remoteSignatures.Values) {
                // Conversion receives the same descriptor object that was added to the result, so
                // the descriptors added below appear in the returned entry. Signatures the
                // converter maps to null are left out.
                RuleArtifactDescriptor ruleArtifactDescriptor = RuleArtifactConverter.ConvertSignatureToRuleArtifactDescriptor(resultContainerDescriptor, signature);

                if (ruleArtifactDescriptor != null) {
                    resultContainerDescriptor.RuleArtifactDescriptors.Add(ruleArtifactDescriptor);
                }
            }

            // Holds only the one descriptor of the shared container, now filled from the freshly
            // read signatures.
            return result;
        }

        /// <summary>
        /// Names are returned unchanged, and the same holds for folder names below.
        /// </summary>
        public string NormalizeDocumentName(string document) {
            return document;
        }

        public string NormalizeFolderName(string folder) {
            return folder;
        }

        public void Rollback(Notification notification, List<RuleArtifactContainerDescriptor> modifiedDescriptors, List<RuleArtifactContainerDescriptor> addedDescriptors) {
            // no incremental modification are sent to the Team Server, so
            // there is nothing to unmake
        }

        public void Unlock(Notification notification, List<RuleArtifactContainerDescriptor> descriptors) {
            // nothing necessary for a webbased TS, as we rely only on signatures
            // to perform the synchronization checks
        }

        /// <summary>
        /// Sends all local changes in one remote call. If the project exists, Publish sends the
        /// container's added, modified and removed sets; otherwise CheckinProject creates the
        /// project from the added artifacts with an "Origin" property of ".NET". Returned
        /// signatures are merged into the cache only on success.
        /// </summary>
        public void Update(Notification notification, List<RuleArtifactContainer> containers,
            CultureInfo currentCulture) {
            // The wrapper forwards remote progress and messages to the caller's notification. It
            // also records whether an error-level message or a cancellation arrived, which decides
            // IsOk below.
            NotificationTaskNotification taskNotification = new NotificationTaskNotification(notification);

            notification.Progressing(1, TeamServerSynchronizationResources.GetString("TeamServerForJavaDriver_UpdateProgression"));

            ICollection<RemoteArtifactSignature> signatures;
            // Reads the cached field directly rather than DoesTeamServerExist. While it is still
            // Uninitialized, the else branch is taken, so an earlier existence check
            // (DoesTeamServerExist, IsEmpty, Lock or RemoteSignatures) decides between publish and
            // checkin.
            if (_doesTeamServerExist == TeamServerExistence.True) {
                signatures = _remoteRuleModelDataAccess.Publish(RuleArtifactRTSContainer.AddedArtifacts, RuleArtifactRTSContainer.ModifiedArtifacts, RuleArtifactRTSContainer.RemovedArtifactSignatures, taskNotification);
            }
            else {
                var created = new Dictionary<string, string>() { { "Origin", ".NET" } };
                // AddedArtifacts is read before PrepareForCreation is called on the container, and
                // that earlier value is what CheckinProject receives.
                var artifacts = RuleArtifactRTSContainer.AddedArtifacts;
                RuleArtifactRTSContainer.PrepareForCreation();
                signatures = _remoteRuleModelDataAccess.CheckinProject(ProjectName, created, artifacts, taskNotification);
            }

            // IsOk turns false after any error-level message or a cancellation reported during the
            // remote call.
            if (taskNotification.IsOk) {
                UpdateSignatures(signatures);
            }
            else {
                // Detected through the error code "RuleTeamServer.KnownUUIDException", which the
                // Error class parses out of a recorded message.
                if (taskNotification.IsDuplicatedIdError) {
                    notification.Question(
                           TeamServerSynchronizationResources.GetString("TeamServerForJavaDriver_DuplicatedIdText"),
                           TeamServerSynchronizationResources.GetString("TeamServerForJavaDriver_DuplicatedIdTitle"));

                    // The flag is the negation of the user's answer: answering yes passes false
                    // and answering no passes true.
                    throw new MustRegenerateUidTeamServerException(!notification.IsYes);
                }
                // Gives a bare TeamServerException when no error text was recorded, for example
                // after a cancellation. Otherwise it gives a synchronization exception carrying
                // every recorded message.
                throw taskNotification.GetException();
            }
            }
        
        /// <summary>
        /// Note that all signatures are returned whatever the DAO has sent to the server :
        /// it may happen that the server translates the artifacts sent : expose them here
        /// so that all signatures are propagated to the container.
        /// </summary>
        private void UpdateSignatures(ICollection<RemoteArtifactSignature> signatures) {
            // The first call builds the cache from the batch. Later calls overwrite entries with
            // the same Uuid and add new ones, but never remove entries. A Uuid repeated within one
            // batch makes Add throw in this first branch, while in the merge branch the last
            // occurrence wins.
            if (_remoteSignatures == null) {
                _remoteSignatures = new Dictionary<string, RemoteArtifactSignature>(signatures.Count);
                foreach (RemoteArtifactSignature signature in signatures) {
                    _remoteSignatures.Add(signature.Uuid, signature);
                }
            }
            else {
                foreach (RemoteArtifactSignature signature in signatures) {
                    if (_remoteSignatures.ContainsKey(signature.Uuid)) {
                        _remoteSignatures[signature.Uuid] = signature;
                    }
                    else {
                        _remoteSignatures.Add(signature.Uuid, signature);
                    }
                }
            }
        }
        #endregion

        #endregion

        #region JavaTeamServerDriver

        /// <summary>
        /// Always true, whatever the connection state.
        /// </summary>
        public bool CanPublish {
            get {
                return true;
            }
        }

        public TeamServerDriverFactory Factory {
            get {
                return _factory;
            }
        }

        /// <summary>
        /// Name with a trailing slash guaranteed. A name ending in "/P" becomes ".../P/". When the
        /// project name is null, Name already ends with "/" and nothing is added.
        /// </summary>
        public string RootPath {
            get {
                string res = this.Name;
                if (!res.EndsWith(_uriSeparator)) {
                    res += _uriSeparator;
                }
                return res;
            }
        }

        public string Separator {
            get {
                return _uriSeparator;
            }
        }

        #endregion
        #region Public methods

        /// <summary>
        /// Triggers GetBOM on the first read while connected. When not connected it returns null
        /// without any remote call. A throwing GetBOM leaves the field null, so the next read tries
        /// again.
        /// </summary>
        public ILOG.Rules.BusinessModel.BomModel BusinessObjectModel {
            get {
                if ((_bom == null) && _isConnected) {
                    GetBOM();
                }

                return _bom;
            }
        }

        public Uri TeamServerUrl {
            get { return _url; }
        }

        public string DataSourceName {
            get { return _dataSource; }
        }

        private ExtensionModelProvider ExtensionModelProvider {
            get;
            set;
        }

        /// <summary>
        /// The RuleArtifactRTSContainer is sharder with the manager.MainpageRuleArtifactContainers[0] 
        /// </summary>
        internal RuleArtifactRTSSynchroContainer RuleArtifactRTSContainer {
            get; set;
        }

        /// <summary>
        /// Restores the callback saved by the constructor before disconnecting, so HTTPS validation
        /// elsewhere in the process goes back to its previous behavior. Clearing _isConnected makes
        /// the lazy getters return their cached values or null from then on.
        /// </summary>
        public void Dispose() {
            ServicePointManager.ServerCertificateValidationCallback = _oldCertificateValidationCallback;
            _remoteRuleModelDataAccess.Disconnect();
            _isConnected = false;
        }

        internal RuleArtifactRTSSynchroManager Manager {
            get; set;
        }

        /// <summary>
        /// This field contains the information about persistence localization
        /// 1=en_US, "en", "fr", "en_US", "fr_FR"
        /// </summary>
        public string PersistenceLanguage {
            // Asks the server for its persistence locale and turns the underscore form into a
            // hyphenated culture name. For example, "fr_FR" becomes "fr-FR" and passes through
            // unchanged, while a bare "en" is expanded to "en-US".
            get {

                var notification = new ErrorTaskNotification();
                // Without a configuration the remote call is skipped, the notification stays OK,
                // and the property returns null.
                string locale = _remoteRuleModelDataAccess.Configuration == null ? null : _remoteRuleModelDataAccess.GetPersistenceLocale(notification);
                if (!notification.IsOk)
                {
                    // Any error-level message collected during the call becomes the exception
                    // text.
                    throw notification.ToException();
                }
                if (locale != null)
                {
                    string newLocale = locale.Replace('_', '-');
                    return GetActualLanguage(newLocale);
                }
                return null;
            }
        }

        /// <summary>
        /// Only a code without a hyphen is looked up, so "en-GB" passes through untouched. A bare
        /// code missing from the table is returned as given: "no" becomes "nb-NO" but "xx" stays
        /// "xx". The lookup is case-sensitive, so "EN" is not expanded.
        /// </summary>
        internal static string GetActualLanguage(string language) {
            string realLanguage = language;
            if (language.IndexOf('-') == -1) {
                // The table is created on the first bare-code lookup and kept in the static field
                // for all later calls.
                if (_superLanguages == null)
                    _superLanguages = new Dictionary<string, string>()
                        {
                            {"ar", "ar-SA"},
                            {"bg", "bg-BG"},
                            {"ca", "ca-ES"},
                            {"cs", "cs-CZ"},
                            {"da", "da-DK"},
                            {"de", "de-DE"},
                            {"el", "el-GR"},
                            {"en", "en-US"},
                            {"es", "es-ES"},
                            {"fi", "fi-FI"},
                            {"fr", "fr-FR"},
                            {"he", "he-IL"},
                            {"hu", "hu-HU"},
                            {"is", "is-IS"},
                            {"it", "it-IT"},
                            {"ja", "ja-JP"},
                            {"ko", "ko-KR"},
                            {"nl", "nl-NL"},
                            {"no", "nb-NO"},
                            {"pl", "pl-PL"},
                            {"pt", "pt-BR"},
                            {"ro", "ro-RO"},
                            {"ru", "ru-RU"},
                            {"hr", "hr-HR"},
                            {"sk", "sk-SK"},
                            {"sq", "sq-AL"},
                            {"sv", "sv-SE"},
                            {"th", "th-TH"},
                            {"tr", "tr-TR"},
                            {"ur", "ur-PK"},
                            {"id", "id-ID"},
                            {"uk", "uk-UA"},
                            {"be", "be-BY"},
                            {"sl", "sl-SI"},
                            {"et", "et-EE"},
                            {"lv", "lv-LV"},
                            {"lt", "lt-LT"},
                            {"fa", "fa-IR"},
                            {"vi", "vi-VN"},
                            {"hy", "hy-AM"},
                            {"az", "az-Latn-AZ"},
                            {"eu", "eu-ES"},
                            {"mk", "mk-MK"},
                            {"af", "af-ZA"},
                            {"ka", "ka-GE"},
                            {"fo", "fo-FO"},
                            {"hi", "hi-IN"},
                            {"ms", "ms-MY"},
                            {"kk", "kk-KZ"},
                            {"ky", "ky-KG"},
                            {"sw", "sw-KE"},
                            {"uz", "uz-Latn-UZ"},
                            {"tt", "tt-RU"},
                            {"pa", "pa-IN"},
                            {"gu", "gu-IN"},
                            {"ta", "ta-IN"},
                            {"te", "te-IN"},
                            {"kn", "kn-IN"},
                            {"mr", "mr-IN"},
                            {"sa", "sa-IN"},
                            {"mn", "mn-MN"},
                            {"gl", "gl-ES"},
                            {"kok", "kok-IN"},
                            {"syr", "syr-SY"},
                            {"dv", "dv-MV"},
                            {"sr", "sr-Latn-CS"},
                            {"zh", "zh-CN"}
                        };
                if (_superLanguages.ContainsKey(language)) {
                    realLanguage = _superLanguages[language];
                }
            }

            return realLanguage;
        }
        #endregion

        #region Synchro Manager configuration

        /// <summary>
        /// Looks up a cached signature by Uuid and returns null when it is absent. It needs the
        /// cache to have been filled by Lock, RemoteSignatures or Update.
        /// </summary>
        public IArtifactSignature Find(string uid) {
            if (!_remoteSignatures.ContainsKey(uid)) {
                return null;
            }
            else {
                return _remoteSignatures[uid];
            }
        }

        /// <summary>
        /// Fills the cache on first read. The returned Values is a live view: merges made by
        /// UpdateSignatures show through it, but a later Lock replaces the whole dictionary, and a
        /// view obtained earlier then no longer follows the cache.
        /// </summary>
        public ICollection<RemoteArtifactSignature> RemoteSignatures {
            get {
                if (_remoteSignatures == null) {
                    ReadSignatures();
                }

                return _remoteSignatures == null ? null : _remoteSignatures.Values;
            }
        }

        /// <summary>
        /// Replaces the cache wholesale. When the project exists, it holds every signature
        /// collected for a ProjectSelector of the project; otherwise it is an empty dictionary, so
        /// readers find nothing instead of a null cache.
        /// </summary>
        private void ReadSignatures() {
            if (_doesTeamServerExist == TeamServerExistence.Uninitialized)
                _doesTeamServerExist = (_isConnected && (ProjectName == null || _remoteRuleModelDataAccess.AllProjectNames(null).Contains(ProjectName)))
                    ? TeamServerExistence.True
                    : TeamServerExistence.False;
            if (_doesTeamServerExist == TeamServerExistence.True) {
                var selector = new ProjectSelector(this.ProjectName);
                // A Uuid that appears twice in this result makes the Add below throw.
                var remoteSignatures = _remoteRuleModelDataAccess.CollectSignatures(selector, null);
                // Dictionary of < signature uid, rule artifact descriptor >
                _remoteSignatures = new Dictionary<string, RemoteArtifactSignature>(remoteSignatures.Count);
                foreach(var signature in remoteSignatures) {
                    _remoteSignatures.Add(signature.Uuid, signature);
                }
            }
            else {
                _remoteSignatures = new Dictionary<string, RemoteArtifactSignature>();
            }
        }        
        #endregion

        // This is used by ITeamServerService only
        internal IEnumerable<IArtifact> GetArtifacts(Notification notification, IEnumerable<RuleArtifactDescriptor> descriptors) {
            // Keeps the cached signatures whose Uuid equals some descriptor's Id. The cross join
            // does descriptors × signatures comparisons, so 10 descriptors against 200 signatures
            // means 2000 checks. A descriptor with no match is dropped silently, and two
            // descriptors with the same Id select the signature twice.
            IEnumerable<IArtifactSignature> selectors = descriptors.SelectMany(descriptor => _remoteSignatures.Values, (descriptor, signature) => new { descriptor, signature })
                                       .Where(d => d.descriptor.Id == d.signature.Uuid)
                                       .Select(d => d.signature);
            // selectors is a deferred query: Count() runs it once and ToList() runs it again. An
            // empty match returns an empty list without any remote call.
            if (selectors.Count() == 0) {
                return new List<IArtifact>();
            }
            var selector = new ExplicitSelector(selectors.ToList());

            NotificationTaskNotification taskNote = new NotificationTaskNotification(notification);
            // Fetches full artifacts for exactly the selected signatures. Progress and messages go
            // to the caller's notification.
            var artifacts = _remoteRuleModelDataAccess.Update(selector, taskNote);
            if (!taskNote.IsOk) {
                throw taskNote.GetException();
            }

            var res = new List<IArtifact>(artifacts.Count);
            // Each result is cast to RemoteArtifact and unwrapped into its inner artifact.
            foreach (RemoteArtifact artifact in artifacts) {
                res.Add(artifact.Artifact);
            }

            return res;
        }

        /// <summary>
        /// Fetches the single artifact whose signature BaseType is "BusinessModelXml", converts it
        /// to XML text and deserializes it into a new BomModel. No matching signature, an error
        /// during the fetch, or a result count other than one each throw the same
        /// TeamServerException.
        /// </summary>
        private void GetBOM() {
            IEnumerable<IArtifactSignature> selectors = _remoteSignatures.Values
                                            .Where(signature => signature.BaseType == "BusinessModelXml")
                                            .Select(signature => signature);
            if (selectors.Count() == 0) {
                throw new TeamServerException(TeamServerSynchronizationResources.GetString("TeamServerForJavaDriver_GetBOMError"));
            }

            IArtifactsSelector explicitSelector = new ExplicitSelector(selectors.ToList());
            // With a null notification, progress and messages from the remote call are dropped.
            // Only IsOk and the recorded errors remain for the checks below.
            NotificationTaskNotification taskNote = new NotificationTaskNotification(null);
            // This method requires a Notification in parameter - however we explictly pass a null reference
            // so it can not be null otherwise it will end up with a NullReferenceException when building the binary model
            // Since we don"t need to publish changes - pass a null object
            var remoteArtifacts = _remoteRuleModelDataAccess.Update(explicitSelector, taskNote);
            if (!taskNote.IsOk) {
                throw new TeamServerException(TeamServerSynchronizationResources.GetString("TeamServerForJavaDriver_GetBOMError"));
            }
            if (remoteArtifacts.Count != 1) {
                throw new TeamServerException(TeamServerSynchronizationResources.GetString("TeamServerForJavaDriver_GetBOMError"));
            }
            string strBom = RuleArtifactConverter.ConvertToBom(remoteArtifacts.First().Artifact);
            var bomModel = new ILOG.Rules.BusinessModel.BomModel();
            var bomXmlBuilder = new ILOG.Rules.BusinessModel.BomXmlBuilder(bomModel);

            // The converted text is parsed in memory. _bom is assigned only after deserialization
            // completes, so a parse failure leaves the property null.
            bomXmlBuilder.DeSerialize(new XmlTextReader(new StringReader(strBom)));
            _bom = bomModel;
        }

        /// <summary>
        /// This method build a Team Server name from the Team Server WebApplication URL and its
        /// parameter.
        /// </summary>
        private static string GetName(Uri siteUrl, string dataSource, string projectName) {
            // Builds URL, then "?datasource=" plus the source when it is non-empty, then "/" and
            // the project. A null project contributes nothing after the slash, so the result ends
            // with "/".
            string result = siteUrl.ToString();
            if (!string.IsNullOrEmpty(dataSource)) {
                result += _dataSourceQuery + dataSource;
            }
            result += "/" + projectName;
            return result;
        }

        /// <summary>
        /// Normalizes the URL through the factory's GetActualUri before building the name. An empty
        /// URL, or any exception while normalizing or parsing, yields an empty string instead of an
        /// exception.
        /// </summary>
        public static string GetName(string url, string dataSource, string projectName) {
            try {
                if (!String.IsNullOrEmpty(url)) {
                    string uriString = WindowsSharePointServicesDriverFactory.GetActualUri(url);
                    Uri uri = new Uri(uriString);
                    // Unlike the other TS, we don't need to check ILOGAdmin/DbFiles that are built-in the protocol.
                    // Our builder has already handle it
                    return GetName(uri, dataSource, projectName);
                }
                else {
                    return string.Empty;
                }
            }
            catch {
                return string.Empty;
            }
        }

        /// <summary>
        /// Fetches artifacts as GetArtifacts does and initializes the container's rule model. It
        /// then keeps only the artifacts the converter classifies as rule artifacts. The filtering
        /// and conversion are deferred until the caller enumerates the result, which is after
        /// InitializeRuleModel has run.
        /// </summary>
        internal IEnumerable<RuleArtifact> GetRuleArtifacts(Notification notification, IEnumerable<RuleArtifactDescriptor> descriptors) {
            var artifacts = GetArtifacts(notification, descriptors);
            RuleArtifactRTSContainer.InitializeRuleModel();
            return artifacts.Where(artifact => RuleArtifactConverter.IsRuleArtifact(artifact))
                            .Select(artifact => RuleArtifactConverter.ConvertArtifactToRuleArtifact(artifact, RuleArtifactRTSContainer));
        }

        /// <summary>
        /// Follows the same fetch pattern as GetBOM on signatures with BaseType "RuleProjectInfo",
        /// except that having none is not an error: the parameters become an empty string. A null
        /// conversion result is also stored as empty, so once fetched the field is never null
        /// again.
        /// </summary>
        private void GetRulesetParameters() {
            IEnumerable<IArtifactSignature> signatures = _remoteSignatures.Values
                                            .Where(signature => signature.BaseType == "RuleProjectInfo")
                                            .Select(signature => signature);
            if (signatures.Count() == 0) {
                _rulesetParameters = "";
                return;
            }

            IArtifactsSelector explicitSelector = new ExplicitSelector(signatures.ToList());
            NotificationTaskNotification taskNote = new NotificationTaskNotification(null);
            var remoteArtifacts = _remoteRuleModelDataAccess.Update(explicitSelector, taskNote);
            if (!taskNote.IsOk) {
                throw new TeamServerException(TeamServerSynchronizationResources.GetString("TeamServerForJavaDriver_GetRulesetParametersError"));
            }
            if (remoteArtifacts.Count != 1) {
                throw new TeamServerException(TeamServerSynchronizationResources.GetString("TeamServerForJavaDriver_GetRulesetParametersError"));
            }
            _rulesetParameters = RuleArtifactConverter.ConvertToRulesetParameters(remoteArtifacts.First().Artifact) ?? "";
        }

        /// <summary>
        /// Returns the checksum of the first cached signature that matches, or null when nothing
        /// matches. Three reserved ids select by signature Type, with "RulesetParameters" mapped to
        /// the "RuleProjectInfo" type; any other id selects by Uuid. Matching is ordinal, so case
        /// must agree exactly.
        /// </summary>
        public string GetSignature(string uid) {
            CheckId check;
            switch (uid) {
                case "BusinessObjectModel":
                    check = delegate(RemoteArtifactSignature signature)
                    { return string.CompareOrdinal(signature.Type, "BusinessObjectModel") == 0; };
                    break;
                case "RulesetParameters":
                    check = delegate(RemoteArtifactSignature signature)
                    { return string.CompareOrdinal(signature.Type, "RuleProjectInfo") == 0; };
                    break;
                case "UserSchemas":
                    check = delegate(RemoteArtifactSignature signature)
                    { return string.CompareOrdinal(signature.Type, "UserSchemas") == 0; };
                    break;
                default:
                    check = delegate(RemoteArtifactSignature signature)
                    { return string.CompareOrdinal(signature.Uuid, uid) == 0; };
                    break;
            }

            // Iterating through RemoteSignatures rather than the field fills the cache on first
            // use.
            foreach (var signature in this.RemoteSignatures) {
                if (check(signature)) {
                    return signature.Checksum;
                }
            }
            return null;
        }

        /// <summary>
        /// Fetches the extension schema set, and an error-level message throws. An empty set is
        /// stored as an empty string. Otherwise each schema is written to text, reparsed, and its
        /// root placed in its own UserSchema element under one UserSchemas root.
        /// </summary>
        private void GetUserSchemas() {
            var notification = new ErrorTaskNotification();
            XmlSchemaSet schemaSet = _remoteRuleModelDataAccess.FetchExtensionModel(notification);
            if (!notification.IsOk) {
                throw new TeamServerException(TeamServerSynchronizationResources.GetString("TeamServerForJavaDriver_GetUserSchemasError"));
            }
            if (schemaSet.Count == 0) {
                _userSchemas = "";
                return;
            }

            // The declaration says UTF-16, which matches the UTF-16 encoding of the StringWriter
            // the document is saved through.
            XDocument doc = new XDocument(new XDeclaration("1.0", "UTF-16", "yes"));
            XElement userSchemas = new XElement("UserSchemas");
            doc.Add(userSchemas);
            using (StringWriter sw = new StringWriter()) {
                foreach (XmlSchema schema in schemaSet.Schemas()) {
                    using (StringWriter ssw = new StringWriter()) {
                        schema.Write(ssw);
                        XDocument rd = XDocument.Parse(ssw.ToString());
                        XElement userSchema = new XElement("UserSchema");
                        userSchemas.Add(userSchema);
                        // The parsed schema document has a single root, so each UserSchema element
                        // receives exactly one schema element.
                        userSchema.Add(rd.Elements());
                    }
                }

                doc.Save(sw);
                _userSchemas = sw.ToString();
            }
        }

        /// <summary>
        /// Set by the constructor. When it is null, the existence check passes whenever the driver
        /// is connected, without querying the project names.
        /// </summary>
        internal string ProjectName {
            get;
            set;
        }

        /// <summary>
        /// Predicate type that lets GetSignature pick a match rule per requested id before scanning
        /// the signatures.
        /// </summary>
        delegate bool CheckId(RemoteArtifactSignature signature);

        /// <summary>
        /// Installs the schema set locally and pushes it to the server. A refusal without error
        /// messages throws. A refusal with errors asks the user: yes continues with only a warning
        /// listing the errors, and no throws an interrupted-by-user exception carrying them. When
        /// it does not throw, the data access object's schema binder is rebuilt.
        /// </summary>
        internal void ReInitExtensionSchema(Notification notification, XmlSchemaSet schemas) {
            // Assigned before the push, so the local provider keeps these schemas even when this
            // method throws.
            ExtensionModelProvider.SchemaSet = schemas;
            var notifier = new ErrorTaskNotification();
            var pushToServer = _remoteRuleModelDataAccess.PushExtensionModel(schemas, notifier);
            if (pushToServer == false)  {
                if (notifier.IsOk) {
                    throw new TeamServerException(TeamServerSynchronizationResources.GetString("TeamServerForJavaDriver_ExtensionModelErrorExceptionMessage"));
                }

                bool useLocalSchema = true;
                notification.Question(
                      string.Format(CultureInfo.CurrentUICulture, TeamServerSynchronizationResources.GetString("TeamServerForJavaDriver_ExtensionModelQuestionText"), notifier.GetMessages(null)),
                      TeamServerSynchronizationResources.GetString("TeamServerForJavaDriver_ExtensionModelQuestionTitle"));
                // useLocalSchema is true when the user answers no, and in that case the method
                // throws instead of continuing.
                useLocalSchema = !notification.IsYes;

                if (!useLocalSchema) {
                    notification.Message(Notification.MessageLevel.Warning, notifier.GetMessages(TeamServerSynchronizationResources.GetString("TeamServerForJavaDriver_ExtensionModelErrorExceptionMessage")));
                }
                else { 
                    throw notifier.ToException(TeamServerSynchronizationResources.GetString("TeamServerForJavaDriver_ExtensionModelErrorInterrupedByUserExceptionMessage"), true);
                }
            }

            // The field is readonly and assigned only in the constructor with a
            // MessageBasedRemoteDataAccess, so the cast holds.
            var dataAccess = (MessageBasedRemoteDataAccess)_remoteRuleModelDataAccess;
            dataAccess.InitSchemaBinder();
        }

        /// <summary>
        /// Triggers GetRulesetParameters on the first read while connected. When not connected it
        /// returns null without a remote call.
        /// </summary>
        public string RuleSetParameters {
            get {
                if ((_rulesetParameters == null) && _isConnected) {
                    GetRulesetParameters();
                }

                return _rulesetParameters;
            }
        }

        /// <summary>
        /// Fetched once while connected and then cached. When not connected it returns null without
        /// any remote call.
        /// </summary>
        public string UserSchemas {
            get {
                if ((_userSchemas == null) && _isConnected) {
                    GetUserSchemas();
                }

                return _userSchemas;
            }
        }

        /// <summary>
        /// Common ITaskNotification adapter. It tracks work counts, records parsed Error entries,
        /// and sets IsOk to false on an error-level message or a cancellation. Subclasses decide
        /// where each message goes by implementing InternalNotifyMessage.
        /// </summary>
        internal abstract class AbstractTaskNotification : ITaskNotification {
            private int _completed;
            private readonly List<Error> _errors;

            private int _totalWork;

            protected AbstractTaskNotification() {
                _errors = new List<Error>();
                IsOk = true;
            }

            public bool IsOk { get; protected set; }

            #region ITaskNotification Members

            /// <summary>
            /// Starting a task resets the completed count to zero. The task name is not kept.
            /// </summary>
            public void NotifyTaskBegin(string taskName, int totalWork) {
                _completed = 0;
                _totalWork = totalWork;
            }

            public void NotifyTaskUnitsCompleted(int completed) {
                _completed = completed;
            }

            /// <summary>
            /// Known extension-difference codes from SendExtensionsResponse are replaced by
            /// localized text. Most are formatted with the first argument; the hierarchy-node
            /// children and value details take two, and the other detail codes take none. Each is
            /// recorded as an error and forwarded. Info-level messages are flagged as trace so
            /// subclasses can hide them.
            /// </summary>
            public void NotifyMessage(int level, string message, object[] arguments) {
                // Called first for its side effect: an error level clears IsOk whichever branch
                // follows.
                Notification.MessageLevel msgLevel = GetMsgLevel(level);
                if (message == SendExtensionsResponse.PROPERTY_NOT_FOUND_IN_SOURCE) {
                    CultureInfo uiCulture = CultureInfo.CurrentUICulture;
                    Error error = new Error(string.Format(uiCulture,
                        TeamServerSynchronizationResources.GetString("SendExtensionsResponse_PROPERTY_NOT_FOUND_IN_SOURCE"), arguments[0]));
                    _errors.Add(error);
                    InternalNotifyMessage(msgLevel, error, level == (int)TaskNotificationMessageLevel.infos);
                }
                else if (message == SendExtensionsResponse.PROPERTY_NOT_FOUND_IN_TARGET) {
                    CultureInfo uiCulture = CultureInfo.CurrentUICulture;
                    Error error = new Error(string.Format(uiCulture,
                        TeamServerSynchronizationResources.GetString("SendExtensionsResponse_PROPERTY_NOT_FOUND_IN_TARGET"), arguments[0]));
                    _errors.Add(error);
                    InternalNotifyMessage(msgLevel, error, level == (int)TaskNotificationMessageLevel.infos);
                }
                else if (message == SendExtensionsResponse.PROPERTY_DEFINITION_DIFFERENCE) {
                    CultureInfo uiCulture = CultureInfo.CurrentUICulture;
                    Error error = new Error(string.Format(uiCulture,
                        TeamServerSynchronizationResources.GetString("SendExtensionsResponse_PROPERTY_DEFINITION_DIFFERENCE"), arguments[0]));
                    _errors.Add(error);
                    InternalNotifyMessage(msgLevel, error, level == (int)TaskNotificationMessageLevel.infos);
                }
                else if (message == SendExtensionsResponse.ENUMERATION_NOT_FOUND_IN_SOURCE) {
                    CultureInfo uiCulture = CultureInfo.CurrentUICulture;
                    Error error = new Error(string.Format(uiCulture,
                        TeamServerSynchronizationResources.GetString("SendExtensionsResponse_ENUMERATION_NOT_FOUND_IN_SOURCE"), arguments[0]));
                    _errors.Add(error);
                    InternalNotifyMessage(msgLevel, error, level == (int)TaskNotificationMessageLevel.infos);
                }
                else if (message == SendExtensionsResponse.ENUMERATION_NOT_FOUND_IN_TARGET) {
                    CultureInfo uiCulture = CultureInfo.CurrentUICulture;
                    Error error = new Error(string.Format(uiCulture,
                        TeamServerSynchronizationResources.GetString("SendExtensionsResponse_ENUMERATION_NOT_FOUND_IN_TARGET"), arguments[0]));
                    _errors.Add(error);
                    InternalNotifyMessage(msgLevel, error, level == (int)TaskNotificationMessageLevel.infos);
                }
                else if (message == SendExtensionsResponse.ENUMERATION_DEFINITION_DIFFERENCE) {
                    CultureInfo uiCulture = CultureInfo.CurrentUICulture;
                    Error error = new Error(string.Format(uiCulture,
                        TeamServerSynchronizationResources.GetString("SendExtensionsResponse_ENUMERATION_DEFINITION_DIFFERENCE"), arguments[0]));
                    _errors.Add(error);
                    InternalNotifyMessage(msgLevel, error, level == (int)TaskNotificationMessageLevel.infos);
                }
                else if (message == SendExtensionsResponse.HIERARCHY_NOT_FOUND_IN_SOURCE) {
                    CultureInfo uiCulture = CultureInfo.CurrentUICulture;
                    Error error = new Error(string.Format(uiCulture,
                        TeamServerSynchronizationResources.GetString("SendExtensionsResponse_HIERARCHY_NOT_FOUND_IN_SOURCE"), arguments[0]));
                    _errors.Add(error);
                    InternalNotifyMessage(msgLevel, error, level == (int)TaskNotificationMessageLevel.infos);
                }
                else if (message == SendExtensionsResponse.HIERARCHY_NOT_FOUND_IN_TARGET) {
                    CultureInfo uiCulture = CultureInfo.CurrentUICulture;
                    Error error = new Error(string.Format(uiCulture,
                        TeamServerSynchronizationResources.GetString("SendExtensionsResponse_HIERARCHY_NOT_FOUND_IN_TARGET"), arguments[0]));
                    _errors.Add(error);
                    InternalNotifyMessage(msgLevel, error, level == (int)TaskNotificationMessageLevel.infos);
                }
                else if (message == SendExtensionsResponse.HIERARCHY_DEFINITION_DIFFERENCE) {
                    CultureInfo uiCulture = CultureInfo.CurrentUICulture;
                    Error error = new Error(string.Format(uiCulture,
                        TeamServerSynchronizationResources.GetString("SendExtensionsResponse_HIERARCHY_DEFINITION_DIFFERENCE"), arguments[0]));
                    _errors.Add(error);
                    InternalNotifyMessage(msgLevel, error, level == (int)TaskNotificationMessageLevel.infos);
                }
                else if (message == SendExtensionsResponse.TYPE_NOT_FOUND_IN_SOURCE) {
                    CultureInfo uiCulture = CultureInfo.CurrentUICulture;
                    Error error = new Error(string.Format(uiCulture,
                        TeamServerSynchronizationResources.GetString("SendExtensionsResponse_TYPE_NOT_FOUND_IN_SOURCE"), arguments[0]));
                    _errors.Add(error);
                    InternalNotifyMessage(msgLevel, error, level == (int)TaskNotificationMessageLevel.infos);
                }
                else if (message == SendExtensionsResponse.TYPE_NOT_FOUND_IN_TARGET) {
                    CultureInfo uiCulture = CultureInfo.CurrentUICulture;
                    Error error = new Error(string.Format(uiCulture,
                        TeamServerSynchronizationResources.GetString("SendExtensionsResponse_TYPE_NOT_FOUND_IN_TARGET"), arguments[0]));
                    _errors.Add(error);
                    InternalNotifyMessage(msgLevel, error, level == (int)TaskNotificationMessageLevel.infos);
                }
                else if (message == SendExtensionsResponse.TYPE_DEFINITION_DIFFERENCE) {
                    CultureInfo uiCulture = CultureInfo.CurrentUICulture;
                    Error error = new Error(string.Format(uiCulture,
                        TeamServerSynchronizationResources.GetString("SendExtensionsResponse_TYPE_DEFINITION_DIFFERENCE"), arguments[0]));
                    _errors.Add(error);
                    InternalNotifyMessage(msgLevel, error, level == (int)TaskNotificationMessageLevel.infos);
                }
                else if (message == SendExtensionsResponse.HIERARCHY_NODE_MISSING_DIFFERENCE_DETAIL) {
                    CultureInfo uiCulture = CultureInfo.CurrentUICulture;
                    Error error = new Error(string.Format(uiCulture,
                        TeamServerSynchronizationResources.GetString("SendExtensionsResponse_HIERARCHY_NODE_MISSING_DIFFERENCE_DETAIL"), arguments[0]));
                    _errors.Add(error);
                    InternalNotifyMessage(msgLevel, error, level == (int)TaskNotificationMessageLevel.infos);
                }
                else if (message == SendExtensionsResponse.SUPERTYPE_DIFFERENCE_DETAIL) {
                    CultureInfo uiCulture = CultureInfo.CurrentUICulture;
                    Error error = new Error(string.Format(uiCulture,
                        TeamServerSynchronizationResources.GetString("SendExtensionsResponse_SUPERTYPE_DIFFERENCE_DETAIL")));
                    _errors.Add(error);
                    InternalNotifyMessage(msgLevel, error, level == (int)TaskNotificationMessageLevel.infos);
                }
                else if (message == SendExtensionsResponse.TYPE_NAME_DIFFERENCE_DETAIL) {
                    CultureInfo uiCulture = CultureInfo.CurrentUICulture;
                    Error error = new Error(string.Format(uiCulture,
                       TeamServerSynchronizationResources.GetString("SendExtensionsResponse_TYPE_NAME_DIFFERENCE_DETAIL")));
                    _errors.Add(error);
                    InternalNotifyMessage(msgLevel, error, level == (int)TaskNotificationMessageLevel.infos);
                }
                else if (message == SendExtensionsResponse.ENUMERATION_VALUE_DIFFERENCE_DETAIL) {
                    CultureInfo uiCulture = CultureInfo.CurrentUICulture;
                    Error error = new Error(string.Format(uiCulture,
                       TeamServerSynchronizationResources.GetString("SendExtensionsResponse_ENUMERATION_VALUE_DIFFERENCE_DETAIL")));
                    _errors.Add(error);
                    InternalNotifyMessage(msgLevel, error, level == (int)TaskNotificationMessageLevel.infos);
                }
                else if (message == SendExtensionsResponse.ENCLOSING_TYPE_DIFFERENCE_DETAIL) {
                    CultureInfo uiCulture = CultureInfo.CurrentUICulture;
                    Error error = new Error(string.Format(uiCulture,
                       TeamServerSynchronizationResources.GetString("SendExtensionsResponse_ENCLOSING_TYPE_DIFFERENCE_DETAIL")));
                    _errors.Add(error);
                    InternalNotifyMessage(msgLevel, error, level == (int)TaskNotificationMessageLevel.infos);
                }
                else if (message == SendExtensionsResponse.PROPERTY_TYPE_DIFFERENCE_DETAIL) {
                    CultureInfo uiCulture = CultureInfo.CurrentUICulture;
                    Error error = new Error(string.Format(uiCulture,
                       TeamServerSynchronizationResources.GetString("SendExtensionsResponse_PROPERTY_TYPE_DIFFERENCE_DETAIL")));
                    _errors.Add(error);
                    InternalNotifyMessage(msgLevel, error, level == (int)TaskNotificationMessageLevel.infos);
                }
                else if (message == SendExtensionsResponse.PROPERTY_NAME_DIFFERENCE_DETAIL) {
                    CultureInfo uiCulture = CultureInfo.CurrentUICulture;
                    Error error = new Error(string.Format(uiCulture,
                       TeamServerSynchronizationResources.GetString("SendExtensionsResponse_PROPERTY_NAME_DIFFERENCE_DETAIL")));
                    _errors.Add(error);
                    InternalNotifyMessage(msgLevel, error, level == (int)TaskNotificationMessageLevel.infos);
                }
                else if (message == SendExtensionsResponse.HIERARCHY_NODE_CHILDREN_DIFFERENCE_DETAIL) {
                    CultureInfo uiCulture = CultureInfo.CurrentUICulture;
                    Error error = new Error(string.Format(uiCulture,
                       TeamServerSynchronizationResources.GetString("SendExtensionsResponse_HIERARCHY_NODE_CHILDREN_DIFFERENCE_DETAIL"), arguments[0], arguments[1]));
                    _errors.Add(error);
                    InternalNotifyMessage(msgLevel, error, level == (int)TaskNotificationMessageLevel.infos);
                }
                else if (message == SendExtensionsResponse.HIERARCHY_NODE_VALUE_DIFFERENCE_DETAIL) {
                    CultureInfo uiCulture = CultureInfo.CurrentUICulture;
                    Error error = new Error(string.Format(uiCulture,
                        TeamServerSynchronizationResources.GetString("SendExtensionsResponse_HIERARCHY_NODE_VALUE_DIFFERENCE_DETAIL"), arguments[0], arguments[1]));
                    _errors.Add(error);
                    InternalNotifyMessage(msgLevel, error, level == (int)TaskNotificationMessageLevel.infos);
                }
                    
                else {
                    // For an unrecognized message the message string itself is dropped and each
                    // argument is recorded through ToString. An empty array records and forwards
                    // nothing.
                    foreach (object obj in arguments) {
                        Error error = new Error(obj.ToString());
                        _errors.Add(error);
                        InternalNotifyMessage(msgLevel, error, level == (int)TaskNotificationMessageLevel.infos);
                    }
                }
            }

            /// <summary>
            /// Forwards without adding to _errors, so these messages never count toward HasErrors,
            /// ErrorMessages or ContainErrorCode. An error level still clears IsOk through
            /// GetMsgLevel.
            /// </summary>
            public void NotifyMessage(int level, string message) {
                Notification.MessageLevel msgLevel = GetMsgLevel(level);
                Error error = new Error(message);
                InternalNotifyMessage(msgLevel, error, level == (int)TaskNotificationMessageLevel.infos);
            }

            /// <summary>
            /// No-op by default. NotificationTaskNotification overrides it to advance the caller's
            /// progress by one step.
            /// </summary>
            public virtual void NotifyProgressMessage(int level, string message) {
            }

            public virtual void NotifyProgressMessage(int level, string message, object[] args) {
            }

            /// <summary>
            /// Replaces the total and the completed count together.
            /// </summary>
            public virtual void NotifyTaskRangeChange(int newTotalWork, int completed) {
                _totalWork = newTotalWork;
                _completed = completed;
            }

            /// <summary>
            /// Marks failure without recording an error. NotificationTaskNotification.GetException
            /// then returns a bare TeamServerException.
            /// </summary>
            public virtual void NotifyTaskCanceled() {
                IsOk = false;
            }

            public virtual void NotifyTaskDone() {
            }

            #endregion

            /// <summary>
            /// Last total from NotifyTaskBegin or NotifyTaskRangeChange.
            /// </summary>
            public int TotalWork() {
                return _totalWork;
            }

            public int TotalCompleted() {
                return _completed;
            }

            /// <summary>
            /// Compares with == against the Code parsed by Error. Messages without code markers
            /// have an empty Code and never match a non-empty code.
            /// </summary>
            protected bool ContainErrorCode(string errorCode) {
                if (_errors.Count < 1) {
                    return false;
                }

                foreach (Error error in _errors) {
                    if (error.Code == errorCode) {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// One line per recorded error, holding the message text only, with codes already
            /// stripped by Error.
            /// </summary>
            protected string ErrorMessages {
                get {
                    if (_errors.Count < 1) {
                        return string.Empty;
                    }
                    var sb = new System.Text.StringBuilder();
                    foreach (Error error in _errors) {
                        sb.AppendLine(error.Message);
                    }
                    return sb.ToString();
                }
            }

            protected abstract void InternalNotifyMessage(Notification.MessageLevel level, Error error, bool isTrace);

            /// <summary>
            /// Maps the remote integer level to a Notification level. Values outside the enum fall
            /// to Information, and only the error level changes IsOk.
            /// </summary>
            private Notification.MessageLevel GetMsgLevel(int level) {
                Notification.MessageLevel msgLevel;
                switch ((TaskNotificationMessageLevel)level) {
                    case TaskNotificationMessageLevel.progress:
                        msgLevel = Notification.MessageLevel.Progression;
                        break;
                    case TaskNotificationMessageLevel.error:
                        IsOk = false;
                        msgLevel = Notification.MessageLevel.Error;
                        break;
                    case TaskNotificationMessageLevel.warning:
                        msgLevel = Notification.MessageLevel.Warning;
                        break;
                    case TaskNotificationMessageLevel.infos:
                        msgLevel = Notification.MessageLevel.Information;
                        break;
                    default:
                        msgLevel = Notification.MessageLevel.Information;
                        break;
                }
                return msgLevel;
            }

            /// <summary>
            /// Counts only entries added by the argument-bearing NotifyMessage overload.
            /// </summary>
            protected bool HasErrors {
                get { return _errors.Count > 0; }
            }

            #region Nested classes

            /// <summary>
            /// Splits an optional code out of text framed by "&lt;brms-msg-code&gt;" markers.
            /// "&lt;brms-msg-code&gt;X.Y&lt;brms-msg-code&gt;Text" gives Code "X.Y" and Message
            /// "Text". With no marker, the whole string is the message; with one marker, the text
            /// after it is the message and Code is empty. Text before the first marker is dropped,
            /// and with three or more markers the code spans from the first marker to the last.
            /// </summary>
            protected class Error {
                public Error(string message) {
                    int idxFirstIndent = message.IndexOf("<brms-msg-code>");
                    if (idxFirstIndent == -1) {
                        Message = message;
                        Code = string.Empty;
                        return;
                    }
                    int idxLastIndent = message.LastIndexOf("<brms-msg-code>");
                    if (idxLastIndent != idxFirstIndent) {
                        int firstIndex = (idxFirstIndent + "<brms-msg-code>".Length);
                        Code = message.Substring(firstIndex, idxLastIndent - firstIndex);
                        Message = message.Substring(idxLastIndent + "<brms-msg-code>".Length);
                        return;
                    }
                    Message = message.Substring(idxLastIndent + "<brms-msg-code>".Length);
                    Code = string.Empty;
                }

                public string Code { get; private set; }

                public string Message { get; private set; }
            }

            #endregion
        }
        /// <summary>
        /// Forwards progress and non-trace messages to the wrapped Notification. When that
        /// notification is null, as in GetBOM and GetRulesetParameters, only IsOk and the error
        /// list are kept.
        /// </summary>
        private class NotificationTaskNotification : AbstractTaskNotification {
            private readonly Notification _notification;

            public NotificationTaskNotification(Notification notification) {
                _notification = notification;
            }

            public override void NotifyProgressMessage(int level, string message) {
                if (_notification != null) {
                    // Each progress message advances the caller's progression by one unit,
                    // whatever its level.
                    _notification.Progressing(1, message);
                }
            }

            /// <summary>
            /// Progress messages with arguments are ignored here.
            /// </summary>
            public override void NotifyProgressMessage(int level, string message, object[] args) {
            }

            /// <summary>
            /// The caller's range is replaced without resetting, then its progress jumps to the
            /// reported completed count.
            /// </summary>
            public override void NotifyTaskRangeChange(int newTotalWork, int completed) {
                base.NotifyTaskRangeChange(newTotalWork, completed);
                if (_notification != null) {
                    _notification.ModifyingProgressionRange(newTotalWork, false);
                    _notification.Progressing(completed, null);
                }
            }

            /// <summary>
            /// Info-level messages arrive with isTrace true and are not shown. Warnings, errors and
            /// progression-level messages are.
            /// </summary>
            protected override void InternalNotifyMessage(Notification.MessageLevel level, Error error,bool isTrace) {
                if ((_notification != null)&& (!isTrace)) {
                    _notification.Message(level, error.Message);
                }
            }

            /// <summary>
            /// True when a recorded error's code is the server's known-UUID code, which Update
            /// turns into a request to regenerate ids.
            /// </summary>
            public bool IsDuplicatedIdError {
                get {
                    return ContainErrorCode("RuleTeamServer.KnownUUIDException");
                }
            }

            /// <summary>
            /// No recorded errors, for example after a cancellation or errors sent only through the
            /// two-argument NotifyMessage, gives a TeamServerException with no message. Otherwise
            /// the message lists every recorded error.
            /// </summary>
            public TeamServerException GetException() {
                if (!HasErrors) {
                    return new TeamServerException();
                }

                return new TeamServerSynchronizationException(Notification.MessageLevel.Error, ErrorMessages);
            }
        }

        /// <summary>
        /// Collects error-level reports in arrival order without showing anything while the remote
        /// call runs. They are turned into an exception or message text afterwards. Both
        /// NotifyMessage overloads feed it through InternalNotifyMessage.
        /// </summary>
        internal class ErrorTaskNotification : AbstractTaskNotification {
            private List<Report>  _reports = new List<Report>();

            protected override void InternalNotifyMessage(Notification.MessageLevel  msgLevel, Error error,bool isTrace) {
                // Collect only error, we are interested by these errors.
                if (Notification.MessageLevel.Error == msgLevel) {
                    _reports.Add(new Report() { Level = msgLevel, Message = error.Message });
                }
            }

            public TeamServerSynchronizationException ToException(){
                return ToException(null, false);
            }

            /// <summary>
            /// The exception level is Error whenever a report was collected, else Information. When
            /// the flag is set, an InterrupedByUserException carries the same text instead.
            /// </summary>
            public  TeamServerSynchronizationException ToException(string message, bool useInterruptedByUserException)
            {
                Notification.MessageLevel level;
                string exceptionMessage =GetMessages(message, out level);
                if (!useInterruptedByUserException)
                {
                    return new TeamServerSynchronizationException(level, exceptionMessage);
                } 
                else{
                    return new InterrupedByUserException(exceptionMessage);
                }
            }            

            /// <summary>
            /// Puts the optional heading line first, then one line per report. Since only errors
            /// are stored, the level comes out as Error whenever the list is non-empty.
            /// </summary>
            private string GetMessages(string message, out Notification.MessageLevel level) {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                if (!string.IsNullOrEmpty(message))
                    sb.AppendLine(message);
                level = Notification.MessageLevel.Information;
                foreach (var report in _reports) {
                    sb.AppendLine(report.Message);
                    if (LessThan(level, report.Level)) {
                        level = report.Level;
                    }
                }
                return sb.ToString();
            }

            /// <summary>
            /// Public form used by ReInitExtensionSchema to put the error text into its question
            /// and warning.
            /// </summary>
            public string GetMessages(string message) {
                Notification.MessageLevel level;
                return GetMessages(message, out level);
            }

            /// <summary>
            /// Only a move from a non-error level to Error counts as lower to higher. Every other
            /// pair compares as not less, so the level changes at most once.
            /// </summary>
            private static bool LessThan(Notification.MessageLevel level1, Notification.MessageLevel level2) {
                bool lessThan = level1 != Notification.MessageLevel.Error && level2 == Notification.MessageLevel.Error;
                return lessThan;
            }

            /// <summary>
            /// One collected report: its level and its message text with any code already removed.
            /// </summary>
            struct Report {
                public Notification.MessageLevel Level;
                public string Message;
            }
        }

        /// <summary>
        /// Three-state cache for the existence test. Uninitialized is the field's default value, so
        /// the first check performs the remote project lookup.
        /// </summary>
        private enum TeamServerExistence {
            Uninitialized,
            False,
            True
        }
    }
}
