/*
 * Drives a rule-artifact document library on a SharePoint site through an ILOG Rules Team Server
 * SOAP web service, under the synchronization driver interfaces. Every remote call is started with
 * a Begin method, polled to completion by WaitForWebService, and finished with the matching End
 * method. Each End method returns a Fallible result, and a failed one becomes a
 * TeamServerException. Lock has to run first: it fills the shared descriptor list and the
 * descriptor-to-web-descriptor map that Add, Commit, Update, Unlock, Rollback and
 * GetRuleArtifactContainer later read. Add appends to those collections, and CancelAdd takes
 * entries back out when an add fails.
 */
using System;
using System.Net;
using System.Web.Services.Protocols;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using ILOG.Rules.TeamServer.Office2007;
using System.Xml;
using ILOG.Rules.TeamServer.Synchronization.ILOGRulesTeamServerWebService;
using System.Threading;
using System.Linq;
using ILOG.Rules.Model;

namespace ILOG.Rules.TeamServer.Synchronization.WSSTeamServer
{
    /// <summary>
    /// Defines the class <code>WindowsSharePointServicesDriver</code> which inherits 
    /// from <code>ITeamServerDriver</code>. This class is the driver to connect, for 
    /// instance, to an SPS or WSS team server via a Web service front end.
    /// </summary>
    public sealed class WindowsSharePointServicesDriver : ITeamServerDriver, IRepositoryDriver, IDisposable
    {
        #region delegate definitions

        /// <summary>
        /// Matches the Begin/End signatures of the web service's rollback and unlock operations, so
        /// CancelLock can run either operation with the same code.
        /// </summary>
        private delegate IAsyncResult BeginCancelAction(
            string docLibPath,
            RuleArtifactDocumentWSDescriptor[] desc,
            AsyncCallback cb, Object aSyncState);
        /// <summary>
        /// Completes the call started through BeginCancelAction and returns its Fallible outcome.
        /// </summary>
        private delegate Fallible EndCancelAction(IAsyncResult iaResult);

        #endregion
                
        #region Fields

        /// <summary>
        /// Searched for as a substring of a WebException message in CanUserCreateTeamServer; a
        /// match is read as "not allowed" rather than as an error.
        /// </summary>
        private const string _errorCode = @"401";
        /// <summary>
        /// Searched for in SoapException messages by DoesTeamServerExist and HasRuleDocuments; a
        /// match means the site is missing, and both report false instead of throwing.
        /// </summary>
        private const string _noWebErrorMessagePart = @"There is no Web named ";
        private const string _uriSeparator = @"/";
        private const char _uriSeparatorChar = '/';
        /// <summary>
        /// Appended to the site URL in CreateWebService, after making sure exactly one separator
        /// sits between the two.
        /// </summary>
        private const string _webServiceFile = @"_vti_bin/ILOGRulesTeamServerWebService.asmx";
        /// <summary>
        /// Has two roles: the polling sleep in milliseconds in both WaitForWebService overloads,
        /// and the divisor and limit that pace the dot animation in the notifying overload.
        /// </summary>
        private const int _maxCount = 10;

        /// <summary>
        /// Set to a new list by Lock and extended by Add; it stays null until Lock has run, so
        /// every member that reads it depends on Lock being called first.
        /// </summary>
        private List<RuleArtifactContainerDescriptor> _descriptors;
        /// <summary>
        /// Links each container descriptor to the server-side descriptor the web service needs for
        /// that document, so later calls can address the document without listing the library
        /// again.
        /// </summary>
        private Dictionary<RuleArtifactContainerDescriptor, RuleArtifactDocumentWSDescriptor> _descriptorToWSMap;
        private readonly string _docLibName;
        private readonly TeamServerDriverFactory _factory;
        private readonly Uri _siteUrl;
        /// <summary>
        /// Created in the constructor and set to null by Dispose; IsValid reports which of those
        /// states the driver is in.
        /// </summary>
        private ILOGRulesTeamServerWebService.ILOGRulesTeamServerWebService _webService;
        /// <summary>
        /// Keeps the exact array returned by Lock, so GetDocumentWSDescriptorArray can reuse it
        /// when a call covers the same documents that were locked.
        /// </summary>
        private RuleArtifactDocumentWSDescriptor[] _wsDescriptors;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        /// <param name="factory">
        /// The factory that has created this driver.
        /// </param>
        /// <param name="siteUrl">
        /// The URL to the site.
        /// </param>
        /// <param name="docLibName">
        /// The name of the document library that contains rule artifacts.
        /// </param>
        /// <param name="credentials">
        /// The credentials to use for the web service.
        /// </param>
        public WindowsSharePointServicesDriver(
            TeamServerDriverFactory factory,
            Uri siteUrl, 
            string docLibName,
            ICredentials credentials)
        {
            // The three fields are assigned before CreateWebService runs, because that method
            // reads _siteUrl to build the endpoint URL.
            _docLibName = docLibName;
            _factory = factory;
            _siteUrl = siteUrl;
            CreateWebService(credentials);
        }

        #endregion

        /// <summary>
        /// Changes credentials credentials.
        /// </summary>
        /// <param name="credentials">ICredentials</param>
        public void ChangeCredentials(ICredentials credentials)
        {
            // Only later requests use the new credentials; calls that have already started keep
            // the ones they were sent with.
            _webService.Credentials = credentials;
        }

