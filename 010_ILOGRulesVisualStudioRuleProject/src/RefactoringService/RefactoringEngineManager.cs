using System;
using ILOG.Rules.VisualStudio.Services;

namespace ILOG.Rules.VisualStudio.RuleProject.RefactoringService
{
    /// <summary>
    /// The service that gives other packages the refactoring engine of each open rule project,
    /// between Initialize and Close; Close stops the engines still running.
    /// </summary>
    public class RefactoringEngineManager
    {
        private readonly Package _package;
        private bool _open;

        public RefactoringEngineManager(Package package)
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
            foreach (Project project in _package.Projects)
            {
                if (project.RefactoringEngine != null)
                {
                    project.RefactoringEngine.Stop();
                }
            }
        }

        /// <summary>
        /// The refactoring engine of the project with this GUID, or null.
        /// </summary>
        public IRefactoringService GetRefactoringService(Guid projectGuid)
        {
            if (_open)
            {
                foreach (Project project in _package.Projects)
                {
                    if (project.ProjectGuid == projectGuid)
                    {
                        return project.RefactoringEngine;
                    }
                }
            }
            return null;
        }
    }
}
