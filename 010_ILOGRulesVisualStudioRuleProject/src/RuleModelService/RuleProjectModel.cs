/*
 * Keeps a rule model in step with the rule artifact files of a Visual Studio project. The
 * constructor hooks property-change vetting. Setup subscribes to the project's parameter and
 * schema events and advises hierarchy events. Open then builds the model from every Compile file
 * and sets _opened. Close undoes both steps and clears the model. While advised, the hierarchy
 * callbacks import, remove, re-point or re-import artifacts as files are added, deleted, moved or
 * change build action. After Open, _opened also lets a schema library change save all documents
 * and rewrite artifacts on disk.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

using System.Windows.Forms;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using IOleServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;

using ILOG.Rules.ComponentModel;
using ILOG.Rules.Model;
using ILOG.Rules.Xml;
using ILOG.Rules.VisualStudio.Hierarchy;
using ILOG.Rules.VisualStudio.Services;
using VsConstants = Microsoft.VisualStudio.VSConstants;

namespace ILOG.Rules.VisualStudio.RuleProject.RuleModelService
{
    /// <summary>
    /// Specific rule model for Visual Studio project. 
    /// </summary>
    public class RuleProjectModel : RuleModel, IRuleModelProvider, IVsHierarchyEvents
    {
        /// <summary>
        /// Property ids that OnPropertyChanged compares with its propid argument. The first sends
        /// the item to source path repair; the second drops or re-imports the file's artifacts.
        /// </summary>
        private const int DocumentMovedPropertyId = -2018;
        private const int BuildActionPropertyId = -1201;

        /// <summary>
        /// Creates a new instance of the rule model for the specified Rule Project.
        /// </summary>
        /// <param name="ruleProject">RuleProject for this model</param>
        internal RuleProjectModel(Project ruleProject)
            : base(ruleProject.Package.ServiceProvider)
        {
            // The base model raises ElementPropertyChanging. Through this handler, each property
            // change on a RuleArtifact first opens its document and is cancelled unless CanEdit
            // allows it.
            _ruleProject = ruleProject;
            ElementPropertyChanging += OnElementPropertyChanging;
        }

        /// <summary>
        /// Get the Hierarchy containing this Rule Project Model.
        /// </summary>
        public IVsHierarchy RuleProjectHier
        {
            get { return _ruleProject.NativeProject; }
        }

        /// <summary>
        /// Get the Guid of the project containing this Rule Project Model.
        /// </summary>
        public Guid ProjectGuid
        {
            // Not cached; each read asks the hierarchy again, as ModelName does.
            get { return VsipUtilities.GetProjectGuid(RuleProjectHier); }
        }

        /// <summary>
        /// Get the associated model name.
        /// </summary>
        public override string ModelName
        {
            get { return VsipUtilities.GetProjectName(RuleProjectHier); }
        }

        /// <summary>
        /// Setup Rule Project Model when associated return Rule Project is opened.
        /// </summary>
        internal void Setup()
        {
            // If Setup runs while _opened is still false, UpdateSchemaLibrary only reloads schema
            // extensions and rewrites no artifact files.
            Project ruleProject = RuleProject;
            if (ruleProject != null)
            {
                ruleProject.RuleSetParametersChanged += HandleRuleSetParametersChanged;
                ruleProject.SchemaLibraryChanged += HandleSchemaLibraryChanged;
                // An empty library skips UpdateSchemaLibrary, so ModelDefinition.ClearExtensions
                // is not called here.
                if (ruleProject.SchemaLibrary.Count > 0)
                {
                    UpdateSchemaLibrary();
                }
            }
            // Advise HierarchyEvents
            RuleProjectHier.AdviseHierarchyEvents(this, out _hierarchyEventsCookie);
            // Initialize Rule Set Parameters
            UpdateRuleSetParameters();
        }

        /// <summary>
        /// _opened is set only after BuildModel returns. From then on, a schema library change also
        /// re-serializes project artifacts into their files.
        /// </summary>
        internal void Open()
        {
            BuildModel();
            _opened = true;
        }

        /// <summary>
        /// Close Rule Project Model when associated return Rule Project is closed.
        /// </summary>
        internal void Close()
        {
            Project ruleProject = RuleProject;
            if (ruleProject != null)
            {
                ruleProject.RuleSetParametersChanged -= HandleRuleSetParametersChanged;
                ruleProject.SchemaLibraryChanged -= HandleSchemaLibraryChanged;
            }
            // Unadvise HierarchyEvents
            if (_hierarchyEventsCookie > 0)
            {
                // The cookie field starts at 0, so a value of 0 means AdviseHierarchyEvents never
                // ran and there is nothing to unadvise.
                RuleProjectHier.UnadviseHierarchyEvents(_hierarchyEventsCookie);
            }
            // After Clear, _opened is reset so later schema changes no longer touch files.
            Clear();
            _opened = false;
        }

        /// <summary>
        /// Build the rule model content.
        /// </summary>
        public void BuildModel()
        {
            // The rebuild runs between BeginUpdate and EndUpdate. UpdateRuleSetParameters, called
            // inside, opens its own pair, so the two pairs nest.
            BeginUpdate();
            Clear();
            RuleModelBuilder builder = new RuleModelBuilder(this);
            Project ruleProject = RuleProject;
            if (ruleProject != null)
            {
                EnvDTE.DTE dte = _ruleProject.Package.ServiceProvider.GetService(typeof(EnvDTE.DTE)) as EnvDTE.DTE;
                EnvDTE.OutputWindowPane pane = DTEUtilities.GetGeneralOutputWindowPane(dte);
                // Only items with the Compile build action feed the model; other project files are
                // ignored.
                string[] files = ruleProject.GetItems(BuildActionType.Compile);
                if (files.Length > 0)
                {
                    IVsStatusbar statusbar = null;
                    string message = string.Format("Building Rule Model '{0}'", ModelName);
                    uint cookie = 0;
                    try
                    {
                        // Progress is capped at 50 ticks. For 200 files, totalCount is 50 and step
                        // is 0.25. The test (i + 1) * step >= statusCount then passes at i = 0, 3,
                        // 7 and so on, about one tick per four files. For 10 files, step is 1 and
                        // there is a tick per file.
                        uint totalCount = (uint)Math.Min(files.Length, 50);
                        float step = (float)totalCount / files.Length;
                        uint statusCount = 0;
                        for (int i = 0; i < files.Length; i++)
                        {
                            if (((i + 1) * step) >= statusCount)
                            {
                                statusCount++;
                                if (statusbar != null)
                                {
                                    statusbar.Progress(ref cookie, 1, message, statusCount, totalCount);
                                }
                            }
                            // Files listed in the project but missing on disk are skipped without
                            // any message.
                            if (File.Exists(files[i]))
                            {
                                try
                                {
                                    builder.ImportFileContents(files[i]);
                                }
                                catch (Exception e)
                                {
                                    // A failure in one file is written to the General output pane
                                    // and the loop goes on with the next file. Without a pane, the
                                    // message is dropped.
                                    string text = string.Format("Cannot import file '{0}': {1}", Path.GetFileName(files[i]), e.Message);
                                    if (pane != null)
                                    {
                                        pane.OutputString(text + System.Environment.NewLine);
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        if (statusbar != null)
                        {
                            statusbar.Progress(ref cookie, 0, string.Empty, 0, 0);
                        }
                    }
                }
                // Parameters are re-read from the project after the files are imported, and only
                // when a project is present.
                UpdateRuleSetParameters();
            }
            EndUpdate();
        }

        /// <summary>
        /// Create new Rule Properties with the Rule Project's Default Package.
        /// </summary>
        /// <param name="namespaceURI">namespace of the rule</param>
        /// <param name="sourcePath">source path of the rule</param>
        /// <returns>new Rule Properties</returns>
        public override RuleProperties CreateDefaultProperties(string namespaceURI, String sourcePath)
        {
            RuleProperties properties = base.CreateDefaultProperties(namespaceURI, sourcePath);
            string package = RuleProject.DefaultPackage;
            if (sourcePath != null)
            {
                string projectDir = Path.GetDirectoryName(VsipUtilities.GetProjectDirectory(RuleProjectHier));
                string fileDir = Path.GetDirectoryName(sourcePath);
                // Worked example: projectDir "C:\Proj", source "C:\Proj\Rules\Loans\r.blx" and
                // DefaultPackage "Base" give directory "Rules\Loans" and package
                // "Base.Rules.Loans". A file directly in projectDir fails the length test and
                // keeps the default package.
                if (fileDir.StartsWith(projectDir) && fileDir.Length > projectDir.Length)
                {
                    string directory = fileDir.Substring(projectDir.Length + 1);
                    if (directory.Length > 0 && Directory.Exists(Path.Combine(projectDir, directory)))
                    {
                        package = package + '.' + directory.Replace(Path.DirectorySeparatorChar, '.');
                    }
                }
            }
            // When no package of that name exists yet, the base name from the default properties
            // is kept unchanged.
            RulePackage rulePackage = FindPackage(package);
            string ruleName = (string)properties["Name"];
            string uniqueName = rulePackage != null ? rulePackage.GenerateUniqueRuleName(ruleName, true) : ruleName;
            // Creation and last-modification fields share one author and one timestamp, so a new
            // rule starts with both pairs equal.
            string author = Environment.UserName;
            DateTime date = DateTime.Now;
            properties["Name"] = uniqueName;
            properties["Package"] = package;
            properties["Author"] = author;
            properties["LastModificationAuthor"] = author;
            properties["CreationDate"] = date;
            properties["LastModificationDate"] = date;
            properties["Locale"] = _ruleProject.CurrentCulture;
            return properties;
        }

        #region IVsHierarchyEvents Members

        /// <summary>
        /// These three notifications are acknowledged with S_OK and have no effect on the model.
        /// </summary>
        public int OnInvalidateIcon(IntPtr hicon)
        {
            return VsConstants.S_OK;
        }

        public int OnItemsAppended(uint itemidParent)
        {
            return VsConstants.S_OK;
        }

        public int OnInvalidateItems(uint itemidParent)
        {
            return VsConstants.S_OK;
        }

        public int OnItemAdded(uint itemidParent, uint itemidSiblingPrev, uint itemidAdded)
        {
            // Only a Compile item with a .blx, .rfx or .dtx extension is imported. Any other added
            // item is acknowledged without change.
            RuleProjectFileItem fileItem = RuleProject.ProjectHierarchy.GetItem(itemidAdded) as RuleProjectFileItem;
            if (fileItem == null || fileItem.BuildAction != BuildActionType.Compile || !IsRuleArtifact(fileItem.Name))
                return VsConstants.S_OK;
            try
            {
                this.ImportFileContents(fileItem.Name, new RuleModelBuilder(this));
            }
            catch (Exception e)
            {
                string dialogTitle = "Rule Model";
                string errorMessage = string.Format("Cannot import file '{0}' into rule model: {1}", fileItem.Name, e.Message);
                // Unlike BuildModel's output-pane logging, a failure here shows a modal error box
                // and returns E_FAIL to the hierarchy.
                MessageBox.Show(errorMessage, dialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return VsConstants.E_FAIL;
            }
            return VsConstants.S_OK;
        }

        /// <summary>
        /// Chooses between two import paths. If the file holds a template guid matching its
        /// extension, or an artifact the model already has, it is read, imported and its properties
        /// are written back to disk. Any other file gets a plain builder import.
        /// </summary>
        private void ImportFileContents(
           string fileName,
           RuleModelBuilder builder)
        {
            Guid templateGuid = Guid.Empty;
            // The switch is case-sensitive; an extension such as ".BLX" falls to default and
            // templateGuid is left at its initial value.
            switch (Path.GetExtension(fileName))
            {
                case ".blx":
                    templateGuid = RuleModelBuilder.RuleTemplateGuid;
                    break;
                case ".rfx":
                    templateGuid = RuleModelBuilder.RuleFlowTemplateGuid;
                    break;
                case ".dtx":
                    templateGuid = RuleModelBuilder.DecisionTableTemplateGuid;
                    break;
                default:
                    break;
            }
            Guid[] guids = XmlRuleReaderUtilities.CollectRuleArtifactGuids(fileName);

            // AllArtifacts returns null for an unknown guid, as GetRulesInDocument also relies on.
            // One matching guid is enough to take the rewrite path.
            bool isArtifactKnown = guids.Any(p => p == templateGuid || AllArtifacts[p] != null);

            if (isArtifactKnown)
            {
                RuleArtifactCollection artifacts = builder.ReadArtifacts(fileName);
                // ToDictionary throws if ReadArtifacts returns two artifacts with the same Guid.
                IDictionary<Guid, RuleArtifact> ruleIndex = artifacts.ToDictionary(p => p.Guid);

                builder.ImportArtifacts(artifacts, fileName);
                // The file is rewritten only when no editor has it open and the edit query
                // succeeds. Otherwise the artifacts are imported but the file on disk is left as
                // is.
                if (!_ruleProject.IsFileOpen(fileName))
                {
                    if (_ruleProject.QueryEditFiles(new string[] { fileName }, true))
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.Load(fileName);
                        foreach (KeyValuePair<Guid, XmlElement> pair in XmlRuleUtilities.CollectRuleArtifacts(doc))
                        {
                            Guid guid = pair.Key;
                            Guid artifactId = ruleIndex[guid].Guid;
                            // Writes each imported artifact's current properties onto its matching
                            // XML element. The indexer throws if the XML holds a guid that
                            // ReadArtifacts did not return.
                            ruleIndex[guid].Properties.Serialize(pair.Value);
                        }
                        doc.Save(fileName);
                    }
                }
            }
            else
            {
                // A plain import; the file on disk is not modified.
                builder.ImportFileContents(fileName);
            }
        }

        /// <summary>
        /// Uses the same case-sensitive extension test as the switch in ImportFileContents.
        /// </summary>
        private static bool IsRuleArtifact(string path)
        {
            string extension = Path.GetExtension(path);
            return ".blx".Equals(extension) || ".dtx".Equals(extension) || ".rfx".Equals(extension);
        }

        /// <summary>
        /// Mirrors OnItemAdded's filter. A removal failure returns E_FAIL without showing any
        /// message.
        /// </summary>
        public int OnItemDeleted(uint itemid)
        {
            RuleProjectFileItem fileItem = RuleProject.ProjectHierarchy.GetItem(itemid) as RuleProjectFileItem;
            if (fileItem != null && fileItem.BuildAction == BuildActionType.Compile && IsRuleArtifact(fileItem.Name))
            {
                RuleModelBuilder builder = new RuleModelBuilder(this);
                try
                {
                    builder.RemoveArtifactsFromFile(fileItem.Name);
                }
                catch (Exception)
                {
                    return VsConstants.E_FAIL;
                }
            }
            return VsConstants.S_OK;
        }

        public int OnPropertyChanged(uint itemid, int propid, uint flags)
        {
            if (itemid == 0xFFFFFFFE)
            {
                // Hierarchy root.
                return VsConstants.S_OK;
            }
            // Only file items that have a parent and a rule artifact extension are handled; every
            // other case ends in S_OK.
            RuleProjectFileItem fileItem = this.RuleProject.ProjectHierarchy.GetItem(itemid) as RuleProjectFileItem;
            if (fileItem != null && fileItem.Parent != null && IsRuleArtifact(fileItem.Filename))
            {
                if (propid == DocumentMovedPropertyId)
                {
                    try
                    {
                        // After a move, open documents are skipped. For a closed file, each model
                        // artifact whose guid the file holds is re-pointed to the new path if its
                        // old SourcePath is no longer in the project. Any exception is swallowed.
                        if (!_ruleProject.IsFileOpen(fileItem.Name))
                        {
                            RuleArtifactCollection rules = GetRulesInDocument(fileItem.Name);
                            foreach (RuleArtifact value in rules)
                            {
                                if (!_ruleProject.IsDocumentInProject(value.SourcePath))
                                {
                                    value.SourcePath = fileItem.Name;
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                else if (propid == BuildActionPropertyId)
                {
                    // Build action has changed.
                    RuleModelBuilder builder = new RuleModelBuilder(this);
                    // A switch away from Compile only drops the file's artifacts. A switch to
                    // Compile drops them first and then re-imports, so the model never holds two
                    // copies.
                    if (fileItem.BuildAction != BuildActionType.Compile)
                    {
                        this.RemoveAllRuleArtifacts(fileItem.Name);
                    }
                    else
                    {
                        // BeginUpdate is paired with EndUpdate in the finally block, so the update
                        // ends even if the import throws.
                        this.BeginUpdate();
                        try
                        {
                            this.RemoveAllRuleArtifacts(fileItem.Name);
                            IVsUIShellOpenDocument openDoc = _ruleProject.Package.ServiceProvider.GetUIShellOpenDocument();
                            IVsWindowFrame docFrame;
                            // When the document is open, a RuleDocumentEditor view repopulates the
                            // model itself. Any other view, or a closed file, falls back to
                            // ImportFileContents.
                            if (VsipUtilities.IsDocumentOpened(fileItem.Name, openDoc, out docFrame))
                            {
                                // Open file handler takes care to import file contents.
                                object docView;
                                docFrame.GetProperty((int)__VSFPROPID.VSFPROPID_DocView, out docView);
                                RuleDocumentEditor docEditor = docView as RuleDocumentEditor;
                                if (docEditor == null)
                                {
                                    // No document editor (probably using xml editor) : let's do the import.
                                    ImportFileContents(fileItem.Name, builder);
                                }
                                else
                                {
                                    docEditor.PopulateRuleModel();
                                }
                            }
                            else
                            {
                                ImportFileContents(fileItem.Name, builder);
                            }
                        }
                        finally
                        {
                            this.EndUpdate();
                        }
                    }
                }
            }
            return VsConstants.S_OK;
        }

        #endregion

        private Project RuleProject { get { return _ruleProject; } }

        private static bool IsDocumentOpened(RuleArtifact rule, IVsUIShellOpenDocument openDoc, out IVsWindowFrame docFrame)
        {
            return VsipUtilities.IsDocumentOpened(rule.SourcePath, openDoc, out docFrame);
        }

        /// <summary>
        /// The frame is shown even when rule is null. Selecting the rule happens only when the view
        /// is a RuleDocumentEditor.
        /// </summary>
        private static void ShowRuleEditor(IVsWindowFrame docFrame, RuleArtifact rule)
        {
            docFrame.Show();
            if (rule != null)
            {
                object docView;
                docFrame.GetProperty((int)__VSFPROPID.VSFPROPID_DocView, out docView);
                RuleDocumentEditor docEditor = docView as RuleDocumentEditor;
                if (docEditor != null)
                {
                    docEditor.Select(rule);
                }
            }
        }

        /// <summary>
        /// Collects the model artifacts whose guids appear in the file; guids the model does not
        /// know are skipped.
        /// </summary>
        private RuleArtifactCollection GetRulesInDocument(string sourcePath)
        {
            RuleArtifactCollection collection = new RuleArtifactCollection(null);
            Guid[] guids = XmlRuleReaderUtilities.CollectRuleArtifactGuids(sourcePath);
            foreach (Guid guid in guids)
            {
                RuleArtifact rule = AllArtifacts[guid];
                if (rule != null)
                {
                    collection.Add(rule);
                }
            }
            return collection;
        }

        /// <summary>
        /// Extensions are cleared before loading, so the model keeps only the schemas that load
        /// now. Each failed schema gets its own error box and is skipped. If all of them fail,
        /// LoadExtensions is not called and no extensions remain.
        /// </summary>
        private void UpdateSchemaLibrary()
        {
            Project project = RuleProject;
            ModelDefinition.ClearExtensions();
            List<XmlSchema> xmlSchemas = new List<XmlSchema>();
            foreach (Project.SchemaDescription desc in project.SchemaLibrary)
            {
                try
                {
                    xmlSchemas.Add(XmlSchemaUtilities.LoadSchema(desc.Filename));
                }
                catch (Exception e)
                {
                    string message = string.Format("Cannot load XML schema '{0}': {1}", desc.Filename, e.Message);
                    System.Windows.Forms.MessageBox.Show(message, "Rule Model", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            if (xmlSchemas.Count > 0)
            {
                ModelDefinition.LoadExtensions(xmlSchemas, false, true);
            }

            // Artifact files are rewritten only after Open, so the model must already be built.
            if (_opened)
            {
                try
                {
                    BeginUpdate();

                    var dte = _ruleProject.Package.ServiceProvider.GetService(typeof(EnvDTE.DTE)) as EnvDTE.DTE;

                    // Make sure all open documunet are saved - to avoid conflicts
                    try
                    {
                        // Open documents are saved before artifact files are rewritten. Any
                        // exception is ignored, including the one thrown if no DTE service was
                        // found.
                        dte.ExecuteCommand("File.SaveAll", string.Empty);
                    }
                    catch { }

                    UpdateProjectRuleArtifacts();
                }
                finally
                {
                    EndUpdate();
                }
            }
        }

        /// <summary>
        /// Groups artifacts by SourcePath. For each file that exists, the builder gets a lookup
        /// from a guid to that file's artifact, or null when the group has no such guid.
        /// </summary>
        private void UpdateRuleArtifacts(IEnumerable<RuleArtifact> artifacts)
        {
            RuleModelBuilder builder = new RuleModelBuilder(this);
            IEnumerable<IGrouping<string, RuleArtifact>> groupDoc = artifacts.GroupBy(artifact => artifact.SourcePath);
            foreach (IGrouping<string, RuleArtifact> grp in groupDoc)
            {
                // The lambda captures this per-iteration copy, so each call uses its own group
                // even when the foreach variable is shared across iterations.
                IGrouping<string, RuleArtifact> grp2 = grp;
                if (File.Exists(grp.Key))
                {
                    builder.UpdateRuleArtifacts(grp.Key, guid => grp2.FirstOrDefault(artifact => artifact.Guid == guid));
                }
            }
        }

        private void UpdateProjectRuleArtifacts()
        {
            UpdateRuleArtifacts(RuleProject.ProjectRuleArtifacts);
        }

        /// <summary>
        /// The list is rebuilt from the project each time. Enum.Parse is case-sensitive here and
        /// throws ArgumentException for a mode string that is not an exact RuleSetParameterModes
        /// name.
        /// </summary>
        private void UpdateRuleSetParameters()
        {
            Project ruleProject = RuleProject;
            BeginUpdate();
            Parameters.Clear();
            foreach (Project.RuleSetParameter param in ruleProject.RuleSetParameters)
            {
                RuleSetParameterModes mode = (RuleSetParameterModes)Enum.Parse(typeof(RuleSetParameterModes), param.Mode, false);
                Parameters.Add(new RuleSetParameter(param.Name, param.Type, mode));
            }
            EndUpdate();
        }

        protected override void OnElementAdded(RuleModelElement element)
        {
            if (element is RuleArtifact)
            {
                // Source paths are lower-cased before the base notification. Paths that differ
                // only by case then fall into one group in UpdateRuleArtifacts.
                String sourcePath = ((RuleArtifact)element).SourcePath;
                if (sourcePath != null)
                {
                    ((RuleArtifact)element).SourcePath = sourcePath.ToLowerInvariant();
                }
            }
            base.OnElementAdded(element);
        }

        private void OnElementPropertyChanging(Object sender, PropertyChangingEventArgs e)
        {
            RuleArtifact rule = sender as RuleArtifact;
            if (rule != null)
            {
                // The document is opened first because CanEdit returns false for any artifact
                // whose document is not open. If opening fails, the change is cancelled.
                OpenRuleDocument(rule, false);

                if (!CanEdit(rule))
                {
                    e.Cancel = true;
                }
            }
        }

        private void HandleSchemaLibraryChanged(object sender, EventArgs e)
        {
            // The model reloads first, so listeners of the re-raised event see the updated schema
            // extensions.
            UpdateSchemaLibrary();
            OnSchemaLibraryChanged(this, EventArgs.Empty);
        }

        private void HandleRuleSetParametersChanged(object sender, EventArgs e)
        {
            UpdateRuleSetParameters();
            OnRuleSetParametersChanged(this, EventArgs.Empty);
        }

        public event EventHandler<EventArgs> SchemaLibraryChanged;

        /// <summary>
        /// Raises the event with this model as sender, whatever sender is passed in.
        /// </summary>
        protected virtual void OnSchemaLibraryChanged(object sender, EventArgs e)
        {
            if (SchemaLibraryChanged != null)
            {
                SchemaLibraryChanged(this, e);
            }
        }

        public event EventHandler<EventArgs> RuleSetParametersChanged;

        protected virtual void OnRuleSetParametersChanged(object sender, EventArgs e)
        {
            if (RuleSetParametersChanged != null)
            {
                RuleSetParametersChanged(this, e);
            }
        }

        public int OpenRuleDocument(ILOG.Rules.Model.RuleArtifact rule, bool showEditor)
        {
            // Artifacts from another model are rejected with E_INVALIDARG before any shell call.
            if (rule.Model != this) return VsConstants.E_INVALIDARG;

            IVsUIShellOpenDocument openDoc = _ruleProject.Package.ServiceProvider.GetUIShellOpenDocument();
            IVsWindowFrame docFrame;
            int hr = VsConstants.S_OK;
            if (!IsDocumentOpened(rule, openDoc, out docFrame))
            {
                IntPtr docData = IntPtr.Zero;

                VSDOCUMENTPRIORITY[] pdwPriority = new VSDOCUMENTPRIORITY[1];
                int found;
                uint itemId;

                // A document is opened only when the project contains the file. Otherwise hr stays
                // successful but docFrame is null and nothing is shown.
                hr = ((IVsProject3)RuleProjectHier).IsDocumentInProject(rule.SourcePath, out found, pdwPriority, out itemId);
                if (!Com.Failed(hr) && found > 0)
                {
                    __VSOSEFLAGS grfEditorFlags = __VSOSEFLAGS.OSE_ChooseBestStdEditor;
                    Guid editorType = Guid.Empty;
                    IOleServiceProvider globalServices = null;

                    openDoc.OpenStandardEditor(
                        (unchecked((uint)grfEditorFlags)),
                        rule.SourcePath,
                        ref editorType,
                        "%3",
                        (IVsUIHierarchy)RuleProjectHier,
                        itemId,
                        docData,
                        globalServices,
                        out docFrame
                    );
                }
            }

            // An already open document is shown too when showEditor is set; hr is returned in
            // every case.
            if ((!Com.Failed(hr)) && (docFrame != null))
            {
                if (showEditor)
                {
                    ShowRuleEditor(docFrame, rule);
                }
            }

            return hr;
        }

        /// <summary>
        /// Elements that are not artifacts are always editable. An artifact is editable only if its
        /// document is open, belongs to the project, and its view allows editing. IFileEditor is
        /// checked before RuleDocumentEditor; every other case returns false.
        /// </summary>
        public bool CanEdit(RuleModelElement element)
        {
            RuleArtifact rule = element as RuleArtifact;
            if (rule != null)
            {
                IVsUIShellOpenDocument openDoc = _ruleProject.Package.ServiceProvider.GetUIShellOpenDocument();
                IVsWindowFrame docFrame;
                if (IsDocumentOpened(rule, openDoc, out docFrame))
                {
                    int found;
                    VSDOCUMENTPRIORITY[] pdwPriority = new VSDOCUMENTPRIORITY[1];
                    uint itemId;

                    int hr1 = ((IVsProject3)RuleProjectHier).IsDocumentInProject(rule.SourcePath, out found, pdwPriority, out itemId);
                    if (!Com.Failed(hr1) && found > 0)
                    {
                        object docView;
                        docFrame.GetProperty((int)__VSFPROPID.VSFPROPID_DocView, out docView);

                        IFileEditor fileEditor = docView as IFileEditor;
                        if (fileEditor != null)
                        {
                            return fileEditor.CanEditFile();
                        }
                        RuleDocumentEditor docEditor = docView as RuleDocumentEditor;
                        if (docEditor != null)
                        {
                            return docEditor.CanEdit();
                        }
                    }
                }
                return false;
            }
            return true;
        }

        private readonly Project _ruleProject;
        /// <summary>
        /// Set by AdviseHierarchyEvents in Setup; Close tests it for 0 before unadvising.
        /// </summary>
        private uint _hierarchyEventsCookie = 0;
        /// <summary>
        /// True between Open and Close; read only by UpdateSchemaLibrary to decide whether to
        /// rewrite artifact files.
        /// </summary>
        private bool _opened = false;

        RuleModel IRuleModelProvider.Model { get { return Model; } }
    }
}
