/*
 * Keeps the in-memory view of rule artifacts grouped into containers and queues container changes
 * for a repository driver. BeginTransaction locks containers and loads their descriptors from the
 * driver. Add, Update, Remove and Duplicate then resolve each artifact's container through
 * GetAssociatedContainer, which reuses a loaded or new container or asks the driver or the
 * new-artifact policy for one. The touched containers are recorded in the modified or new lists.
 * EndTransaction unlocks the untouched containers and either sends the new and modified ones to
 * the driver or rolls them back. The file-based subclass computes signatures from artifact content
 * and the model strings it was built with.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using System.ComponentModel;
using ILOG.Rules.BusinessModel;
using ILOG.Rules.Parser;
using ILOG.Rules.Model;

namespace ILOG.Rules.TeamServer.Synchronization
{
    /// <summary>
    /// Abstract class that defines the common interface for all artifact managers provided by DTR.
    /// </summary>
    public abstract class RuleArtifactContainerManager
    {
        #region Constructors

        [CLSCompliant(false)]
        protected RuleArtifactContainerManager(IRepositoryDriver driver, INewArtifactPolicy policy) {
            // The three container lists start empty and stay the same instances for the manager's
            // life; only the descriptor list is replaced, by BeginTransaction.
            _driver = driver;
            _containerDescriptors = new List<RuleArtifactContainerDescriptor>();
            _loadedContainers = new List<RuleArtifactContainer>();
            _modifiedContainers = new List<RuleArtifactContainer>();
            _newContainers = new List<RuleArtifactContainer>();
            _newArtifactPolicy = policy;
        }

        #endregion

        #region IRuleArtifactManager members

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void Add(
            Notification notification,
            IEnumerable<RuleArtifact> artifacts,
            Action<Notification, string> updateStatus) {
            // Each artifact is handled on its own: container lookup, registration, insertion, then
            // status callback and notification, so callers see progress per artifact.
            foreach (RuleArtifact artifact in artifacts) {
                // Add an rule artifact into an existing container. A new one is created if needed.
                RuleArtifactContainer container = GetAssociatedContainer(artifact.Descriptor);

                // Set container Descriptor in RuleArtifact 
                RuleArtifactContainerDescriptor container_Descriptor = container.Descriptor;
                // The artifact records the resolved container, which may be one the policy has
                // just created, so later lookups find it without asking the policy again.
                artifact.ContainerDescriptor = container_Descriptor;

                // A descriptor for a newly created container is not in the locked list yet; adding
                // it here lets GetSignature's search reach this container's artifacts.
                if (!ContainerDescriptors.Contains(container_Descriptor))
                    ContainerDescriptors.Add(container_Descriptor);

                container.AddElement(artifact);

                // New containers are skipped by UpdateModifiedContainers, so a created container
                // is sent once through the driver's Add and not also through Update.
                UpdateModifiedContainers(container);

                // Status
                updateStatus(notification, artifact.Descriptor.Id);

                // Inform caller about the operation.
                notification.Message(Notification.MessageLevel.Action,
                    String.Format(CultureInfo.CurrentCulture, Process.CopyAction,
                    artifact.FullName, container_Descriptor.FullName));
                // The progress value passed is always 0 here; only the message text tells the
                // caller which artifact is being handled.
                notification.Progressing(0, String.Format(CultureInfo.CurrentCulture,
                    Process.CopyProgression, artifact.Name));
            }
        }

        /// <summary>
        /// Begin a transaction for important operations.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void BeginTransaction(Notification notification) {
            // Fills the container descriptors list with the driver ones.
            _containerDescriptors = _driver.Lock(notification);
            // EndTransaction does nothing unless this flag is set, so a transaction must begin
            // here before its changes can be committed or rolled back.
            _inTransaction = true;
        }

        /// <summary>
        /// Indicate if a converter is available for document publishing.
        /// </summary>
        public bool CanPublish
        {
            get { return RepositoryDriver.CanPublish; }
        }

        /// <summary>
        /// End a transaction to release locks.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void EndTransaction(
            Notification notification,
            bool commitModifications,
            CultureInfo currentCulture){
            // Without a prior BeginTransaction this is a no-op: nothing is unlocked, committed or
            // rolled back.
            if (!_inTransaction)
                return;

            // When nothing was modified, every locked descriptor is handed to Unlock here.
            if (_modifiedContainers.Count == 0)
                _driver.Unlock(notification, _containerDescriptors);

            List<RuleArtifactContainerDescriptor> unlockList = new List<RuleArtifactContainerDescriptor>();

            // Only containers with no pending change are released now; modified ones stay locked
            // until the commit or rollback below.
            foreach(RuleArtifactContainerDescriptor container in _containerDescriptors)
                if (!RuleArtifactContainer.Contains(_modifiedContainers,container))
                    unlockList.Add(container);

            _driver.Unlock(notification, unlockList);
            // On commit, containers created during the transaction go through the driver's Add,
            // and modified ones through Update and then Commit.
            if (commitModifications) {
                if (_newContainers.Count != 0)
                    _driver.Add(notification, _newContainers, currentCulture);
                if (_modifiedContainers.Count != 0) {
                    _driver.Update(notification, _modifiedContainers, currentCulture);
                    _driver.Commit(notification, _modifiedContainers);
                }
            } else
                _driver.Rollback(notification,
                    RuleArtifactContainerDescriptor.CreateList(_modifiedContainers),
                    RuleArtifactContainerDescriptor.CreateList(_newContainers));

            // The flag is cleared even though the container lists keep their entries.
            _inTransaction = false;
        }

        /// <summary>
        /// Get the signature of an artifact defined by its uid.
        /// If the corresponding artifact is not found, this function returns null.
        /// </summary>
        public string GetSignature(string uid) {
            // Three reserved ids route to the template methods that sign the business model,
            // ruleset parameters and user schemas; any other value is looked up among artifact
            // descriptors.
            switch (uid) {
                case "BusinessObjectModel":
                    return GetBomSignature();
                case "RulesetParameters":
                    return GetRulesetParametersSignature();
                case "UserSchemas":
                    return GetUserSchemasSignature();
                default:
                    // Flattens every container's artifact descriptors and takes the first whose Id
                    // matches ordinally (case-sensitive); an id that matches nothing yields null.
                    RuleArtifactDescriptor descriptor =
                        ContainerDescriptors.SelectMany(contDesc => contDesc.RuleArtifactDescriptors, (contDesc, d) => new { contDesc, d })
                        .Where(d => String.CompareOrdinal(d.d.Id, uid) == 0)
                        .Select(d => d.d).FirstOrDefault();
                    return (descriptor != null) ? GetSignature(descriptor) : null;
            }
        }
        /// <summary>
        /// The base version returns the signature stored on the descriptor; the file manager
        /// overrides it to hash the artifact's XML content.
        /// </summary>
        public virtual string GetSignature(RuleArtifactDescriptor descriptor) {
            return descriptor.Signature;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public RuleArtifact GetRuleArtifact(RuleArtifactDescriptor descriptor) {
            _ = descriptor.ContainerDescriptor;

            // If the descriptor has no container yet, this lookup can create one through the
            // policy and add it to the new containers.
            RuleArtifactContainer container = GetAssociatedContainer(descriptor);

            return container.Find(descriptor.Uuid);
        }

        /// <summary>
        /// Try to retrieve multiple RAs (ilrs).
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IEnumerable<RuleArtifact> GetRuleArtifacts(
            Notification notification,
            IEnumerable<RuleArtifactDescriptor> descriptors) {
            // Results keep the order of the input descriptors, one entry per descriptor, holding
            // whatever the container's Find returns.
            List<RuleArtifact> artifacts = new List<RuleArtifact>();

            foreach(RuleArtifactDescriptor descriptor in descriptors) {
                _ = descriptor.ContainerDescriptor; 
                
                RuleArtifactContainer container = GetAssociatedContainer(descriptor);
                RuleArtifact retrieved = container.Find(descriptor.Uuid);
                
                artifacts.Add(retrieved);
            }
            return artifacts;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public RuleArtifactContainerDescriptor GetRuleArtifactContainerDescriptor(RuleArtifactDescriptor descriptor) {
            return GetAssociatedContainer(descriptor).Descriptor;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IEnumerable<RuleArtifactDescriptor> GetRuleArtifactDescriptors(Notification notification, Guid[] filteredIdentifiers) {
            // Descriptors come from both the locked containers and the containers created during
            // this session, so new artifacts are listed too. Distinct removes a descriptor that
            // would appear twice.
            return
                _containerDescriptors.Union(from container in _newContainers select container.Descriptor)
                .SelectMany(containerDescriptor => containerDescriptor.RuleArtifactDescriptors, (containerDescriptor, descriptor) => new {containerDescriptor, descriptor})
                .Where(d => Keep(d.descriptor, filteredIdentifiers))
                .Select(d => d.descriptor)
                .Distinct();
        }

        public CultureInfo Language { get; set; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void Remove(
            Notification notification,
            IEnumerable<RuleArtifactDescriptor> descriptors,
            Action<Notification, string> removeStatus)
        {
            // The container is resolved from the descriptor before removal, and the container is
            // then recorded as modified unless it was created in this session.
            foreach (RuleArtifactDescriptor descriptor in descriptors) {
                RuleArtifactContainerDescriptor containerDescriptor = descriptor.ContainerDescriptor;
                RuleArtifactContainer container = GetAssociatedContainer(descriptor);

                container.RemoveElement( descriptor );
                
                UpdateModifiedContainers(container);

                // Status
                removeStatus(notification, descriptor.Id);

                // Inform caller about the operation.
                notification.Message(Notification.MessageLevel.Action,
                    String.Format(CultureInfo.CurrentCulture, Process.RemoveAction,
                    descriptor.FullName, containerDescriptor.FullName));
                notification.Progressing(0, String.Format(CultureInfo.CurrentCulture,
                    Process.RemoveProgression, descriptor.Name));
            }
        }

        /// <summary>
        /// Get the associated IRepository driver. The driver cannot be null in this class.
        /// </summary>
        public IRepositoryDriver RepositoryDriver
        {
            get { return _driver; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void Update(
            Notification notification,
            IEnumerable<Pair<RuleArtifactDescriptor, RuleArtifact>> pairs,
            Action<Notification, string> updateStatus)
        {
            // Each pair holds the old descriptor and the new artifact. The container comes from
            // the old descriptor, while the notification names the new artifact's container.
            foreach (Pair<RuleArtifactDescriptor, RuleArtifact> pair in pairs) {
                RuleArtifact artifact = pair.Second;
                RuleArtifactContainerDescriptor containerDescriptor = artifact.ContainerDescriptor;
                RuleArtifactDescriptor oldDescriptor = pair.First;
                RuleArtifactContainer container = GetAssociatedContainer(oldDescriptor);

                container.UpdateElement(artifact, oldDescriptor);
                
                UpdateModifiedContainers(container);

                // Status
                updateStatus(notification, oldDescriptor.Id);

                // Inform caller about the operation.
                notification.Message(Notification.MessageLevel.Action,
                    String.Format(CultureInfo.CurrentCulture, Process.UpdateAction,
                    oldDescriptor.FullName, containerDescriptor.FullName));
                notification.Progressing(0, String.Format(CultureInfo.CurrentCulture,
                    Process.UpdateProgression, oldDescriptor.Name));
            }
        }

        #endregion

        #region Other public members

        /// <summary>
        /// The language name is parsed by CultureInfo.GetCultureInfo, so an unknown name throws and
        /// Language keeps its previous value.
        /// </summary>
        public virtual void UpdateSynchronizationLanguage(string language) {
            Language = CultureInfo.GetCultureInfo(language);
        }

        public string ProjectName { get; set; }

        public string ProjectUid { get; set; }

        #endregion

        #region Protected members

        /// <summary>
        /// A null filter keeps every descriptor, while an empty array keeps none; otherwise a
        /// descriptor is kept when its Uuid equals one of the identifiers, found by a linear scan.
        /// </summary>
        static private bool Keep(RuleArtifactDescriptor desc, Guid[] identifiers)
        {
            if (identifiers == null)
                return true;
            for (int i = 0; i < identifiers.Length; i++)
                if (identifiers[i] == desc.Uuid)
                    return true;
            return false;
        }

        /// <summary>
        /// Return the container associated with a RuleArtifactDescriptor.
        /// Create a new empty one if needed with the help of its NewArtifactPolicy.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected RuleArtifactContainer GetAssociatedContainer(RuleArtifactDescriptor descriptor) {
            // A descriptor without a container is treated as a new artifact: the policy chooses
            // its container, and the result must then pass the constraint check in the overload
            // below.
            RuleArtifactContainerDescriptor referenceDescriptor;
            bool mustConstrain;

            // The container descriptor is null : this should be a new RA.
            if (descriptor.ContainerDescriptor == null) {
                referenceDescriptor = _newArtifactPolicy.ComputeArtifactContainerDescriptor(descriptor, _driver);
                mustConstrain = true;
            } else {
                referenceDescriptor = descriptor.ContainerDescriptor;
                mustConstrain = false;
            }

            return GetAssociatedContainer(referenceDescriptor, mustConstrain);
        }

        /// <summary>
        /// Return the container associated with a RuleArtifactContainerDescriptor.
        /// Create a new empty one if needed with the help of its NewArtifactPolicy.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected RuleArtifactContainer GetAssociatedContainer(RuleArtifactContainerDescriptor referenceDescriptor,
            bool mustConstrain)
        {
            RuleArtifactContainer container = null;

            // The reference is swapped for the locked descriptor with the same FullName when one
            // exists, so lookups and later driver calls use the driver's instance.
            RuleArtifactContainerDescriptor container_Descriptor =
                RuleArtifactContainerDescriptor.Get(_containerDescriptors,referenceDescriptor.FullName) ?? 
                referenceDescriptor;

            // Lookup order is: loaded containers, then containers created this session, then
            // GetRuleArtifactContainer (loaded again or the driver), and finally a new container
            // from the policy.
            while (container == null) {
                container = RuleArtifactContainer.Get(_loadedContainers, container_Descriptor.FullName);
                if (container == null && _newContainers.Count != 0)
                    container = RuleArtifactContainer.Get(_newContainers, container_Descriptor.FullName);
                bool isNew = false;
                if (container == null) {
                    container = GetRuleArtifactContainer(container_Descriptor);
                    if (container == null) {
                        container = _newArtifactPolicy.CreateNewArtifactContainer(container_Descriptor, this);
                        _newContainers.Add(container);
                        isNew = true;
                    }
                    else {
                        _loadedContainers.Add(container);
                    }
                }

                // A constrained lookup may redirect to another container: when the constrained
                // descriptor differs from the found container's descriptor, the loop runs again
                // with it. For example, if the constraint maps container A to B, A is loaded and
                // then dropped, and B is searched next. Containers just created by the policy are
                // never redirected.
                if (mustConstrain && !isNew) {
                    container_Descriptor = GetConstrainedContainerDescriptor(container.Descriptor);
                    if (container_Descriptor != container.Descriptor) {
                        container = null;
                    }
                }
            }
            return container;
        }

        /// <summary>
        /// Returns the container of a descriptor: get it from inner list or from the repository driver
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected RuleArtifactContainer GetRuleArtifactContainer(RuleArtifactContainerDescriptor descriptor) {
            // A container already in the loaded list is reused; otherwise the driver is asked, and
            // a null answer makes the caller create one.
            RuleArtifactContainer container = RuleArtifactContainer.Contains(_loadedContainers, descriptor) ? 
                RuleArtifactContainer.Get(_loadedContainers, descriptor.FullName) : 
                _driver.GetRuleArtifactContainer(descriptor);
            return container;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal List<RuleArtifactContainerDescriptor> ContainerDescriptors {
            get { return _containerDescriptors; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected List<RuleArtifactContainer> ModifiedContainers {
            get { return _modifiedContainers; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected List<RuleArtifactContainer> NewContainers {
            get { return _newContainers; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int NewVersion
        {
            get { return _newVersion; }
            set { _newVersion = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected void UpdateModifiedContainers(RuleArtifactContainer container) {
            // A container is listed at most once, and a container created in this session is never
            // listed, because EndTransaction adds new containers separately from updating modified
            // ones.
            if (!_newContainers.Contains(container) && !_modifiedContainers.Contains(container)) {
                _modifiedContainers.Add(container);
            }
        }

        /// <summary>
        /// Allow to constrain a container descriptor in specific context.
        /// For instance associate all Brl and Rules containers to 2 containers in document mode.
        /// </summary>
        protected virtual RuleArtifactContainerDescriptor GetConstrainedContainerDescriptor(RuleArtifactContainerDescriptor contDesc)
        {
            // The base class applies no constraint, so the loop in GetAssociatedContainer ends
            // after its first pass.
            return contDesc;
        }
        #endregion

        #region Template methods

        public abstract string GetBomSignature();

        public abstract string GetRulesetParametersSignature();

        public abstract string GetUserSchemasSignature();

        #endregion

        #region Members

        /// <summary>
        /// Replaced by BeginTransaction with the list the driver returns from Lock; Add appends
        /// descriptors of containers created afterwards.
        /// </summary>
        private List<RuleArtifactContainerDescriptor> _containerDescriptors;
        private readonly IRepositoryDriver _driver;
        private bool _inTransaction;
        private readonly List<RuleArtifactContainer> _loadedContainers;
        private readonly List<RuleArtifactContainer> _modifiedContainers;
        private readonly INewArtifactPolicy _newArtifactPolicy;
        private readonly List<RuleArtifactContainer> _newContainers;
        /// <summary>
        /// Set from the status manager in GetArtifactStatusManager and stamped on duplicated
        /// artifacts as their synchronized version.
        /// </summary>
        private int _newVersion;

        #endregion

        #region public properties
        public INewArtifactPolicy NewArtifactPolicy
        {
            get
            {
                return _newArtifactPolicy;
            }
        }
        #endregion
    }

    #region RuleArtifactFileManager class

    /// <summary>
    /// Dedicated RuleArtifactManager for manipulating RuleArtifact Files on Disk.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RuleArtifactFileManager : RuleArtifactContainerManager, IRuleArtifactManager, IVisualStudioRuleArtifactFileManager
    {
        #region Constructors
        [CLSCompliant(false)]
        public RuleArtifactFileManager(IRepositoryDriver driver, INewArtifactPolicy policy, BomModel businessModel, string ruleSetParameters, string userSchemas)
            : base(driver, policy) {
              _bom = businessModel;
              _ruleSetParameters = ruleSetParameters;
              _userSchemas = userSchemas;
        }
         #endregion

         #region TS Part
         [CLSCompliant(false)]
         public BomModel BusinessObjectModel { get { return _bom; }}

        public override string GetBomSignature()
        {
            // The business model is serialized to text first, so the signature changes whenever
            // its string form changes.
            string bomString = BomUtilities.ModelToString(_bom);
            return SignatureUtility.ComputeSignature(bomString);
        }

        public override string GetRulesetParametersSignature()
        {
            // A null or empty parameters string has no signature (null); any other string is
            // hashed as given.
            return string.IsNullOrEmpty(_ruleSetParameters) ? null : SignatureUtility.ComputeSignature(_ruleSetParameters);
        }

        public override string GetSignature(RuleArtifactDescriptor descriptor)
        {
            RuleArtifact artifact = GetRuleArtifact(descriptor);
            // The signature is computed from the artifact's current XML, not from the descriptor's
            // stored Signature.
            return SignatureUtility.ComputeSignature(artifact.Content.OuterXml);
        }

        public override string GetUserSchemasSignature()
        {
            return string.IsNullOrEmpty(_userSchemas) ? null : SignatureUtility.ComputeSignature(_userSchemas);
        }

        public void InitializeUserSchemas(Notification notification, string userSchemasDescriptor) {
            // Always throws NotSupportedException.
            throw new NotSupportedException();
        }

        public void Duplicate(Notification notification,
            IEnumerable<Pair<RuleArtifactDescriptor, RuleArtifact>> pairs,
            Action<Notification, string> updateStatus) {
            foreach (var pair in pairs) {
                RuleArtifactDescriptor descriptor = pair.First;
                RuleArtifact fromArtifact = pair.Second;
                // The cast requires the resolved container to be a RuleArtifactStore; any other
                // container type throws InvalidCastException.
                RuleArtifactStore container = (RuleArtifactStore)GetAssociatedContainer(descriptor);
                RuleArtifact target = container.Duplicate(descriptor, fromArtifact.Content);

                // Recording the container as modified lets EndTransaction send the copy to the
                // driver, unless the container is new and goes through Add.
                UpdateModifiedContainers(container);

                ((RuleArtifactContainer)container).SetSynchronizedStatus(fromArtifact.Descriptor,NewVersion);
                ((RuleArtifactContainer)container).SetSynchronizedStatus(target.Descriptor, NewVersion);

                // Status
                updateStatus(notification, fromArtifact.Descriptor.Id);

                // Inform caller about the operation.
                notification.Message(Notification.MessageLevel.Action,
                    String.Format(CultureInfo.CurrentCulture, Process.DuplicateAction,
                        fromArtifact.FullName, target.FullName));
                notification.Progressing(0, String.Format(CultureInfo.CurrentCulture,
                    Process.DuplicateProgression, fromArtifact.Name));
            }
        }

        public SynchronizationStatusManager.Properties SpecificSynchronizationProperties
        {
            // A fresh, default Properties instance is returned on each access, so changes to it
            // are not kept.
            get { return new SynchronizationStatusManager.Properties(); }
        }

        public IArtifactStatusManager GetArtifactStatusManager(
            Notification notification,
            string statusFile,
            string teamServerName,
            string publishingLanguage,
            string queryFile,
            IRuleArtifactManager serverManager,
            bool isFirstPublish) {

            // The manager passes itself as the local side, together with the server-side manager,
            // and then copies the status manager's NewVersion for later stamping.
            StandardArtifactStatusManager manager = new StandardArtifactStatusManager( notification,
                statusFile, 
                teamServerName,
                publishingLanguage, 
                queryFile , 
                this,
                serverManager,
                isFirstPublish);

            NewVersion = manager.NewVersion;
            return manager;
        }
        #endregion
        
        #region RuleSet parameters
        public string RuleSetParameters { get { return _ruleSetParameters; } }

        [CLSCompliant(false)]
        public bool UpdateBusinessModel(Notification notification, BomModel businessModel, IArtifactStatusManager statusManager)
        {
            // Always throws NotSupportedException.
            throw new NotSupportedException();
        }

        public bool UpdateRuleSetParameters(Notification notification, string rulesetParameters, IArtifactStatusManager statusManager)
        {
            // Always throws NotSupportedException.
            throw new NotSupportedException();
        }

        public bool UpdateUserSchemas(Notification notification, string userSchemas, IArtifactStatusManager statusManager)
        {
            // Always throws NotSupportedException.
            throw new NotSupportedException();
        }

        public string UserSchemas
        {
            get { return _userSchemas; }
        }

        public bool IsEmpty { get { return false; } }

        RuleModel _conversionRuleModel;
        public RuleModel ConversionRuleModel {
            get {
                // Built once, on first access, from the ruleset parameters passed to the
                // constructor; later accesses return the same model.
                if (_conversionRuleModel == null) {
                    _conversionRuleModel = new RuleModel();
                    RuleArtifactDocument.InitRuleSetParameters(_conversionRuleModel, _ruleSetParameters);
                }
                return _conversionRuleModel;
            }
        }

        RuleParser _parser;
        public RuleParser GetParser(BomModel model) {
            // The first call fixes the parser: later calls return it even when passed another
            // model, and later changes to Language do not affect it.
            if (_parser == null) {
                _parser = RuleParser.Create(model, ConversionRuleModel, Language);
            }
            return _parser;
        }

        #endregion
        
        readonly BomModel _bom;
        readonly string _ruleSetParameters;
        readonly string _userSchemas;
    }
    #endregion
}
