/*
 * Keeps rule documents as Office files under one root directory and drives a lock, edit, then
 * commit or rollback cycle on them. Lock scans the tree through AuxiliaryEnumerator, which picks a
 * document type for each file, loads it and marks the file read-only. Lock also creates the
 * _added, _modified and _documents lists that Add, Update, GetRuleArtifactContainer and Rollback
 * use, so it must run first in each cycle. Update keeps the prior file beside the new one as a
 * numbered backup. Commit and Unlock clear the read-only flag, and Rollback restores backups and
 * deletes added files.
 */
namespace ILOG.Rules.TeamServer.Synchronization.FileSystemTeamServer
{
  using System;
  using System.Collections.Generic;
  using System.Globalization;
  using System.IO;
  using System.Text;
  using System.Xml;
  using ILOG.Rules.TeamServer.Office2007;
  using Excel1 = ILOG.Rules.TeamServer.Office2003.ExcelDocument;
  using Excel2 = ILOG.Rules.TeamServer.Office2007.ExcelDocument;
  using Excel3 = ILOG.Rules.TeamServer.Office2007.Trinity.ExcelDocument;
  using FilesHelper = ILOG.Rules.TeamServer.Synchronization.FileSystemTeamServer.DirectoryFileList;

  /// <summary>
  /// Locking a document here means setting its file's read-only attribute, and unlocking means
  /// clearing that attribute; no other lock is taken.
  /// </summary>
  internal sealed class FileSystemDriver : ITeamServerDriver, IRepositoryDriver, IDisposable
  {
    private readonly string _directory;
    private readonly TeamServerDriverFactory _factory;
    /// <summary>
    /// Joins a file name to a backup number, so backups of rules.xlsx are named rules.xlsx,1,
    /// rules.xlsx,2 and so on.
    /// </summary>
    private const string _versionSeparator = ",";
    /// <summary>
    /// Prefix for the hexadecimal code that Normalize writes in place of each character that is not
    /// allowed in file names.
    /// </summary>
    private const char _escapingCharacter = '$';
    /// <summary>
    /// These three lists are recreated by every Lock call and stay null until the first one.
    /// _documents holds every container loaded or added in the current cycle.
    /// </summary>
    private List<RuleArtifactContainerDescriptor> _added;
    private List<RuleArtifactContainer> _documents;

    private List<RuleArtifactContainerDescriptor> _modified;

    public FileSystemDriver(TeamServerDriverFactory factory, string directory)
    {
      this._directory = directory;
      _factory = factory;
    }

    #region ITeamServerDriver Members

    /// <summary>
    /// Sets the progress range to the number of containers and advances it by one per container.
    /// The private Add throws if a file already exists at a container's path, and containers
    /// written before that point stay on disk.
    /// </summary>
    public void Add(Notification notification, List<RuleArtifactContainer> containers, CultureInfo currentCulture)
    {
      notification.ModifyingProgressionRange(containers.Count, false);
      foreach (RuleArtifactContainer documentInfo in containers)
      {
        notification.Progressing(1, String.Format(CultureInfo.CurrentUICulture, TeamServerSynchronizationResources.GetString("FileSystemDriver.AddProgression"), documentInfo.Name));
        this.Add(documentInfo, currentCulture);
      }
    }

    /// <summary>
    /// Committing only clears read-only attributes. The files were already written by Add or
    /// Update, and the numbered backups made by Update are left on disk.
    /// </summary>
    public void Commit(Notification notification, List<RuleArtifactContainer> containers)
    {
      if (containers != null && containers.Count != 0)
      {
        foreach (RuleArtifactContainer documentInfo in containers)
        {
          this.Unlock(documentInfo.Descriptor);
          notification.Progressing(1, String.Format(CultureInfo.CurrentUICulture, TeamServerSynchronizationResources.GetString("FileSystemDriver.CommitProgression"), documentInfo.Name));
        }
      }
    }

