/*
 * Serves as the repository driver for the rule files of a Visual Studio project: it loads them
 * into in-memory artifact stores and writes them back. Lock must run first, because it builds the
 * descriptor-to-store table that Add and GetRuleArtifactContainer use. Add writes new files and
 * records them. Update rewrites existing files after moving the old copy to a backup. Containers
 * whose last artifact is deleted are recorded through an event, and Update skips them.
 * UpdateRuleProjectFiles passes the recorded emptied and added lists to the accessor, and Rollback
 * clears them.
 */
using System.ComponentModel;
using System.Xml;

namespace ILOG.Rules.TeamServer.Synchronization
{
  using System;
  using System.Collections.Generic;
  using System.Collections.Specialized;
  using System.Globalization;
  using System.IO;
  using System.Text;

  using ILOG.Rules.Dtx;

  [EditorBrowsable(EditorBrowsableState.Never)]
  public class RuleStudioRepositoryDriver : IRepositoryDriver, IDisposable
  {
    /// <summary>
    /// Appended to a file path to name its backup. A number follows it when the plain backup name
    /// cannot be removed.
    /// </summary>
    private const string _backupExtension = ".BAK";
    /// <summary>
    /// Descriptors written by Add, later handed to the accessor's AddNewFiles.
    /// </summary>
    private readonly List<RuleArtifactContainerDescriptor> _addedFiles;
    /// <summary>
    /// Descriptors whose container lost its last artifact, each stored once. Update skips these,
    /// and they are later handed to CleanEmptyFiles.
    /// </summary>
    private readonly List<RuleArtifactContainerDescriptor> _emptiedFiles;
    /// <summary>
    /// Null until Lock runs, and replaced by each Lock call.
    /// </summary>
    private HybridDictionary _ruleArtifactFiles;
    private readonly IVisualStudioAccessor _visualStudioAccessor;

    [CLSCompliant(false)]
    public RuleStudioRepositoryDriver(IVisualStudioAccessor visualStudioAccessor)
    {
      _ruleArtifactFiles = null;
      _visualStudioAccessor = visualStudioAccessor;
      _addedFiles = new List<RuleArtifactContainerDescriptor>();
      _emptiedFiles = new List<RuleArtifactContainerDescriptor>();
    }


    #region IRepositoryDriver implementation

    /// <summary>
    /// Sets the progress range to the container count and advances it one step per container. Each
    /// descriptor is hooked to the emptied-file handler, so new files are tracked like loaded ones.
    /// </summary>
    public void Add(Notification notification, List<RuleArtifactContainer> containers, CultureInfo currentCulture)
    {
      notification.ModifyingProgressionRange(containers.Count, false);
      RuleArtifactContainerDescriptor.OnDeletedContainerLastArtifactCallback deleteLastArtifactHandler =
        OnDeletedLastArtifact;
      foreach (RuleArtifactContainer rac in containers)
      {
        notification.Progressing(1, String.Format(CultureInfo.CurrentUICulture, TeamServerSynchronizationResources.GetString("RuleStudioRepositoryDriver.AddProgression"), rac.Name));

        RuleArtifactContainerDescriptor descriptor = rac.Descriptor;
        descriptor.OnDeletedLastArtifactHandler += deleteLastArtifactHandler;

        Add(rac);

      }
    }


    /// <summary>
    /// Does nothing, because files are already written during Add and Update.
    /// </summary>
    public void Commit(Notification notification, List<RuleArtifactContainer> containers) { }


    public RuleArtifactContainer GetRuleArtifactContainer(RuleArtifactContainerDescriptor descriptor)
    {
      // The HybridDictionary indexer gives null for a missing key, and the as cast gives null for
      // a value that is not a RuleArtifactStore.
      return _ruleArtifactFiles[descriptor] as RuleArtifactStore;
    }


