using Ilog.Rules.Model;
using Ilog.Rules.Model.Signature;
using ILOG.Rules.BusinessModel;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Linq;

namespace ILOG.Rules.TeamServer.Synchronization.JavaRuleTeamServer
{
   /// <summary>
   /// Collects what must be sent to the repository: added and modified artifacts, and signatures of
   /// removed ones. The lists keep growing until Clean is called.
   /// </summary>
   internal class RuleArtifactRTSSynchroContainer : RuleArtifactContainer
   {
      private List<IArtifact> _addedArtifacts;
      private XmlDocument _content;
      private List<IArtifact> _modifiedArtifacts;
      private readonly RuleArtifactRTSSynchroManager _manager;
      private RuleProjectInfo _projectInfo;
      private List<IArtifactSignature> _removedSignatures;

      /// <summary>
      /// Constructs a new instance of the <c>RuleArtifactContainer</c> for
      /// synchronization process.
      /// </summary>
      /// <param name="descriptor">Descriptor for the container</param>
      /// <param name="manager">Synchronization Manager for the container</param>
      public RuleArtifactRTSSynchroContainer(RuleArtifactContainerDescriptor descriptor, RuleArtifactRTSSynchroManager manager) :
         base(descriptor)
      {
         _manager = manager;
         // Initialize reads the repository driver through _manager, so the manager must be
         // assigned first.
         Initialize();
      }

      /// <summary>
      /// Occurs when the passed artifact is added to the rule artifacts of this 
      /// container.
      /// </summary>
      /// <param name="artifact">Artifact being added to this Container</param>
      /// <note type="implement">Adds the artifact to the list of publication</note>
      public override void OnAddingElement(RuleArtifact artifact)
      {
         // Keeps the local list in step and queues the converted artifact for addition.
         base.AddRuleArtifact(artifact);
         _addedArtifacts.Add(RuleArtifactConverter.ConvertRuleArtifactToArtifact(artifact, this));
      }

      /// <summary>
      /// Occurs when the passed artifact is removed from the rule artifacts of this 
      /// container.
      /// </summary>
      /// <param name="artifactDescriptor">Descriptor of artifact being removed from this Container</param>
      /// <note type="implement">
      /// If an Rule Artifact is deleted and then add again, we will try first to delete it
      /// in TeamServer, so we need an IArtifactSignature to know if it still exist or not in
      /// the TeamServer before add it again.
      /// </note>
      public override void OnRemovingElement(RuleArtifactDescriptor artifactDescriptor)
      {
         TeamServerForJavaDriver driver = (TeamServerForJavaDriver)_manager.RepositoryDriver;
         // Ids are lowercased before lookup. When the driver knows no signature, one is computed
         // from the descriptor and project name, so the removal is always queued.
         IArtifactSignature signature = driver.Find(artifactDescriptor.Id.ToLowerInvariant());
         if (signature == null)
         {
            signature = RuleArtifactConverter.ComputeArtifactSignature(artifactDescriptor, Manager.ProjectName);
         }
         _removedSignatures.Add(signature);
      }

       /// <summary>
       /// Matches by Uuid only, so an updated artifact replaces its earlier copy even if other
       /// fields differ.
       /// </summary>
       class RuleArtifactComparer
       {
           private readonly RuleArtifact _ref;
           public RuleArtifactComparer(RuleArtifact reference)
           {
               _ref = reference;
           }
           public bool Compare(RuleArtifact r)
           {
               return r.Uuid == _ref.Uuid;
           }
       }
      /// <summary>
      /// Occurs when the passed artifact is modified in the rule artifacts of this 
      /// container.
      /// </summary>
      /// <param name="artifact">Artifact being modified in this Container</param>
      /// <note type="implement">Adds the artifact to the list of deployment</note>
      public override void OnUpdatingElement(RuleArtifact artifact)
      {
          var cmp = new RuleArtifactComparer(artifact);
          Predicate<RuleArtifact> p = new Predicate<RuleArtifact>(cmp.Compare);
          // Replaces an artifact with the same Uuid in place, or appends it; either way it is
          // queued as modified, never as added.
          int index = RuleArtifacts.FindIndex(p);
          if (index == -1)
          {
              RuleArtifacts.Add(artifact);
          }
          else
          {
              RuleArtifacts[index] = artifact;
          }
            _modifiedArtifacts.Add(RuleArtifactConverter.ConvertRuleArtifactToArtifact(artifact, this));
      }

      /// <summary>
      /// Set the new synchronization status for the artifact associated with
      /// the passed descriptor.
      /// </summary>
      /// <param name="artifactDescriptor">Artifact descriptor for
      /// which the new synchronization status is to be set</param>
      /// <note type="implement">
      /// This process of synchronization has no memory, so nothing is actually done.
      /// </note>
      public override void SetNewSynchronizationStatus(RuleArtifactDescriptor artifactDescriptor)
      {
      }

      /// <summary>
      /// Set the modified synchronization status for the artifact associated with
      /// the passed descriptor.
      /// </summary>
      /// <param name="artifactDescriptor">Artifact descriptor for
      /// which the modified synchronization status is to be set</param>
      /// <note type="implement">
      /// This process of synchronization has no memory, so nothing is actually done.
      /// </note>
      public override void SetModifiedSynchronizationStatus(RuleArtifactDescriptor artifactDescriptor)
      {
      }
      
