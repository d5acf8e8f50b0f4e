using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using ILOG.Rules.BusinessModel;

namespace ILOG.Rules.TeamServer.Synchronization {
    /// <summary>
    /// This manager supports Word or Excel documents, either individually or bundled by package or root package.
    /// </summary>
    /// <remarks>
    /// <para>This class is <see langword="public"/>, but is not intended to be used directly in code.<br/>
    /// Do not use it.</para>
    /// </remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RuleArtifactDocumentManager : RuleArtifactContainerManager, IRuleArtifactManager {
        #region Special properties for serialization

        /// <summary>
        /// The location where package and root package documents are generated.
        /// </summary>
        internal const string PolicyProperty = "Policy";
        /// <summary>
        /// The maximum number of artifacts in an Excel document.
        /// </summary>
        internal const string ExcelMaximumProperty = "ExcelMaximum";
        /// <summary>
        /// The maximum number of artifacts in a Word document.
        /// </summary>
        internal const string WordMaximumProperty = "WordMaximum";

        #endregion

        /// <summary>
        /// Updates to the business model, ruleset parameters and user schemas are queued here. They
        /// are only written into documents when the transaction ends. The cached values below are
        /// read lazily from the first loaded document until a setter or an update call replaces
        /// them.
        /// </summary>
        private readonly List<DelayedParameters> _delayedUpdates;
        private BomModel _bom;
        private string _ruleSetParameters;
        private string _userSchemas;

        /// <summary>
        /// Initializes a new instance of the <see cref="RuleArtifactDocumentManager"/> class with the specified
        /// driver and artifact policy.
        /// </summary>
        /// <param name="driver">The driver used to access the repository.</param>
        /// <param name="policy">A policy dictating how to create new artifacts (Excel and Word documents).</param>
        [CLSCompliant(false)]
        public RuleArtifactDocumentManager(IRepositoryDriver driver, INewArtifactPolicy policy)
            : base(driver, policy) {
            _delayedUpdates = new List<DelayedParameters>(3); // Business model, rule set parameters and user schemas
        }

        #region Implementation of IRuleArtifactManager

        /// <summary>
        /// Appends each container of reference to list once, keeping the order of first appearance.
        /// </summary>
        private static void AddSynchronizationStatus(ICollection<RuleArtifactContainer> list, IList<RuleArtifactContainer> reference) {
            int count = reference.Count;
            if (count > 0) {
                for (int i = 0; i < count; i++) {
                    RuleArtifactDocument doc = reference[i] as RuleArtifactDocument;
                    if (!list.Contains(doc)) {
                        list.Add(doc);
                    }
                }
            }
        }

        /// <summary>
        /// Commits the synchronization status to the document itself.
        /// </summary>
        /// <param name="publishingCulture">The culture in which to publish.</param>
        public void CommitSynchronizationStatus(CultureInfo publishingCulture) {
            List<RuleArtifactContainer> list = new List<RuleArtifactContainer>();
            AddSynchronizationStatus(list, ModifiedContainers);
            AddSynchronizationStatus(list, NewContainers);
        }

        /// <summary>
        /// Duplicates the current artifacts.
        /// </summary>
        /// <param name="notification">The optional notification.</param>
        /// <param name="pairs">The pair list.</param>
        /// <param name="updateStatus">The optional status update procedure.</param>
        public void Duplicate(Notification notification, IEnumerable<Pair<RuleArtifactDescriptor, RuleArtifact>> pairs, Action<Notification, string> updateStatus) {
            if (pairs != null && pairs.GetEnumerator().MoveNext()) throw new NotImplementedException();
        }

