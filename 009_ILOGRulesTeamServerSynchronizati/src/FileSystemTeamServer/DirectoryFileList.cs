/*
 * Collects the full path of every file under a directory and all its subdirectories into a list
 * when the object is constructed. The list can then be enumerated and counted, and it does not
 * change if the disk changes later.
 */
namespace ILOG.Rules.TeamServer.Synchronization.FileSystemTeamServer
{
  using System.Collections;
  using System.Collections.Generic;

  internal class DirectoryFileList : IEnumerable
  {
    private readonly List<string> _files;

    public DirectoryFileList(string directory)
    {
      this._files = new List<string>();
      this.GetDirectoryFiles(directory);
    }

    public IEnumerator GetEnumerator()
    {
      return this._files.GetEnumerator();
    }

    public int Count
    {
      get { return this._files.Count; }
    }

    /// <summary>
    /// Adds this directory's own files before recursing into each subdirectory, so a folder's files
    /// always come before those of its children.
    /// </summary>
    private void GetDirectoryFiles(string directory)
    {
      string[] files = System.IO.Directory.GetFiles(directory);
      if (files.LongLength > 0)
      {
        this._files.AddRange(files);
      }
      string[] directories = System.IO.Directory.GetDirectories(directory);
      for (int i = 0; i < directories.Length; i++)
      {
        this.GetDirectoryFiles(directories[i]);
      }
    }
  }
}
