using System;
using ILOG.Rules.VisualStudio.Services;

namespace ILOG.Rules.VisualStudio.RuleProject.RuleProjectService
{
    /// <summary>
    /// The service that gives other packages the open rule projects, between Initialize and Close.
    /// </summary>
    public class RuleProjectServiceManager
    {
        private readonly Package _package;
        private bool _open;

        public RuleProjectServiceManager(Package package)
        {
            _package = package;
        }

        internal void Initialize()
        {
            _open = true;
        }

        internal void Close()
        {
            _open = false;
        }

        /// <summary>
        /// The open rule project with this GUID, or null.
        /// </summary>
        public IRuleProjectService GetRuleProjectService(Guid projectGuid)
        {
            if (_open)
            {
                foreach (Project project in _package.Projects)
                {
                    if (project.ProjectGuid == projectGuid)
                    {
                        return project;
                    }
                }
            }
            return null;
        }
    }
}