        /// <summary>
        /// Gets the default artifact status manager needed to synchronize the rules artifacts.
        /// </summary>
        /// <param name="notification">The optional notification.</param>
        /// <param name="statusFile">The artifact status file.</param>
        /// <param name="teamServerName">Name of the team server to use.</param>
        /// <param name="publishingLanguage">The required localization.</param>
        /// <param name="queryFile">The query status file.</param>
        /// <param name="serverManager">The repository implementation.</param>
        /// <param name="isFirstPublish">Whether it is the first time we publish.</param>
        /// <returns>The artifact status manager.</returns>
        public IArtifactStatusManager GetArtifactStatusManager(Notification notification, string statusFile, string teamServerName, string publishingLanguage, string queryFile, IRuleArtifactManager serverManager, bool isFirstPublish) {
            StandardArtifactStatusManager manager = new StandardArtifactStatusManager(notification, statusFile, teamServerName, publishingLanguage, queryFile, this, serverManager, isFirstPublish);
            // NewVersion is taken from the status manager here, and UpdateSynchronizationStatus
            // later stamps it on containers, so this call must come first.
            NewVersion = manager.NewVersion;
            return manager;
        }

        /// <summary>
        /// Computes a signature for the serialized business model.
        /// </summary>
        /// <returns>A signature for the serialized business model.</returns>
        public override string GetBomSignature() {
            // No business model means no signature, so callers see null rather than the signature
            // of an empty model.
            return BusinessObjectModel != null ?
                SignatureUtility.ComputeSignature(BomUtilities.ModelToString(BusinessObjectModel)) :
                null;
        }

        /// <summary>
        /// Computes a signature for the ruleset parameters.
        /// </summary>
        /// <returns>A signature for the ruleset parameters.</returns>
        public override string GetRulesetParametersSignature() {
            // An empty parameter string is treated like a missing one and yields null.
            return !string.IsNullOrEmpty(RuleSetParameters) ?
                SignatureUtility.ComputeSignature(RuleSetParameters) :
                null;
        }

        /// <summary>
        /// Computes a signature for the serialized user schemas.
        /// </summary>
        /// <returns>A signature for the serialized user schemas.</returns>
        public override string GetUserSchemasSignature() {
            // As for ruleset parameters, null or empty user schemas yield null.
            return !string.IsNullOrEmpty(UserSchemas) ?
                SignatureUtility.ComputeSignature(UserSchemas) :
                null;
        }

        /// <summary>
        /// Initializes the user schemas.
        /// </summary>
        /// <param name="notification">The optional notification.</param>
        /// <param name="userSchemasDescriptor">The user schemas descriptor.</param>
        public void InitializeUserSchemas(Notification notification, string userSchemasDescriptor) {
            // Not persisted in client
        }

        /// <summary>
        /// Removes the synchronization status of the specified artifact descriptors.
        /// </summary>
        /// <param name="notification">The optional notification.</param>
        /// <param name="artifactDescriptors">The artifacts to reset the synchronization status.</param>
        public void RemoveSynchronizationStatus(Notification notification, IEnumerable<RuleArtifactDescriptor> artifactDescriptors) {
            // Nothing to remove, as statuses are embedded into documents.
        }

        /// <summary>
        /// Updates the synchronization localization.
        /// </summary>
        /// <param name="language">The publishing language.</param>
        public override void UpdateSynchronizationLanguage(string language) {
            // The cast after the base call requires the policy to derive from
            // TeamServerDocumentNewArtifactPolicyBase; any other policy makes it throw
            // InvalidCastException.
            base.UpdateSynchronizationLanguage(language);
            ((TeamServerDocumentNewArtifactPolicyBase) NewArtifactPolicy).PublishingLanguage = language;
            // descriptors are the source of truth from which containers should be scanned
            // This means that whatever the way they are obtained, possibly via the new artifact policy,
            // containers should be updated themselves.
            foreach (RuleArtifactContainerDescriptor descriptor in ContainerDescriptors) {
                descriptor.PublishingLanguage = language;
            }
            foreach (RuleArtifactContainer container in NewContainers) {
                container.Descriptor.PublishingLanguage = language;
            }
        }