        /// <inheritdoc cref="ITeamServerDriver.CanPublish" />
        public bool CanPublish
        {
            get
            {
                // Any failure here makes the property return false: a network error, a failed
                // call, a non-numeric major version, or a null version.
                try
                {
                    IAsyncResult iaResult = _webService.BeginGetVersion(null, null);
                    WaitForWebService(iaResult);
                    string version = _webService.EndGetVersion(iaResult);
                    // Only the part before the first dot is compared. For example, "3.1" yields 3,
                    // which is not below 3, so the result is true, while "2.9" yields 2 and the
                    // result is false.
                    string[] arr = version.Split(new[] { '.' });
                    if (Convert.ToInt32(arr[0]) < 3)
                        return false;
                }
                catch
                {
                    return false;
                }
                return true;
            }
        }

        /// <inheritdoc cref="ITeamServerDriver.Add" />
        public void Add(Notification notification, List<RuleArtifactContainer> containers, CultureInfo currentCulture)
        {
            // Sets the progress range to one step per container; each loop pass then advances it
            // by one before its remote calls.
            notification.ModifyingProgressionRange(containers.Count, false);
            foreach (RuleArtifactContainer container in containers)
            {
                string nextStep = System.String.Format(CultureInfo.CurrentUICulture,
                    TeamServerSynchronizationResources.GetString(
                    "WindowsSharePointServicesDriver.AddProgression"), container.Name);
                notification.Progressing(1, nextStep);
                // Conversion happens before the try block, so a failed save throws here and no
                // remote cleanup is attempted for it.
                RuleArtifactDocumentWrapper contentWrapper = ConvertToRuleDocumentWrapper(container, currentCulture);
                RuleArtifactDocumentWSDescriptorFallible fallible = null;
                RuleArtifactContainerDescriptor contDescriptor = container.Descriptor;
                try
                {
                    // The first call only creates the library entry and returns its server
                    // descriptor; the content is sent by the update below.
                    IAsyncResult iaResult =
                    _webService.BeginAddDocument(_docLibName, contentWrapper, null, null);
                    WaitForWebService(iaResult, notification, nextStep);
                    fallible = _webService.EndAddDocument(iaResult);
                    // On failure, any partial entry is removed before the exception is raised, so
                    // the library keeps no half-added document.
                    if (!fallible.HasSucceeded)
                    {
                        CancelAdd(contDescriptor, fallible.RuleArtifactDocumentWSDescriptor);
                        throw new TeamServerException(fallible.FailureReason);
                    }
                    // The container is registered before it is converted a second time. That way
                    // ConvertToRuleDocumentWrapper finds the new server descriptor, downloads the
                    // stored copy and reuses the same descriptor for the update.
                    _descriptors.Add(contDescriptor);
                    _descriptorToWSMap.Add(contDescriptor, fallible.RuleArtifactDocumentWSDescriptor);

                    contentWrapper = ConvertToRuleDocumentWrapper(container, currentCulture);
                    iaResult =
                    _webService.BeginUpdate(_docLibName, contentWrapper, null, null);
                    WaitForWebService(iaResult, notification, nextStep);
                    // The update result uses its own variable, so the add result and its
                    // descriptor stay available to CancelAdd.
                    Fallible failible = _webService.EndUpdate(iaResult);
                    if (!failible.HasSucceeded)
                    {
                        CancelAdd(contDescriptor, fallible.RuleArtifactDocumentWSDescriptor);
                        throw new TeamServerException(failible.FailureReason);
                    }
                }
                catch
                {
                    // Covers every failure after the add call started. When no descriptor came
                    // back, CancelAdd falls back to searching the library by name and folder.
                    CancelAdd(contDescriptor,
                        fallible == null ? null : fallible.RuleArtifactDocumentWSDescriptor);
                    throw;
                }
            }
        }

        private void CancelAdd(RuleArtifactContainerDescriptor contDesc, RuleArtifactDocumentWSDescriptor desc)
        {
            // Cleanup errors are swallowed, but the finally block still removes the local tracking
            // entries, so the driver stops treating the container as part of the library.
            try
            {
                // A known server descriptor allows a direct remove; without one, the document can
                // only be found by listing the library.
                if (desc != null)
                {
                    IAsyncResult iaResult = _webService.BeginRemove(_docLibName, desc, null, null);
                    WaitForWebService(iaResult);
                    _webService.EndRemove(iaResult);
                }
                else
                {
                    // A null container descriptor makes TryToRemove return without any remote
                    // call.
                    TryToRemove(contDesc);
                }
            }
            catch
            {
                // In order to avoid an unpleasant exception inside another
                // as this method is usually called in a catch clause.
            }
            finally
            {
                // Both collections are checked separately, because a failure can happen before Add
                // has registered the container in either one.
                if (_descriptors.Contains(contDesc))
                    _descriptors.Remove(contDesc);
                if (_descriptorToWSMap.ContainsKey(contDesc))
                    _descriptorToWSMap.Remove(contDesc);
            }
        }

