using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using ILOG.Rules.VisualStudio.Hierarchy;
using ILOG.Rules.VisualStudio.Services;
using IOleServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;

namespace ILOG.Rules.VisualStudio.Project
{
	/// <summary>
	/// A project of the framework: its file (read and written), its item tree, its configurations,
	/// and the project interfaces the IDE calls. Derived projects add their properties through
	/// <see cref="HandleLoadFileNode"/> and <see cref="AppendSaveFileNodes"/>.
	/// </summary>
	/// <remarks>
	/// The project file: a root element <c>Project</c> in <see cref="NamespaceURI"/> with a
	/// <c>ProjectGuid</c> attribute, an <c>Items</c> element (<c>Folder</c>, <c>File</c> with its
	/// <c>BuildAction</c>, <c>Reference</c> with its <c>Type</c>; paths relative to the project
	/// folder), then the derived project's elements.
	/// </remarks>
	public abstract class BaseProject : IVsProject3, IVsSccProject2, IPersistFileFormat
	{
		/// <summary>
		/// The fields below are protected and shared with the derived project.
		/// </summary>
		protected IPackage package;
		protected string directory;
		protected string filename;
		protected BaseHierarchy hierarchy;

		/// <summary>The derived project, as the framework's callbacks address it; set by its constructor.</summary>
		protected BaseProject project;
		private ConfigurationProvider _configurationProvider;
		private readonly object _syncRoot = new object();
		private bool _needsUpgrade;

		/// <param name="p">The package of the project type.</param>
		/// <param name="dir">The project folder, ending with a separator.</param>
		/// <param name="file">The project file's name.</param>
		protected BaseProject(IPackage p, string dir, string file)
		{
			package = p;
			// A trailing separator is added when missing, e.g. "C:\p" becomes "C:\p\", so the path
			// prefix tests and combinations below work.
			directory = dir.EndsWith(Path.DirectorySeparatorChar.ToString()) ? dir : dir + Path.DirectorySeparatorChar;
			filename = file;
			_configurationProvider = new ConfigurationProvider(this);
			// This is a virtual call from the constructor. Overrides run before the derived
			// constructor body, so they must not rely on derived fields.
			InitializeProjectHierarchy();
		}

		#region Properties

		/// <summary>The full path of the project file.</summary>
		public string ProjectFilePath
		{
			get { return Path.Combine(directory, filename); }
			// Only the name changes; the project folder stays as it is.
			internal set { filename = Path.GetFileName(value); }
		}

		/// <summary>The extension of this type's project files, e.g. ".proj".</summary>
		public abstract string Extension { get; }

		/// <summary>The namespace of this type's project files, as written now.</summary>
		public abstract string DefaultNamespaceURI { get; }

		/// <summary>The namespace the project file is written in.</summary>
		public string NamespaceURI
		{
			// Files are always written in the current namespace, whatever namespace was read.
			get { return DefaultNamespaceURI; }
		}

		/// <summary>The item tree.</summary>
		public BaseHierarchy ProjectHierarchy
		{
			get { return hierarchy; }
		}

		/// <summary>The IDE's view of the project (the hierarchy).</summary>
		public IVsHierarchy NativeProject
		{
			get { return hierarchy; }
		}

		public ConfigurationProvider ConfigurationProvider
		{
			get { return _configurationProvider; }
		}

		public object SyncRoot
		{
			get { return _syncRoot; }
		}

		/// <summary>Whether the file read was written by an older version and needs an upgrade.</summary>
		public bool NeedsUpgrade
		{
			get { return _needsUpgrade; }
		}

		/// <summary>
		/// The macros of the build event command lines: $(SolutionDir) and the like.
		/// </summary>
		public virtual IDictionary BuildEventsMacros
		{
			get
			{
				Hashtable macros = new Hashtable();
				// Without a service provider or solution, the table is empty.
				IVsSolution solution = package.ServiceProvider == null ? null : package.ServiceProvider.GetSolution();
				string solutionDir, solutionFile, userOpts;
				// A solution with no file yet adds no macros.
				if (solution != null && Com.Succeeded(solution.GetSolutionInfo(out solutionDir, out solutionFile, out userOpts)) && solutionFile != null)
				{
					macros["SolutionDir"] = solutionDir;
					macros["SolutionPath"] = solutionFile;
					macros["SolutionFileName"] = Path.GetFileName(solutionFile);
					macros["SolutionName"] = Path.GetFileNameWithoutExtension(solutionFile);
					macros["SolutionExt"] = Path.GetExtension(solutionFile);
				}
				return macros;
			}
		}