        /// <summary>
        /// Gets the specific properties to save.
        /// </summary>
        public SynchronizationStatusManager.Properties SpecificSynchronizationProperties {
            get {
                SynchronizationStatusManager.Properties properties = new SynchronizationStatusManager.Properties();
                // For any other policy type the returned property set stays empty.
                TeamServerDocumentNewArtifactPolicyBase teamServerPolicy = NewArtifactPolicy as TeamServerDocumentNewArtifactPolicyBase;
                if (teamServerPolicy != null) {
                    properties[PolicyProperty] = teamServerPolicy.Name;
                    // Invariant culture keeps the stored thresholds readable whatever the user's
                    // locale.
                    properties[ExcelMaximumProperty] = teamServerPolicy.ExcelThreshold.ToString(CultureInfo.InvariantCulture);
                    properties[WordMaximumProperty] = teamServerPolicy.WordThreshold.ToString(CultureInfo.InvariantCulture);
                }
                return properties;
            }
        }

        /// <summary>
        /// Updates the business model.
        /// </summary>
        /// <param name="notification">The notification dialog.</param>
        /// <param name="businessModel">The business model.</param>
        /// <param name="statusManager">The artifact status manager.</param>
        /// <returns>Whether it must be updated.</returns>
        [CLSCompliant(false)]
        public bool UpdateBusinessModel(Notification notification, BomModel businessModel, IArtifactStatusManager statusManager) {
            // The value is stored at once so documents created during the transaction are built
            // with it. Existing documents only receive it when the transaction ends. The result
            // reflects the server status, not whether any document changed.
            BusinessObjectModel = businessModel;
            return UpdateGlobalVariable(notification, Process.BusinessModel, new UpdateBOMVariable(businessModel, statusManager));
        }

        /// <summary>
        /// Updates the rule set parameters.
        /// </summary>
        /// <param name="notification">The notification dialog.</param>
        /// <param name="rulesetParameters">The rule set parameters.</param>
        /// <param name="statusManager">The artifact status manager.</param>
        /// <returns>Whether it must be updated.</returns>
        public bool UpdateRuleSetParameters(Notification notification, string rulesetParameters, IArtifactStatusManager statusManager) {
            // Same deferral as for the business model.
            RuleSetParameters = rulesetParameters;
            return UpdateGlobalVariable(
                notification, Process.RuleSetParameters,
                new UpdateRuleSetParametersVariable(rulesetParameters, statusManager)
            );
        }

        /// <summary>
        /// Updates the synchronization status of this artifact directory.
        /// </summary>
        /// <param name="notification">The optional notification.</param>
        /// <param name="artifactDescriptors">The artifacts to initialize the synchronization status with.</param>
        public void UpdateSynchronizationStatus(Notification notification, IEnumerable<RuleArtifactDescriptor> artifactDescriptors) {
            foreach (RuleArtifactDescriptor descriptor in artifactDescriptors) {
                RuleArtifactContainer container = GetAssociatedContainer(descriptor.ContainerDescriptor, false);
                // Each container is stamped with the NewVersion obtained in
                // GetArtifactStatusManager and recorded as modified.
                container.SetSynchronizedStatus(descriptor, NewVersion);
                UpdateModifiedContainers(container);
            }
        }

        /// <summary>
        /// Updates the user schemas.
        /// </summary>
        /// <param name="notification">The optional notification.</param>
        /// <param name="userSchemas">The user schemas.</param>
        /// <param name="statusManager">The artifact status manager.</param>
        /// <returns>Whether it must be updated.</returns>
        public bool UpdateUserSchemas(Notification notification, string userSchemas, IArtifactStatusManager statusManager) {
            // UserSchemas has no setter, so the field is written directly; a non-null value stops
            // the getter from reading it from a document.
            _userSchemas = userSchemas;
            return UpdateGlobalVariable(notification, Process.UserSchemas, new UpdateUserSchemasVariable(userSchemas, statusManager));
        }

        /// <summary>
        /// Determines whether the RuleSet parameters have been modified.
        /// </summary>
        public bool AreRuleSetParametersModified {
            // Always false as they are not persisted in documents.
            get { return false; }
        }