    /// <summary>
    /// Finds the container by full name among those loaded by Lock or added since. Office documents
    /// also get the repository rule model from the factory, and this cast requires that factory to
    /// be a DocumentTeamServerDriverFactory.
    /// </summary>
    public RuleArtifactContainer GetRuleArtifactContainer(RuleArtifactContainerDescriptor descriptor)
    {
      RuleArtifactContainer result = RuleArtifactContainer.Get(this._documents, descriptor.FullName);
      if (result is OfficeDocument)
      {
        ((OfficeDocument)result).RepositoryRuleModel = ((DocumentTeamServerDriverFactory)this.Factory).RepositoryRuleModel;
      }
      return result;
    }

    public List<RuleArtifactContainerDescriptor> Lock(Notification notification)
    {
      // Resets the per-cycle lists, discarding any state left by an earlier cycle.
      this._added = new List<RuleArtifactContainerDescriptor>();
      this._documents = new List<RuleArtifactContainer>();
      this._modified = new List<RuleArtifactContainerDescriptor>();
      AuxiliaryEnumerator auxiliaryEnumerator = new AuxiliaryEnumerator(this._directory);
      // The range is the count of all files in the tree, including files that are not rule
      // documents.
      notification.ModifyingProgressionRange(auxiliaryEnumerator.Count, false);
      bool foundExcel2003 = false;
      bool foundExcel2007 = false;
      List<RuleArtifactContainerDescriptor> result = new List<RuleArtifactContainerDescriptor>();
      try
      {
        while (auxiliaryEnumerator.MoveNext())
        {
          RuleArtifactDocument documentFileInfo = auxiliaryEnumerator.Current;
          result.Add(this.Lock(documentFileInfo));
          notification.Progressing(1, String.Format(CultureInfo.CurrentUICulture, TeamServerSynchronizationResources.GetString("FileSystemDriver.LockProgression"), documentFileInfo.Name));
          // Office 2003 XML documents of either kind set one flag, and every other type sets the
          // other. As soon as both flags are set, the scan stops with a mixed-versions error.
          if (documentFileInfo is Excel1 || documentFileInfo is Office2003.WordDocument)
          {
            foundExcel2003 = true;
          }
          else
          {
            foundExcel2007 = true;
          }
          if (foundExcel2007)
          {
            if (foundExcel2003)
            {
              throw new TeamServerException(TeamServerSynchronizationResources.GetString("FileSystemDriver.MixedVersions"));
            }
          }
        }
      }
      catch (LockedFileException ex)
      {
        // A file that could not be opened aborts the scan. Every document locked so far in this
        // call has its read-only flag cleared, ignoring any errors, and then the error is reported
        // and rethrown as TeamServerException.
        foreach (RuleArtifactContainer documentFileInfo in this._documents)
        {
          RuleArtifactContainerDescriptor descriptor = documentFileInfo.Descriptor;
          try
          {
            this.Unlock(descriptor);
          }
          catch { }
        }
        notification.Message(Notification.MessageLevel.Error, ex.Message);
        throw new TeamServerException(ex.Message, ex);
      }
      return result;
    }

    public string NormalizeDocumentName(string document)
    {
      return FileSystemDriver.Normalize(document);
    }

    public string NormalizeFolderName(string folder)
    {
      // A null or empty folder name, which means the root, is returned unchanged; Normalize would
      // throw on null.
      if (!string.IsNullOrEmpty(folder))
      {
        return Normalize(folder);
      }
      return folder;
    }