    /// <summary>
    /// Reloads every rule file of the project, then returns the descriptors of all loaded stores,
    /// one progress step each.
    /// </summary>
    public List<RuleArtifactContainerDescriptor> Lock(Notification notification)
    {
      InitializeRuleArtifactFiles();
      int entriesNumber = _ruleArtifactFiles.Count;
      notification.ModifyingProgressionRange(entriesNumber, false);
      List<RuleArtifactContainerDescriptor> containersDescriptor = new List<RuleArtifactContainerDescriptor>();
      foreach (RuleArtifactStore store in _ruleArtifactFiles.Values)
      {
        RuleArtifactContainerDescriptor descriptor = store.Descriptor;
        containersDescriptor.Add(descriptor);
        notification.Progressing(1, String.Format(CultureInfo.CurrentUICulture, TeamServerSynchronizationResources.GetString("RuleStudioRepositoryDriver.LockProgression"), descriptor.Name));
      }

      return containersDescriptor;
    }


    public string NormalizeDocumentName(string document)
    {
      throw new NotImplementedException();
    }


    public string NormalizeFolderName(string folder)
    {
      throw new NotImplementedException();
    }


    /// <summary>
    /// Clears only the pending lists; files already written by Add or Update stay on disk.
    /// </summary>
    public void Rollback(Notification notification, List<RuleArtifactContainerDescriptor> modifiedDescriptors, List<RuleArtifactContainerDescriptor> addedDescriptors)
    {
      _addedFiles.Clear();
      _emptiedFiles.Clear();
    }


    public string RootPath
    {
      get
      {
        throw new NotImplementedException();
      }
    }


    public string Separator
    {
      get
      {
        // The platform directory separator, for example "\" on Windows.
        return Path.DirectorySeparatorChar.ToString();
      }
    }


    public void Unlock(Notification notification, List<RuleArtifactContainerDescriptor> descriptors) { }


    /// <summary>
    /// Passes each container to the private Update, which advances progress by one step.
    /// </summary>
    public void Update(Notification notification, List<RuleArtifactContainer> containers, CultureInfo currentCulture)
    {
      notification.ModifyingProgressionRange(containers.Count, false);
      foreach (RuleArtifactContainer rac in containers)
      {
        Update(notification, rac as RuleArtifactStore);
      }
    }


    public bool CanPublish
    {
      get
      {
        return true;
      }
    }


    public TeamServerDriverFactory Factory
    {
      get
      {
        throw new NotImplementedException();
      }
    }
    #endregion IRepositoryDriver implementation


    #region Add

    // Add a new file to the repository.
    private void Add(RuleArtifactContainer container)
    {
      // Creates the target folder under the project folder when it is missing.
      string path = ActualDirectory(container.Folder);
      if (!Directory.Exists(path))
      {
        Directory.CreateDirectory(path);
      }

      string file = GetPath(container.Descriptor);
      // Refuses to overwrite an existing file and throws before recording anything.
      if (File.Exists(file))
      {
        throw new TeamServerException(string.Format(TeamServerSynchronizationResources.GetString("FileSystemDriver.AddExceptionMessage"), file));
      }

      // Registering in the table lets GetRuleArtifactContainer find the new container.
      // HybridDictionary.Add throws if the descriptor is already a key.
      _addedFiles.Add(container.Descriptor);
      _ruleArtifactFiles.Add(container.Descriptor, container);

      // Creates the file and writes it as UTF-8; the using block closes it.
      using (TextWriter writer = new StreamWriter(file, false, Encoding.UTF8))
      {
        ((RuleArtifactStore)container).Save(writer);
      }
    }


    /// <summary>
    /// Exposes the live list, so callers see later additions and clears.
    /// </summary>
    public List<RuleArtifactContainerDescriptor> AddedFiles
    {
      get
      {
        return _addedFiles;
      }
    }
    #endregion Add


    #region Local methods

    /// <summary>
    /// An empty folder means the project root; any other folder is joined to the project folder.
    /// </summary>
    private string ActualDirectory(string folder)
    {
      if (folder != string.Empty)
      {
        return Path.Combine(_visualStudioAccessor.ProjectFolder, folder);
      }
      return _visualStudioAccessor.ProjectFolder;
    }

