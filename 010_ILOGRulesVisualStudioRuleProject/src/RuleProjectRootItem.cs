using System;
using skdHierarchy = ILOG.Rules.VisualStudio.Hierarchy;

namespace ILOG.Rules.VisualStudio.RuleProject
{
	/// <summary>
	/// The project node of a rule project: renaming it renames the project's companion files.
	/// </summary>
	public class RuleProjectRootItem : skdHierarchy.ProjectRootItem
	{
		private readonly Project _project;

		public RuleProjectRootItem(Project project, skdHierarchy.BaseHierarchy hierarchy, Guid projectID, Guid projectType)
			: base(project, hierarchy, projectID, projectType)
		{
			_project = project;
		}

		public override void RenameItem(string newCaption)
		{
			string oldName = Caption;
			base.RenameItem(newCaption);
			_project.OnProjectRenamed(oldName, newCaption);
		}
	}
}