    /// <summary>
    /// Undoes a cycle: each modified file is replaced by its newest numbered backup, each added
    /// file is deleted, and every other document from the cycle is unlocked. Progress advances once
    /// for each file handled.
    /// </summary>
    public void Rollback(Notification notification, List<RuleArtifactContainerDescriptor> modifiedDescriptors, List<RuleArtifactContainerDescriptor> addedDescriptors)
    {
      string progressionMessage = TeamServerSynchronizationResources.GetString("FileSystemDriver.UnlockProgression");
      foreach (RuleArtifactContainerDescriptor modifiedDescriptor in modifiedDescriptors)
      {
        string path = this.GetPath(modifiedDescriptor);
        // The read-only flag is cleared before the delete, because File.Delete refuses read-only
        // files. It is cleared again after the move, because the backup keeps the attributes it
        // had when Update renamed the locked file.
        this.SetReadWrite(modifiedDescriptor);
        File.Delete(path);
        // GetSavedVersionPath picks the highest backup number, which is the one created by the
        // latest Update of this file.
        File.Move(GetSavedVersionPath(path), path);
        this.SetReadWrite(modifiedDescriptor);
        this.Unlock(modifiedDescriptor);
        notification.Progressing(1, String.Format(CultureInfo.CurrentUICulture, progressionMessage, modifiedDescriptor.Name));
      }
      foreach (RuleArtifactContainerDescriptor addedDescriptor in addedDescriptors)
      {
        string path = this.GetPath(addedDescriptor);
        this.Unlock(addedDescriptor);
        File.Delete(path);
        notification.Progressing(1, String.Format(CultureInfo.CurrentUICulture, progressionMessage, addedDescriptor.Name));
      }
      if (this._documents != null)
      {
        foreach (RuleArtifactContainer documentFileInfo in this._documents)
        {
          RuleArtifactContainerDescriptor descriptor = documentFileInfo.Descriptor;
          // Skips documents already restored or deleted above. Modified ones are matched against
          // the driver's own _modified list, and added ones against the list passed in.
          if (!this._modified.Contains(descriptor) && !addedDescriptors.Contains(descriptor))
          {
            this.Unlock(descriptor);
            notification.Progressing(1, String.Format(CultureInfo.CurrentUICulture, progressionMessage, descriptor.Name));
          }
        }
      }
    }

    public string RootPath
    {
      get
      {
        // Appends the separator only when it is missing: C:\rules becomes C:\rules\, and C:\rules\
        // is kept as it is.
        if (this._directory.EndsWith(string.Format("{0}", Path.DirectorySeparatorChar)))
        {
          return this._directory;
        }
        return this._directory + Path.DirectorySeparatorChar;
      }
    }

    public string Separator
    {
      get
      {
        return Path.DirectorySeparatorChar.ToString();
      }
    }

    public void Unlock(Notification notification, List<RuleArtifactContainerDescriptor> descriptors)
    {
      if (descriptors != null && descriptors.Count != 0)
      {
        foreach (RuleArtifactContainerDescriptor descriptor in descriptors)
        {
          this.Unlock(descriptor);
          notification.Progressing(1, String.Format(CultureInfo.CurrentUICulture, TeamServerSynchronizationResources.GetString("FileSystemDriver.UnlockProgression"), descriptor.Name));
        }
      }
    }

    /// <summary>
    /// Unlike Add, this does not set the progress range; each container advances it by one. The
    /// first failure stops the loop once that container's own file has been recovered.
    /// </summary>
    public void Update(Notification notification, List<RuleArtifactContainer> containers, CultureInfo currentCulture)
    {
      foreach (RuleArtifactContainer documentInfo in containers)
      {
        notification.Progressing(1, String.Format(CultureInfo.CurrentUICulture, TeamServerSynchronizationResources.GetString("FileSystemDriver.UpdateProgression"), documentInfo.Name));
        this.Update(notification, currentCulture, documentInfo);
      }
    }

    #endregion

    #region ITeamServerDriver properties

    public bool CanPublish
    {
      get
      {
        return true;
      }
    }

    public TeamServerDriverFactory Factory
    {
      get { return this._factory; }
    }

    #endregion

    #region IRepositoryDriver members

    public bool CanUserAddItemsToTeamServer
    {
      get { return true; }
    }

    public bool CanUserCreateTeamServer
    {
      get { return true; }
    }

    public bool CanUserEditItemsInTeamServer
    {
      get { return true; }
    }

    public bool CanUserReadItemsInTeamServer
    {
      get { return true; }
    }

    public string InitializeTeamServer()
    {
      // CreateDirectory also creates missing parent folders and does nothing if the folder already
      // exists.
      System.IO.Directory.CreateDirectory(this._directory);
      return null;
    }