		#endregion

		#region Items

		public abstract IConfiguration CreateConfiguration(string name, string platform);

		protected virtual ProjectRootItem CreateProjectRootItem(Guid projectID, Guid projectType)
		{
			return new ProjectRootItem(this, hierarchy, projectID, projectType);
		}

		protected virtual ProjectFileItem CreateProjectFileItem(string fileName)
		{
			return new ProjectFileItem(hierarchy, fileName, GetDefaultBuildAction(fileName));
		}

		protected virtual BuildActionType GetDefaultBuildAction(string fileName)
		{
			return BuildActionType.ContentBuildAction;
		}

		/// <summary>
		/// Builds the empty tree: the project node and its References node.
		/// </summary>
		protected virtual void InitializeProjectHierarchy()
		{
			// A package that is not an IProjectPackage gives the project an empty type GUID.
			Guid projectType = package is IProjectPackage ? ((IProjectPackage)package).GetProjectClassID(this) : Guid.Empty;
			InitializeProjectHierarchy(Guid.NewGuid(), projectType);
		}

		private void InitializeProjectHierarchy(Guid projectID, Guid projectType)
		{
			hierarchy = new BaseHierarchy(this, package.ServiceProvider);
			// The root must be set before anything is added under it.
			hierarchy.ProjectRootItem = CreateProjectRootItem(projectID, projectType);
			// The References folder is always the root's first child; LoadItems relies on that.
			hierarchy.RootItem.AddChild(new ReferencesFolderItem(hierarchy));
		}

		/// <summary>
		/// Adds a file of the project folder (or below) to the tree, under its folder; the folders are made as needed.
		/// </summary>
		public ProjectFileItem AddFile(string path)
		{
			// A relative path is taken from the project folder. A rooted path is kept as given,
			// since Path.Combine returns it unchanged.
			string full = Path.GetFullPath(Path.Combine(directory, path));
			Item parent = GetFolder(Path.GetDirectoryName(full));
			ProjectFileItem item = CreateProjectFileItem(full);
			parent.AddChild(item);
			hierarchy.IsDirty = true;
			return item;
		}

		private Item GetFolder(string folder)
		{
			// Base of the recursion: the project folder itself, and any folder not under it, maps
			// to the root. For example, "C:\p\a\b" under root "C:\p" recurses through "C:\p\a" to
			// "C:\p".
			string root = Path.GetFullPath(directory).TrimEnd(Path.DirectorySeparatorChar);
			folder = folder.TrimEnd(Path.DirectorySeparatorChar);
			if (string.Equals(folder, root, StringComparison.OrdinalIgnoreCase) || !folder.StartsWith(root, StringComparison.OrdinalIgnoreCase))
			{
				return hierarchy.RootItem;
			}
			Item parent = GetFolder(Path.GetDirectoryName(folder));
			for (Item child = parent.FirstChild; child != null; child = child.NextSibling)
			{
				if (child is ProjectFolderItem && string.Equals(child.Name, folder, StringComparison.OrdinalIgnoreCase))
				{
					return child;
				}
			}
			// Missing folders are made on the way down, so every ancestor exists before its child
			// is added.
			ProjectFolderItem created = new ProjectFolderItem(hierarchy, folder);
			parent.AddChild(created);
			return created;
		}

		#endregion

		#region Hierarchy properties and events

		/// <summary>Reads a hierarchy property of an item.</summary>
		public int GetProperty(uint itemid, int propid, out object pvar)
		{
			return GetPropertyCore(itemid, propid, out pvar);
		}

