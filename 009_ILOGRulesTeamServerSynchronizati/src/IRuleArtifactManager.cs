/*
 * Manages a set of rule artifacts and the project data beside them: the business object model,
 * ruleset parameters and user schemas. It lists descriptors, fetches artifacts and signatures, and
 * applies add, update, duplicate and remove changes, with a BeginTransaction and EndTransaction
 * pair available around them. The same interface serves both sides of a synchronization.
 * GetArtifactStatusManager receives another IRuleArtifactManager as the server manager, and
 * IArtifactStatusManager.SaveSynchronizationStatus receives one as the client manager.
 */
using ILOG.Rules.BusinessModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace ILOG.Rules.TeamServer.Synchronization
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IRuleArtifactManager
    {
        /// <summary>
        /// Add, Duplicate, Update and Remove each take a caller-supplied callback of a Notification
        /// and a string. This matches the shape of
        /// IArtifactStatusManager.UpdateSynchronizationStatus and RemoveSynchronizationStatus.
        /// </summary>
        void Add(Notification notification, IEnumerable<RuleArtifact> artifacts, Action<Notification, string> updateStatus);
        void BeginTransaction(Notification notification);
        /// <summary>
        /// Duplicate and Update take pairs that couple a descriptor with an artifact, rather than
        /// artifacts alone as Add does.
        /// </summary>
        void Duplicate(Notification notification, IEnumerable<Pair<RuleArtifactDescriptor, RuleArtifact>> pairs, Action<Notification, string> updateStatus);
        void EndTransaction(Notification notification, bool commitModifications, CultureInfo currentCulture);
        IArtifactStatusManager GetArtifactStatusManager(Notification notification, string statusFile, string teamServerName, string publishingLanguage, string queryFile, IRuleArtifactManager serverManager, bool isFirstPublish);
        string GetBomSignature();
        RuleArtifact GetRuleArtifact(RuleArtifactDescriptor descriptor);
        RuleArtifactContainerDescriptor GetRuleArtifactContainerDescriptor(RuleArtifactDescriptor descriptor);
        IEnumerable<RuleArtifactDescriptor> GetRuleArtifactDescriptors(Notification notification, Guid[] filteredIdentifiers);
        IEnumerable<RuleArtifact> GetRuleArtifacts(Notification notification, IEnumerable<RuleArtifactDescriptor> descriptors);
        string GetRulesetParametersSignature();
        /// <summary>
        /// Signatures can be looked up either by descriptor or by uid string.
        /// </summary>
        string GetSignature(RuleArtifactDescriptor descriptor);
        string GetSignature(string uid);
        string GetUserSchemasSignature();
        void InitializeUserSchemas(Notification notification, string userSchemasDescriptor);
        void Remove(Notification notification, IEnumerable<RuleArtifactDescriptor> descriptors, Action<Notification, string> removeStatus);
        void Update(Notification notification, IEnumerable<Pair<RuleArtifactDescriptor, RuleArtifact>> pairs, Action<Notification, string> updateStatus);
        /// <summary>
        /// UpdateUserSchemas, UpdateBusinessModel and UpdateRuleSetParameters each receive the
        /// status manager and return a bool. The status manager's New, Modified and Deleted flags
        /// cover exactly these three items.
        /// </summary>
        bool UpdateUserSchemas(Notification notification, string userSchemas, IArtifactStatusManager statusManager);
        bool UpdateBusinessModel(Notification notification, BomModel businessModel, IArtifactStatusManager statusManager);
        bool UpdateRuleSetParameters(Notification notification, string rulesetParameters, IArtifactStatusManager statusManager);
        void UpdateSynchronizationLanguage(string language);

        CultureInfo Language { get; set; }
        SynchronizationStatusManager.Properties SpecificSynchronizationProperties { get; }
        /// <summary>
        /// Marks BusinessObjectModel as not CLS-compliant, so the rest of the interface can remain
        /// compliant.
        /// </summary>
        [CLSCompliant(false)]
        BomModel BusinessObjectModel { get; }
        bool CanPublish { get; }
        string ProjectName { get; set; }
        string ProjectUid { get; set; }
        IRepositoryDriver RepositoryDriver { get; }
        string RuleSetParameters { get; }
        string UserSchemas { get; }
        bool IsEmpty { get; }
    }
}
