namespace ILOG.Rules.VisualStudio.RuleProject.Synchronization
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Globalization;
    using global::System.IO;
    using global::System.Linq;
    using global::System.Xml.Linq;
    using ILOG.Rules.BusinessModel;
    using ILOG.Rules.Model;
    using ILOG.Rules.TeamServer;
    using ILOG.Rules.TeamServer.Synchronization;
    using skdHierarchy = ILOG.Rules.VisualStudio.Hierarchy;

    /// <summary>
    /// What the synchronization with a team server reads and changes in a rule project: its
    /// folder, rule files, rule model, business model, culture, parameters and schemas, and the
    /// files it adds or empties.
    /// </summary>
    public class ProjectVisualStudioAccessor : IVisualStudioAccessor, IVisualStudioRuleArtifactFileManager
    {
        private readonly Project _project;

        public ProjectVisualStudioAccessor(Project project)
        {
            _project = project;
        }

        /// <summary>Artifacts read from the team server go into the project's rule model.</summary>
        public bool AddToRuleModel
        {
            get { return true; }
        }

        public CultureInfo CurrentCulture
        {
            get { return _project.CurrentCulture; }
        }

        public string NewRulesFile
        {
            get { return _project.NewRuleFile; }
            set { _project.NewRuleFile = value; }
        }

        public string ProjectFolder
        {
            get { return _project.ProjectFolder; }
        }

        public string[] RuleFiles
        {
            get { return _project.GetSourceFiles(skdHierarchy.BuildActionType.CompileBuildAction); }
        }

        public RuleModel RuleModel
        {
            get { return _project.RuleModel; }
        }

        /// <summary>The ruleset parameters, as the team server documents keep them (empty when none).</summary>
        public string RulesetParametersString
        {
            get
            {
                return _project.RuleSetParameters.Count == 0 ? string.Empty : new XElement("RuleSetParameters", _project.RuleSetParameters.Cast<Project.RuleSetParameter>()
                    .Select(p => new XElement("RuleSetParameter", new XElement("Name", p.Name), new XElement("Type", p.Type), new XElement("Mode", p.Mode)))).ToString();
            }
        }

        /// <summary>The schemas of the project, each file's schema in a UserSchema element (empty when none).</summary>
        public string UserSchemasString
        {
            get
            {
                return _project.SchemaLibrary.Count == 0 ? string.Empty : new XElement("UserSchemas", _project.SchemaLibrary.Cast<Project.SchemaDescription>()
                    .Select(s => new XElement("UserSchema", XElement.Load(s.Filename)))).ToString();
            }
        }

        public BomModel LocalizedBusinessObjectModel
        {
            get { return _project.BusinessObjectModel; }
        }

        public BomModel GetLocalizedBusinessObjectModel(CultureInfo culture)
        {
            return _project.GetLocalizedBusinessObjectModel(culture);
        }

        /// <summary>Adds the files the synchronization wrote to the project.</summary>
        public void AddNewFiles(List<RuleArtifactContainerDescriptor> newFiles)
        {
            foreach (RuleArtifactContainerDescriptor descriptor in newFiles)
            {
                string file = Path.Combine(_project.ProjectFolder, descriptor.FullName);
                if (!_project.IsDocumentInProject(file))
                {
                    _project.AddFile(file);
                }
            }
        }

        /// <summary>Removes from the project and the disk the files the synchronization emptied.</summary>
        public void CleanEmptyFiles(List<RuleArtifactContainerDescriptor> addedFiles)
        {
            foreach (RuleArtifactContainerDescriptor descriptor in addedFiles)
            {
                string file = Path.Combine(_project.ProjectFolder, descriptor.FullName);
                int found;
                uint itemid;
                _project.IsDocumentInProject(file, out found, null, out itemid);
                if (found != 0)
                {
                    _project.DeleteItem((uint)Microsoft.VisualStudio.Shell.Interop.__VSDELETEITEMOPERATION.DELITEMOP_DeleteFromStorage, itemid);
                }
            }
        }

        /// <summary>Gives the project's artifacts new GUIDs (and the project a new team server GUID).</summary>
        public bool RegenerateUids()
        {
            _project.RegenerateArtifactGuids(true);
            return true;
        }

        public CultureInfo Language
        {
            get { return _project.CurrentCulture; }
        }

        public RuleModel ConversionRuleModel
        {
            get { return _project.RuleModel; }
        }

        public ILOG.Rules.Parser.RuleParser GetParser(BomModel model)
        {
            return new ILOG.Rules.Parser.RuleParserProvider().GetParser(model, _project.RuleModel, _project.CurrentCulture, "ILOG/Rules/Brl/Bal60/bal");
        }
    }
}
