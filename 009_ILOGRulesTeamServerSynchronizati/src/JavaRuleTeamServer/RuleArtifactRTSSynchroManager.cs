namespace ILOG.Rules.TeamServer.Synchronization.JavaRuleTeamServer
{
  #region Imports
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  
  using ILOG.Rules.BusinessModel;
  #endregion

  /// <summary>
  /// Manager of rule artifacts in Java rule Team Server.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  class RuleArtifactRTSSynchroManager : RuleArtifactContainerManager, IRuleArtifactManager
  {
    #region Constructor
    /// <summary>
    /// Creates a manager of Java rule Team Server rule artifacts.
    /// </summary>
    /// <param name="policy">The policy to use to create a new rule artifact in the rule Team Server.</param>
    /// <param name="driver">The associated rule Team Server driver.</param>
    public RuleArtifactRTSSynchroManager(ITeamServerDriver driver, INewArtifactPolicy policy)
      : base(driver, policy)
    {
      // Create the v4 container.
      policy.CreateNewArtifactContainer(null, this);

      // Set the projet's language.
      Language = System.Globalization.CultureInfo.GetCultureInfo(((TeamServerForJavaDriver)(object)driver).PersistenceLanguage);
    }
    #endregion

    #region Accessors
    /// <summary>
    /// Returns the signature of the BOM.
    /// </summary>
    public override string GetBomSignature()
    {
      // The three global artifacts are looked up by fixed keys, not by a descriptor id; the other
      // two signature getters use the same pattern.
      return ((TeamServerForJavaDriver)(object)RepositoryDriver).GetSignature("BusinessObjectModel");
    }

    /// <summary>
    /// Returns the signature of the set of ruleset parameters.
    /// </summary>
    public override string GetRulesetParametersSignature()
    {
      return ((TeamServerForJavaDriver)(object)RepositoryDriver).GetSignature("RulesetParameters");
    }

    /// <summary>
    /// Returns the signature of the set of user schema classes.
    /// </summary>
    public override string GetUserSchemasSignature()
    {
      return ((TeamServerForJavaDriver)(object)RepositoryDriver).GetSignature("UserSchemas");
    }

    /// <summary>
    /// Returns the signature of the rule artifact.
    /// </summary>
    /// <param name="descriptor">The descriptor.</param>
    public override string GetSignature(RuleArtifactDescriptor descriptor)
    {
      // Force the creation of a V4 container.
      GetRuleArtifactContainer(ContainerDescriptors[0]);
      // The lookup runs only after the first container exists. ContainerDescriptors[0] must be
      // present, which the constructor arranges through the policy.
      return ((TeamServerForJavaDriver)(object)RepositoryDriver).GetSignature(descriptor.Id);
    }
    #endregion

    #region IRuleArtifactManager operations
    /// <summary>
    /// Deactivates a set of rule artifacts of known types.
    /// </summary>
    public void Deactivate(Notification notification, List<RuleArtifactDescriptor> descriptors)
    {
      // A null or empty list is accepted as a no-op so callers can pass through an empty
      // selection. Any actual item throws.
      if (descriptors != null && descriptors.Count > 0)
      {
        throw new NotSupportedException();
      }
    }

    /// <summary>
    /// Duplicates a set of rule artifacts of known type.
    /// </summary>
    public void Duplicate(Notification notification, IEnumerable<Pair<RuleArtifactDescriptor, RuleArtifact>> pairs, Action<Notification, string> updateStatus)
    {
      // Only the first element is pulled from the sequence, so a lazy sequence is not fully
      // enumerated. A null or empty sequence is a no-op.
      if (pairs != null && pairs.GetEnumerator().MoveNext())
      {
        throw new NotSupportedException();
      }
    }

    /// <summary>
    /// Gets the content of a set of rule artifacts in the rule team server.
    /// </summary>
    public override IEnumerable<RuleArtifact> GetRuleArtifacts(Notification notification, IEnumerable<RuleArtifactDescriptor> descriptors)
    {
      return ((TeamServerForJavaDriver)(object)RepositoryDriver).RuleArtifactRTSContainer.GetRuleArtifacts(notification, descriptors);
    }
    #endregion

    #region Synchronization services

    /// <summary>
    /// Initializes the user schemas without publishing them.
    /// </summary>
    /// <param name="notification">The context in which the action takes place.</param>
    /// <param name="userSchemasDescriptor">The user schemas.</param>
    public void InitializeUserSchemas(Notification notification, string userSchemasDescriptor)
    {
      // Passing false stores the schemas in the container without publishing them.
      _userSchemas = userSchemasDescriptor;
      TeamServerForJavaDriver driver = (TeamServerForJavaDriver)(object)RepositoryDriver;
      driver.RuleArtifactRTSContainer.UpdateUserSchemas(notification, _userSchemas, false);
    }

    /// <summary>
    /// Gets a status manager of the managed rule artifacts that are in a rule Team Server.
    /// </summary>
    /// <param name="serverManager"> manager of the artifacts in the RTS. </param>
    /// <param name="publishingLanguage"> The language of the messages in the publishing project. </param>
    /// <param name="statusFile">
    ///   The file that contains the status of the project.
    /// </param>
    /// <param name="notification"> The notification to fill for error report. </param>
    /// <param name="queryFile"> The query file (only for rule Team Server). </param>
    /// <param name="teamServerName"> The name of the RTS to publish to. </param>
    /// <param name="isFirstPublish"> Indicates whether it's the first publish. </param>
    public IArtifactStatusManager GetArtifactStatusManager(Notification notification, string statusFile, string teamServerName, string publishingLanguage, string queryFile, IRuleArtifactManager serverManager, bool isFirstPublish)
    {
      IArtifactStatusManager result = new StandardArtifactStatusManager(notification, statusFile, teamServerName, publishingLanguage, queryFile, this, serverManager, isFirstPublish);
      // The UUID getters read their stored values from this file. It is only set here, so call
      // this before reading BmxUuid, BomUuid or VocabularyUuid.
      StatusFile = statusFile;
      NewVersion = result.NewVersion;
      return result;
    }

    /// <summary>
    /// Specific synchronization properties (this data is used to compare the BOM and ruleset parameters versions).
    /// </summary>
    public SynchronizationStatusManager.Properties SpecificSynchronizationProperties
    {
      get
      {
        // Update the specified properties with specific values
        SynchronizationStatusManager.Properties properties = new SynchronizationStatusManager.Properties(); 
        // Reading these getters assigns the UUIDs and the IsNew flags as a side effect. A missing
        // entry gets a freshly generated id.
        properties[_bmxUuidProperty] = BmxUuid;
        properties[_bomUuidProperty] = BomUuid;
        properties[_vocUuidProperty] = VocabularyUuid;
        return properties;
      }
    }

    /// <summary>
    /// Updates the BOM according to the status.
    /// </summary>
    /// <param name="notification">The context in which the action takes place.</param>
    /// <param name="businessModel">The new BOM.</param>
    /// <param name="statusManager">The target.</param>
    public bool UpdateBusinessModel(Notification notification, BomModel businessModel, IArtifactStatusManager statusManager)
    {
      // The model is kept even when nothing is published, so BusinessObjectModel returns it
      // instead of reloading from the driver.
      _bom = businessModel;
      // Publishing happens only when the server copy is modified or new.
      bool needPublishing = statusManager.IsServerBusinessModelModified || statusManager.IsServerBusinessModelNew;
      if (needPublishing)
      {
        RuleArtifactRTSSynchroContainer container = ((TeamServerForJavaDriver)(object)RepositoryDriver).RuleArtifactRTSContainer;
        UpdateModifiedContainers(container);
        // The BOM is published in the project's language name, e.g. "en-US".
        container.UpdateBom(notification, _bom, Language.Name);
      }
      return needPublishing;
    }

    /// <summary>
    /// Updates the synchronization language.
    /// It also updates the publishing language of the rule Team Server container.
    /// </summary>
    /// <param name="language">The language of the container (as a language code).</param>
    public override void UpdateSynchronizationLanguage(string language)
    {
      base.UpdateSynchronizationLanguage(language);
      // Keeps the first container's publishing language in step with the synchronization language.
      ContainerDescriptors[0].PublishingLanguage = language;
    }

    /// <summary>
    /// Updates the set of ruleset parameters according to the server version and the status.
    /// </summary>
    /// <param name="notification">The context in which the action takes place.</param>
    /// <param name="rulesetParameters">The new set of ruleset parameters.</param>
    /// <param name="statusManager">The target.</param>
    public bool UpdateRuleSetParameters(Notification notification, string rulesetParameters, IArtifactStatusManager statusManager)
    {
      _ruleSetParameters = rulesetParameters;
      // Same rule as the BOM: publish only when the server copy is modified or new.
      bool needPublishing = statusManager.AreServerRulesetParametersModified || statusManager.AreServerRulesetParametersNew;

      if (needPublishing)
      {
        RuleArtifactRTSSynchroContainer container = ((TeamServerForJavaDriver)(object)RepositoryDriver).RuleArtifactRTSContainer;
        UpdateModifiedContainers(container);
        container.UpdateRulesetParameters(notification, _ruleSetParameters);
      }
      return needPublishing;
    }

    /// <summary>
    /// Updates the set of user schemas according to the server version and the status.
    /// </summary>
    /// <param name="notification">The context in which the action takes place.</param>
    /// <param name="userSchemas">The new user schemas.</param>
    /// <param name="statusManager">The target.</param>
    public bool UpdateUserSchemas(Notification notification, string userSchemas, IArtifactStatusManager statusManager)
    {
      _userSchemas = userSchemas;

      // Unlike the BOM and ruleset parameters, the container always receives the schemas. The flag
      // only decides whether they are published.
      bool needPublishing = statusManager.AreServerUserSchemasModified || statusManager.AreServerUserSchemasNew;
      RuleArtifactRTSSynchroContainer container = ((TeamServerForJavaDriver)(object)RepositoryDriver).RuleArtifactRTSContainer;
      if (needPublishing)
      {
        UpdateModifiedContainers(container);
      }
      container.UpdateUserSchemas(notification, _userSchemas, needPublishing);
      return needPublishing;
    }
    #endregion

    #region Synchronization accessors
    /// <summary>
    /// Gets the status of the stored rule set parameters.
    /// </summary>
    public bool AreRuleSetParametersModified { get { return false; } }

    /// <summary>
    /// Gets the status of the stored user schemas.
    /// </summary>
    public bool AreUserSchemasModified { get { return false; } }

    /// <summary>
    /// Gets the BOM to publish.
    /// </summary>
    public BomModel BusinessObjectModel
    {
      get
      {
        // Falls back to the driver only when no model has been set by UpdateBusinessModel. A null
        // from the driver is retried on the next read.
        if (_bom == null)
          _bom = ((TeamServerForJavaDriver)(object)RepositoryDriver).BusinessObjectModel;
        return _bom;
      }
    }

    /// <summary>
    /// Gets the status of the BOM.
    /// </summary>
    public bool IsBusinessModelModified { get { return false; } }

    /// <summary>
    /// Set of ruleset parameters
    /// </summary>
    public string RuleSetParameters
    {
      get
      {
        if (_ruleSetParameters == null)
          _ruleSetParameters = ((TeamServerForJavaDriver)(object)RepositoryDriver).RuleSetParameters;
        return _ruleSetParameters;
      }
    }

    /// <summary>
    /// List of classes identified as user schemas
    /// </summary>
    public string UserSchemas
    {
      get
      {
        if (_userSchemas == null)
          _userSchemas = ((TeamServerForJavaDriver)(object)RepositoryDriver).UserSchemas;
        return _userSchemas;
      }
    }

    /// <summary>
    /// Indicates if a publishing version of the RTS is empty.
    /// </summary>
    public bool IsEmpty { get { return false; } }

    #endregion

    #region Synchronization properties
    internal string StatusFile { get; private set; }

    internal string BmxUuid
    {
      get
      {
        // Null or empty triggers a lookup in the status file. Once set, the value is kept for the
        // life of this manager.
        if (String.IsNullOrEmpty(_bmxUuid))
        {
          _bmxUuid = SynchronizationStatusManager.GetProperty(StatusFile, ((ITeamServerDriver)RepositoryDriver).Name, RepositoryDriver.Factory, _bmxUuidProperty);
          if (String.IsNullOrEmpty(_bmxUuid))
          {
            // The generated id is 32 lowercase hex digits in 8-4-4-4-12 groups with hyphens, 36
            // characters in all. It is not written back to the status file here.
            _bmxUuid = Guid.NewGuid().ToString("D", System.Globalization.CultureInfo.InvariantCulture).ToLower(System.Globalization.CultureInfo.InvariantCulture);
            IsNewBmx = true;
          }
          else
          {
            IsNewBmx = false;
          }
        }
        return _bmxUuid;
      }
    }

    internal string BomUuid
    {
      get
      {
        if (String.IsNullOrEmpty(_bomUuid))
        {
          _bomUuid = SynchronizationStatusManager.GetProperty(StatusFile, ((ITeamServerDriver)RepositoryDriver).Name, RepositoryDriver.Factory, _bomUuidProperty);
          if (String.IsNullOrEmpty(_bomUuid))
          {
            _bomUuid = Guid.NewGuid().ToString("D", System.Globalization.CultureInfo.InvariantCulture).ToLower(System.Globalization.CultureInfo.InvariantCulture);
            IsNewBom = true;
          }
          else
          {
            IsNewBom = false;
          }
        }
        return _bomUuid;
      }
    }

    /// <summary>
    /// These read the fields, not the UUID getters, so they never trigger a lookup or generation.
    /// Read the matching UUID first, or the existence check runs on an unset id. An id the driver
    /// cannot find counts as new even when it came from the status file.
    /// </summary>
    internal bool IsNewBmx { get { return _isNewBmx || ! DoesArtifactExist(_bmxUuid); } private set { _isNewBmx = value; } }
    internal bool IsNewBom { get { return _isNewBom || ! DoesArtifactExist(_bomUuid); } private set { _isNewBom = value; } }
    internal bool IsNewVocabulary { get { return _isNewVocabulary || ! DoesArtifactExist(_vocUuid); } private set { _isNewVocabulary = value; } }

    internal string VocabularyUuid
    {
      get
      {
        if (String.IsNullOrEmpty(_vocUuid))
        {
          _vocUuid = SynchronizationStatusManager.GetProperty(StatusFile, ((ITeamServerDriver)RepositoryDriver).Name, RepositoryDriver.Factory, _vocUuidProperty);
          if (String.IsNullOrEmpty(_vocUuid))
          {
            _vocUuid = Guid.NewGuid().ToString("D", System.Globalization.CultureInfo.InvariantCulture).ToLower(System.Globalization.CultureInfo.InvariantCulture);
            IsNewVocabulary = true;
          }
          else
          {
            IsNewVocabulary = false;
          }
        }
        return _vocUuid;
      }
    }
    #endregion

    #region Internal methods
    bool DoesArtifactExist(string artifactUid)
    {
      // Every call queries the driver; nothing is cached.
      return ((TeamServerForJavaDriver)(object)RepositoryDriver).Find(artifactUid) != null;
    }
    #endregion

    #region Private fields
    // Name of the properties (in status file)
    private const string _bmxUuidProperty = "BmxUuid";
    /// <summary>
    /// These keys must match what earlier sessions stored. Renaming one makes stored ids
    /// unreachable, so fresh UUIDs are generated and the artifacts are treated as new.
    /// </summary>
    private const string _bomUuidProperty = "BomUuid";
    private const string _vocUuidProperty = "VocabularyUuid";

    // Parameters managed by the manager.
    private string _bmxUuid;
    private BomModel _bom;
    private string _bomUuid;
    private bool _isNewBmx;
    private bool _isNewBom;
    private bool _isNewVocabulary;
    private string _ruleSetParameters;
    private string _userSchemas;
    private string _vocUuid;
    #endregion
  }
}
