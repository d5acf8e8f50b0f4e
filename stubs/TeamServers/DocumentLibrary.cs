// Stands in for a SharePoint document library with check-out: the documents are files under a
// folder, an index file (.library.xml) keeps their ids, types and publishing languages, and the
// copies being edited wait in a .work folder until they are checked in (committed).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace ILOG.Rules.TeamServers.StandIns
{
    /// <summary>
    /// A folder of rule documents with ids, check-out locks and pending copies.
    /// </summary>
    public sealed class DocumentLibrary
    {
        private const string IndexFile = ".library.xml";
        private const string WorkFolder = ".work";

        private readonly string _path;
        private readonly List<Entry> _entries = new List<Entry>();
        private readonly HashSet<int> _locked = new HashSet<int>();

        /// <summary>
        /// One document of the library.
        /// </summary>
        public sealed class Entry
        {
            public int Id;
            public string Folder = "";
            public string Name;
            public string Type;
            public string Language;
            /// <summary>
            /// False until the first check-in of a document that was added.
            /// </summary>
            public bool Committed;
        }

        public DocumentLibrary(string path)
        {
            _path = path;
            string index = Path.Combine(path, IndexFile);
            if (File.Exists(index))
            {
                foreach (XElement e in XDocument.Load(index).Root.Elements("Document"))
                {
                    _entries.Add(new Entry
                    {
                        Id = (int)e.Attribute("Id"), Folder = (string)e.Attribute("Folder") ?? "", Name = (string)e.Attribute("Name"),
                        Type = (string)e.Attribute("Type"), Language = (string)e.Attribute("Language"), Committed = (bool)e.Attribute("Committed")
                    });
                }
            }
            // Documents copied into the folder by hand join the library as checked in.
            foreach (string file in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
            {
                string relative = file.Substring(path.Length).TrimStart(Path.DirectorySeparatorChar);
                if (relative.StartsWith(IndexFile) || relative.StartsWith(WorkFolder + Path.DirectorySeparatorChar))
                {
                    continue;
                }
                string folder = (Path.GetDirectoryName(relative) ?? "").Replace(Path.DirectorySeparatorChar, '/');
                string name = Path.GetFileName(relative);
                if (Find(folder, name) == null)
                {
                    string type = Path.GetExtension(name).StartsWith(".xls", StringComparison.OrdinalIgnoreCase) ? "ExcelDocument" : "WordDocument";
                    _entries.Add(new Entry { Id = NextId(), Folder = folder, Name = name, Type = type, Committed = true });
                }
            }
            Save();
        }

        public IEnumerable<Entry> Entries
        {
            get { return _entries; }
        }

        public bool HasDocuments
        {
            get { return _entries.Any(e => e.Committed); }
        }

        public Entry Find(int id)
        {
            return _entries.FirstOrDefault(e => e.Id == id);
        }

        public Entry Find(string folder, string name)
        {
            return _entries.FirstOrDefault(e => e.Folder == (folder ?? "") && e.Name == name);
        }

        /// <summary>
        /// Adds a new document, checked out, with the given content.
        /// </summary>
        public Entry Add(string folder, string name, string type, string language, byte[] data)
        {
            if (Find(folder, name) != null)
            {
                throw new InvalidOperationException("The document " + name + " already exists.");
            }
            Entry entry = new Entry { Id = NextId(), Folder = folder ?? "", Name = name, Type = type, Language = language };
            _entries.Add(entry);
            _locked.Add(entry.Id);
            WriteWork(entry, data);
            Save();
            return entry;
        }

        /// <summary>
        /// Replaces the pending copy of a checked-out document; the update that follows the add of
        /// a new document checks it in, as the driver sends no commit for documents it adds.
        /// </summary>
        public void Update(Entry entry, string language, byte[] data)
        {
            if (!_locked.Contains(entry.Id))
            {
                throw new InvalidOperationException("The document " + entry.Name + " is not checked out.");
            }
            if (language != null)
            {
                entry.Language = language;
            }
            WriteWork(entry, data);
            Save();
            if (!entry.Committed)
            {
                Commit(new[] { entry });
            }
        }

        /// <summary>
        /// The pending copy of a document when there is one, else its checked-in content.
        /// </summary>
        public byte[] Read(Entry entry)
        {
            string work = GetWorkPath(entry);
            return File.ReadAllBytes(File.Exists(work) ? work : GetPath(entry));
        }

        /// <summary>
        /// Checks out every checked-in document; fails when one is checked out already.
        /// </summary>
        public List<Entry> LockAll()
        {
            List<Entry> committed = _entries.Where(e => e.Committed).ToList();
            Entry locked = committed.FirstOrDefault(e => _locked.Contains(e.Id));
            if (locked != null)
            {
                throw new InvalidOperationException("The document " + locked.Name + " is checked out by another user.");
            }
            committed.ForEach(e => _locked.Add(e.Id));
            return committed;
        }

        /// <summary>
        /// Checks in the pending copies of the documents and releases them.
        /// </summary>
        public void Commit(IEnumerable<Entry> entries)
        {
            foreach (Entry entry in entries)
            {
                string work = GetWorkPath(entry);
                if (File.Exists(work))
                {
                    string path = GetPath(entry);
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    File.Copy(work, path, true);
                    File.Delete(work);
                }
                entry.Committed = true;
                _locked.Remove(entry.Id);
            }
            Save();
        }

        /// <summary>
        /// Drops the pending copies, forgets the documents never checked in, and releases them.
        /// </summary>
        public void Rollback(IEnumerable<Entry> entries)
        {
            foreach (Entry entry in entries)
            {
                File.Delete(GetWorkPath(entry));
                if (!entry.Committed)
                {
                    _entries.Remove(entry);
                }
                _locked.Remove(entry.Id);
            }
            Save();
        }

        /// <summary>
        /// Releases the documents and keeps their pending copies out.
        /// </summary>
        public void Unlock(IEnumerable<Entry> entries)
        {
            Rollback(entries.Where(e => e.Committed));
        }

        public void Remove(Entry entry)
        {
            File.Delete(GetWorkPath(entry));
            File.Delete(GetPath(entry));
            _entries.Remove(entry);
            _locked.Remove(entry.Id);
            Save();
        }

        private int NextId()
        {
            return _entries.Count == 0 ? 1 : _entries.Max(e => e.Id) + 1;
        }

        private string GetPath(Entry entry)
        {
            return Path.Combine(Path.Combine(_path, entry.Folder.Replace('/', Path.DirectorySeparatorChar)), entry.Name);
        }

        private string GetWorkPath(Entry entry)
        {
            return Path.Combine(Path.Combine(_path, WorkFolder), entry.Id.ToString());
        }

        private void WriteWork(Entry entry, byte[] data)
        {
            Directory.CreateDirectory(Path.Combine(_path, WorkFolder));
            File.WriteAllBytes(GetWorkPath(entry), data);
        }

        private void Save()
        {
            new XElement("Library", _entries.Select(e => new XElement("Document",
                new XAttribute("Id", e.Id), new XAttribute("Folder", e.Folder), new XAttribute("Name", e.Name),
                new XAttribute("Type", e.Type ?? ""), new XAttribute("Language", e.Language ?? ""), new XAttribute("Committed", e.Committed))))
                .Save(Path.Combine(_path, IndexFile));
        }
    }
}