        private void TryToRemove(RuleArtifactContainerDescriptor desc)
        {
            // Lists every document in the library, then removes each one whose name matches and
            // whose folder matches; more than one document can be removed this way.
            if (desc == null)
                return;
            IAsyncResult iaResult = _webService.BeginGetRuleArtifactDocumentWSDescriptors(
                _docLibName, null, null);
            WaitForWebService(iaResult);
            RuleArtifactDocumentWSDescriptorArrayFallible fallible =
                _webService.EndGetRuleArtifactDocumentWSDescriptors(iaResult);
            if (fallible.HasSucceeded)
            {
                foreach (RuleArtifactDocumentWSDescriptor ruleDescriptor
                    in fallible.Descriptors)
                {
                    // Names are compared exactly, but folders are compared without case. Server
                    // folders are relative, so RootPath is put in front of them to match the
                    // absolute folders that Lock stored in container descriptors.
                    if (ruleDescriptor.Name == desc.Name &&
                        String.Compare(desc.Folder, RootPath + ruleDescriptor.Folder, true,
                            CultureInfo.InvariantCulture) == 0)
                    {
                        iaResult = _webService.BeginRemove(_docLibName, ruleDescriptor, null, null);
                        WaitForWebService(iaResult);
                        _webService.EndRemove(iaResult);
                    }
                }
            }
        }

        /// <inheritdoc cref="ITeamServerDriver.Commit" />
        public void Commit(Notification notification, List<RuleArtifactContainer> containers)
        {
            // An empty or null list returns before any progress is reported or any remote call is
            // made.
            if (containers == null || containers.Count == 0)
                return;
            // Returns the array saved by Lock when the containers match the locked set, and
            // otherwise looks each one up in the map. A null or empty result means there is
            // nothing to commit.
            RuleArtifactDocumentWSDescriptor[] wsDescriptors = GetDocumentWSDescriptorArray(containers);
            if (wsDescriptors == null || wsDescriptors.Length == 0)
                return;
            string nextStep = TeamServerSynchronizationResources.GetString(
                @"WindowsSharePointServicesDriver.CommitProgression");
            // Progress moves forward by the whole container count at once, because all documents
            // are committed in a single remote call.
            notification.Progressing(containers.Count, nextStep);

            IAsyncResult iaResult =
             _webService.BeginCommitDocuments(_docLibName, wsDescriptors, null, null);
            WaitForWebService(iaResult, notification, nextStep);
            Fallible fallible = _webService.EndCommitDocuments(iaResult);
            if (!fallible.HasSucceeded)
            {
                throw new TeamServerException(fallible.FailureReason);
            }
        }

        /// <inheritdoc cref="ITeamServerDriver.GetRuleArtifactContainer" />
        public RuleArtifactContainer GetRuleArtifactContainer(RuleArtifactContainerDescriptor descriptor)
        {
            // Stays null when the descriptor is not in the map, when its server descriptor is
            // null, or when the document type is neither Word nor Excel.
            RuleArtifactContainer container = null;
            RuleArtifactDocumentWSDescriptor ruleArtifactDocumentWsDescriptor;
            // Only descriptors produced by Lock or registered by Add can be resolved here.
            if (_descriptorToWSMap.TryGetValue(descriptor, out ruleArtifactDocumentWsDescriptor))
            {
                if (ruleArtifactDocumentWsDescriptor != null)
                {
                    IAsyncResult iaResult =
                     _webService.BeginGetRuleArtifactDocument(_docLibName,
                     ruleArtifactDocumentWsDescriptor, null, null);
                    WaitForWebService(iaResult);
                    RuleArtifactDocumentWrapperFallible fallible =
                     _webService.EndGetRuleArtifactDocument(iaResult);
                    if (!fallible.HasSucceeded)
                    {
                        throw new TeamServerException(fallible.FailureReason);
                    }

                    RuleArtifactDocumentWrapper wrapper = fallible.RuleArtifactDocumentWrapper;
                    using (MemoryStream memoryStream = new MemoryStream(wrapper.Data))
                    {
                        // Server folders are relative to the library; RootPath turns them into the
                        // absolute form that container descriptors use.
                        string containerFolder = this.RootPath + wrapper.Descriptor.Folder;
                        // Enum.Parse throws if the server sends a type name the enum does not
                        // define.
                        RuleArtifactContainerType type = (RuleArtifactContainerType)Enum.Parse(
                            typeof(RuleArtifactContainerType), wrapper.Descriptor.Type);
                        // The folder is compared without case. On a match, the caller's descriptor
                        // takes the server's exact name and folder spelling, so the container is
                        // built with the stored names.
                        if (String.Compare(descriptor.Folder, containerFolder, true,
                            CultureInfo.InvariantCulture) == 0)
                        {
                            descriptor.Name = wrapper.Descriptor.Name;
                            descriptor.Folder = containerFolder;
                        }
                        // The comparison is exact, so only a lowercase ".xml" name is read through
                        // the XML reader as an Office 2003 document; every other name goes to the
                        // Office 2007 package readers.
                        bool englishFormat = Path.GetExtension(wrapper.Descriptor.Name) == @".xml";
                        if (englishFormat)
                        {
                            using (XmlReader reader = new XmlTextReader(memoryStream))
                            {
                                switch (type)
                                {
                                    case RuleArtifactContainerType.WordDocument:
                                        container = new ILOG.Rules.TeamServer.Office2003.WordDocument(
                                            descriptor, reader, true);
                                        break;

                                    case RuleArtifactContainerType.ExcelDocument:
                                        container = new ILOG.Rules.TeamServer.Office2003.ExcelDocument(
                                            descriptor, reader, true);
                                        break;
                                }
                            }
                        }
                        else
                        {
                            // Office 2007 documents are read from the raw byte stream; the XML
                            // branch wraps the same stream in a reader.
                            switch (type)
                            {
                                case RuleArtifactContainerType.WordDocument:
                                    container = new ILOG.Rules.TeamServer.Office2007.WordDocument(
                                        descriptor, memoryStream, true);
                                    break;

                                case RuleArtifactContainerType.ExcelDocument:
                                    container = new ILOG.Rules.TeamServer.Office2007.ExcelDocument(
                                        descriptor, memoryStream, true);
                                    break;
                            }
                        }
                    }
                }
                // Fetch Repository model from the TeamServer driver factory
                // in order to resolve BOM dependencies with File System driver
                if(container is OfficeDocument)
                {
                    ((OfficeDocument)container).RepositoryRuleModel =
                        ((DocumentTeamServerDriverFactory)Factory).RepositoryRuleModel;
                }
            }
            // Returns the container, or null when nothing matched.
            return container;
        }