		/// <summary>
		/// The standard hierarchy properties: names, tree links, browse object, project folder.
		/// </summary>
		protected virtual int GetPropertyCore(uint itemid, int propid, out object pvar)
		{
			// On failure, pvar is null.
			pvar = null;
			Item item = hierarchy.GetItem(itemid);
			if (item == null)
			{
				return VSConstants.E_INVALIDARG;
			}
			// The framework's own property IDs are tried first. A break falls through to the
			// standard IDs below.
			switch (propid)
			{
				case (int)VsHierarchyPropID.Object:
					pvar = item;
					return VSConstants.S_OK;
				case ProjectFileItem.BuildActionPropertyId:
					if (item is ProjectFileItem)
					{
						pvar = ((ProjectFileItem)item).BuildAction;
						return VSConstants.S_OK;
					}
					break;
			}
			switch ((__VSHPROPID)propid)
			{
				case __VSHPROPID.VSHPROPID_Name:
				case __VSHPROPID.VSHPROPID_Caption:
				case __VSHPROPID.VSHPROPID_EditLabel:
					pvar = item.Caption;
					return VSConstants.S_OK;
				case __VSHPROPID.VSHPROPID_SaveName:
					pvar = item.Name;
					return VSConstants.S_OK;
				case __VSHPROPID.VSHPROPID_FirstChild:
					// VSITEMID_NIL marks the end of a sibling chain, or no child or parent.
					pvar = item.FirstChild == null ? VSConstants.VSITEMID_NIL : item.FirstChild.ItemId;
					return VSConstants.S_OK;
				case __VSHPROPID.VSHPROPID_NextSibling:
					pvar = item.NextSibling == null ? VSConstants.VSITEMID_NIL : item.NextSibling.ItemId;
					return VSConstants.S_OK;
				case __VSHPROPID.VSHPROPID_Parent:
					pvar = item.Parent == null ? VSConstants.VSITEMID_NIL : item.Parent.ItemId;
					return VSConstants.S_OK;
				case __VSHPROPID.VSHPROPID_Expandable:
					// Only items that have children can be expanded.
					pvar = item.FirstChild != null;
					return VSConstants.S_OK;
				case __VSHPROPID.VSHPROPID_IsHiddenItem:
				case __VSHPROPID.VSHPROPID_IsNonMemberItem:
					pvar = false;
					return VSConstants.S_OK;
				case __VSHPROPID.VSHPROPID_ProjectDir:
					pvar = directory;
					return VSConstants.S_OK;
				case __VSHPROPID.VSHPROPID_BrowseObject:
					// Only the root has a browse object; other items get DISP_E_MEMBERNOTFOUND.
					if (item == hierarchy.RootItem)
					{
						pvar = hierarchy.BrowseObject;
						return VSConstants.S_OK;
					}
					break;
				case __VSHPROPID.VSHPROPID_IconHandle:
					pvar = GetIconHandle(item, false);
					return VSConstants.S_OK;
				case __VSHPROPID.VSHPROPID_OpenFolderIconHandle:
					pvar = GetIconHandle(item, true);
					return VSConstants.S_OK;
			}
			return VSConstants.DISP_E_MEMBERNOTFOUND;
		}

		private int GetIconHandle(Item item, bool open)
		{
			IntPtr handle;
			if (item is ProjectRootItem)
			{
				handle = package.RootIconHandle;
			}
			else if (item is ProjectFolderItem)
			{
				handle = open ? package.FolderOpenFolderIconHandle : package.FolderIconHandle;
			}
			else if (item is ReferencesFolderItem)
			{
				handle = package.ReferencesIconHandle;
			}
			else if (item is ProjectReferenceItem)
			{
				handle = package.ReferenceIconHandle;
			}
			else
			{
				// Plain files have no icon handle of their own (0).
				handle = IntPtr.Zero;
			}
			return handle.ToInt32();
		}

		/// <summary>
		/// Writes a hierarchy property of an item: the label renames it, the build action changes it.
		/// </summary>
		public int SetProperty(uint itemid, int propid, object var)
		{
			Item item = hierarchy.GetItem(itemid);
			if (item == null)
			{
				return VSConstants.E_INVALIDARG;
			}
			switch (propid)
			{
				case (int)__VSHPROPID.VSHPROPID_EditLabel:
					item.RenameItem(Convert.ToString(var));
					return VSConstants.S_OK;
				// The expanded state is accepted but not kept.
				case (int)__VSHPROPID.VSHPROPID_Expanded:
					return VSConstants.S_OK;
				case ProjectFileItem.BuildActionPropertyId:
					if (item is ProjectFileItem)
					{
						((ProjectFileItem)item).BuildAction = (BuildActionType)var;
						hierarchy.IsDirty = true;
						return VSConstants.S_OK;
					}
					break;
			}
			return VSConstants.DISP_E_MEMBERNOTFOUND;
		}

		public int AdviseHierarchyEvents(IVsHierarchyEvents sink, ref uint cookie)
		{
			return hierarchy.AdviseHierarchyEvents(sink, out cookie);
		}

		public int UnadviseHierarchyEvents(uint cookie)
		{
			return hierarchy.UnadviseHierarchyEvents(cookie);
		}

		public int GetCfgProvider(out IVsCfgProvider ppCfgProvider)
		{
			ppCfgProvider = _configurationProvider;
			return VSConstants.S_OK;
		}

		#endregion

		#region Commands