        /// <summary>
        /// Determines whether the User schemas have been modified.
        /// </summary>
        public bool AreUserSchemasModified {
            // Always false as they are not persisted in documents.
            get { return false; }
        }

        /// <summary>
        /// Gets or sets the business model.
        /// </summary>
        [CLSCompliant(false)]
        public BomModel BusinessObjectModel {
            get {
                // Only a null cache triggers a read, so a model that stays null is looked up again
                // on every access. Setting null forces a fresh read.
                if (_bom == null) {
                    RuleArtifactDocument doc = (RuleArtifactDocument) FirstLoadedContainer;
                    if (doc != null) _bom = doc.BusinessObjectModel;
                }
                return _bom;
            }
            set { _bom = value; }
        }

        /// <summary>
        /// Determines whether the business model has been modified.
        /// </summary>
        public bool IsBusinessModelModified {
            // Always false as it is not persisted in documents.
            get { return false; }
        }

        /// <summary>
        /// Gets or sets the rule set parameters.
        /// </summary>
        public string RuleSetParameters {
            get {
                // Lazy read as for the business model; an empty string is cached and never read
                // again.
                if (_ruleSetParameters == null) {
                    RuleArtifactDocument doc = (RuleArtifactDocument) FirstLoadedContainer;
                    if (doc != null) _ruleSetParameters = doc.RulesetParametersDescriptor;
                }
                return _ruleSetParameters;
            }
            set { _ruleSetParameters = value; }
        }

        /// <summary>
        /// Gets the user schemas.
        /// </summary>
        public string UserSchemas {
            get {
                if (_userSchemas == null) {
                    RuleArtifactDocument doc = (RuleArtifactDocument) FirstLoadedContainer;
                    if (doc != null) _userSchemas = doc.UserSchemasDescriptor;
                }
                return _userSchemas;
            }
        }

        #endregion

        /// <summary>
        /// Gets a value indicating whether this instance is empty.
        /// </summary>
        public bool IsEmpty {
            get { return ContainerDescriptors.Count == 0; }
        }

        /// <summary>
        /// Gives the next split name by numbering after the first dot. Example: "Rules.docx"
        /// becomes "Rules.1.docx", and "Rules.1.docx" becomes "Rules.2.docx". The stem before the
        /// first dot must hold no dot, because the text between the first two dots is parsed as an
        /// integer and Convert.ToInt32 throws FormatException otherwise. A name with no dot throws
        /// ArgumentException.
        /// </summary>
        private static string ComputeNextName(string name) {
            int sfxIndex = name.IndexOf(".");
            if (sfxIndex == -1) {
                throw new ArgumentException("ComputeNextName: No suffix.");
            }
            int cntIndex = name.IndexOf(".", sfxIndex + 1);
            if (cntIndex != -1) {
                int cnt = Convert.ToInt32(name.Substring(sfxIndex + 1, cntIndex - sfxIndex - 1));
                name = name.Substring(0, sfxIndex + 1) + (cnt + 1) + name.Substring(cntIndex);
            } else {
                name = name.Insert(sfxIndex, ".1");
            }
            return name;
        }

        /// <summary>
        /// Ends a transaction, committing potential modifications done in the containers.
        /// </summary>
        /// <param name="notification">The optional notification.</param>
        /// <param name="commitModifications">If true, commit changes done within transaction, otherwise discard them.</param>
        /// <param name="currentCulture">The optional current culture to rollback to.</param>
        public override void EndTransaction(Notification notification, bool commitModifications, CultureInfo currentCulture) {
            // Queued global updates run before the base commit so the documents they modify are
            // part of the committed changes. This happens whether or not commitModifications is
            // true.
            ActualUpdateGlobalVariable(notification);
            base.EndTransaction(notification, commitModifications, currentCulture);
        }