      /// <summary>
      /// Set the synchronized synchronization status for the artifact associated with
      /// the passed descriptor.
      /// </summary>
      /// <param name="artifactDescriptor">Artifact descriptor for
      /// which the synchronized synchronization status is to be set</param>
      /// <param name="version">New version number obtained from the gateway.</param>
      /// <note type="implement">
      /// This process of synchronization has no memory, so nothing is actually done.
      /// </note>
      public override void SetSynchronizedStatus(RuleArtifactDescriptor artifactDescriptor, int version)
      {
      }

      /// <summary>
      /// Removes the synchronization status attributes on the
      /// artifact associated with the passed descriptor.
      /// </summary>
      /// <param name="artifactDescriptor">Artifact descriptor for
      /// which the synchronization status is to be removed</param>
      /// <note type="implement">
      /// This process of synchronization has no memory, so nothing is actually done.
      /// </note>
      public override void RemoveSynchronizationStatus(RuleArtifactDescriptor artifactDescriptor)
      {
      }
      
      public override void CreateContent()
      {

      }

      /// <summary>
      /// Empties only the pending lists; RuleArtifacts and the rule model are kept.
      /// </summary>
      internal void Clean()
      {
         _addedArtifacts.Clear();
         _modifiedArtifacts.Clear();
         _removedSignatures.Clear();
      }

      /// <summary>
      /// Artifacts already found by Find are skipped, so repeated calls add no duplicates.
      /// </summary>
      internal void AddArtifacts(IEnumerable<RuleArtifact> artifacts)
      {
         foreach (RuleArtifact artifact in artifacts)
         {
            if (Find(artifact) == -1)
            {
               AddRuleArtifact(artifact);
            }
         }
      }

      internal XmlDocument Content
      {
         get
         {
            return _content;
         }
      }

      internal void EnsureRuleModel()
      {
         if (RuleModel == null)
         {
            ChangeRuleModel(new Model.RuleModel());
         }
      }

      /// <summary>
      /// Returns the artifacts for the descriptors, fetching from the repository only those not
      /// already held here.
      /// </summary>
      internal IEnumerable<RuleArtifact> GetRuleArtifacts(Notification notification, IEnumerable<RuleArtifactDescriptor> descriptors)
      {
         // found and toFind are deferred queries that read RuleArtifacts when enumerated, so
         // moving the AddRange below changes what they return.
         var found = from artifact in RuleArtifacts
                     where descriptors.Contains(artifact.Descriptor)
                     select artifact.Descriptor;
         var toFind = descriptors.Except(found);

         List<RuleArtifact> retrievedRuleArtifacts = ((TeamServerForJavaDriver)_manager.RepositoryDriver).GetRuleArtifacts(notification, toFind).ToList();

         RuleArtifacts.AddRange(retrievedRuleArtifacts);

         // Fetched artifacts' descriptors are also registered in the container descriptor,
         // skipping ones already listed.
         List<RuleArtifactDescriptor> descroptors = Descriptor.RuleArtifactDescriptors;
         foreach (RuleArtifact retrievedRuleArtifact in retrievedRuleArtifacts)
         {
            RuleArtifactDescriptor ls_descriptor = retrievedRuleArtifact.Descriptor;
            if (!descroptors.Contains(ls_descriptor))
            {
               descroptors.Add(ls_descriptor);
            }
         }

         var retrieved = found.Select(descriptor => Find(descriptor.Uuid));
         return retrievedRuleArtifacts.Union(retrieved);
      }

      private void Initialize()
      {
         _addedArtifacts = new List<IArtifact>();
         _modifiedArtifacts = new List<IArtifact>();
         _removedSignatures = new List<IArtifactSignature>();

         Descriptor.PublishingLanguage = ((TeamServerForJavaDriver)_manager.RepositoryDriver).PersistenceLanguage;
         _content = new XmlDocument();

         System.Xml.XmlNamespaceManager manager2 = new System.Xml.XmlNamespaceManager(_content.NameTable);
         manager2.AddNamespace(string.Empty, "http://schemas.ilog.example/Rules/7.0/RuleLanguage");
         manager2.AddNamespace("brprop", "http://schemas.ilog.example/Rules/1.1/Properties");

         // Starts with an empty rule model; InitializeRuleModel and UpdateUserSchemas replace it.
         ChangeRuleModel(new Model.RuleModel());
      }

      internal void InitializeRuleModel()
      {
         Model.RuleModel coreExtension = RuleArtifactDocument.GetRuleModel(
                                                                            _manager.UserSchemas,
                                                                            _manager.RuleSetParameters);
         ChangeRuleModel(coreExtension);
      }

      internal RuleArtifactRTSSynchroManager Manager
      {
         get
         {
            return _manager;
         }
      }