		/// <summary>
		/// The state of the commands of an item (the IDE asks before it shows a menu); derived
		/// projects answer their own.
		/// </summary>
		public virtual int QueryStatusCommand(uint itemid, ref Guid pguidCmdGroup, uint cCmds, OLECMD[] prgCmds, IntPtr pCmdText)
		{
			return (int)Microsoft.VisualStudio.OLE.Interop.Constants.OLECMDERR_E_NOTSUPPORTED;
		}

		/// <summary>
		/// Runs a command on an item (a menu click); derived projects run their own.
		/// </summary>
		public virtual int ExecCommand(uint itemid, ref Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut)
		{
			return (int)Microsoft.VisualStudio.OLE.Interop.Constants.OLECMDERR_E_NOTSUPPORTED;
		}

		#endregion

		#region Close

		/// <summary>Closes the project.</summary>
		public int Close()
		{
			return CloseCore();
		}

		protected virtual int CloseCore()
		{
			return VSConstants.S_OK;
		}

		#endregion

		#region Project file

		/// <summary>
		/// Reads a child element of the project file that the base does not know.
		/// </summary>
		/// <returns>true when the file needs an upgrade.</returns>
		protected abstract bool HandleLoadFileNode(XmlNode node);

		/// <summary>Appends the derived project's elements to the project file.</summary>
		protected abstract void AppendSaveFileNodes(XmlElement root);

		public int Load(string pszFilename, uint grfMode, int fReadOnly)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(pszFilename);
			XmlElement root = doc.DocumentElement;
			directory = Path.GetDirectoryName(Path.GetFullPath(pszFilename)) + Path.DirectorySeparatorChar;
			filename = Path.GetFileName(pszFilename);
			// A file without ProjectGuid gets a new ID and is marked as needing an upgrade.
			Guid projectID = root.HasAttribute("ProjectGuid") ? new Guid(root.GetAttribute("ProjectGuid")) : Guid.NewGuid();
			// The tree is rebuilt below, so the type GUID and browse object are saved first and
			// put back afterwards.
			Guid projectType = hierarchy.ProjectRootItem.ProjectTypeGuid;
			object browseObject = hierarchy.BrowseObject;
			InitializeProjectHierarchy(projectID, projectType);
			hierarchy.BrowseObject = browseObject;
			// The flag is reset on each load and set again by any element that asks for an
			// upgrade.
			_needsUpgrade = !root.HasAttribute("ProjectGuid");
			foreach (XmlNode node in root.ChildNodes)
			{
				if (node.NodeType != XmlNodeType.Element)
				{
					continue;
				}
				if (node.LocalName == "Items")
				{
					LoadItems((XmlElement)node);
				}
				else if (HandleLoadFileNode(node))
				{
					_needsUpgrade = true;
				}
			}
			// Adding the items marked the tree dirty; a file just read is not.
			hierarchy.IsDirty = false;
			return VSConstants.S_OK;
		}

		private void LoadItems(XmlElement items)
		{
			// This is the References folder made by InitializeProjectHierarchy.
			Item references = hierarchy.RootItem.FirstChild;
			foreach (XmlNode node in items.ChildNodes)
			{
				XmlElement elem = node as XmlElement;
				if (elem == null)
				{
					continue;
				}
				string path = elem.GetAttribute("Path");
				switch (elem.LocalName)
				{
					case "Folder":
						GetFolder(Path.GetFullPath(Path.Combine(directory, path)));
						break;
					case "File":
						ProjectFileItem file = AddFile(path);
						if (elem.HasAttribute("BuildAction"))
						{
							// The attribute holds the name without its suffix, e.g. "Compile"
							// gives CompileBuildAction. An unknown name makes Enum.Parse throw.
							file.BuildAction = (BuildActionType)Enum.Parse(typeof(BuildActionType), elem.GetAttribute("BuildAction") + "BuildAction");
						}
						break;
					case "Reference":
						ReferenceType type = (ReferenceType)Enum.Parse(typeof(ReferenceType), elem.GetAttribute("Type"));
						// An assembly reference that is neither rooted nor a file beside the
						// project is kept as written, e.g. a plain assembly name. Everything else
						// becomes a full path.
						string target = type == ReferenceType.AssemblyReference && !Path.IsPathRooted(path) && !File.Exists(Path.Combine(directory, path))
							? path : Path.GetFullPath(Path.Combine(directory, path));
						references.AddChild(new ProjectReferenceItem(hierarchy, type, target));
						break;
				}
			}
		}

