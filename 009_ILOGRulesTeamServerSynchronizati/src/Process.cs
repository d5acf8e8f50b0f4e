/*
 * Synchronizes rule artifacts between two IRuleArtifactManager instances, a rule repository and a
 * team server, with an IArtifactStatusManager tracking what is in sync. CollectRuleArtifactStatus
 * opens transactions on both managers, pairs the descriptors from both sides by Uuid in
 * _descriptorMap and returns one computed status per pair. The caller then hands those statuses,
 * with their chosen actions, to PerformActions. PerformActions sorts them into add, update,
 * duplicate and remove lists, applies them in the direction given by isPublishing, and then
 * commits or rolls back every transaction. Because _descriptorMap, the action lists, the cached
 * loader environment and the refactoring engine are instance state, PerformActions must follow
 * CollectRuleArtifactStatus on the same Process. Artifact content is cloned on the way across and
 * either brought to the latest XML schema or translated to the target culture, depending on
 * direction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using ILOG.Rules.Dtx;
using ILOG.Rules.Model;
using ILOG.Rules.Parser;
using ILOG.Rules.BusinessModel;
using ILOG.Rules.Refactor;
using ILOG.Rules.Utilities;
using ILOG.Rules.Xml;

namespace ILOG.Rules.TeamServer.Synchronization
{
  /// <summary>
  /// The Synchronization Process class.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public partial class Process
  {
    /// <summary>
    /// Class representating a rule (or global variable) and its managing
    /// descriptors
    /// </summary>
    class FilteredRule
    {
      /// <summary>
      /// Set once at creation. Initialize fills this slot from GetServerArtifactStatus.
      /// TeamServerDescriptor stays settable so that a later GetClientArtifactStatus entry with the
      /// same Uuid can fill it.
      /// </summary>
      readonly RuleArtifactDescriptor _studioDescriptor;

      public FilteredRule(
        RuleArtifactDescriptor studioDescriptor, 
        RuleArtifactDescriptor teamServerDescriptor)
      {
        _studioDescriptor = studioDescriptor;
        TeamServerDescriptor = teamServerDescriptor;
      }

      public RuleArtifactDescriptor StudioDescriptor
      {
        get { return _studioDescriptor; } 
      }

      public RuleArtifactDescriptor TeamServerDescriptor 
      { 
        get; 
        set; 
      }
    }

    /// <summary>
    /// Keyed by artifact Uuid. Each entry holds one descriptor per side, with null for a side where
    /// that Uuid was not found. It is rebuilt by every Initialize call and read by Compare,
    /// SelectSource and SelectDestination.
    /// </summary>
    readonly Dictionary<Guid, FilteredRule> _descriptorMap;
    readonly Notification _notification;
    readonly BomModel _objectModel;
    readonly IRuleArtifactManager _ruleRepositoryManager;
    readonly IArtifactStatusManager _statusManager;
    readonly string _synchronizationLanguage;
    readonly IRuleArtifactManager _teamServerManager;
    /// <summary>
    /// These four lists are replaced by SelectActions and consumed by ApplyActions within the same
    /// PerformActions call.
    /// </summary>
    List<RuleArtifactDescriptor> _addedArtifactDescriptors;
    List<Pair<RuleArtifactDescriptor, RuleArtifactDescriptor>> _duplicatedArtifacts;
    /// <summary>
    /// Built on first use by GetLoaderEnvironment and then reused for every later artifact handled
    /// by this Process.
    /// </summary>
    ILoaderEnvironment _loaderEnvironment;
    List<Pair<RuleArtifactDescriptor, RuleArtifactDescriptor>> _modifiedArtifacts;
    RefactoringEngine _refactoringEngine;
    List<RuleArtifactDescriptor> _removedArtifacts;
    /// <summary>
    /// Size of the progress range. It starts at 1 and becomes the number of paired entries once
    /// Initialize has run.
    /// </summary>
    int _ruleCount;
    #region Translations

    /// <summary>
    /// The business object model.
    /// </summary>
    public static string  BusinessModel
    {
      // Each property in this region fetches its resource string anew on every read; none of them
      // caches the text.
      get { return TeamServerSynchronizationResources.GetString("Process.BOM"); }
    }
    /// <summary>
    /// Copy a rule or global variable
    /// </summary>
    public static string CopyAction
    {
      get { return TeamServerSynchronizationResources.GetString("Process.CopyAction"); }
    }
    /// <summary>
    /// Copy a rule or global variable
    /// </summary>
    public static string CopyBOMAction
    {
      get { return TeamServerSynchronizationResources.GetString("Process.CopyBOMAction"); }
    }
    /// <summary>
    /// Copying a rule or global variable
    /// </summary>
    public static string CopyProgression
    {
      get { return TeamServerSynchronizationResources.GetString("Process.CopyProgression"); }
    }
    /// <summary>
    /// Copy a rule or global variable
    /// </summary>
    public static string CopyRuleSetParametersAction
    {
      get { return TeamServerSynchronizationResources.GetString("Process.CopyRuleSetParametersAction"); }
    }
    /// <summary>
    /// Copy a rule or global variable
    /// </summary>
    public static string CopyUserSchemaAction
    {
      get { return TeamServerSynchronizationResources.GetString("Process.CopyUserSchemaAction"); }
    }
    /// <summary>
    /// Copy a rule or global variable
    /// </summary>
    public static string CopyVocabularyAction
    {
      get { return TeamServerSynchronizationResources.GetString("Process.CopyVocabularyAction"); }
    }
    /// <summary>
    /// Duplicate a rule or global variable
    /// </summary>
    public static string DuplicateAction
    {
      get { return TeamServerSynchronizationResources.GetString("Process.DuplicateAction"); }
    }
    /// <summary>
    /// Duplicated a rule
    /// </summary>
    public static string DuplicateProgression
    {
      get { return TeamServerSynchronizationResources.GetString("Process.DuplicateProgression"); }
    }
    /// <summary>
    /// Remove a rule or global variable
    /// </summary>
    public static string RemoveAction
    {
      get { return TeamServerSynchronizationResources.GetString("Process.RemoveAction"); }
    }
    /// <summary>
    /// Remove a rule
    /// </summary>
    public static string RemoveProgression
    {
      get { return TeamServerSynchronizationResources.GetString("Process.RemoveProgression"); }
    }
    /// <summary>
    /// The rulesets parameters.
    /// </summary>
    public static string  RuleSetParameters
    {
      get { return TeamServerSynchronizationResources.GetString("Process.RuleSetParameters"); }
    }
    /// <summary>
    /// Update a rule or global variable
    /// </summary>
    public static string  UpdateAction
    {
      get { return TeamServerSynchronizationResources.GetString("Process.UpdateAction"); }
    }
    /// <summary>
    /// Update artifact references
    /// </summary>
    public static string  UpdateArtifactReferences
    {
      get { return TeamServerSynchronizationResources.GetString("Process.UpdateArtifactReferences"); }
    }
    /// <summary>
    /// Update global variable
    /// </summary>
    public static string UpdateGlobalVariable
    {
      get { return TeamServerSynchronizationResources.GetString("Process.UpdateGlobalVariable"); }
    }
    /// <summary>
    /// Updating a global variable
    /// </summary>
    public static string UpdateGlobalVariableProgression
    {
      get { return TeamServerSynchronizationResources.GetString("Process.UpdateGlobalVariableProgression"); }
    }
    /// <summary>
    /// Update a rule
    /// </summary>
    public static string UpdateProgression
    {
      get { return TeamServerSynchronizationResources.GetString("Process.UpdateProgression"); }
    }
    /// <summary>
    /// The user schemas.
    /// </summary>
    public static string  UserSchemas
    {
      get { return TeamServerSynchronizationResources.GetString("Process.UserSchemas"); }
    }
    /// <summary>
    /// The vocabulary.
    /// </summary>
    public static string  Vocabulary
    {
      get { return TeamServerSynchronizationResources.GetString("Process.Vocabulary"); }
    }
    #endregion
    
    [CLSCompliant(false)]
    public Process(Notification notification,
                   BomModel objectModel,
                   IRuleArtifactManager ruleRepositoryManager,
                   IRuleArtifactManager teamServerManager,
                   IArtifactStatusManager statusManager)
    {
      _notification = notification;
      _descriptorMap = new Dictionary<Guid, FilteredRule>();
      _objectModel = objectModel;
      // The language is read once here; ApplyActions passes it to the team server when publishing.
      _synchronizationLanguage = statusManager.SynchronizationLanguage;
      // Starts at 1 so that the first progress range set by CollectRuleArtifactStatus, before any
      // descriptor is known, is nonzero.
      _ruleCount = 1;
      _ruleRepositoryManager = ruleRepositoryManager;
      _teamServerManager = teamServerManager;
      _statusManager = statusManager;
    }

    /// <summary>
    /// Collects the rule artifacts of the TeamServer and the Rule Repository and
    /// compares them so that the automatic action can be set.
    /// </summary>
    /// <param name="operation">The operation.</param>
    /// <param name="filteredRules">The filtered rules.</param>
    /// <returns>A pair. The first element contains the computed
    /// <see cref="RuleArtifactStatus"/> 
    /// and the second element indicates if the update can not be done in a
    /// partial mode.</returns>
    public ComparisonResult CollectRuleArtifactStatus(SynchronizeOperation operation,
                                                      Guid[] filteredRules)
    {
      // The range is set here and again after Initialize. By then _ruleCount holds the pair count,
      // and Compare reports one step per pair against it.
      _notification.ModifyingProgressionRange(_ruleCount, false);
      try
      {
        Initialize(operation, filteredRules);
        // The publish right is checked only after Initialize has opened both transactions, so a
        // refusal goes through the Rollback below like any other failure.
        if (operation != SynchronizeOperation.Update
            && !_teamServerManager.CanPublish)
        {
          throw new TeamServerException(
            TeamServerSynchronizationResources.GetString(
              "Process.CantPublishError"));
        }
        _notification.ModifyingProgressionRange(_ruleCount, false);
        return Compare(operation);
      }
      catch (TeamServerException)
      {
        Rollback();
        throw;
      }
      catch (RuleArtifactDescriptor.Exception ex)
      {
        Rollback();
        throw new TeamServerException(ex.Message, ex);
      }
      catch
      {
        Rollback();
        throw;
      }
    }

    /// <summary>
    /// Clears the previous pairing, opens transactions on both artifact managers and initializes
    /// the status manager. Server status descriptors go into the StudioDescriptor slot. Each client
    /// descriptor then either completes the entry with its Uuid or creates a new entry whose
    /// StudioDescriptor is null.
    /// </summary>
    void Initialize(SynchronizeOperation operation, Guid[] filteredRules)
    {
      _descriptorMap.Clear();
      _ruleRepositoryManager.BeginTransaction(_notification);
      _teamServerManager.BeginTransaction(_notification);
      _statusManager.Initialize();
      IEnumerable<RuleArtifactDescriptor> serverDescriptors =
        _statusManager.GetServerArtifactStatus(_notification, filteredRules);
      IEnumerable<RuleArtifactDescriptor> clientDescriptors =
        _statusManager.GetClientArtifactStatus(_notification);

      foreach (RuleArtifactDescriptor descriptor in serverDescriptors)
      {
        // Dictionary.Add throws if two server descriptors carry the same Uuid.
        _descriptorMap.Add(descriptor.Uuid, new FilteredRule(descriptor, null));
      }
      FilteredRule info;
      foreach (RuleArtifactDescriptor clientDescriptor in clientDescriptors)
      {
        // Publishing stops at the first client descriptor whose container name has the extension
        // .xml, compared case-sensitively. Updating accepts such containers.
        if (operation == SynchronizeOperation.Publish
            && Path.GetExtension(clientDescriptor.ContainerDescriptor.Name)
            == ".xml")
        {
          throw new TeamServerException(
            TeamServerSynchronizationResources.GetString(
              "Process.PublishWithOldVersion"));
        }
        if (_descriptorMap.ContainsKey(clientDescriptor.Uuid))
        {
          info = _descriptorMap[clientDescriptor.Uuid];
          // A second client descriptor with an already used Uuid is rejected. Example: client
          // descriptors A and B both have Uuid U. A either fills the empty slot of the server
          // entry for U or creates the entry for U; either way, B then finds the slot taken and
          // throws DuplicatedId with its full name and id.
          if (info.TeamServerDescriptor == null)
          {
            info.TeamServerDescriptor = clientDescriptor;
          }
          else
          {
            throw new TeamServerException(
              string.Format(
                CultureInfo.CurrentCulture,
                TeamServerSynchronizationResources.GetString(
                    "Process.DuplicatedId"),
                clientDescriptor.FullName,
                clientDescriptor.Id));
          }
        }
        else
        {
          _descriptorMap.Add(clientDescriptor.Uuid,
                             new FilteredRule(null, clientDescriptor));
        }
      }

      // From here on, _ruleCount is the size of the union of both sides' Uuids.
      _ruleCount = _descriptorMap.Count;
    }

    /// <summary>
    /// Asks the status manager for one RuleArtifactStatus per pair. It passes whichever descriptors
    /// exist together with the display name, and reports one progress step per pair.
    /// </summary>
    ComparisonResult Compare(SynchronizeOperation operation)
    {
      if (_descriptorMap.Count == 0)
      {
        // With no artifacts on either side, the result has no statuses and both flags are false.
        return new ComparisonResult(null, false, false);
      }
      ArrayList actions = new ArrayList(_descriptorMap.Count);
      RuleArtifactStatus result;
      bool haveUpdate = false;

      foreach (FilteredRule descriptor in _descriptorMap.Values)
      {
        _notification.Progressing(1,
                                  string.Format(
                                    CultureInfo.CurrentCulture,
                                    TeamServerSynchronizationResources
                                      .GetString(
                                          "Process.RuleComparison"),
                                    QueryName(descriptor)
                                    ));
        result = _statusManager.ComputeRuleStatus(descriptor.StudioDescriptor,
                                                  descriptor.TeamServerDescriptor,
                                                  QueryFullName(descriptor),
                                                  operation);
        actions.Add(result);
        // A single status with TeamServerState Created, Modified or Deleted is enough. For
        // example, three pairs of which only one is Modified still give haveUpdate true.
        if (result.TeamServerState == RuleArtifactState.Created ||
            result.TeamServerState == RuleArtifactState.Modified ||
            result.TeamServerState == RuleArtifactState.Deleted)
        {
          haveUpdate = true;
        }
      }
      {
        // Copies the untyped list into the typed array returned to the caller, keeping the
        // enumeration order of the map's values.
        RuleArtifactStatus[] actionArray = new RuleArtifactStatus[actions.Count];

        for (int i = 0; i < actions.Count; i++)
        {
          actionArray[i] = actions[i] as RuleArtifactStatus;
        }
        return new ComparisonResult(actionArray, haveUpdate, true);
      }
    }

    /// <summary>
    /// Prefers the StudioDescriptor name and falls back to TeamServerDescriptor when that slot is
    /// null; Initialize fills at least one of the two slots in every entry.
    /// </summary>
    static string QueryFullName(FilteredRule filtered)
    {
      if (filtered.StudioDescriptor == null)
      {
        return filtered.TeamServerDescriptor.FullName;
      }
      return filtered.StudioDescriptor.FullName;
    }

    /// <summary>
    /// Same fallback as QueryFullName, for the short name shown in progress messages.
    /// </summary>
    static string QueryName(FilteredRule filtered)
    {
      if (filtered.StudioDescriptor == null)
      {
        return filtered.TeamServerDescriptor.Name;
      }
      return filtered.StudioDescriptor.Name;
    }

    /// <summary>
    /// Applies the chosen actions and ends every transaction; the method returns false on every
    /// path that returns. Transactions commit only if selecting and applying all actions succeeded.
    /// A null actions array applies nothing but still commits, ending the transactions that
    /// CollectRuleArtifactStatus opened.
    /// </summary>
    public bool PerformActions(RuleArtifactStatus[] actions,
                               bool isPublishing,
                               bool inTransaction,
                               CultureInfo currentCulture)
    {
      bool commitTransactions = false;
      try
      {
        try
        {
          try
          {
            if (actions != null)
            {
              // Two progress steps are budgeted per action, and SelectActions uses one of them for
              // each action.
              _notification.ModifyingProgressionRange(2*actions.Length, false);
              _statusManager.BeginTransaction(_notification);
              SelectActions(actions, isPublishing);
              ApplyActions(isPublishing);
            }
            commitTransactions = true;
          }
          finally
          {
            try
            {
              // commitTransactions is cleared while each EndTransaction runs and restored only if
              // that call returns. So if the team server's commit throws, the rule repository and
              // the status manager are ended without commit.
              bool commit = commitTransactions;

              commitTransactions = false;
              _teamServerManager.EndTransaction(_notification, 
                                                commit,
                                                currentCulture);
              commitTransactions = commit;
            }
            finally
            {
              // This finally runs even when the team server's EndTransaction throws, so the
              // repository transaction is always ended.
              bool commit = commitTransactions;

              commitTransactions = false;
              _ruleRepositoryManager.EndTransaction(_notification,
                                                    commit,
                                                    currentCulture);
              commitTransactions = commit;
            }
          }

          // Saved only after both managers have ended their transactions; skipped if either
          // EndTransaction throws.
          _statusManager.SaveSynchronizationStatus(currentCulture,
                                                   _teamServerManager,
                                                   isPublishing);
        }
        catch (MustRegenerateUidTeamServerException)
        {
          // These two exception types propagate without the error message that other exceptions
          // get.
          throw;
        }
        catch(InterrupedByUserException)
        {
          throw;
        }
        catch (Exception ex)
        {
          // Any other failure is sent to the notification as an error before it is rethrown.
          _notification.Message(Notification.MessageLevel.Error, ex.Message);
          throw;
        }
      }
      finally
      {
        // The status manager commits only when commitTransactions has survived both manager
        // EndTransaction calls; otherwise it is ended without commit.
        _statusManager.EndTransaction(_notification,
                                      commitTransactions,
                                      currentCulture);
      }

      // Reached only when nothing threw. The completion message names the direction and is
      // formatted with the installed UI culture rather than the current one.
      _notification.Message(Notification.MessageLevel.Information, "\n\n\n");
      _notification.Message(Notification.MessageLevel.Information,
        string.Format(
          CultureInfo.InstalledUICulture,
          TeamServerSynchronizationResources.GetString(
          "Process.CompletedMessage"),
          isPublishing
          ? TeamServerSynchronizationResources.GetString(
              "Process.Publishing")
          : TeamServerSynchronizationResources.GetString(
              "Process.Updating")
          )
        );

      return false;
    }

    /// <summary>
    /// Sorts each action into one of four lists. Copy records only the source descriptor and Delete
    /// only the destination; Duplicate and Synchronize pair the source with the destination. None
    /// and unknown actions are skipped but still count a progress step.
    /// </summary>
    void SelectActions(RuleArtifactStatus[] actions, bool isPublishing)
    {
      _addedArtifactDescriptors = new List<RuleArtifactDescriptor>();
      _duplicatedArtifacts =
        new List<Pair<RuleArtifactDescriptor, RuleArtifactDescriptor>>();
      _modifiedArtifacts =
        new List<Pair<RuleArtifactDescriptor, RuleArtifactDescriptor>>();
      _removedArtifacts = new List<RuleArtifactDescriptor>();

      for (int i = 0; i < actions.Length; i++)
      {
        _notification.Progressing(1,
                                  string.Format(
                                    CultureInfo.CurrentCulture,
                                    TeamServerSynchronizationResources
                                      .GetString(
                                         "Process.SelectingActions"),
                                      actions[i].RuleArtifactName
                                    ));

        switch (actions[i].Action)
        {
          case RuleArtifactSynchronizeAction.None:
            continue;

          case RuleArtifactSynchronizeAction.Copy:
            _addedArtifactDescriptors.Add(SelectSource(isPublishing, actions[i]));
            continue;

          case RuleArtifactSynchronizeAction.Duplicate:
            _duplicatedArtifacts.Add(
              new Pair<RuleArtifactDescriptor, RuleArtifactDescriptor>(
                SelectSource(isPublishing, actions[i]),
                SelectDestination(isPublishing, actions[i])
                )
              );
            continue;

          case RuleArtifactSynchronizeAction.Delete:
            _removedArtifacts.Add(SelectDestination(isPublishing, actions[i]));
            continue;

          case RuleArtifactSynchronizeAction.Synchronize:
            // Synchronize is the only case that leaves the switch; every other case continues the
            // loop, so the statement after the switch builds only modified pairs.
            break;
          default:
            continue;
        }
        _modifiedArtifacts.Add(
          new Pair<RuleArtifactDescriptor, RuleArtifactDescriptor>(
            SelectSource(isPublishing, actions[i]),
            SelectDestination(isPublishing, actions[i])
            )
          );
      }
    }

    /// <summary>
    /// Publishing reads the StudioDescriptor slot and updating reads the TeamServerDescriptor slot.
    /// The map indexer throws KeyNotFoundException for an id missing from _descriptorMap, so the
    /// statuses must come from this instance's last Compare.
    /// </summary>
    RuleArtifactDescriptor SelectSource(bool isPublishing,
                                        RuleArtifactStatus ruleArtifactStatus)
    {
      FilteredRule filtered = _descriptorMap[ruleArtifactStatus.RuleArtifactId];

      if (filtered != null)
      {
        RuleArtifactDescriptor source = isPublishing
                                        ? filtered.StudioDescriptor
                                        : filtered.TeamServerDescriptor;
        return source;
      }
      return null;
    }

    /// <summary>
    /// Takes the slot SelectSource does not use. For example, publishing an artifact whose entry
    /// has only a StudioDescriptor gives a null destination.
    /// </summary>
    RuleArtifactDescriptor SelectDestination(bool isPublishing,
                                             RuleArtifactStatus ruleArtifactStatus)
    {
      FilteredRule filtered = _descriptorMap[ruleArtifactStatus.RuleArtifactId];

      if (filtered != null)
      {
        RuleArtifactDescriptor target = isPublishing
                                        ? filtered.TeamServerDescriptor
                                        : filtered.StudioDescriptor;
        return target;
      }
      return null;
    }

    /// <summary>
    /// When publishing, the language, business model, ruleset parameters and user schemas go to the
    /// team server first, and status is recorded for each part the target reports as changed. When
    /// updating, only the team server side's user schemas are seeded from the repository. Artifacts
    /// are then added, updated, duplicated and removed on the target, in that order.
    /// </summary>
    void ApplyActions(bool isPublishing)
    {
      _notification.Progressing(1,
                                TeamServerSynchronizationResources.GetString(
                                  "Process.Updating"));
      IRuleArtifactManager source;
      IRuleArtifactManager target;

      if (isPublishing)
      {
        source = _ruleRepositoryManager;
        target = _teamServerManager;
        target.UpdateSynchronizationLanguage(_synchronizationLanguage);
        if (target.UpdateBusinessModel(_notification,
                                       _objectModel,
                                       _statusManager))
        {
          _statusManager.UpdateSynchronizationStatus(
            _notification, "BusinessObjectModel");
        }
        if (target.UpdateRuleSetParameters(
              _notification,
              source.RuleSetParameters,
              _statusManager))
        {
          _statusManager.UpdateSynchronizationStatus(
            _notification, "RulesetParameters");
        }
        if (target.UpdateUserSchemas(_notification,
                                     source.UserSchemas,
                                     _statusManager))
        {
          _statusManager.UpdateSynchronizationStatus(
            _notification, "UserSchemas");
        }
      }
      else
      {
        source = _teamServerManager;
        target = _ruleRepositoryManager;
        source.InitializeUserSchemas(_notification, target.UserSchemas);
      }

      // isUpdating is the opposite of isPublishing. It decides whether GetActualArtifactContent
      // converts old .xml content or translates content to the target language.
      target.Add(_notification,
                 GetClonedArtifactEnumerable(target,
                                             source,
                                             _addedArtifactDescriptors,
                                             !isPublishing),
                 _statusManager.UpdateSynchronizationStatus);

      target.Update(_notification,
                    GetArtifactsToUpdate(target,
                                         source,
                                         _modifiedArtifacts,
                                         !isPublishing),
                    _statusManager.UpdateSynchronizationStatus);
      // Duplicated pairs go through the same Uuid matching as updates, so each clone is paired
      // with its destination descriptor.
      target.Duplicate(_notification,
                       GetArtifactsToUpdate(target,
                                         source,
                                         _duplicatedArtifacts,
                                         !isPublishing),
                       _statusManager.UpdateSynchronizationStatus);

      // Removal works on descriptors alone; no artifact content is fetched.
      target.Remove(_notification,
                    _removedArtifacts,
                    _statusManager.RemoveSynchronizationStatus);
    }

    public void CancelOperation()
    {
      Rollback();
    }

    /// <summary>
    /// Ends both manager transactions without commit and with a null culture. The finally makes
    /// sure the repository transaction ends even if the team server's EndTransaction throws. The
    /// status manager's transaction is not touched here.
    /// </summary>
    void Rollback()
    {
      try
      {
        _teamServerManager.EndTransaction(_notification, 
                                          false,
                                          null);
      }
      finally
      {
        _ruleRepositoryManager.EndTransaction(_notification, 
                                              false,
                                              null);
      }
    }

    /// <summary>
    /// Created on first access and reused by every later RunEngine call on this Process.
    /// </summary>
    RefactoringEngine RefactoringEngine
    {
      get
      {
        if (_refactoringEngine == null)
        {
          _refactoringEngine = RefactoringEngine.CreateRefactoringEngine();
          ErrorMessageLog log = new ErrorMessageLog();
          log.Add(new NotificationErrorMessageHandler(_notification));
        }
        return _refactoringEngine;
      }
    }

    /// <summary>
    /// Runs one culture-change refactoring of the document inside its own start/stop and session
    /// pair. It is handed to RuleArtifact.ChangeCulture as the RunEngine callback. On failure, one
    /// warning names the artifact and lists each error on its own tab-indented line.
    /// </summary>
    RefactoringResult RunEngine(XmlDocument document,
                                ILoaderEnvironment environment,
                                string name)
    {
      RefactoringEngine engine = RefactoringEngine;
      engine.Start(environment);
      engine.PrepareRefactoring(document);
      engine.TreatLocaleAsInvariant = false;
      engine.BeginSession();
      RefactoringResult result = engine.Refactor(document,
                                                 RefactoringTask.CultureChanged);
      engine.EndSession();
      engine.Stop();
      if (!result.Succeeded && _notification != null)
      {
        StringBuilder builder = new StringBuilder();

        builder.AppendFormat(
          TeamServerSynchronizationResources.GetString("Process.TranslationError"),
          name);
        builder.AppendLine();
        // A failed result with no errors yields a warning that holds only the heading line.
        if (result.Errors.Count() != 0)
        {
          foreach (ErrorMessage error in result.Errors)
          {
            builder.AppendLine(
              string.Format("\t {0}", error.MessageText));
          }
        }
        _notification.Message(Notification.MessageLevel.Warning,
                              builder.ToString());
      }
      return result;
    }

    /// <summary>
    /// Chooses a converter by artifact type. A BRL rule is rewritten by ConvertBlxElement when the
    /// target manager is a Visual Studio file manager and is otherwise left as is. Decision tables
    /// and ruleflows are brought to the latest schema. For any other type the result is null, and
    /// the caller stores that null as the new content.
    /// </summary>
    static XmlElement RefactorArtifactContent(Notification notification,
                                              RuleArtifact artifact,
                                              IVisualStudioRuleArtifactFileManager manager,
                                              BomModel objectModel)
    {
      XmlElement artifactContent = null;
      if (artifact.RuleModelArtifact
            .IsA(RuleArtifactType.BrlRule))
      {
        artifactContent = manager != null
                          ? ConvertBlxElement(notification,
                                              artifact.Content,
                                              objectModel,
                                              manager.ConversionRuleModel,
                                              manager.GetParser(objectModel),
                                              manager.Language)
                          : artifact.Content;
      }
      else if (artifact
        .RuleModelArtifact.IsA(RuleArtifactType.DecisionTable))
      {
        artifactContent = ConvertDtxElement(artifact.Content);
      }
      // This is a separate if, not an else branch, so the ruleflow check runs after the other two
      // and its result replaces any earlier one.
      if (artifact
        .RuleModelArtifact.IsA(RuleArtifactType.Ruleflow))
      {
               artifactContent = ConvertRfxElement(artifact.Content);
      }
      return artifactContent;
    }

    /// <summary>
    /// Converts the owner document to the latest namespace and fills in missing fragments. It then
    /// imports the converted root into the original owner document in place of element and returns
    /// that document's root. The owner must be a DTDocument, or the cast throws
    /// InvalidCastException.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static XmlElement ConvertDtxElement(XmlElement element)
    {
      XmlDocument document = element.OwnerDocument;

      document = XmlRuleUtilities2.ConvertToLatestNamespaceURI(document);
      XmlRuleUtilities.AddMissingFragments(document.DocumentElement);
      DTDocument doc = (DTDocument)element.OwnerDocument;
      XmlNode importNode =
        doc.ImportNode(document.DocumentElement,
                       true);
      XmlNode parentNode = element.ParentNode;
      parentNode.ReplaceChild(importNode, element);
      return doc.DocumentElement;
    }

    /// <summary>
    /// Unlike ConvertDtxElement, returns the root of the converted document without writing it back
    /// in place of element.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static XmlElement ConvertRfxElement(XmlElement element)
    {
      XmlDocument document = element.OwnerDocument;

      document = XmlRuleUtilities2.ConvertToLatestNamespaceURI(document);
      XmlRuleUtilities.AddMissingFragments(document.DocumentElement);
      return document.DocumentElement;
    }

    /// <summary>
    /// Brings a rule to the latest schema and rewrites its Body with the text that its structured
    /// form (Bindings, Conditions, Actions) gives in the target language. A rule whose structured
    /// form does not convert keeps its Body, with a warning.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static XmlElement ConvertBlxElement(Notification notification,
                                               XmlElement element,
                                               BomModel objectModel,
                                               RuleModel ruleModel,
                                               RuleParser parser,
                                               CultureInfo language)
    {
      XmlRuleUtilities2.ConvertToLatestNamespaceURI(element.OwnerDocument);
      XmlRuleUtilities.AddMissingFragments(element);
      BlxConverterService converter = new BlxConverterService(language)
      {
        BusinessObjectModel = objectModel,
        RuleModel = ruleModel,
        Parser = parser
      };
      ConversionResult result = converter.ConvertRule(element);
      XmlElement body = XmlUtilities.GetChildElement(element, "Body");
      // The Body is rewritten only when the conversion produced valid text and the rule has a Body
      // child; otherwise the existing Body stays.
      if (result.IsBlxTextValid && body != null)
      {
        // The Body holds its text in a CDATA section, as the rule documents read it.
        body.IsEmpty = true;
        body.AppendChild(element.OwnerDocument.CreateCDataSection(result.BlxText));
      }
      else if (result.BlxText == null && notification != null && XmlUtilities.GetChildElement(element, "Actions") != null)
      {
        // The warning is raised only when the conversion gave no text at all and the rule has an
        // Actions child; text that is present but invalid raises nothing.
        notification.Message(Notification.MessageLevel.Warning,
                             TeamServerSynchronizationResources.GetString("Process.ConversionError"));
      }
      return element;
    }

    /// <summary>
    /// Translates the artifact in place to the target manager's language, through the cached loader
    /// environment and RunEngine.
    /// </summary>
    void ChangeCulture(RuleArtifact artifact,
                       IRuleArtifactManager sourceManager,
                       IRuleArtifactManager targetManager,
                       CultureInfo artifactCulture)
    {
      ILoaderEnvironment loaderEnvironment =
        GetLoaderEnvironment(
          sourceManager,
          targetManager,
          artifactCulture);

      artifact.ChangeCulture(loaderEnvironment,
                             new RuleArtifact.RunEngine(RunEngine));
    }

    /// <summary>
    /// Builds the environment once. It combines a Business-profile rule model, extended with the
    /// target's user schemas and ruleset parameters, with a source business model in
    /// artifactCulture. Later calls return the cached environment whatever managers and culture
    /// they pass.
    /// </summary>
    ILoaderEnvironment GetLoaderEnvironment(IRuleArtifactManager sourceManager,
                                            IRuleArtifactManager targetManager,
                                            CultureInfo artifactCulture)
    {
      if (_loaderEnvironment == null)
      {
        RuleModelDefinition ruleModelDefinition =
          new RuleModelDefinition {UserProfile = "Business"};

        List<XmlSchema> schemas =
          RuleArtifactDocument.GetSchemas(
            targetManager.UserSchemas);
        if (schemas != null)
        {
          ruleModelDefinition.LoadExtensions(schemas, false, true);
        }
        RuleModel ruleModel = new RuleModel(ruleModelDefinition);

        RuleArtifactDocument.InitRuleSetParameters(
          ruleModel,
          targetManager.RuleSetParameters);

        BomModel sourceBom = sourceManager.BusinessObjectModel;
        // ReferenceEquals compares CultureInfo instances, not culture names, so an equal but
        // distinct instance also triggers the localized lookup. The source manager's
        // RepositoryDriver must be a RuleStudioRepositoryDriver here, or the cast throws
        // InvalidCastException.
        if (!ReferenceEquals(sourceBom.Language, artifactCulture))
        {
          RuleStudioRepositoryDriver driver =
            ((RuleStudioRepositoryDriver) sourceManager.RepositoryDriver);
          sourceBom = driver.GetLocalizedBusinessObjectModel(artifactCulture);
        }
        _loaderEnvironment =
          new RefactoringParserEnvironment(sourceBom,
                                           targetManager.BusinessObjectModel,
                                           ruleModel,
                                           artifactCulture,
                                           targetManager.Language);
      }
      return _loaderEnvironment;
    }

    /// <summary>
    /// Clears the container descriptor on the artifact itself and returns the same object, so it
    /// can be used inside a Select.
    /// </summary>
    static RuleArtifact EmptyArtifactContainerDescriptor(RuleArtifact artifact)
    {
      artifact.ContainerDescriptor = null;
      return artifact;
    }

    /// <summary>
    /// Lazy: nothing is fetched until target.Add enumerates the sequence. Each artifact is cloned
    /// and converted using its own source container name, and then loses its container descriptor.
    /// </summary>
    IEnumerable<RuleArtifact> GetClonedArtifactEnumerable(IRuleArtifactManager target,
                                                          IRuleArtifactManager source,
                                                          IEnumerable<RuleArtifactDescriptor> descriptors,
                                                          bool isUpdating)
    {
      return source.GetRuleArtifacts(_notification, descriptors)
        .Select(sourceArtifact =>
                EmptyArtifactContainerDescriptor(
                  GetActualArtifactContent(isUpdating,
                                           sourceArtifact,
                                           sourceArtifact.ContainerDescriptor.Name,
                                           source, target)));
    }

    IEnumerable<Pair<RuleArtifactDescriptor,RuleArtifact>> GetArtifactsToUpdate(
      IRuleArtifactManager target,
      IRuleArtifactManager source,
      IEnumerable<Pair<RuleArtifactDescriptor,RuleArtifactDescriptor>> pairDescriptors,
      bool isUpdating)
    {
      IEnumerable<RuleArtifactDescriptor> sourceDescriptors =
        pairDescriptors.Select(
          pair1 => pair1.First);

      IEnumerable<RuleArtifactDescriptor> targetDescriptors =
        pairDescriptors.Select(
          pair => pair.Second);

      // Cross joins every fetched source artifact with every destination descriptor and keeps the
      // combinations with equal Uuid. Example: three artifacts and three descriptors give nine
      // combinations, of which three survive when the Uuids match one to one. The container name
      // passed on is the destination's, and pairDescriptors is re-enumerated for each source
      // artifact.
      return source.GetRuleArtifacts(_notification, sourceDescriptors)
        .SelectMany(sourceArtifact => targetDescriptors,
                    (sourceArtifact, targetDescriptor) =>
                    new {sourceArtifact, targetDescriptor})
        .Where(d => d.sourceArtifact.Uuid == d.targetDescriptor.Uuid)
        .Select(d =>
                new Pair<RuleArtifactDescriptor, RuleArtifact>(
                  d.targetDescriptor,
                  GetActualArtifactContent(isUpdating,
                                           d.sourceArtifact,
                                           d.targetDescriptor.ContainerDescriptor.
                                             Name, source, target)));
    }

    /// <summary>
    /// Always works on a clone, so conversions leave the fetched artifact unchanged. When updating,
    /// content is refactored only if sourceContainerName has exactly the lowercase .xml extension.
    /// When publishing, content is translated only if its locale instance differs from the target
    /// manager's Language.
    /// </summary>
    RuleArtifact GetActualArtifactContent(bool isUpdating,
                                          RuleArtifact artifact,
                                          string sourceContainerName,
                                          IRuleArtifactManager sourceManager,
                                          IRuleArtifactManager targetManager)
    {
      RuleArtifact result = artifact.Clone();
      if (isUpdating)
      {
        if (string.CompareOrdinal(Path.GetExtension(sourceContainerName), ".xml") == 0)
        {
          result.Content =
            RefactorArtifactContent(_notification,
                                    result,
                                    targetManager as
                                    IVisualStudioRuleArtifactFileManager,
                                    _objectModel);
        }
      }
      else
      {
        CultureInfo artifactCulture =
          XmlRuleUtilities.GetRuleArtifactLocale(artifact.Content);

        if (!ReferenceEquals(artifactCulture, targetManager.Language))
        {
          ChangeCulture(result, sourceManager, targetManager, artifactCulture);
        }
      }
      return result;
    }

    /// <summary>
    /// Forwards error messages raised during refactoring to the Notification at a matching message
    /// level.
    /// </summary>
    public class NotificationErrorMessageHandler :
      IErrorMessageHandler
    {
      readonly Notification _notification;

      public NotificationErrorMessageHandler(Notification notification)
      {
        _notification = notification;
      }

      public void MessageAdded(object sender, ErrorMessageEventArgs args)
      {
        Notification.MessageLevel messageLevel;
        // Error and Fatal both become Error, Warning stays Warning, and every other severity is
        // reported as Information.
        switch (args.Message.Severity)
        {
          case ErrorMessageSeverity.Error:
          case ErrorMessageSeverity.Fatal:
            messageLevel = Notification.MessageLevel.Error;
            break;
          case ErrorMessageSeverity.Warning:
            messageLevel = Notification.MessageLevel.Warning;
            break;
          default:
            messageLevel = Notification.MessageLevel.Information;
            break;
        }
        _notification.Message(messageLevel, args.Message.MessageText);
      }
    }
  }
}
