/*
 * Abstracts a document repository that holds rule artifact containers. Callers lock, add, update,
 * commit, roll back and unlock containers or their descriptors, normalize document and folder
 * names, and read a root path and separator string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace ILOG.Rules.TeamServer.Synchronization
{
    /// <summary>
    /// Extends IDisposable, so callers should dispose of a driver when done with it.
    /// </summary>
    public interface IRepositoryDriver : IDisposable
    {
        void Add(Notification notification, List<RuleArtifactContainer> containers, CultureInfo currentCulture);
        void Commit(Notification notification, List<RuleArtifactContainer> containers);
        RuleArtifactContainer GetRuleArtifactContainer(RuleArtifactContainerDescriptor descriptor);
        /// <summary>
        /// Lock returns a descriptor list of the same type that Unlock and Rollback accept.
        /// </summary>
        List<RuleArtifactContainerDescriptor> Lock(Notification notification);
        string NormalizeDocumentName(string document);
        string NormalizeFolderName(string folder);
        /// <summary>
        /// Modified and added descriptors are passed as separate lists, so a caller must keep track
        /// of which containers were new.
        /// </summary>
        void Rollback(Notification notification, List<RuleArtifactContainerDescriptor> modifiedDescriptors, List<RuleArtifactContainerDescriptor> addedDescriptors);
        void Unlock(Notification notification, List<RuleArtifactContainerDescriptor> descriptors);
        void Update(Notification notification, List<RuleArtifactContainer> containers, CultureInfo currentCulture);

        bool CanPublish { get; }
        TeamServerDriverFactory Factory { get; }
        string RootPath { get; }
        string Separator { get; }
    }
}