		public int Save(string pszFilename, int fRemember, uint nFormatIndex)
		{
			// A null name means the current project file.
			string file = pszFilename ?? ProjectFilePath;
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement("Project", NamespaceURI);
			doc.AppendChild(root);
			// The "B" format writes the GUID in braces.
			root.SetAttribute("ProjectGuid", hierarchy.ProjectRootItem.ProjectIDGuid.ToString("B"));
			XmlElement items = doc.CreateElement("Items", NamespaceURI);
			root.AppendChild(items);
			// Every path is written relative to the file written, which Save As may put in another folder.
			string folder = directory, written = Path.GetDirectoryName(Path.GetFullPath(file)) + Path.DirectorySeparatorChar;
			// The project folder is switched only while the paths are written; it is restored
			// before the file is written.
			directory = written;
			SaveItems(hierarchy.RootItem, items);
			AppendSaveFileNodes(root);
			directory = folder;
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			using (XmlWriter writer = XmlWriter.Create(file, settings))
			{
				doc.Save(writer);
			}
			// A zero fRemember (save a copy) leaves the project's file, folder and dirty state as
			// they were.
			if (fRemember != 0)
			{
				directory = written;
				filename = Path.GetFileName(file);
				// The root item is told of a move only when its name differs from the file just
				// written.
				if (!string.Equals(Path.GetFullPath(file), hierarchy.ProjectRootItem.Name, StringComparison.OrdinalIgnoreCase))
				{
					hierarchy.ProjectRootItem.ProjectFileMoved();
				}
				hierarchy.IsDirty = false;
			}
			return VSConstants.S_OK;
		}

		/// <summary>
		/// The name of each build action in the project file ("Compile" for CompileBuildAction), one a build action.
		/// </summary>
		private static readonly string[] BuildActionNames = { "None", "Compile", "Content" };

		private void SaveItems(Item parent, XmlElement items)
		{
			for (Item item = parent.FirstChild; item != null; item = item.NextSibling)
			{
				XmlElement elem = null;
				if (item is ProjectFolderItem)
				{
					elem = items.OwnerDocument.CreateElement("Folder", NamespaceURI);
				}
				else if (item is ProjectFileItem)
				{
					elem = items.OwnerDocument.CreateElement("File", NamespaceURI);
					elem.SetAttribute("BuildAction", BuildActionNames[(int)((ProjectFileItem)item).BuildAction]);
				}
				else if (item is ProjectReferenceItem)
				{
					elem = items.OwnerDocument.CreateElement("Reference", NamespaceURI);
					elem.SetAttribute("Type", ((ProjectReferenceItem)item).ReferenceType.ToString());
				}
				if (elem != null)
				{
					// Rooted names are written relative to the project folder. Other names, like
					// assembly names, are written as they are.
					bool rooted = Path.IsPathRooted(item.Name);
					elem.SetAttribute("Path", rooted ? PathUtilities.GetRelativePath(directory, item.Name) : item.Name);
					items.AppendChild(elem);
				}
				// Children are appended to the same flat Items element. Load rebuilds the folders
				// from the paths.
				SaveItems(item, items);
			}
		}

		public int IsDirty(out int pfIsDirty)
		{
			pfIsDirty = hierarchy.IsDirty ? 1 : 0;
			return VSConstants.S_OK;
		}

		public int GetClassID(out Guid pClassID)
		{
			pClassID = hierarchy.ProjectRootItem.ProjectTypeGuid;
			return VSConstants.S_OK;
		}

		public int InitNew(uint nFormatIndex)
		{
			return VSConstants.S_OK;
		}

		public int SaveCompleted(string pszFilename)
		{
			return VSConstants.S_OK;
		}

		public int GetCurFile(out string ppszFilename, out uint pnFormatIndex)
		{
			ppszFilename = ProjectFilePath;
			pnFormatIndex = 0;
			return VSConstants.S_OK;
		}

		public int GetFormatList(out string ppszFormatList)
		{
			// For ".proj" the list is "Project files (*.proj)\n*.proj\n".
			ppszFormatList = "Project files (*" + Extension + ")\n*" + Extension + "\n";
			return VSConstants.S_OK;
		}

