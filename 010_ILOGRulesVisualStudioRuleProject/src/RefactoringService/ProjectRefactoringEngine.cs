/*
 * Keeps a rule project's artifact files consistent when its rule parsers change: it runs a
 * refactoring pass over the project's CoreCompile files and then either writes the results to disk
 * or hands them to open editors. Start hooks the parser provider's disposing event, the project
 * hierarchy events and RuleParserChanged. HandleRuleParserChanged then chooses one of three
 * passes: a culture pass over open files, an asynchronous full pass with a progress dialog, or a
 * notice-only pass. Refactor(task, files) runs each file through the base engine between
 * BeginSession and EndSession, raising begin, per-file and end events; AsyncSession drives its
 * progress bar from those events. RegenerateArtifactGuids gives each collected artifact a new Uuid
 * and refactors dependent files with the old-to-new map.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using EnvDTE;
using ILOG.Rules.Blx;
using ILOG.Rules.Blx.Dom;
using ILOG.Rules.BusinessModel;
using ILOG.Rules.Dtx;
using ILOG.Rules.Model;
using ILOG.Rules.Parser;
using ILOG.Rules.Refactor;
using ILOG.Rules.Rfx;
using ILOG.Rules.VisualStudio.Hierarchy;
using ILOG.Rules.VisualStudio.Services;
using ILOG.Rules.Windows.Forms;
using ILOG.Rules.Xml;
using Microsoft.VisualStudio.Shell.Interop;

namespace ILOG.Rules.VisualStudio.RuleProject.RefactoringService
{
    public class ProjectRefactoringEngine : RefactoringEngine, 
        ILoaderEnvironment, IVsHierarchyEvents, IRefactoringService
    {
        /// <summary>
        /// Backing delegates for the explicit events below, so the private On* raisers can
        /// null-check and invoke them directly.
        /// </summary>
        private EventHandler<ProjectFilesEventArgs> refactorBegun;
        private EventHandler<EventArgs> refactorEnded;
        private EventHandler<RefactoringPerformedEventArgs> refactoringPerformed;
        private EventHandler<ProjectFileEventArgs> fileRefactoring;
        private EventHandler<FileRefactorEventArgs> fileRefactored;

        private EventHandler<ProjectFilesEventArgs> saveBegun;
        private EventHandler<EventArgs> saveEnded;
        private EventHandler<ProjectFileEventArgs> fileSaving;
        private EventHandler<ProjectFileEventArgs> fileSaved;

        /// <summary>
        /// Source of the project's files, editors, culture, models and service provider; every
        /// other member reaches the IDE through it.
        /// </summary>
        private readonly Project _project;
        /// <summary>
        /// Cookie returned by AdviseHierarchyEvents in Start; HandleRuleParserDisposing needs it to
        /// unadvise.
        /// </summary>
        private uint _hierarchyEventsCookie;
        /// <summary>
        /// Gates Stop and both parser event handlers, so events that arrive before Start or after
        /// Stop are ignored.
        /// </summary>
        private bool _running;

        public event EventHandler<ProjectFilesEventArgs> BeginRefactor
        {
            add { refactorBegun += value; }
            remove { refactorBegun -= value; }
        }
        public event EventHandler<EventArgs> EndRefactor
        {
            add { refactorEnded += value; }
            remove { refactorEnded -= value; }
        }
        public event EventHandler<RefactoringPerformedEventArgs> RefactoringPerformed
        {
            add { refactoringPerformed += value; }
            remove { refactoringPerformed -= value; }
        }
        public event EventHandler<ProjectFileEventArgs> FileRefactoring
        {
            add { fileRefactoring += value; }
            remove { fileRefactoring -= value; }
        }
        public event EventHandler<FileRefactorEventArgs> FileRefactored
        {
            add { fileRefactored += value; }
            remove { fileRefactored -= value; }
        }

        public event EventHandler<ProjectFilesEventArgs> BeginSave
        {
            add { saveBegun += value; }
            remove { saveBegun -= value; }
        }
        public event EventHandler<EventArgs> EndSave
        {
            add { saveEnded += value; }
            remove { saveEnded -= value; }
        }
        public event EventHandler<ProjectFileEventArgs> FileSaving
        {
            add { fileSaving += value; }
            remove { fileSaving -= value; }
        }
        public event EventHandler<ProjectFileEventArgs> FileSaved
        {
            add { fileSaved += value; }
            remove { fileSaved -= value; }
        }

        /// <summary>
        /// Registers one tool per artifact format (.blx, .rfx, .dtx), each bound to this engine as
        /// its environment.
        /// </summary>
        public ProjectRefactoringEngine(Project project)
        {
            _project = project;
            Register(new BlxRefactoringTool(this));
            Register(new RfxRefactoringTool(this));
            Register(new DtxRefactoringTool(this));
        }

        public bool Running
        {
            get { return _running; }
        }

        public Project Project
        {
            get { return _project; }
        }

        /// <summary>
        /// Read from the options service on every access, with false as the default, so a changed
        /// option takes effect on the next refactoring. When true, changed files stay in editors
        /// unsaved; when false, they are written to disk.
        /// </summary>
        public bool KeepRefactoredFilesOpened
        {
            get
            {
                return (bool)RuleOptionsService.GetOption("ILOG.Rules.VisualStudio.KeepRefactoredFilesOpened", typeof(bool), false);
            }
        }

        /// <summary>
        /// Uses this engine as its own loader environment.
        /// </summary>
        public void Start()
        {
            Start(this);
        }

        public override void Start(ILoaderEnvironment env)
        {
            // Any exception from these steps is caught, and _running is set afterwards in either
            // case. Stop will therefore still run its teardown.
            try
            {
                base.Start(env);
                // Prepares every CoreCompile file up front; files added later are prepared by the
                // hierarchy handlers below.
                PrepareProjectFiles();

                var provider = (IRuleParserProviderService)GetService(Guids.RuleParserProviderService);
                provider.RuleParserDisposing += HandleRuleParserDisposing;
                ((IVsHierarchy)_project.NativeProject).AdviseHierarchyEvents(this, out _hierarchyEventsCookie);
                RuleParserProvider.RuleParserChanged += HandleRuleParserChanged;
            }
            catch (Exception)
            {

            }
            _running = true;

        }

        public override void Stop()
        {
            // Without a prior Start there is nothing to detach, so the call does nothing.
            if (!_running)
                return;
            try
            {
                var provider = (IRuleParserProviderService)GetService(Guids.RuleParserProviderService);
                provider.RuleParserDisposing -= HandleRuleParserDisposing;
                base.Stop();
            }
            catch (Exception)
            {
            }
            _running = false;
        }

        /// <summary>
        /// Runs Refactor over all CoreCompile files behind a modal progress dialog; the session
        /// object subscribes and unsubscribes itself.
        /// </summary>
        public void RefactorAsync(RefactoringTask task)
        {
            new AsyncSession(this, task).Execute();
        }

        /// <summary>
        /// Turns the engine's refactor and save events into progress-bar steps. It stays subscribed
        /// until the dialog reports that progress has stopped.
        /// </summary>
        class AsyncSession
        {
            readonly ProjectRefactoringEngine _engine;
            readonly RefactoringTask _task;
            ProgressDialog _progressDialog;
            string[] _files;

            public AsyncSession(ProjectRefactoringEngine engine, RefactoringTask task)
            {
                _engine = engine;
                _task = task;
                // Subscribed before Execute starts the dialog, so no event from the first file is
                // missed.
                _engine.FileRefactored += OnFileRefactored;
                _engine.BeginSave += OnBeginSave;
                _engine.FileSaved += OnFileSaved;
            }

            public void Execute()
            {
                // The file list is captured once; its length sets the dialog range, and the same
                // array is handed to Refactor.
                _files = _engine.Project.GetSourceFiles(BuildActionType.CoreCompile);
                var package = (DTE)_engine.Project.Package.ServiceProvider.GetService(typeof(DTE));
                _progressDialog = new ProgressDialog();
                // OnRefactor is passed as the dialog's work callback; the dialog then calls back
                // into the engine.
                _progressDialog.Start(package.MainWindow.HWnd, 0, _files.Length, 0, OnRefactor);
                _progressDialog.ProgressStopped += OnProgressStopped;
            }

            /// <summary>
            /// Detaches all three handlers, so a later refactoring does not drive this dialog.
            /// </summary>
            void OnProgressStopped(Object sender, EventArgs e)
            {
                _engine.FileRefactored -= OnFileRefactored;
                _engine.BeginSave -= OnBeginSave;
                _engine.FileSaved -= OnFileSaved;
            }

            private void OnFileSaved(Object sender, ProjectFileEventArgs e)
            {
                _progressDialog.IncrementProgress(1, "Saving: " + PathUtilities.GetRelativePath(_engine.Project.ProjectFolder, e.File));
            }

            /// <summary>
            /// Rescales the bar for the save phase. With 10 files refactored and 3 changed, the
            /// range goes from 0..10 to 0..3.
            /// </summary>
            private void OnBeginSave(Object sender, ProjectFilesEventArgs e)
            {
                _progressDialog.SetProgress(0, e.Files.Length, 0);
            }

            private void OnFileRefactored(Object sender, FileRefactorEventArgs e)
            {
                _progressDialog.IncrementProgress(1, "Refactoring: " + PathUtilities.GetRelativePath(_engine.Project.ProjectFolder, e.File));
            }

            private void OnRefactor(Object sender, EventArgs evt)
            {
                // Stop(true) runs after the whole refactor and save pass has returned.
                _engine.Refactor(_task, _files);
                _progressDialog.Stop(true);
            }
        }

        public void Refactor(RefactoringTask task)
        {
            Refactor(task, _project.GetSourceFiles(BuildActionType.CoreCompile));
        }

        /// <summary>
        /// Refactors the given files in one session. Changed results are either saved at once or
        /// left open in editors, depending on KeepRefactoredFilesOpened. An empty array returns
        /// before any save or event.
        /// </summary>
        public void Refactor(RefactoringTask task, String[] files)
        {
            if (files.Length == 0)
                return;
            // Flushes open editors to disk first, so the engine reads the current file contents.
            _project.SaveAllFiles();
            OnBeginRefactor(new ProjectFilesEventArgs(files));
            BeginSession();
            // For these reasons task.Origin must be a RuleParserChangedEventArgs; its previous
            // parsers are cached for the session.
            if (task.Reason == RefactoringReason.ArtifactChanged
                || task.Reason == RefactoringReason.CultureChanged)
            {
                PreviousSession.AddToCache(((RuleParserChangedEventArgs)task.Origin).PreviousRuleParsers);
            }

            var refacteurs = new Dictionary<String, RefactoringResult>();
            foreach (String file in files)
            {
                OnFileRefactoring(new ProjectFileEventArgs(file));
                RefactoringResult refacteur = Refactor(file, task);
                OnFileRefactored(new FileRefactorEventArgs(file, refacteur, false));
                // Only completed results that changed their document are kept; the others produce
                // events but are never written.
                bool docChanged = refacteur.Completed && refacteur.DocumentChanged;
                if (docChanged)
                {
                    refacteurs[file] = refacteur;
                }
                //if there's an existing editor for the refactored document
                //reload the file and inform completion
                if (_project.IsFileOpen(file))
                {
                    // Open files whose document did not change, or whose changes will be saved to
                    // disk below, get their completion notice now with false. Changed files kept
                    // open are notified later with true. Example: A is open and changed, B is open
                    // and unchanged, C is closed and changed. With the option off, A and B are
                    // notified here and A and C are saved. With it on, only B is notified here.
                    if (!docChanged || !KeepRefactoredFilesOpened)
                    {
                        OnFileRefactorCompleted(new FileRefactorEventArgs(file, refacteur, false));
                    }
                }
            }
            EndSession();
            OnRefactoringPerformed(new RefactoringPerformedEventArgs(refacteurs));
            var refactoredFiles = new String[refacteurs.Count];
            refacteurs.Keys.CopyTo(refactoredFiles, 0);
            // Checks that the changed files may be edited; if the check fails, the method returns
            // and nothing is saved or opened.
            if (!_project.QueryEditFiles(refactoredFiles, false))
                return;
            if (KeepRefactoredFilesOpened)
            {
                // Opens any changed file that is not yet shown, then reports completion with true,
                // so editors take the result in memory.
                foreach (string file in refactoredFiles)
                {
                    IVsWindowFrame windowFrame;
                    if (!_project.IsFileOpen(file, out windowFrame))
                    {
                        _project.OpenDocument(file, true, out windowFrame);
                    }
                    //inform listeners that refactoring is completed now 
                    OnFileRefactorCompleted(new FileRefactorEventArgs(file, refacteurs[file], true));
                }
            }
            else
            {
                if (refactoredFiles.Length > 0)
                {
                    OnBeginSave(new ProjectFilesEventArgs(refactoredFiles));
                    var settings = new XmlWriterSettings { CloseOutput = true, Indent = true };
                    foreach (string file in refactoredFiles)
                    {
                        //disable rule document editor events
                        RuleDocumentEditor ruleEditor = GetRuleDocumentEditor(file);
                        if (ruleEditor != null)
                        {
                            ((IVsDocDataFileChangeControl)ruleEditor).IgnoreFileChanges(1);
                        }

                        XmlDocument document = refacteurs[file].Document;
                        // Properties are updated for the current culture before the document is
                        // serialized.
                        refacteurs[file].UpdateProperties(CurrentCulture);
                        using (XmlWriter writer = XmlWriter.Create(file, settings))
                        {
                            OnFileSaving(new ProjectFileEventArgs(file));
                            document.Save(writer);
                            OnFileSaved(new ProjectFileEventArgs(file));
                        }

                        //re-enabled rule document editor events
                        if (ruleEditor != null)
                        {
                            ((IVsPersistDocData)ruleEditor).ReloadDocData(0);
                            ((IVsDocDataFileChangeControl)ruleEditor).IgnoreFileChanges(0);
                        }
                        // Refreshes the in-memory rule model's artifact properties from the saved
                        // document.
                        RuleModel.LoadRuleArtifactProperties(document);
                    }
                    OnEndSave(EventArgs.Empty);
                }
            }
            OnEndRefactor(EventArgs.Empty);
        }

        /// <summary>
        /// Culture-only pass: refactors just the files open in editors and hands each completed
        /// result to its editor without saving. Files that are not open are not touched.
        /// </summary>
        private void OnCultureChanged(RefactoringTask task)
        {
            var files = _project.GetSourceFiles(BuildActionType.CoreCompile);
            if (files.Length == 0)
                return;
            _project.SaveAllFiles();
            try
            {
                // Locale-dependent text is handled per culture only during this pass; the finally
                // block restores invariant handling even if refactoring throws.
                TreatLocaleAsInvariant = false;
                BeginSession();
                // The only caller passes CultureChanged, so this cast of task.Origin always
                // applies here.
                if (task.Reason == RefactoringReason.ArtifactChanged
                    || task.Reason == RefactoringReason.CultureChanged)
                {
                    PreviousSession.AddToCache(((RuleParserChangedEventArgs)task.Origin).PreviousRuleParsers);
                }

                foreach (String file in files)
                {
                    if (_project.IsFileOpen(file))
                    {
                        RefactoringResult refacteur = Refactor(file, task);
                        // Unlike Refactor(task, files), a completed result is passed on even when
                        // its document did not change.
                        if (refacteur.Completed)
                        {
                            OnFileRefactorCompleted(new FileRefactorEventArgs(file, refacteur, true));
                        }
                    }
                }
                EndSession();
            }
            finally
            {
                TreatLocaleAsInvariant = true;
            }
        }

        //if document corresponding to the specified file is open then return its related editor
        //otherwise return null
        private RuleDocumentEditor GetRuleDocumentEditor(string file)
        {
            IVsWindowFrame windowFrame;
            if (_project.IsFileOpen(file, out windowFrame))
            {
                object ruleEditor;
                windowFrame.GetProperty((int)__VSFPROPID.VSFPROPID_DocData, out ruleEditor);
                return ruleEditor as RuleDocumentEditor;
            }
            return null;
        }

        /// <summary>
        /// Called from Start for every CoreCompile file, without the extension filter used by the
        /// hierarchy handlers.
        /// </summary>
        private void PrepareProjectFiles()
        {
            foreach (var file in _project.GetSourceFiles(BuildActionType.CoreCompile))
            {
                PrepareRefactoring(file);
            }
        }

        /// <summary>
        /// The comparison is ordinal and case-sensitive, so ".BLX" does not match.
        /// </summary>
        static bool IsRuleArtifact(string path)
        {
            var ext = Path.GetExtension(path);
            return ".blx".Equals(ext) || ".dtx".Equals(ext) || ".rfx".Equals(ext);
        }

        /// <summary>
        /// Gives every rule artifact in the project a new Uuid and writes the results. Files whose
        /// rule documents only reference artifacts are then refactored with the old-to-new map.
        /// References can only be remapped after all new Guids are known.
        /// </summary>
        public void RegenerateArtifactGuids()
        {
            var files = _project.GetSourceFiles(BuildActionType.CoreCompile);
            if (files.Length == 0)
                return;
            _project.SaveAllFiles();
            // Asks for edit rights on all files at once; if this fails, no file is changed.
            if (!_project.QueryEditFiles(files, true))
                return;
            var e = new ArtifactGuidsChangedEventArgs();
            var itemsToRefactor = new Dictionary<String, XmlDocument>();
            var settings = new XmlWriterSettings { CloseOutput = true, Indent = true };
            foreach (String file in files)
            {
                var d = LoadFile(file);
                foreach (var item in XmlRuleUtilities.CollectRuleArtifacts(d))
                {
                    // Each artifact's Uuid lives in its Properties element under the properties
                    // namespace; the new value replaces it in place. The map is keyed by the
                    // artifact's old Guid.
                    XmlElement uuidElement = item.Value.Element("Properties").Element("Uuid", "http://schemas.ilog.com/Rules/1.1/Properties");
                    var newGuid = Guid.NewGuid();
                    uuidElement.InnerText = newGuid.ToString();
                    e.ArtifactGuidMap[item.Key] = newGuid;
                }
                //disable rule document editor events
                RuleDocumentEditor ruleEditor = GetRuleDocumentEditor(file);
                if (ruleEditor != null)
                {
                    ((IVsDocDataFileChangeControl)ruleEditor).IgnoreFileChanges(1);
                }

                // Standalone documents are written at once. All others wait until the map is
                // complete, keeping their editors' change watching suspended until the second
                // loop.
                if (IsStandalone(d.DocumentElement.NamespaceURI))
                {
                    using (XmlWriter writer = XmlWriter.Create(file, settings))
                    {
                        d.Save(writer);
                    }
                    //re-enabled rule document editor events
                    if (ruleEditor != null)
                    {
                        ((IVsPersistDocData)ruleEditor).ReloadDocData(0);
                        ((IVsDocDataFileChangeControl)ruleEditor).IgnoreFileChanges(0);
                    }
                }
                else
                {
                    itemsToRefactor[file] = d;
                }
            }
            // Refactors the deferred documents that are already loaded, and writes only those
            // whose content changed.
            var task = new RefactoringTask(RefactoringReason.GuildsChanged, e);
            foreach (var item in itemsToRefactor)
            {
                string file = item.Key;
                var result = Refactor(item.Value, task);
                bool docChanged = result.Completed && result.DocumentChanged;
                if (docChanged)
                {
                    using (XmlWriter writer = XmlWriter.Create(file, settings))
                    {
                        result.Document.Save(writer);
                    }
                }
                //re-enabled rule document editor events
                RuleDocumentEditor ruleEditor = GetRuleDocumentEditor(file);
                if (ruleEditor != null)
                {
                    ((IVsPersistDocData)ruleEditor).ReloadDocData(0);
                    ((IVsDocDataFileChangeControl)ruleEditor).IgnoreFileChanges(0);
                }
            }
            // Copies the new Guid into in-memory artifacts of closed files only; open files get
            // theirs from the editor reload. ToArray takes a snapshot before the properties are
            // changed.
            foreach (var art in RuleModel.AllArtifacts.ToArray())
            {
                Guid newguid;
                if (!_project.IsFileOpen(art.SourcePath) && e.ArtifactGuidMap.TryGetValue(art.Guid, out newguid))
                    art.Properties["Uuid"] = newguid;
            }
        }

        private void OnBeginRefactor(ProjectFilesEventArgs evt)
        {
            if (refactorBegun != null)
                refactorBegun(this, evt);
        }

        private void OnEndRefactor(EventArgs evt)
        {
            if (refactorEnded != null)
                refactorEnded(this, evt);
        }

        private void OnRefactoringPerformed(RefactoringPerformedEventArgs evt)
        {
            if (refactoringPerformed != null)
                refactoringPerformed(this, evt);
        }

        private void OnFileRefactoring(ProjectFileEventArgs evt)
        {
            if (fileRefactoring != null)
                fileRefactoring(this, evt);
        }

        private void OnFileRefactored(FileRefactorEventArgs evt)
        {
            if (fileRefactored != null)
                fileRefactored(this, evt);
        }

        private void OnBeginSave(ProjectFilesEventArgs evt)
        {
            if (saveBegun != null)
                saveBegun(this, evt);
        }

        private void OnEndSave(EventArgs evt)
        {
            if (saveEnded != null)
                saveEnded(this, evt);
        }

        private void OnFileSaving(ProjectFileEventArgs evt)
        {
            if (fileSaving != null)
                fileSaving(this, evt);
        }

        private void OnFileSaved(ProjectFileEventArgs evt)
        {
            if (fileSaved != null)
                fileSaved(this, evt);
        }

        /// <summary>
        /// Reacts only to disposal of this project's parser provider, and only while running. It
        /// detaches from the hierarchy and from RuleParserChanged.
        /// </summary>
        private void HandleRuleParserDisposing(object sender, VsProjectEventArgs e)
        {
            if (_running && e.ProjectGuid == _project.ProjectGuid)
            {
                ((IVsHierarchy)_project.NativeProject).UnadviseHierarchyEvents(_hierarchyEventsCookie);
                RuleParserProvider.RuleParserChanged -= HandleRuleParserChanged;
            }
        }

        private void HandleRuleParserChanged(object sender, RuleParserChangedEventArgs e)
        {
            if (_running)
            {
                // Culture changes run synchronously over open files only. Other changes run a full
                // asynchronous pass, unless the origin is a business model change that did not
                // touch its structure.
                switch (e.Reason)
                {
                    case RuleParserChangedReason.CultureChanged:
                        OnCultureChanged(new RefactoringTask(RefactoringReason.CultureChanged, e));
                        break;
                    default:
                        var businessModelChanged = e.Origin as BusinessModelChangedEventArgs;
                        // A null cast means the change did not come from the business model and
                        // always needs a full refactor.
                        if (businessModelChanged == null || (businessModelChanged.Changes & BusinessModelChanges.Structure) != 0)
                        {
                            RefactorAsync(new RefactoringTask(RefactoringReason.ArtifactChanged, e));
                        }
                        else
                        {
                            // Non-structural business model change: no file is rewritten. Previous
                            // parsers are cached, the cache is maintained, and each open editor
                            // gets an empty result tagged ArtifactChanged.
                            var files = _project.GetSourceFiles(BuildActionType.CoreCompile);
                            BeginSession();

                            PreviousSession.AddToCache(e.PreviousRuleParsers);
                            PreviousSession.MaintainRuleParserCache();

                            foreach (var file in files)
                            {
                                if (_project.IsFileOpen(file))
                                {
                                    // The result has no document and is not completed; it only
                                    // carries the task, so editors can react to the parser change.
                                    var refacteur = new RefactoringResult(null, false) { Task = new RefactoringTask(RefactoringReason.ArtifactChanged, e) };
                                    OnFileRefactorCompleted(new FileRefactorEventArgs(file, refacteur, false));
                                }
                            }
                            EndSession();
                        }
                        break;
                }
            }

        }

        /// <summary>
        /// All services are resolved through the project hierarchy's service provider.
        /// </summary>
        public Object GetService(Guid guid)
        {
            return _project.ProjectHierarchy.ServiceProvider.GetService(guid);
        }

        public IRuleParserProvider RuleParserProvider
        {
            get
            {
                var provider =
                    (IRuleParserProviderService)GetService(Guids.RuleParserProviderService);
                // Returns null if the service is missing or the project has no Guid yet.
                // RuleParser and GetRuleParser below dereference this value.
                return
                    (provider == null || _project.ProjectGuid == Guid.Empty)
                    ? null
                    : provider.GetRuleParserProvider(_project.ProjectGuid);
            }
        }

        public IRuleOptionsService RuleOptionsService
        {
            get { return (IRuleOptionsService)GetService(Guids.RuleOptionsService); }
        }

        // IVsHierarchyEvents Members
        int IVsHierarchyEvents.OnInvalidateIcon(IntPtr hicon)
        {
            return 0;
        }

        int IVsHierarchyEvents.OnInvalidateItems(uint itemidParent)
        {
            return 0;
        }

        int IVsHierarchyEvents.OnItemAdded(uint itemidParent, uint itemidSiblingPrev, uint itemidAdded)
        {
            var item = _project.ProjectHierarchy.GetItem(itemidAdded) as RuleProjectFileItem;
            // Prepares a newly added item only if it is a CoreCompile rule artifact file.
            if (item != null && item.BuildAction == BuildActionType.CoreCompile && IsRuleArtifact(item.Filename))
                PrepareRefactoring(item.Name);
            return 0;
        }

        int IVsHierarchyEvents.OnItemDeleted(uint itemid)
        {
            return 0;
        }

        int IVsHierarchyEvents.OnItemsAppended(uint itemidParent)
        {
            return 0;
        }

        int IVsHierarchyEvents.OnPropertyChanged(uint itemid, int propid, uint flags)
        {
            var item = _project.ProjectHierarchy.GetItem(itemid) as RuleProjectFileItem;
            // Prepares the item again when property id -1201 changes on a CoreCompile rule
            // artifact.
            if (item != null && IsRuleArtifact(item.Filename) && propid == -1201 && item.BuildAction == BuildActionType.CoreCompile)
                PrepareRefactoring(item.Name);
            return 0;
        }


        /// <summary>
        /// Declared as a plain event, unlike the others above; it tells editors that a file's
        /// refactoring result is ready. The bool in its args is true when the result stays in
        /// memory.
        /// </summary>
        public event EventHandler<FileRefactorEventArgs> FileRefactorCompleted;

        private void OnFileRefactorCompleted(FileRefactorEventArgs evt)
        {
            if (FileRefactorCompleted != null)
                FileRefactorCompleted(this, evt);
        }

        public CultureInfo CurrentCulture
        {
            get { return _project.CurrentCulture; }
        }

        public BomModel BusinessObjectModel
        {
            get { return _project.BusinessObjectModel; }
        }

        public RuleModel RuleModel
        {
            get { return _project.RuleModel; }
        }

        public RuleParser RuleParser
        {
            get { return RuleParserProvider.RuleParser; }
        }

        public RuleParser GetRuleParser(CultureInfo ci, String definition)
        {
            return RuleParserProvider.GetRuleParser(ci, definition);
        }
    }
}