    public bool IsEmpty
    {
      // True when the root folder is missing, or when its tree holds no file recognised as a rule
      // document.
      get { return !this.DoesTeamServerExist || !this.HasRuleDocuments(); }
    }

    public bool DoesTeamServerExist
    {
      get { return System.IO.Directory.Exists(this._directory); }
    }

    public string Name
    {
      // The root path is lower-cased with the invariant culture, so drivers on C:\Rules and
      // c:\rules report the same name.
      get { return this._directory.ToLower(CultureInfo.InvariantCulture); }
    }

    #endregion

    #region IDisposable Members

    public void Dispose()
    {
    }

    #endregion

    internal string Directory
    {
      get
      {
        return this._directory;
      }
    }

    /// <summary>
    /// Returns the directory part of a full file path with exactly one trailing separator; for
    /// example, C:\rules\a\x.docx gives C:\rules\a\.
    /// </summary>
    private static string GetFolder(string path)
    {
      string directoryName = Path.GetDirectoryName(path);
      if (directoryName.EndsWith(string.Format("{0}", Path.DirectorySeparatorChar)))
      {
        return directoryName;
      }
      return directoryName + Path.DirectorySeparatorChar;
    }

    /// <summary>
    /// An empty folder means the root itself.
    /// </summary>
    private string ActualDirectory(string folder)
    {
      if (folder != string.Empty)
      {
        return Path.Combine(this._directory, folder);
      }
      return this._directory;
    }

    /// <summary>
    /// Creates the target folder if needed, refuses to overwrite an existing file, and records the
    /// descriptor before saving. The new file is written with no previous version and is not made
    /// read-only.
    /// </summary>
    private void Add(RuleArtifactContainer container, CultureInfo currentCulture)
    {
      string folder = this.ActualDirectory(container.Folder);
      if (!System.IO.Directory.Exists(folder))
      {
        System.IO.Directory.CreateDirectory(folder);
      }
      string path = this.GetPath(container.Descriptor);
      if (File.Exists(path))
      {
        string message = string.Format(TeamServerSynchronizationResources.GetString("FileSystemDriver.AddExceptionMessage"), path);
        throw new TeamServerException(message);
      }
      this._added.Add(container.Descriptor);
      this.Save(container, path, null, currentCulture);
      _documents.Add(container);
    }

    /// <summary>
    /// Returns the highest numeric suffix among backups named path,N in the same folder, or 0 when
    /// there are none. For rules.xlsx with rules.xlsx,1 and rules.xlsx,3 present, Path.GetExtension
    /// of each backup is .xlsx,N. The first six characters (the length of .xlsx plus the comma) are
    /// dropped, N is parsed, and the result is 3.
    /// </summary>
    private static int GetLastVersion(string path)
    {
      int result = 0;
      int extensionLength = Path.GetExtension(path).Length;
      string directory = Path.GetDirectoryName(path);
      string searchPattern = Path.GetFileName(path) + FileSystemDriver._versionSeparator + "*";
      string[] files = System.IO.Directory.GetFiles(directory, searchPattern);
      if (files != null)
      {
        string versionString;
        foreach (string file in files)
        {
          versionString = Path.GetExtension(file).Substring(extensionLength + 1);
          try
          {
            result = Math.Max(result, int.Parse(versionString));
          }
          catch
          {
            result = 0;
          }
        }
      }
      return result;
    }

    private string GetPath(RuleArtifactContainerDescriptor descriptor)
    {
      return Path.Combine(this._directory, descriptor.FullName);
    }

    /// <summary>
    /// Path of the newest existing backup, rules.xlsx,3 in the example above; with no backup, it
    /// names rules.xlsx,0.
    /// </summary>
    private static string GetSavedVersionPath(string path)
    {
      int version = GetLastVersion(path);
      return path + _versionSeparator + version;
    }

    /// <summary>
    /// Path for the next backup, one past the newest: rules.xlsx,4 in that example, or rules.xlsx,1
    /// when no backup exists.
    /// </summary>
    private static string GetSavingVersionPath(string path)
    {
      int version = GetLastVersion(path) + 1;
      return path + _versionSeparator + version;
    }