		/// <summary>
		/// Saves an item's document data (IVsPersistDocData) under its name or another.
		/// </summary>
		public int SaveItem(VSSAVEFLAGS dwSave, string pszSilentSaveAsName, uint itemid, IntPtr punkDocData, out int pfCanceled)
		{
			pfCanceled = 0;
			// Document data that is not an IVsPersistDocData is refused.
			IVsPersistDocData docData = Marshal.GetObjectForIUnknown(punkDocData) as IVsPersistDocData;
			if (docData == null)
			{
				return VSConstants.E_INVALIDARG;
			}
			string newName;
			int hr = docData.SaveDocData(dwSave, out newName, out pfCanceled);
			// The item is touched only after a successful save as or save a copy as with an
			// explicit name.
			if (Com.Succeeded(hr) && pszSilentSaveAsName != null && (dwSave == VSSAVEFLAGS.VSSAVE_SaveCopyAs || dwSave == VSSAVEFLAGS.VSSAVE_SaveAs))
			{
				Item item = hierarchy.GetItem(itemid);
				// Nothing is done when the item is unknown, its file does not exist, or the name
				// is unchanged.
				if (item != null && File.Exists(item.Name) && !string.Equals(item.Name, pszSilentSaveAsName, StringComparison.OrdinalIgnoreCase))
				{
					// Save as moves the item to the new file; save a copy as leaves it where it is.
					if (dwSave == VSSAVEFLAGS.VSSAVE_SaveAs)
					{
						item.RenameItem(pszSilentSaveAsName);
					}
					else
					{
						// An existing file at the copy's name is overwritten.
						File.Copy(item.Name, pszSilentSaveAsName, true);
					}
				}
			}
			return hr;
		}

		/// <summary>
		/// Removes an item from the project, and from the disk for DELITEMOP_DeleteFromStorage.
		/// </summary>
		public int DeleteItem(uint dwDelItemOp, uint itemid)
		{
			Item item = hierarchy.GetItem(itemid);
			if (item == null || item.Parent == null)
			{
				return VSConstants.E_INVALIDARG;
			}
			// The item leaves the tree before its file or folder is deleted.
			item.Parent.RemoveChild(item);
			if (dwDelItemOp == (uint)__VSDELETEITEMOPERATION.DELITEMOP_DeleteFromStorage)
			{
				if (File.Exists(item.Name))
				{
					File.Delete(item.Name);
				}
				else if (Directory.Exists(item.Name))
				{
					// A folder is deleted with everything under it.
					Directory.Delete(item.Name, true);
				}
			}
			hierarchy.IsDirty = true;
			return VSConstants.S_OK;
		}

		#endregion

		#region IVsProject3

		public int IsDocumentInProject(string pszMkDocument, out int pfFound, VSDOCUMENTPRIORITY[] pdwPriority, out uint pitemid)
		{
			return IsDocumentInProjectCore(pszMkDocument, out pfFound, pdwPriority, out pitemid);
		}

		protected virtual int IsDocumentInProjectCore(string pszMkDocument, out int pfFound, VSDOCUMENTPRIORITY[] pdwPriority, out uint pitemid)
		{
			pfFound = 0;
			pitemid = VSConstants.VSITEMID_NIL;
			// Only file items match, compared case-insensitively. When none matches, the call
			// still succeeds with pfFound 0.
			string path = Path.GetFullPath(pszMkDocument);
			foreach (Item item in hierarchy.Items)
			{
				if (item is ProjectFileItem && string.Equals(item.Name, path, StringComparison.OrdinalIgnoreCase))
				{
					pfFound = 1;
					pitemid = item.ItemId;
					if (pdwPriority != null && pdwPriority.Length > 0)
					{
						pdwPriority[0] = VSDOCUMENTPRIORITY.DP_Standard;
					}
					return VSConstants.S_OK;
				}
			}
			return VSConstants.S_OK;
		}

		public int GetMkDocument(uint itemid, out string pbstrMkDocument)
		{
			Item item = hierarchy.GetItem(itemid);
			pbstrMkDocument = item == null ? null : item.Name;
			return item == null ? VSConstants.E_INVALIDARG : VSConstants.S_OK;
		}

		public int OpenItem(uint itemid, ref Guid rguidLogicalView, IntPtr punkDocDataExisting, out IVsWindowFrame ppWindowFrame)
		{
			Guid editor = Guid.Empty;
			return OpenItemWithSpecific(itemid, 0, ref editor, null, ref rguidLogicalView, punkDocDataExisting, out ppWindowFrame);
		}

		public int ReopenItem(uint itemid, ref Guid rguidEditorType, string pszPhysicalView, ref Guid rguidLogicalView, IntPtr punkDocDataExisting, out IVsWindowFrame ppWindowFrame)
		{
			return OpenItemWithSpecific(itemid, 0, ref rguidEditorType, pszPhysicalView, ref rguidLogicalView, punkDocDataExisting, out ppWindowFrame);
		}