        /// <summary>
        /// Gets an appropriate container descriptor for any number of RuleArtifactDescriptors, even an already full descriptor.
        /// </summary>
        /// <param name="desc">The container descriptor containing ruleArtifactDescriptors that contains this descriptor.</param>
        /// <returns>The appropriate descriptor with less than the maximum limit of RuleArtifactDescriptors.</returns>
        /// <seealso cref="RuleArtifactDescriptor.ApproximateSize"/>
        protected override RuleArtifactContainerDescriptor GetConstrainedContainerDescriptor(RuleArtifactContainerDescriptor desc) {
            // If desc is more than max size, increase its name so it is set in a new container.
            int max = desc.Type == RuleArtifactContainerType.WordDocument
                ? ((TeamServerDocumentNewArtifactPolicyBase)NewArtifactPolicy).WordThreshold
                : ((TeamServerDocumentNewArtifactPolicyBase)NewArtifactPolicy).ExcelThreshold;
            // The test is >=, so a container is split once it already holds the maximum. With the
            // Excel default of 10, the eleventh decision table goes to the next name.
            if (desc.RuleArtifactDescriptors.Count >= max) {
                RuleArtifactContainerDescriptor initial = desc;
                // The constructor takes no language, so it is copied from the full descriptor.
                // Folder, type and default package stay the same, so the split document sits
                // beside the first.
                desc = new RuleArtifactContainerDescriptor(desc.Folder, ComputeNextName(desc.Name), desc.Type, desc.DefaultPackage)
                    { PublishingLanguage = initial.PublishingLanguage };
            }
            return desc;
        }

        private RuleArtifactContainer FirstLoadedContainer {
            get {
                RuleArtifactContainer container = null;
                // A modified container is preferred so values changed in memory win over those in
                // the first described document. With no containers at all the result is null.
                if (ModifiedContainers.Count != 0) {
                    container = ModifiedContainers[0];
                }
                if (container == null) {
                    if (ContainerDescriptors.Count != 0) {
                        container = GetRuleArtifactContainer(ContainerDescriptors[0]);
                    }
                }
                return container;
            }
        }

        internal void ActualUpdateGlobalVariable(Notification notification) {
            // First update new containers
            if (NewContainers != null && NewContainers.Count != 0) {
                foreach (RuleArtifactContainer container in NewContainers) {
                    RuleArtifactDocument doc = (RuleArtifactDocument)container;
                    DelayedParameters.Apply(doc, _delayedUpdates);
                }
            }

            // Then update using the defined item by priority order.
            bool updateContainers = false;
            foreach (DelayedParameters dp in _delayedUpdates) {
                // Existing documents only receive global updates when at least one queued update
                // is flagged.
                updateContainers = updateContainers || dp.MustUpdate;
            }
            if (ContainerDescriptors != null) {
                foreach (RuleArtifactContainerDescriptor containerDescriptor in ContainerDescriptors) {
                    RuleArtifactDocument doc = (RuleArtifactDocument)GetRuleArtifactContainer(containerDescriptor);
                    // New containers were handled above, so they are skipped to avoid applying the
                    // updates twice.
                    if (doc != null && !NewContainers.Contains(doc)) {
                        if (updateContainers && DelayedParameters.Apply(doc, _delayedUpdates)) {
                            UpdateModifiedContainers(doc);
                        }
                        // The external reference check runs on every existing document, even when
                        // no global update is pending.
                        if (doc.MustUpdateExternalReferenceArtifact()) {
                            UpdateModifiedContainers(doc);
                            notification.Message(Notification.MessageLevel.Action,
                                string.Format(CultureInfo.CurrentUICulture, Process.UpdateArtifactReferences, doc.FullName));
                        }
                    }
                }
            }
        }

        private bool UpdateGlobalVariable(Notification notification, string variableName, IUpdateVariable updater) {
            // An update is flagged when the server copy was deleted, modified or added. The flag
            // is fixed now, at queue time.
            bool result = updater.IsDeleted || updater.IsModified || updater.IsNew;
            DelayedParameters parameters = new DelayedParameters
            {
                MustUpdate = result,
                Notification = notification,
                VariableName = variableName,
                Updater = updater
            };
            // Each call appends an entry, and Apply runs the entries in call order.
            _delayedUpdates.Add(parameters);
            return result;
        }