        /// <inheritdoc cref="ITeamServerDriver.Lock" />
        public List<RuleArtifactContainerDescriptor> Lock(Notification notification)
        {
            // A single step covers the listing call; the range is widened to the document count
            // once the list arrives.
            notification.ModifyingProgressionRange(1, false);
            // Starting new collections here discards anything tracked by an earlier Lock or Add,
            // so each Lock begins from the server's current list.
            _descriptors = new List<RuleArtifactContainerDescriptor>();
            _descriptorToWSMap = new Dictionary<RuleArtifactContainerDescriptor,RuleArtifactDocumentWSDescriptor>();

            IAsyncResult iaResult = _webService.BeginLockDocuments(_docLibName, null, null);
            WaitForWebService(iaResult, notification,
                TeamServerSynchronizationResources.GetString(
                    "WindowsSharePointServicesDriver.GettingDescriptorsProgression"));
            RuleArtifactDocumentWSDescriptorArrayFallible fallible = _webService.EndLockDocuments(iaResult);
            if (!fallible.HasSucceeded)
            {
                throw new TeamServerException(fallible.FailureReason);
            }
            // A null descriptor array leaves both collections empty and returns an empty list.
            _wsDescriptors = fallible.Descriptors;
            if (_wsDescriptors != null)
            {
                notification.ModifyingProgressionRange(_wsDescriptors.Length, false);
                foreach (RuleArtifactDocumentWSDescriptor ruleArtifactDocumentWSDescriptor in _wsDescriptors)
                {
                    // Throws if the server reports a type name that RuleArtifactContainerType does
                    // not define.
                    RuleArtifactContainerType type = (RuleArtifactContainerType)Enum.Parse(
                        typeof(RuleArtifactContainerType), ruleArtifactDocumentWSDescriptor.Type);
                    // Absolute folder: RootPath followed by the server's relative folder.
                    // TryToRemove and GetRuleArtifactContainer rebuild this same form when they
                    // compare folders.
                    string folder = RootPath + ruleArtifactDocumentWSDescriptor.Folder;
                    RuleArtifactContainerDescriptor containerDescriptor = new RuleArtifactContainerDescriptor(
                        folder, ruleArtifactDocumentWSDescriptor.Name, ConvertType(type))
                    {
                        PublishingLanguage = ruleArtifactDocumentWSDescriptor.PublishingLanguage
                    };
                    // Fetches the artifacts inside the document before the descriptor is
                    // registered, so callers get descriptors that already list their rule
                    // artifacts.
                    StoreRuleArtifactDescriptors(containerDescriptor, ruleArtifactDocumentWSDescriptor);
                    _descriptors.Add(containerDescriptor);
                    _descriptorToWSMap.Add(containerDescriptor, ruleArtifactDocumentWSDescriptor);
                    notification.Progressing(1, System.String.Format(CultureInfo.CurrentUICulture,
                        TeamServerSynchronizationResources.GetString(
                            @"WindowsSharePointServicesDriver.LockProgression"), containerDescriptor.Name));
                }
            }

            // Returns the field itself, not a copy, so the caller sees entries that Add appends
            // later.
            return _descriptors;
        }

        /// <summary>
        /// Normalizes the given document
        /// </summary>
        /// <param name="document">string</param>
        /// <inheritdoc cref="IRepositoryDriver.NormalizeDocumentName" />
        public string NormalizeDocumentName(string document)
        {
            // Uses the file-system driver's rule, so names are normalized the same way in both
            // repositories.
            return FileSystemTeamServer.FileSystemDriver.Normalize(document);
        }

        /// <summary>
        /// Normalizes the given folder name
        /// </summary>
        /// <param name="folder">string</param>
        /// <inheritdoc cref="IRepositoryDriver.NormalizeFolderName" />
        public string NormalizeFolderName(string folder)
        {
            return FileSystemTeamServer.FileSystemDriver.Normalize(folder);
        }

        /// <inheritdoc cref="ITeamServerDriver.Rollback" />
        public void Rollback(Notification notification, List<RuleArtifactContainerDescriptor> modifiedDescriptors, List<RuleArtifactContainerDescriptor> addedDescriptors)
        {
            // Runs the rollback operation through the shared cancel path; only the modified
            // descriptors are sent to the server.
            CancelLock(notification, modifiedDescriptors, _webService.BeginRollbackDocuments, _webService.EndRollbackDocuments);
        }