    /// <summary>
    /// FullName is treated as relative to the project folder.
    /// </summary>
    private string GetPath(RuleArtifactContainerDescriptor descriptor)
    {
      return Path.Combine(_visualStudioAccessor.ProjectFolder, descriptor.FullName);
    }


    internal ILOG.Rules.BusinessModel.BomModel GetLocalizedBusinessObjectModel(CultureInfo culture)
    {
      return _visualStudioAccessor.GetLocalizedBusinessObjectModel(culture);
    }

    /// <summary>
    /// Update, Remove and Add your rule projet files.
    /// </summary>
    public void UpdateRuleProjectFiles()
    {
      // Handles emptied files first, then added ones, and skips each call when its list is empty.
      // Neither list is cleared here; Lock and Rollback clear them.
      if (_emptiedFiles.Count != 0)
      {
        _visualStudioAccessor.CleanEmptyFiles(_emptiedFiles);
      }
      if (_addedFiles.Count != 0)
      {
        _visualStudioAccessor.AddNewFiles(_addedFiles);
      }
    }


    // Create a RuleArtifactFile from a path
    internal static RuleArtifactStore CreateRuleArtifactFileFromPath(IVisualStudioAccessor accessor, string path, string separator)
    {
      // Chooses the store type from the extension, ignoring case. .blx and .rfx are parsed as XML.
      // .dtx is loaded into a decision table document built on the localized business object
      // model. Any other extension throws.
      RuleArtifactStore ra;

      string name = Path.GetFileName(path);
      string folder = Path.GetDirectoryName(path);
      // Makes the folder end with the separator: "C:\Proj\Rules" becomes "C:\Proj\Rules\". For an
      // empty folder, LastIndexOf gives -1 and Length - 1 is also -1, so nothing is appended.
      if (folder.LastIndexOf(separator) != (folder.Length - 1))
      {
        folder = folder + separator;
      }

      string extension = Path.GetExtension(path);
      if (String.Compare(extension, ".blx", true, CultureInfo.InvariantCulture) == 0)
      {
        XmlDocument document = new XmlDocument();
        document.Load(path);
			  ra = 
          new BalArtifactFile(name, folder, 
                              accessor.RuleModel, document, 
                              accessor.AddToRuleModel);
      }
      else if (String.Compare(extension, ".dtx", true, CultureInfo.InvariantCulture) == 0)
      {
        DTDocument document = DTDocument.CreateEmptyDocument(new DTEnvironment(accessor.LocalizedBusinessObjectModel, accessor.RuleModel));
        document.Load(path);

        ra = 
          new DecisionTableArtifactFile(name, folder,
                                        accessor.RuleModel,
                                        accessor.LocalizedBusinessObjectModel, 
                                        document);
      }
			else if (String.Compare(extension, ".rfx", true, CultureInfo.InvariantCulture) == 0)
			{
      XmlDocument document = new XmlDocument();
      document.Load(path);

			  ra =
				  new RuleflowArtifactFile(name, folder,
																		accessor.RuleModel, document);
			}
      else
      {
        throw (new NotImplementedException("Unknown type of RuleArtifactStore."));
      }
      // The full on-disk path, which Update uses to back up and rewrite the file.
      ra.ActualPath = path;
      return ra;
    }

    /// <summary>
    /// Returns a backup name that does not exist. For "Rules.blx", an existing "Rules.blx.BAK" is
    /// deleted and then returned. If deleting it fails with an IO or access error, the method tries
    /// "Rules.blx.BAK0", then ".BAK1", and so on, deleting each where it can.
    /// </summary>
    private static string GetSavedVersionPath(String path)
    {
      string savedVersionPath = path + _backupExtension;
      bool found = false;
      int firstNumberAvailable = 0;
      do
      {
        if (File.Exists(savedVersionPath))
        {
          try
          {
            File.Delete(savedVersionPath);
          }
          catch (IOException)
          {
            savedVersionPath = path + _backupExtension + firstNumberAvailable;
            firstNumberAvailable++;
          }
          catch (UnauthorizedAccessException)
          {
            savedVersionPath = path + _backupExtension + firstNumberAvailable;
            firstNumberAvailable++;
          }
        }
        else
        {
          found = true;
        }
      } while (!found);
      return savedVersionPath;
    }