        #region Unique updater

        /// <summary>
        /// One implementation per global value. Apply treats a true result from Update as a change
        /// to report; the three flags read the server status.
        /// </summary>
        private interface IUpdateVariable {
            bool Update(RuleArtifactDocument doc);
            bool IsDeleted { get; }
            bool IsModified { get; }
            bool IsNew { get; }
        }

        #endregion

        #region  Updaters

        private class UpdateBOMVariable : IUpdateVariable {
            private readonly BomModel _bom;
            private readonly IArtifactStatusManager _statusManger;

            public UpdateBOMVariable(BomModel bom, IArtifactStatusManager statusManager) {
                _bom = bom;
                _statusManger = statusManager;
            }

            #region IUpdateVariable Members

            public bool Update(RuleArtifactDocument doc) {
                return doc.UpdateModel(_bom);
            }

            public bool IsDeleted {
                get { return _statusManger.IsServerBusinessModelDeleted; }
            }

            public bool IsModified {
                get { return _statusManger.IsServerBusinessModelModified; }
            }

            public bool IsNew {
                get { return _statusManger.IsServerBusinessModelNew; }
            }

            #endregion
        }

        private class UpdateRuleSetParametersVariable : IUpdateVariable {
            private readonly string _ruleSetParameters;
            private readonly IArtifactStatusManager _statusManger;

            public UpdateRuleSetParametersVariable(string ruleSetParameters, IArtifactStatusManager statusManager) {
                _ruleSetParameters = ruleSetParameters;
                _statusManger = statusManager;
            }

            #region IUpdateVariable Members

            public bool Update(RuleArtifactDocument doc) {
                return doc.UpdateRulesetParameters(_ruleSetParameters);
            }

            public bool IsDeleted {
                get { return _statusManger.AreServerRulesetParametersDeleted; }
            }

            public bool IsModified {
                get { return _statusManger.AreServerRulesetParametersModified; }
            }

            public bool IsNew {
                get { return _statusManger.AreServerRulesetParametersNew; }
            }

            #endregion
        }

        private class UpdateUserSchemasVariable : IUpdateVariable {
            private readonly string _userSchemas;
            private readonly IArtifactStatusManager _statusManager;

            public UpdateUserSchemasVariable(string userSchemas, IArtifactStatusManager statusManager) {
                _userSchemas = userSchemas;
                _statusManager = statusManager;
            }

            #region IUpdateVariable Members

            public bool Update(RuleArtifactDocument doc) {
                return doc.UpdateUserSchemas(_userSchemas);
            }

            public bool IsDeleted {
                get { return _statusManager.AreServerUserSchemasDeleted; }
            }

            public bool IsModified {
                get { return _statusManager.AreServerUserSchemasModified; }
            }

            public bool IsNew {
                get { return _statusManager.AreServerUserSchemasNew; }
            }

            #endregion
        }

        private class DelayedParameters {
            public bool MustUpdate { get; set; }
            public Notification Notification { get; set; }
            public string VariableName { get; set; }
            public IUpdateVariable Updater { get; set; }

            internal static bool Apply(RuleArtifactDocument document, IEnumerable<DelayedParameters> updates) {
                bool result = false;
                foreach (DelayedParameters dp in updates) {
                    // Unflagged entries are skipped without calling Update. Every entry is tried,
                    // so one change does not stop the others.
                    if (dp.MustUpdate && dp.Updater.Update(document)) {
                        dp.Notification.Message(Notification.MessageLevel.Action,
                            string.Format(CultureInfo.CurrentCulture, Process.UpdateGlobalVariable, dp.VariableName, document.FullName));
                        dp.Notification.Progressing(0, string.Format(CultureInfo.CurrentCulture, Process.UpdateGlobalVariableProgression, dp.VariableName, document.Name));
                        result = true;
                    }
                }
                // True if any queued update changed the document.
                return result;
            }
        }

        #endregion
    }
}