        /// <inheritdoc cref="IRepositoryDriver.RootPath" />
        public string RootPath
        {
            get
            {
                // Builds the site URL, one separator, the library name and a trailing separator.
                // For example, a site path ending in "site" with library "Lib" ends in
                // "site/Lib/".
                string result = _siteUrl.AbsoluteUri;
                // Adds a separator only when one is missing, so a site URL that already ends in
                // "/" does not get a double slash.
                if (result[result.Length - 1] != _uriSeparatorChar)
                    result += _uriSeparator;
                result += _docLibName + _uriSeparator;
                return result;
            }
        }

        /// <inheritdoc cref="IRepositoryDriver.Separator" />
        public string Separator
        {
            get
            {
                return _uriSeparator;
            }
        }

        /// <inheritdoc cref="ITeamServerDriver.Unlock" />
        public void Unlock(Notification notification, List<RuleArtifactContainerDescriptor> descriptors)
        {
            // Same path as Rollback, but the server is asked to unlock instead of roll back.
            CancelLock(notification, descriptors, _webService.BeginUnlockDocuments, _webService.EndUnlockDocuments);
        }

        /// <inheritdoc cref="ITeamServerDriver.Update" />
        public void Update(Notification notification, List<RuleArtifactContainer> containers, CultureInfo currentCulture)
        {
            // This is a resource key, not text; the resource string is formatted with the
            // container's string form for each progress message.
            const string nextStep = @"WindowsSharePointServicesDriver.UpdateDocumentProgression";
            foreach (RuleArtifactContainer container in containers)
            {
                IAsyncResult iaResult = _webService.BeginUpdate(_docLibName,
                    ConvertToRuleDocumentWrapper(container, currentCulture), null, null);
                // Only the waiting animation reports progress here; this method never moves the
                // progress count forward.
                WaitForWebService(iaResult, notification,
                    System.String.Format(TeamServerSynchronizationResources.GetString(
                        nextStep), container));
                Fallible fallible = _webService.EndUpdate(iaResult);
                if (!fallible.HasSucceeded)
                {
                    throw new TeamServerException(fallible.FailureReason);
                }
            }
        }

        internal Uri SiteUrl
        {
            get { return _siteUrl; }
        }

        internal string DocLibName
        {
            get { return _docLibName; }
        }

        #region ITeamServerDriver Members

        /// <inheritdoc cref="ITeamServerDriver.Factory" />
        public TeamServerDriverFactory Factory
        {
            get { return _factory; }
        }

        #endregion

        #region ITeamServer Members

        /// <inheritdoc cref="ITeamServer.CanUserAddItemsToTeamServer" />
        public bool CanUserAddItemsToTeamServer
        {
            get
            {
                // Only HTTP protocol errors are turned into false. Other web errors, and a failed
                // result wrapped in TeamServerException, reach the caller.
                bool result;
                try
                {
                    IAsyncResult iaResult = _webService.BeginCanUserAddItemsToDocLib(
                        _docLibName, null, null);
                    WaitForWebService(iaResult);
                    BoolFallible fallible = _webService.EndCanUserAddItemsToDocLib(iaResult);
                    if (fallible.HasSucceeded)
                    {
                        result = fallible.Value;
                    }
                    else
                    {
                        throw new TeamServerException(fallible.FailureReason);
                    }
                }
                catch (WebException e)
                {
                    // ProtocolError means the server answered with an HTTP error status, for
                    // example an access denial, and that is read as "cannot add".
                    if (WebExceptionStatus.ProtocolError == e.Status)
                    {
                        result = false;
                    }
                    else throw;
                }
                return result;
            }
        }

        /// <inheritdoc cref="ITeamServer.CanUserCreateTeamServer" />
        public bool CanUserCreateTeamServer
        {
            get
            {
                bool result;
                try
                {
                    IAsyncResult iaResult =
                        _webService.BeginCanUserCreateDocLib(null, null);
                    WaitForWebService(iaResult);
                    BoolFallible fallible = _webService.EndCanUserCreateDocLib(iaResult);
                    if (fallible.HasSucceeded)
                    {
                        result = fallible.Value;
                    }
                    else
                    {
                        throw new TeamServerException(fallible.FailureReason);
                    }
                }
                catch (WebException e)
                {
                    // Unlike the other permission checks, this one looks for the status code text
                    // inside the exception message rather than checking the status value.
                    if (e.Message.IndexOf(_errorCode) != -1)
                    {
                        result = false;
                    }
                    else throw;
                }
                return result;
            }
        }

        /// <inheritdoc cref="ITeamServer.CanUserEditItemsInTeamServer" />
        public bool CanUserEditItemsInTeamServer
        {
            get
            {
                bool result;
                try
                {
                    IAsyncResult iaResult = _webService.BeginCanUserEditItemsInDocLib(
                        _docLibName, null, null);
                    WaitForWebService(iaResult);
                    BoolFallible fallible = _webService.EndCanUserEditItemsInDocLib(iaResult);
                    if (fallible.HasSucceeded)
                    {
                        result = fallible.Value;
                    }
                    else
                    {
                        throw new TeamServerException(fallible.FailureReason);
                    }
                }
                catch (WebException e)
                {
                    if (WebExceptionStatus.ProtocolError == e.Status)
                    {
                        result = false;
                    }
                    else throw;
                }
                return result;
            }
        }

