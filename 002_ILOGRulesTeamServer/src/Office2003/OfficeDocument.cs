namespace ILOG.Rules.TeamServer.Office2003
{
    using System;
    using System.ComponentModel;

    public abstract class OfficeDocument : RuleArtifactDocument
    {
        private ArtifactSynchronizationStatus _synchronizationStatus;

        /// <summary>
        /// Initializes a new instance of the <see cref="OfficeDocument"/> class.
        /// </summary>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="folder">
        /// The folder.
        /// </param>
        /// <param name="documentType">
        /// The document type.
        /// </param>
        protected OfficeDocument(string name, string folder, RuleArtifactContainerType documentType)
            : base(name, folder, documentType)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OfficeDocument"/> class.
        /// </summary>
        /// <param name="descriptor">
        /// The descriptor.
        /// </param>
        protected OfficeDocument(RuleArtifactContainerDescriptor descriptor)
            : base(descriptor)
        {
        }

        /// <summary>
        /// Query the synchronization status of a rule artifact.
        /// </summary>
        /// <param name="descriptor">
        /// Informations describing the rule artifact.
        /// </param>
        /// <returns>
        /// A synchronization status for the requested artifact.
        /// </returns>
        [CLSCompliant(false), EditorBrowsable(EditorBrowsableState.Never)]
        public override SynchronizationStatus GetStatus(RuleArtifactDescriptor descriptor)
        {
            // Throws if ArtifactSynchronizationStatus has not been set before the query.
            return _synchronizationStatus.GetStatus(descriptor.Uuid);
        }

        /// <summary>
        /// Checks if a rule artifact has been removed from the document.
        /// </summary>
        /// <param name="uuid">
        /// The rule artifact's universal unique identifier.
        /// </param>
        /// <returns>
        /// true if the rule artifact has been removed, false otherwise.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool IsDeleted(Guid uuid)
        {
            // An artifact is deleted when it still has a status but is no longer in the document;
            // one never published has none, and one still in the document is live.
            return Find(uuid) == null && _synchronizationStatus.GetStatus(uuid).State != SynchronizationStatusState.Uninitialized;
        }

        /// <summary>
        /// Initialize the synchronization status of the document.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected void InitializeDocumentSynchronizationStatus()
        {
            // The language comes from the status object, so ArtifactSynchronizationStatus must be
            // set before this is called.
            Descriptor.PublishingLanguage = ArtifactSynchronizationStatus.Language;
        }

        /// <summary>
        /// Gets or sets the artifact synchronization status.
        /// </summary>
        /// <value>
        /// The artifact synchronization status.
        /// </value>
        [EditorBrowsable(EditorBrowsableState.Never), CLSCompliant(false)]
        public ArtifactSynchronizationStatus ArtifactSynchronizationStatus
        {
            get
            {
                return _synchronizationStatus;
            }

            set
            {
                _synchronizationStatus = value;
            }
        }

        /// <summary>
        /// Sets the artifact's synchronization status to New.
        /// </summary>
        /// <param name="artifactDescriptor">The artifact Descriptor.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetNewSynchronizationStatus(RuleArtifactDescriptor artifactDescriptor)
        {
            ArtifactSynchronizationStatus.SetNewStatus(artifactDescriptor.Uuid);
        }

        /// <summary>
        /// Sets the artifact's synchronization status to Modified.
        /// </summary>
        /// <param name="artifactDescriptor">The artifact Descriptor.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetModifiedSynchronizationStatus(RuleArtifactDescriptor artifactDescriptor)
        {
            ArtifactSynchronizationStatus.SetModifiedStatus(artifactDescriptor.Uuid);
        }

        /// <summary>
        /// Sets the artifact's synchronization status to Synchronized.
        /// </summary>
        /// <param name="artifactDescriptor">The artifact Descriptor.</param>
        /// <param name="version">The version.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetSynchronizedStatus(RuleArtifactDescriptor artifactDescriptor, int version)
        {
            // The version is passed through to the status object along with the UUID.
            ArtifactSynchronizationStatus.SetSynchronizedStatus(artifactDescriptor.Uuid, version);
        }
    }
}