    /// <summary>
    /// Stops at the first recognised document, but the enumerator still lists the whole tree first,
    /// because it collects every file path when it is constructed.
    /// </summary>
    private bool HasRuleDocuments()
    {
      AuxiliaryEnumerator auxiliaryEnumerator = new AuxiliaryEnumerator(this._directory);
      if (auxiliaryEnumerator.MoveNext())
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Records the container for this cycle and marks its file read-only; the returned descriptor
    /// goes into Lock's result.
    /// </summary>
    private RuleArtifactContainerDescriptor Lock(RuleArtifactContainer info)
    {
      RuleArtifactContainerDescriptor descriptor = info.Descriptor;
      _documents.Add(info);
      SetReadOnly(descriptor);
      return descriptor;
    }

    /// <summary>
    /// Replaces every character reported by Path.GetInvalidFileNameChars with _escapingCharacter
    /// followed by its lowercase hexadecimal code, and copies the text between such characters
    /// unchanged. For example, a/b becomes a$2fb. A name with no such characters is returned as the
    /// same string, and the result depends on the platform's list of invalid characters.
    /// </summary>
    internal static string Normalize(string name)
    {
      char[] invalidTokens = Path.GetInvalidFileNameChars();
      string result = name;
      int index = name.IndexOfAny(invalidTokens);
      if (index != -1)
      {
        int lastIndex = 0;
        int length = name.Length;
        StringBuilder builder = new StringBuilder(length * 2);
        while (index != -1)
        {
          builder.Append(name.Substring(lastIndex, index - lastIndex));
          builder.Append(_escapingCharacter);
          builder.Append(((int)name[index]).ToString("x", CultureInfo.InvariantCulture));
          lastIndex = index + 1;
          index = lastIndex < length ? name.IndexOfAny(invalidTokens, lastIndex) : -1;
        }
        if (index < length)
        {
          builder.Append(name.Substring(lastIndex));
        }
        result = builder.ToString();
      }
      return result;
    }

    /// <summary>
    /// Writes the container to path, handing the document a read stream on the previous version, or
    /// null when there is none. After an update the file is made read-only again, so it stays
    /// locked until Commit or Rollback, while new files stay writable. On any error the partly
    /// written file is deleted and a TeamServerException naming the path is thrown. The read stream
    /// is always closed.
    /// </summary>
    private void Save(RuleArtifactContainer container, string path, string previous, CultureInfo currentCulture)
    {
      this.SetReadWrite(container.Descriptor);
      Stream readStream = null;
      try
      {
        if (previous != null)
        {
          readStream = File.Open(previous, FileMode.Open, FileAccess.Read);
        }
        using (FileStream writeStream = File.Open(path, FileMode.OpenOrCreate, FileAccess.ReadWrite))
        {
          ((RuleArtifactDocument)container).Save(readStream, writeStream, currentCulture);
        }
        if (previous != null)
        {
          this.SetReadOnly(container.Descriptor);
        }
      }
      catch (Exception x)
      {
        this.SetReadWrite(container.Descriptor);
        try
        {
          if (File.Exists(path))
          {
            File.Delete(path);
          }
        }
        catch { }
        string message = string.Format(TeamServerSynchronizationResources.GetString("FileSystemDriver.SaveExceptionMessage"), path, x.Message);
        throw new TeamServerException(message);
      }
      finally
      {
        if (readStream != null)
        {
          readStream.Close();
        }
      }
    }

    private void SetReadOnly(RuleArtifactContainerDescriptor descriptor)
    {
      string path = this.GetPath(descriptor);
      if (File.Exists(path))
      {
        File.SetAttributes(path, File.GetAttributes(path) | FileAttributes.ReadOnly);
      }
    }

    private void SetReadWrite(RuleArtifactContainerDescriptor descriptor)
    {
      string path = this.GetPath(descriptor);
      if (File.Exists(path))
      {
        File.SetAttributes(path, File.GetAttributes(path) & ~FileAttributes.ReadOnly);
      }
    }

    private void Unlock(RuleArtifactContainerDescriptor descriptor)
    {
      this.SetReadWrite(descriptor);
    }

    /// <summary>
    /// Renames the current file to the next backup name, then saves the container to the original
    /// path with the backup as its previous version, and records the container in _modified. If
    /// saving fails, the partial file is deleted and the backup is moved back; if that recovery
    /// also fails, a warning names both paths. The original exception is rethrown either way, and a
    /// missing file raises a plain Exception.
    /// </summary>
    private void Update(Notification notification, CultureInfo currentCulture, RuleArtifactContainer container)
    {
      string path = this.GetPath(container.Descriptor);
      string previous;
      if (File.Exists(path))
      {
        previous = FileSystemDriver.GetSavingVersionPath(path);
        File.Move(path, previous);
      }
      else
      {
        string message = string.Format(TeamServerSynchronizationResources.GetString("FileSystemDriver.UpdateExceptionMessage"), path);
        throw new Exception(message);
      }
      try
      {
        this.Save(container, path, previous, currentCulture);
        // A container that Lock did not load is added here, so later lookups and Rollback's final
        // pass can see it.
        if (!RuleArtifactContainer.Contains(this._documents, container.Descriptor))
        {
          this._documents.Add(container);
        }
        this._modified.Add(container.Descriptor);
      }
      catch
      {
        try
        {
          this.SetReadWrite(container.Descriptor);
          if (File.Exists(path))
          {
            File.Delete(path);
          }
          if (File.Exists(previous))
          {
            File.Move(previous, path);
            this.SetReadWrite(container.Descriptor);
          }
        }
        catch
        {
          notification.Message(Notification.MessageLevel.Warning, String.Format(CultureInfo.CurrentUICulture, TeamServerSynchronizationResources.GetString("FileSystemDriver.RecoverWarningMessage"), path, previous));
        }
        throw;
      }
    }

    /// <summary>
    /// Walks every file under the root and yields only those accepted by one of the validators.
    /// Accepting a file stores a factory for its path in _factories, and Current calls that
    /// factory, so Current is meaningful only after MoveNext has returned true.
    /// </summary>
    private class AuxiliaryEnumerator
    {
      private readonly string _directory;
      private readonly Dictionary<string, DocumentFactory> _factories;
      private readonly FilesHelper _files;
      private System.Collections.IEnumerator _fileEnumerator;
      private readonly List<Validator> _validators;

      public AuxiliaryEnumerator(string directory)
      {
        this._directory = directory;
        this._factories = new Dictionary<string, DocumentFactory>();
        this._files = new FilesHelper(this._directory);
        this._fileEnumerator = this._files.GetEnumerator();
        // Order matters, because the first validator whose path and content checks both pass
        // decides the type. For .docx, .docm, .xlsx and .xlsm files, the Trinity variants are
        // tried before the plain Office 2007 ones.
        this._validators = new List<Validator>(new Validator[] { 
          new Validator(IsWordDocumentPath, IsWordTrinityDocument),
          new Validator(IsExcelDocumentPath, IsExcelTrinityDocument),
          new Validator(IsWordDocumentPath, IsWordDocument), 
          new Validator(IsExcelDocumentPath, IsExcelDocument), 
          new Validator(IsWord2003DocumentPath, IsWord2003Document),
          new Validator(IsExcel2003DocumentPath, IsExcel2003Document)
        });
      }

      /// <summary>
      /// Skips files that are not rule documents and returns false once the list is exhausted. A
      /// file that cannot be opened makes IsRuleDocument throw LockedFileException, which
      /// propagates out of this method.
      /// </summary>
      public bool MoveNext()
      {
        if (this._fileEnumerator == null)
        {
          this._fileEnumerator = this._files.GetEnumerator();
        }
        bool hasFile;
        bool isDocument = false;
        do
        {
          hasFile = this._fileEnumerator.MoveNext();
          if (hasFile)
          {
            string path = this._fileEnumerator.Current as string;
            isDocument = IsRuleDocument(path);
          }
        }
        while (hasFile && !isDocument);
        return hasFile;
      }

      public RuleArtifactDocument Current
      {
        get
        {
          if (this._fileEnumerator.Current == null)
          {
            return null;
          }
          string path = (string)this._fileEnumerator.Current;
          string name = Path.GetFileName(path);
          string folder = FileSystemDriver.GetFolder(path);
          // Builds a new document, opening and parsing the file again, each time Current is read,
          // always with useSchemasAndParameters set to true.
          return this._factories[path](name, folder, true);
        }
      }

      /// <summary>
      /// Counts every file in the tree, not only rule documents.
      /// </summary>
      public int Count
      {
        get
        {
          return this._files.Count;
        }
      }

      /// <summary>
      /// Each Create method opens the file itself and closes it once the document constructor
      /// returns. The 2007 formats read through a read-write FileStream, and the 2003 formats
      /// through an XmlTextReader with no resolver, so external resources are not fetched.
      /// </summary>
      private RuleArtifactDocument CreateExcelDocument(string name, string folder, bool useSchemasAndParameters)
      {
        string path = this.GetPath(folder, name);
        using (Stream stream = new FileStream(path, FileMode.Open, FileAccess.ReadWrite))
        {
          return new Excel2(name, folder, stream, useSchemasAndParameters);
        }
      }

      private RuleArtifactDocument CreateExcelTrinityDocument(string name, string folder, bool useSchemasAndParameters)
      {
        string path = this.GetPath(folder, name);
        using (Stream stream = new FileStream(path, FileMode.Open, FileAccess.ReadWrite))
        {
          return new Excel3(name, folder, stream, useSchemasAndParameters);
        }
      }

      private RuleArtifactDocument CreateExcel2003Document(string name, string folder, bool useSchemasAndParameters)
      {
        string path = this.GetPath(folder, name);
        using (XmlReader reader = new XmlTextReader(path) { XmlResolver = null })
        {
          return new Excel1(name, folder, reader, useSchemasAndParameters);
        }
      }

      private RuleArtifactDocument CreateWordDocument(string name, string folder, bool useSchemasAndParameters)
      {
        string path = this.GetPath(folder, name);
        using (Stream stream = new FileStream(path, FileMode.Open, FileAccess.ReadWrite))
        {
          return new WordDocument(name, folder, stream, useSchemasAndParameters);
        }
      }

      private RuleArtifactDocument CreateWordTrinityDocument(string name, string folder, bool useSchemasAndParameters)
      {
        string path = this.GetPath(folder, name);
        using (Stream stream = new FileStream(path, FileMode.Open, FileAccess.ReadWrite))
        {
          return new Office2007.Trinity.WordDocument(name, folder, stream, useSchemasAndParameters);
        }
      }

      private RuleArtifactDocument CreateWord2003Document(string name, string folder, bool useSchemasAndParameters)
      {
        string path = this.GetPath(folder, name);
        using (XmlReader reader = new XmlTextReader(path) { XmlResolver = null })
        {
          return new Office2003.WordDocument(name, folder, reader, useSchemasAndParameters);
        }
      }

      private string GetPath(string folder, string name)
      {
        return Path.Combine(Path.Combine(this._directory, folder), name);
      }

      private static bool IsExcelDocumentPath(string path)
      {
        string extension = Path.GetExtension(path);
        // The extension comparison is exact, so upper-case extensions such as .XLSX are not
        // recognised.
        return ".xlsx" == extension || ".xlsm" == extension;
      }

      /// <summary>
      /// Opening the file read-write fails on read-only files and on files in use; through
      /// IsRuleDocument, such failures surface as LockedFileException. If Excel2.IsValid accepts
      /// the content, CreateExcelDocument is registered for this path, and the other content checks
      /// follow the same pattern.
      /// </summary>
      private bool IsExcelDocument(string path)
      {
        bool result;
        Stream stream = null;
        try
        {
          stream = new FileStream(path, FileMode.Open, FileAccess.ReadWrite);
          result = Excel2.IsValid(stream);
        }
        finally
        {
          if (stream != null)
          {
            stream.Close();
          }
        }
        if (result)
        {
          this._factories[path] = CreateExcelDocument;
        }
        return result;
      }

      private bool IsExcelTrinityDocument(string path)
      {
        bool result;
        Stream stream = null;
        try
        {
          stream = new FileStream(path, FileMode.Open, FileAccess.ReadWrite);
          result = Excel3.IsValid(stream);
        }
        finally
        {
          if (stream != null)
          {
            stream.Close();
          }
        }
        if (result)
        {
          this._factories[path] = CreateExcelTrinityDocument;
        }
        return result;
      }

      private static bool IsExcel2003DocumentPath(string path)
      {
        // Matches by name suffix only, and the comparison is case-sensitive.
        return path.EndsWith("_xl.xml");
      }

      private bool IsExcel2003Document(string path)
      {
        bool result;
        using (XmlReader reader = new XmlTextReader(path) { XmlResolver = null })
        {
          result = Excel1.IsValid(reader);
        }
        if (result)
        {
          this._factories[path] = CreateExcel2003Document;
        }
        return result;
      }

      /// <summary>
      /// Tries each validator in order and passes over hidden files. Opening or reading errors
      /// become LockedFileException and end the whole scan, while a content check that returns
      /// false moves on to the next validator.
      /// </summary>
      private bool IsRuleDocument(string path)
      {
        foreach (Validator validator in this._validators)
        {
          if (validator.ValidatePath(path))
          {
            if ((File.GetAttributes(path) & FileAttributes.Hidden) != FileAttributes.Hidden)
            {
              try
              {
                using (StreamReader reader = new StreamReader(path))
                {
                  //We must force the read the first bytes
                  reader.ReadLine();
                }
                if (validator.ValidateDocument(path))
                {
                  return true;
                }
              }
              catch (IOException)
              {
                throw new LockedFileException(path);
              }
              catch (UnauthorizedAccessException)
              {
                throw new LockedFileException(path);
              }
            }
          }
        }
        return false;
      }

      private static bool IsWordDocumentPath(string path)
      {
        string extension = Path.GetExtension(path);
        return ".docx" == extension || ".docm" == extension;
      }

      private bool IsWordDocument(string path)
      {
        bool result;
        Stream stream = null;
        try
        {
          stream = new FileStream(path, FileMode.Open, FileAccess.ReadWrite);
          result = WordDocument.IsValid(stream);
        }
        finally
        {
          if (stream != null)
          {
            stream.Close();
          }
        }
        if (result)
        {
          this._factories[path] = CreateWordDocument;
        }
        return result;
      }

      private bool IsWordTrinityDocument(string path)
      {
        bool result;
        Stream stream = null;
        try
        {
          stream = new FileStream(path, FileMode.Open, FileAccess.ReadWrite);
          result = Office2007.Trinity.WordDocument.IsValid(stream);
        }
        finally
        {
          if (stream != null)
          {
            stream.Close();
          }
        }
        if (result)
        {
          this._factories[path] = CreateWordTrinityDocument;
        }
        return result;
      }

      private static bool IsWord2003DocumentPath(string path)
      {
        return path.EndsWith("_wd.xml");
      }

      private bool IsWord2003Document(string path)
      {
        bool result;
        using (XmlReader reader = new XmlTextReader(path) { XmlResolver = null })
        {
          result = Office2003.WordDocument.IsValid(reader);
        }
        if (result)
        {
          this._factories[path] = CreateWord2003Document;
        }
        return result;
      }

      /// <summary>
      /// Pairs a name test with a content test that opens the file; ValidateDocument runs only
      /// after ValidatePath has matched.
      /// </summary>
      private struct Validator
      {
        public readonly ValidateDocumentCB ValidateDocument;
        public readonly ValidatePathCB ValidatePath;

        public Validator(ValidatePathCB validatePath, ValidateDocumentCB validateDocument)
        {
          this.ValidatePath = validatePath;
          this.ValidateDocument = validateDocument;
        }
      }

      private delegate RuleArtifactDocument DocumentFactory(string name, string folder, bool useSchemasAndParameters);
      private delegate bool ValidateDocumentCB(string path);
      private delegate bool ValidatePathCB(string path);
    }
  }
}