		public int OpenItemWithSpecific(uint itemid, uint grfEditorFlags, ref Guid rguidEditorType, string pszPhysicalView, ref Guid rguidLogicalView, IntPtr punkDocDataExisting, out IVsWindowFrame ppWindowFrame)
		{
			ppWindowFrame = null;
			Item item = hierarchy.GetItem(itemid);
			IVsUIShellOpenDocument openDoc = package.ServiceProvider.GetUIShellOpenDocument();
			if (item == null || openDoc == null)
			{
				return VSConstants.E_FAIL;
			}
			// An empty editor GUID opens the standard editor for the file.
			if (rguidEditorType == Guid.Empty)
			{
				return openDoc.OpenStandardEditor(0, item.Name, ref rguidLogicalView, item.Caption, hierarchy, itemid, punkDocDataExisting, null, out ppWindowFrame);
			}
			return openDoc.OpenSpecificEditor(grfEditorFlags, item.Name, ref rguidEditorType, pszPhysicalView, ref rguidLogicalView, item.Caption, hierarchy, itemid, punkDocDataExisting, null, out ppWindowFrame);
		}

		public int GetItemContext(uint itemid, out IOleServiceProvider ppSP)
		{
			// Items offer no services of their own.
			ppSP = null;
			return VSConstants.S_OK;
		}

		public int GenerateUniqueItemName(uint itemidLoc, string pszExt, string pszSuggestedRoot, out string pbstrItemName)
		{
			// A location that is not a folder-like item falls back to the root.
			Item location = hierarchy.GetItem(itemidLoc) as ProjectParentItem ?? hierarchy.RootItem;
			string folder = ((ProjectParentItem)location).Directory;
			string root = string.IsNullOrEmpty(pszSuggestedRoot) ? "Item" : pszSuggestedRoot;
			pbstrItemName = root + pszExt;
			// Names are tried in order: "Item.blx", then "Item1.blx", "Item2.blx", and so on,
			// until neither a file nor a folder has that name.
			for (int i = 1; File.Exists(Path.Combine(folder, pbstrItemName)) || Directory.Exists(Path.Combine(folder, pbstrItemName)); i++)
			{
				pbstrItemName = root + i + pszExt;
			}
			return VSConstants.S_OK;
		}

		public int AddItem(uint itemidLoc, VSADDITEMOPERATION dwAddItemOperation, string pszItemName, uint cFilesToOpen, string[] rgpszFilesToOpen, IntPtr hwndDlgOwner, VSADDRESULT[] pResult)
		{
			Guid editor = Guid.Empty;
			Guid view = Guid.Empty;
			return AddItemWithSpecific(itemidLoc, dwAddItemOperation, pszItemName, cFilesToOpen, rgpszFilesToOpen, hwndDlgOwner, 0, ref editor, null, ref view, pResult);
		}

		/// <summary>
		/// Adds files to a folder of the project: a new file from a template (clone), or existing
		/// files (copied into the folder when they are outside it).
		/// </summary>
		public int AddItemWithSpecific(uint itemidLoc, VSADDITEMOPERATION dwAddItemOperation, string pszItemName, uint cFilesToOpen, string[] rgpszFilesToOpen, IntPtr hwndDlgOwner, uint grfEditorFlags, ref Guid rguidEditorType, string pszPhysicalView, ref Guid rguidLogicalView, VSADDRESULT[] pResult)
		{
			ProjectParentItem location = hierarchy.GetItem(itemidLoc) as ProjectParentItem ?? hierarchy.ProjectRootItem;
			switch (dwAddItemOperation)
			{
				case VSADDITEMOPERATION.VSADDITEMOP_CLONEFILE:
					{
						string target = Path.Combine(location.Directory, pszItemName);
						// An existing target makes File.Copy throw rather than overwrite.
						File.Copy(rgpszFilesToOpen[0], target, false);
						AddFile(target);
						break;
					}
				case VSADDITEMOPERATION.VSADDITEMOP_OPENFILE:
				case VSADDITEMOPERATION.VSADDITEMOP_LINKTOFILE:
					for (int i = 0; i < cFilesToOpen; i++)
					{
						string source = Path.GetFullPath(rgpszFilesToOpen[i]);
						string target = source;
						// Opened files from outside the project folder are copied into the
						// location. Linked files keep their outside path.
						if (dwAddItemOperation == VSADDITEMOPERATION.VSADDITEMOP_OPENFILE && !source.StartsWith(Path.GetFullPath(directory), StringComparison.OrdinalIgnoreCase))
						{
							target = Path.Combine(location.Directory, Path.GetFileName(source));
							File.Copy(source, target, false);
						}
						AddFile(target);
					}
					break;
				default:
					// Any other operation adds nothing and reports failure.
					if (pResult != null && pResult.Length > 0)
					{
						pResult[0] = VSADDRESULT.ADDRESULT_Failure;
					}
					return VSConstants.E_INVALIDARG;
			}
			if (pResult != null && pResult.Length > 0)
			{
				pResult[0] = VSADDRESULT.ADDRESULT_Success;
			}
			return VSConstants.S_OK;
		}

