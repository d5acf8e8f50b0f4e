using System;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using ILOG.Rules.VisualStudio.Services;

namespace ILOG.Rules.VisualStudio.RuleProject.RuleModelService
{
    /// <summary>
    /// Gives other packages the rule model of an open rule project, found through the solution.
    /// </summary>
    public class RuleModelProviderService : IRuleModelProviderService
    {
        private readonly ServiceProvider _serviceProvider;

        public RuleModelProviderService(ServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        /// <summary>
        /// The rule model of the project with this GUID, or null when it is not an open rule project.
        /// </summary>
        public IRuleModelProvider GetModelProvider(Guid projectGuid)
        {
            IVsHierarchy hierarchy = VsipUtilities.GetHierarchyFromGuid(projectGuid, _serviceProvider.GetSolution());
            object project;
            if (hierarchy == null || Com.Failed(hierarchy.GetProperty(VSConstants.VSITEMID_ROOT, (int)Project.VSHPROPID_RuleProject, out project)))
            {
                return null;
            }
            Project ruleProject = project as Project;
            return ruleProject == null ? null : ruleProject.RuleModel as IRuleModelProvider;
        }
    }
}