        /// <inheritdoc cref="ITeamServer.CanUserReadItemsInTeamServer" />
        public bool CanUserReadItemsInTeamServer
        {
            get
            {
                bool result;
                try
                {
                    IAsyncResult iaResult = _webService.BeginCanUserEditItemsInDocLib(
                        _docLibName, null, null);
                    WaitForWebService(iaResult);
                    BoolFallible fallible = _webService.EndCanUserEditItemsInDocLib(iaResult);
                    if (fallible.HasSucceeded)
                    {
                        result = fallible.Value;
                    }
                    else
                    {
                        throw new TeamServerException(fallible.FailureReason);
                    }
                }
                catch (WebException e)
                {
                    if (WebExceptionStatus.ProtocolError == e.Status)
                    {
                        result = false;
                    }
                    else throw;
                }
                return result;
            }
        }

        /// <inheritdoc cref="ITeamServer.InitializeTeamServer" />
        public string InitializeTeamServer()
        {
            // Creates the document library named by this driver on the site.
            IAsyncResult iaResult = _webService.BeginCreateDocumentLibrary(_docLibName, null, null);
            WaitForWebService(iaResult);
            StringFallible fallible = _webService.EndCreateDocumentLibrary(iaResult);
            if (!fallible.HasSucceeded)
            {
                throw new TeamServerException(fallible.FailureReason);
            }
            // Success always returns null; a failure throws instead.
            return null;
        }

        /// <inheritdoc cref="ITeamServer.IsEmpty" />
        public bool IsEmpty
        {
            get
            {
                // Short-circuits: when the library does not exist, HasRuleDocuments is never
                // called, so a missing library costs one remote call.
                return !DoesTeamServerExist || !HasRuleDocuments;
            }
        }

        /// <inheritdoc cref="ITeamServer.DoesTeamServerExist" />
        public bool DoesTeamServerExist
        {
            get
            {
                // Only a SOAP fault whose message names a missing web becomes false; any other
                // fault, or a failed result, reaches the caller.
                bool result;
                try
                {
                    IAsyncResult iaResult = _webService.BeginIsValid(_docLibName, null, null);
                    WaitForWebService(iaResult);
                    BoolFallible fallible = _webService.EndIsValid(iaResult);
                    if (fallible.HasSucceeded)
                    {
                        result = fallible.Value;
                    }
                    else
                    {
                        throw new TeamServerException(fallible.FailureReason);
                    }
                }
                catch (SoapException e)
                {
                    if (e.Message.IndexOf(_noWebErrorMessagePart) != -1)
                    {
                        result = false;
                    }
                    else throw;
                }
                return result;
            }
        }

        /// <inheritdoc cref="ITeamServer.Name" />
        public string Name
        {
            get
            {
                return GetName(_siteUrl, _docLibName);
            }
        }

        #endregion

        #region static methods

        private static string GetName(Uri siteUrl, string docLibName)
        {
            // Same joining rule as RootPath, but with no trailing separator and lowercased with
            // the invariant culture, so names that differ only in case compare equal.
            var site = siteUrl.AbsoluteUri;
            if (site[site.Length - 1] != _uriSeparatorChar)
                site += _uriSeparator;
            // For example, a site ending in "Site" with library "Rules" gives a name ending in
            // "site/rules".
            return (site + docLibName).ToLower(CultureInfo.InvariantCulture);
        }

        public static string GetName(string site, string docLibName)
        {
            try
            {
                // A null or empty site skips the conversion and returns the empty string.
                if (!String.IsNullOrEmpty(site))
                {
                    return GetName(new Uri(WindowsSharePointServicesDriverFactory.GetActualUri(site)), docLibName);
                }
            }
            catch
            {
                // ignored
            }
            // Reached for an empty site and for any exception from GetActualUri or from
            // constructing the Uri, so bad input gives an empty name and never throws.
            return String.Empty;
        }

        #endregion

        private bool AreSameDocuments(IEnumerable<RuleArtifactContainerDescriptor> descriptors)
        {
            // Counts are compared first because Except compares sets. Without the count check, a
            // shorter list holding every locked descriptor, or a longer list with extra ones,
            // would be treated differently.
            if (descriptors.Count() != _descriptors.Count)
            {
                return false;
            }
            // True when every descriptor tracked since Lock also appears in the given list;
            // together with the equal count, the two lists are then treated as the same documents.
            return !_descriptors.Except(descriptors).Any();
        }

        private void CancelLock(
            Notification notification,
            ICollection<RuleArtifactContainerDescriptor> descriptors,
            BeginCancelAction beginAction,
            EndCancelAction endAction)
        {
            // A null or empty array means nothing was locked or nothing matches, and the method
            // returns without a remote call.
            RuleArtifactDocumentWSDescriptor[] wsDescriptors = GetDocumentWSDescriptorArray(descriptors);
            if (wsDescriptors == null || wsDescriptors.Length == 0)
                return;
            string nextStep = TeamServerSynchronizationResources.GetString(
                "WindowsSharePointServicesDriver.UnlockProgression");
            // Progress advances by the number of descriptors passed in, since one remote call
            // handles all of them.
            notification.Progressing(descriptors.Count, nextStep);
            // The delegates decide whether this call unlocks or rolls back; the waiting and
            // failure handling are the same for both.
            IAsyncResult iaResult = beginAction(_docLibName, wsDescriptors, null, null);
            WaitForWebService(iaResult, notification, nextStep);
            Fallible fallible = endAction(iaResult);
            if (!fallible.HasSucceeded)
            {
                throw new TeamServerException(fallible.FailureReason);
            }
        }

