/*
 * Contract for tracking the synchronization status of rule artifacts between a client and a server
 * side. It reports whether the server's ruleset parameters, user schemas and business model are
 * new, modified or deleted. It computes a status for each rule and tracks the synchronization
 * language. It exposes a BeginTransaction and EndTransaction pair, where the end call takes a
 * commit flag and a culture.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;


namespace ILOG.Rules.TeamServer.Synchronization
{
    /// <summary>
    /// EditorBrowsable(Never) hides the interface from IntelliSense listings, but it stays public
    /// and usable.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IArtifactStatusManager
    {
        bool AreServerRulesetParametersModified { get; }
        bool AreServerUserSchemasModified { get; }
        bool IsServerBusinessModelModified { get; }
    
        bool AreServerRulesetParametersDeleted { get; }
        bool AreServerUserSchemasDeleted { get; }
        bool IsServerBusinessModelDeleted { get; }
    
        bool AreServerRulesetParametersNew { get; }
        bool AreServerUserSchemasNew { get; }
        bool IsServerBusinessModelNew { get; }
    
        int NewVersion { get; }
        string SynchronizationLanguage { get; }
    
        void BeginTransaction(Notification notification);
        /// <summary>
        /// The server descriptor comes first and the client descriptor second, so swapping the
        /// arguments swaps the sides being compared.
        /// </summary>
        RuleArtifactStatus ComputeRuleStatus(RuleArtifactDescriptor server, RuleArtifactDescriptor client, string fullName, SynchronizeOperation operation);
        void EndTransaction(Notification notification, bool commit, CultureInfo culture);
        IEnumerable<RuleArtifactDescriptor> GetClientArtifactStatus(Notification notification);
        IEnumerable<RuleArtifactDescriptor> GetServerArtifactStatus(Notification notification, Guid[] filteredRules);
        void Initialize();
        void RemoveSynchronizationStatus(Notification notification, string artifactId);
        /// <summary>
        /// Unlike the other mutating members, this takes the client IRuleArtifactManager and a
        /// publishing flag instead of a Notification.
        /// </summary>
        void SaveSynchronizationStatus(CultureInfo publishingCulture, IRuleArtifactManager clientArtifactManager, bool isPublishing);
        void UpdateSynchronizationLanguage(string language);
        void UpdateSynchronizationStatus(Notification notification, string artifactId);
    }
}