      /// <summary>
      /// Built once, on first access, which also queues it as modified unless a RuleProjectInfoType
      /// artifact is already queued. ProjectUid must parse as a Guid; the "D" format gives 32 hex
      /// digits in 8-4-4-4-12 groups with hyphens.
      /// </summary>
      private RuleProjectInfo ProjectInfo
      {
         get
         {
            if (_projectInfo == null)
            {
               _projectInfo = new RuleProjectInfo {
                  Name = _manager.ProjectName,
                  ProjectName = _manager.ProjectName,
                  Uuid = new Guid(_manager.ProjectUid).ToString("D", CultureInfo.InvariantCulture)
               };

               if (_modifiedArtifacts.Find(target => target.RuleModelType == "RuleProjectInfoType") == null)
               {
                  _modifiedArtifacts.Add(_projectInfo);
               }
            }
            return _projectInfo;
         }
      }

      internal void PrepareForCreation()
      {
         // If this is the first access to ProjectInfo, its getter also puts it in the modified
         // list.
         _addedArtifacts.Add(ProjectInfo);
      }

      /// <summary>
      /// For the business model XML, the object model and the vocabulary, the manager's IsNew flag
      /// decides whether each goes to the added or the modified list.
      /// </summary>
      internal void UpdateBom(Notification notification, BomModel bomModel, string publishingLanguage)
      {
         string projectName = _manager.ProjectName;
         IArtifact artifact = RuleArtifactConverter.ConvertToBusinessModelXml(projectName, bomModel, _manager.BmxUuid);
         if (_manager.IsNewBmx)
         {
            _addedArtifacts.Add(artifact);
         }
         else
         {
            _modifiedArtifacts.Add(artifact);
         }

         artifact = RuleArtifactConverter.ConvertBomModelToBusinessObjectModel(projectName, bomModel, _manager.BomUuid);
         if (_manager.IsNewBom)
         {
            _addedArtifacts.Add(artifact);
         }
         else
         {
            _modifiedArtifacts.Add(artifact);
         }

         notification.Message(Notification.MessageLevel.Action,
                              string.Format(
                                       CultureInfo.CurrentCulture,
                                       Process.CopyBOMAction,
                                       Descriptor.FullName));

         artifact = RuleArtifactConverter.ConvertBomModelToVocabulary(projectName, bomModel, publishingLanguage, _manager.VocabularyUuid);
         if (_manager.IsNewVocabulary)
         {
            _addedArtifacts.Add(artifact);
         }
         else
         {
            _modifiedArtifacts.Add(artifact);
         }

         notification.Message(Notification.MessageLevel.Action,
                              string.Format(
                                       CultureInfo.CurrentCulture,
                                       Process.CopyVocabularyAction,
                                       Descriptor.FullName));
      }

      internal void UpdateRulesetParameters(Notification notification, string parameterString)
      {
         notification.Message(Notification.MessageLevel.Action,
                              string.Format(
                                       CultureInfo.CurrentCulture,
                                       Process.CopyRuleSetParametersAction,
                                       Descriptor.FullName));

         // A null or empty string adds no parameters, though the action message has already been
         // sent. Adding goes through ProjectInfo, which may create and queue it.
         if (!string.IsNullOrEmpty(parameterString))
         {
            IEnumerable<IRulesetParameter> rulesetParameters = RuleArtifactConverter.ConvertRulesetParametersToRTS(parameterString);
            foreach (IRulesetParameter param in rulesetParameters)
            {
               ProjectInfo.Parameters.Add(param);
            }
         }
      }

      internal void UpdateUserSchemas(Notification notification, string schemas, bool mustUpdate)
      {
         // The message depends on mustUpdate, but the model and extension schemas below are reset
         // in every case.
         if (mustUpdate)
         {
            notification.Message(Notification.MessageLevel.Action,
                                 string.Format(
                                          CultureInfo.CurrentUICulture,
                                          Process.CopyUserSchemaAction,
                                          Descriptor.FullName));
         }

         TeamServerForJavaDriver driver = (TeamServerForJavaDriver)_manager.RepositoryDriver;
         Model.RuleModelDefinition model = RuleArtifactDocument.InitUserSchemas(schemas);
         ChangeRuleModel(new Model.RuleModel(model));

         XmlSchemaSet coreSchemaSet = null;

         ICollection<XmlSchema> schemasToUpdate = model.ExtensionSchemas;
         // With no extension schemas the driver receives null rather than an empty set.
         if (schemasToUpdate.Count > 0)
         {
            coreSchemaSet = new XmlSchemaSet();
            foreach (XmlSchema currentSchema in schemasToUpdate)
            {
               coreSchemaSet.Add(currentSchema);
            }
         }

         driver.ReInitExtensionSchema(notification, coreSchemaSet);
      }

      /// <summary>
      /// These return the live lists, not copies; changes through them affect what gets published.
      /// </summary>
      public ICollection<IArtifact> AddedArtifacts
      {
         get
         {
            return _addedArtifacts;
         }
      }

      public ICollection<IArtifact> ModifiedArtifacts
      {
         get
         {
            return _modifiedArtifacts;
         }
      }

      public ICollection<IArtifactSignature> RemovedArtifactSignatures
      {
         get
         {
            return _removedSignatures;
         }
      }
   }
}