        private RuleArtifactDocumentWrapper ConvertToRuleDocumentWrapper(
            RuleArtifactContainer container,
            CultureInfo currentCulture)
        {
            // Stays null for a container with no server descriptor, such as one that has not been
            // added yet; in that case Save gets no stored copy to work from.
            MemoryStream cachedStrm = null;
            RuleArtifactDocumentWSDescriptor ruleArtifactDocumentWsDescriptor;
            // When the document already exists, its current stored bytes are downloaded and given
            // to Save as the cached stream.
            if (_descriptorToWSMap.TryGetValue(container.Descriptor, out ruleArtifactDocumentWsDescriptor)
                && ruleArtifactDocumentWsDescriptor != null)
            {
                IAsyncResult iaResult =
                    _webService.BeginGetRuleArtifactDocument(_docLibName, ruleArtifactDocumentWsDescriptor, null, null);
                WaitForWebService(iaResult);
                RuleArtifactDocumentWrapperFallible fallible =
                    _webService.EndGetRuleArtifactDocument(iaResult);
                if (!fallible.HasSucceeded)
                {
                    throw new TeamServerException(fallible.FailureReason);
                }

                RuleArtifactDocumentWrapper wrapper = fallible.RuleArtifactDocumentWrapper;
                cachedStrm = new MemoryStream(wrapper.Data);
            }
            RuleArtifactDocumentWrapper result;
            try
            {
                // The try block covers only the save and wrapper building; a failed download above
                // throws its own TeamServerException without being wrapped again.
                result = new RuleArtifactDocumentWrapper();
                using (MemoryStream content = new MemoryStream())
                {
                    ((RuleArtifactDocument)container).Save(cachedStrm, content, currentCulture);
                    result.Data = content.ToArray();
                }

                // An existing server descriptor is reused so the server updates the same entry. A
                // new document gets a descriptor built from its library-relative folder, its name
                // and its type name.
                result.Descriptor = ruleArtifactDocumentWsDescriptor ??
                                    new RuleArtifactDocumentWSDescriptor()
                                    {
                                        Folder = GetFolderPath(container),
                                        Name = container.Name,
                                        Type = container.Descriptor.Type.ToString()
                                    };
                // The library keeps the language sent with the document, and Lock gives it back as
                // the container's publishing language, which a publish compares with its own.
                result.Descriptor.PublishingLanguage = container.Descriptor.PublishingLanguage;
                return result;

            }
            catch (Exception e)
            {
                // Every save error, including a container that is not a RuleArtifactDocument, is
                // rethrown as a TeamServerException naming the container's full name and the
                // original message.
                throw new TeamServerException(System.String.Format(
                    TeamServerSynchronizationResources.GetString(@"FileSystemDriver.SaveExceptionMessage"),
                    container.FullName, e.Message));
            }
        }

        private string GetFolderPath(RuleArtifactContainer container)
        {
            // The container's folder is absolute; the library root is removed from it so the
            // server receives a path relative to the library.
            string result = container.Folder;
            // Uses SubstringBeforeLast on RootPath with "/" as the separator, to get the root that
            // the container folder is checked against.
            string root = RootPath.SubstringBeforeLast(@"/");

            // The comparison uses the current culture and is case-sensitive; a folder that does
            // not start with the root is sent unchanged.
            if (result.StartsWith(root))
            {
                result = result.Substring(root.Length);
                if (result.StartsWith(@"/"))
                    result = result.Substring(@"/".Length);
            }
            return result;
        }

        /// <summary>
        /// Sets the endpoint to the site URL, one separator, and the service file under the site.
        /// </summary>
        private void CreateWebService(ICredentials credentials)
        {
            _webService = new ILOGRulesTeamServerWebService.ILOGRulesTeamServerWebService();
            string url = _siteUrl.AbsoluteUri;
            // Uses the same separator rule as RootPath and GetName, so the service path is joined
            // to the site without a doubled slash.
            if (url[url.Length - 1] != _uriSeparatorChar)
                url += _uriSeparator;
            url += _webServiceFile;
            _webService.Url = url;

            // With no credentials passed, the process's default credentials are used.
            _webService.Credentials = credentials ?? CredentialCache.DefaultCredentials;
        }

        /// <summary>
        /// Asks the server whether the library holds any rule documents. A missing site becomes
        /// false; other faults and failed results throw.
        /// </summary>
        private bool HasRuleDocuments
        {
            get
            {
                bool result;
                try
                {
                    IAsyncResult iaResult = _webService.BeginHasRuleDocuments(_docLibName, null, null);
                    WaitForWebService(iaResult);
                    BoolFallible fallible = _webService.EndHasRuleDocuments(iaResult);
                    if (fallible.HasSucceeded)
                    {
                        result = fallible.Value;
                    }
                    else
                    {
                        throw new TeamServerException(fallible.FailureReason);
                    }
                }
                catch (SoapException e)
                {
                    if (e.Message.IndexOf(_noWebErrorMessagePart) != -1)
                    {
                        result = false;
                    }
                    else throw;
                }
                return result;
            }
        }

        /// <summary>
        /// False only after Dispose has released the web service proxy.
        /// </summary>
        internal bool IsValid
        {
            get { return !(_webService == null); }
        }

        private RuleArtifactDocumentWSDescriptor[] GetDocumentWSDescriptorArray(
            IEnumerable<RuleArtifactContainer> containers)
        {
            return GetDocumentWSDescriptorArray(containers.Select(container => container.Descriptor));
        }