    // Create the collection of RuleArtifactStore.
    private void InitializeRuleArtifactFiles()
    {
      // Builds a fresh table on every call, dropping stores loaded earlier. With no rule files the
      // table stays empty, and the pending lists are not cleared.
      _ruleArtifactFiles = new HybridDictionary();
      int nbRuleFiles = _visualStudioAccessor.RuleFiles.Length;
      if (0 == nbRuleFiles)
      {
        return;
      }

      _addedFiles.Clear();
      _emptiedFiles.Clear();

      for (int i = 0; i < nbRuleFiles; i++)
      {
        string path = _visualStudioAccessor.RuleFiles[i];
        // A file with an unknown extension throws here, which aborts the whole load.
        RuleArtifactStore ra = CreateRuleArtifactFileFromPath(_visualStudioAccessor, path, Separator);

        if (ra != null)
        {
          _ruleArtifactFiles.Add(ra.Descriptor, ra);
          // Subscribing lets OnDeletedLastArtifact record this file once its last artifact is
          // deleted.
          ra.Descriptor.OnDeletedLastArtifactHandler += OnDeletedLastArtifact;
        }
      }
    }


    /// <summary>
    /// Records each emptied descriptor only once, so CleanEmptyFiles receives no duplicates.
    /// </summary>
    private void OnDeletedLastArtifact(object sender, RuleArtifactContainerDeleteLastArtifactEventArgs args)
    {
      if (!_emptiedFiles.Contains(args.ContainerDescriptor))
      {
        _emptiedFiles.Add(args.ContainerDescriptor);
      }
    }


    public string []RuleFiles
    {
      get
      {
        return _visualStudioAccessor.RuleFiles;
      }
    }


    /// <summary>
    /// Skips emptied containers. Otherwise it moves the current file to a backup and writes the
    /// store to the original path. A missing file throws before anything is written. After a
    /// successful write the backup file stays on disk.
    /// </summary>
    private void Update(Notification notification, RuleArtifactStore store)
    {
      string actualPath = store.ActualPath;
      notification.Progressing(1, String.Format(CultureInfo.CurrentUICulture, TeamServerSynchronizationResources.GetString("RuleStudioRepositoryDriver.UpdateProgression"), store.Name));
      if (!_emptiedFiles.Contains(store.Descriptor))
      {
        // Rename the file to have a sort of backup before writing it
        string savedVersionPath = null;
        if (File.Exists(actualPath))
        {
          savedVersionPath = GetSavedVersionPath(actualPath);
          File.Move(actualPath, savedVersionPath);
        }
        else
        {
          // The store's file is no longer on disk, so there is nothing to back up or replace.
          throw new Exception(string.Format(TeamServerSynchronizationResources.GetString("RuleStudioRepositoryDriver.UpdateFileErrorMessage"), actualPath));
        }

        try
        {
          TextWriter writer = new StreamWriter(actualPath, false, Encoding.UTF8);
          try
          {
            store.Save(writer);
          }
          finally
          {
            writer.Close();
          }
        }
        catch
        {
          // Puts things back after a failed write: the partial file is deleted and the backup is
          // moved back to its original name. Errors during this restore are ignored, so the write
          // error still surfaces.
          try
          {
            if (File.Exists(actualPath))
            {
              File.Delete(actualPath);
            }

            if (savedVersionPath != null)
            {
              File.Move(savedVersionPath, actualPath);
            }
          }
          catch
          {
            // Do nothing.
          }

          // Rethrows the original write exception, not any error from the restore.
          throw;
        }
      }
    }

    #endregion Local methods

    #region Dispose

    public void Dispose()
    {
    }
    #endregion Dispose
  }
}