		public int RemoveItem(uint dwReserved, uint itemid, out int pfResult)
		{
			// Removing keeps the file on disk.
			int hr = DeleteItem((uint)__VSDELETEITEMOPERATION.DELITEMOP_RemoveFromProject, itemid);
			pfResult = Com.Succeeded(hr) ? 1 : 0;
			return hr;
		}

		/// <summary>
		/// A document was renamed in the IDE: the item follows it.
		/// </summary>
		public int TransferItem(string pszMkDocumentOld, string pszMkDocumentNew, IVsWindowFrame punkWindowFrame)
		{
			int found;
			uint itemid;
			IsDocumentInProject(pszMkDocumentOld, out found, null, out itemid);
			if (found == 0)
			{
				return VSConstants.E_INVALIDARG;
			}
			Item item = hierarchy.GetItem(itemid);
			// The old item is dropped and a new one is added. It gets a new ID and the default
			// build action of its name, not the old item's.
			item.Parent.RemoveChild(item);
			AddFile(pszMkDocumentNew);
			return VSConstants.S_OK;
		}

		#endregion

		#region IVsSccProject2

		private string _sccProjectName, _sccAuxPath, _sccLocalPath, _sccProvider;

		public int SccGlyphChanged(int cAffectedNodes, uint[] rgitemidAffectedNodes, VsStateIcon[] rgsiNewGlyphs, uint[] rgdwNewSccStatus)
		{
			// A null array counts as empty, and unknown IDs are skipped.
			foreach (uint itemid in rgitemidAffectedNodes ?? new uint[0])
			{
				Item item = hierarchy.GetItem(itemid);
				if (item != null)
				{
					hierarchy.OnPropertyChanged(item, (int)__VSHPROPID.VSHPROPID_StateIconIndex);
				}
			}
			return VSConstants.S_OK;
		}

		public int SetSccLocation(string pszSccProjectName, string pszSccAuxPath, string pszSccLocalPath, string pszProvider)
		{
			_sccProjectName = pszSccProjectName;
			_sccAuxPath = pszSccAuxPath;
			_sccLocalPath = pszSccLocalPath;
			_sccProvider = pszProvider;
			// Marks the project dirty.
			hierarchy.IsDirty = true;
			return VSConstants.S_OK;
		}

		/// <summary>
		/// The files under source control of an item: its own file.
		/// </summary>
		public int GetSccFiles(uint itemid, CALPOLESTR[] pCaStringsOut, CADWORD[] pCaFlagsOut)
		{
			Item item = hierarchy.GetItem(itemid);
			if (item == null)
			{
				return VSConstants.E_INVALIDARG;
			}
			if (pCaStringsOut != null && pCaStringsOut.Length > 0)
			{
				pCaStringsOut[0].cElems = 1;
				// Both the array and the string are allocated with CoTaskMem, which the caller
				// frees, as COM out arrays require.
				pCaStringsOut[0].pElems = Marshal.AllocCoTaskMem(IntPtr.Size);
				Marshal.WriteIntPtr(pCaStringsOut[0].pElems, Marshal.StringToCoTaskMemUni(item.Name));
			}
			if (pCaFlagsOut != null && pCaFlagsOut.Length > 0)
			{
				pCaFlagsOut[0].cElems = 1;
				pCaFlagsOut[0].pElems = Marshal.AllocCoTaskMem(sizeof(uint));
				// A flag of 0 means the file has no special companion files.
				Marshal.WriteInt32(pCaFlagsOut[0].pElems, 0);
			}
			return VSConstants.S_OK;
		}

		/// <summary>No item has hidden companion files.</summary>
		public int GetSccSpecialFiles(uint itemid, string pszSccFile, CALPOLESTR[] pCaStringsOut, CADWORD[] pCaFlagsOut)
		{
			if (pCaStringsOut != null && pCaStringsOut.Length > 0)
			{
				pCaStringsOut[0].cElems = 0;
				pCaStringsOut[0].pElems = IntPtr.Zero;
			}
			if (pCaFlagsOut != null && pCaFlagsOut.Length > 0)
			{
				pCaFlagsOut[0].cElems = 0;
				pCaFlagsOut[0].pElems = IntPtr.Zero;
			}
			return VSConstants.S_OK;
		}

		#endregion
	}
}