        /// <summary>
        /// The array order follows the order of the given descriptors, except when the locked array
        /// saved by Lock is reused as it is.
        /// </summary>
        private RuleArtifactDocumentWSDescriptor[] GetDocumentWSDescriptorArray(
            IEnumerable<RuleArtifactContainerDescriptor> descriptors)
        {
            RuleArtifactDocumentWSDescriptor[] result = null;
            // Reuses the array exactly as Lock received it from the server, with no lookups.
            if (AreSameDocuments(descriptors))
            {
                result = _wsDescriptors;
            }
            else if (_descriptorToWSMap.Count != 0)
            {
                // Looks up each descriptor in the map. This branch runs only when the map has
                // entries; with an empty map the method returns null.
                result = descriptors
                    .Select(descriptor => _descriptorToWSMap[descriptor])
                    .ToArray();
            }

            return result;
        }

        /// <summary>
        /// Keeps ExcelDocument, and maps every other type to WordDocument.
        /// </summary>
        private static RuleArtifactContainerType ConvertType(RuleArtifactContainerType type)
        {
            return (type == RuleArtifactContainerType.ExcelDocument)
                ? RuleArtifactContainerType.ExcelDocument : RuleArtifactContainerType.WordDocument;
        }

        /// <summary>
        /// Fills the container descriptor's artifact list from the server in pages of 10000.
        /// </summary>
        private void StoreRuleArtifactDescriptors(RuleArtifactContainerDescriptor descriptor,
            RuleArtifactDocumentWSDescriptor desc)
        {
            int documentNum;
            int start = 0;
            // Keeps requesting pages while each one comes back full. For example, 25000 artifacts
            // take pages starting at 0, 10000 and 20000, holding 10000, 10000 and 5000 items, and
            // the loop stops after the third.
            do
            {
                // The start offset moves forward by the number of items received, so no page is
                // requested twice.
                IAsyncResult iaResult =
                    _webService.BeginGetRuleArtifactWSDescriptors(_docLibName, desc, start, 10000, null, null);
                WaitForWebService(iaResult);
                RuleArtifactWSDescriptorArrayFallible fallible =
                    _webService.EndGetRuleArtifactWSDescriptors(iaResult);
                if (!fallible.HasSucceeded)
                {
                    throw new TeamServerException(fallible.FailureReason);
                }
                // A count of exactly 10000 triggers one more request; an empty page then ends the
                // loop.
                documentNum = fallible.Descriptors.Length;
                for (int i = 0; i < documentNum; ++i)
                {
                    RuleArtifactWSDescriptor artifactDescriptor = fallible.Descriptors[i];
                    RuleArtifactDescriptor ruleArtifEscriptor =
                        new RuleArtifactDescriptor(
                            artifactDescriptor.Uuid,
                            artifactDescriptor.Name,
                            artifactDescriptor.Package,
                            descriptor,
                            RuleArtifactType.FromKnownNamespace(artifactDescriptor.Type))
                        {
                            Signature = artifactDescriptor.Signature
                        };
                    descriptor.RuleArtifactDescriptors.Add(ruleArtifEscriptor);
                }
                // Moves the offset forward by the number of artifacts just added.
                start += documentNum;
            }
            while (documentNum == 10000);
        }

        /// <summary>
        /// Ten patterns of one to ten dots, used to animate the progress message while a remote
        /// call is running.
        /// </summary>
        private readonly static string[] WaitingPatterns = new[]
         {
              ".", "..", "...", "....", ".....", "......", ".......", "........", ".........", ".........."
         };

        /// <summary>
        /// Blocks the calling thread until the call finishes, showing a message with a growing row
        /// of dots but never moving the progress count forward.
        /// </summary>
        private static void WaitForWebService(IAsyncResult iaResult, Notification notification, string progressionMessage)
        {
            // i counts polls; i / _maxCount picks the pattern, so each dot count lasts ten polls.
            int i = 0;
            // Dots go just before the first line break, so a message of several lines keeps them
            // on its first line.
            int pos = progressionMessage.IndexOf(Environment.NewLine);
            if (pos == -1)
                pos = progressionMessage.Length;
            while (!iaResult.IsCompleted)
            {
                // For example, i = 37 picks index 3, so four dots are shown.
                string nextStep = progressionMessage.Insert(pos, WaitingPatterns[i / _maxCount]);
                notification.Progressing(0, nextStep);
                i++;
                // When i reaches 100, the index would be 10, past the last pattern, so i is reset
                // and the animation starts again at one dot.
                if (i / _maxCount >= _maxCount)
                {
                    i = 0;
                }
                // Sleeps 10 ms per poll, so each dot count shows for about 100 ms and a full cycle
                // takes about one second.
                Thread.Sleep(_maxCount);
            }
        }

        /// <summary>
        /// Polls every 10 ms without any notification, for calls that report no progress.
        /// </summary>
        private static void WaitForWebService(IAsyncResult iaResult)
        {
            while (!iaResult.IsCompleted)
            {
                Thread.Sleep(_maxCount);
            }
        }

        #region IDisposable Members

        /// <inheritdoc href="IDisposable.Dispose" />
        public void Dispose()
        {
            // The null check makes a second Dispose do nothing.
            if (_webService != null)
            {
                _webService.Dispose();
                // Clearing the field makes IsValid false; any remote member used after this point
                // has no proxy to call.
                _webService = null;
            }
        }

        #endregion
    }
}
