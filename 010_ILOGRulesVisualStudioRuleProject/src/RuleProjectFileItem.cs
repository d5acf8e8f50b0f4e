using System;
using skdHierarchy = ILOG.Rules.VisualStudio.Hierarchy;

namespace ILOG.Rules.VisualStudio.RuleProject
{
	/// <summary>
	/// A file of a rule project: a rule file (.blx, .dtx, .rfx) compiled into the ruleset, or content.
	/// </summary>
	public class RuleProjectFileItem : skdHierarchy.ProjectFileItem
	{
		public RuleProjectFileItem(skdHierarchy.BaseHierarchy hierarchy, string fileName, skdHierarchy.BuildActionType buildAction)
			: base(hierarchy, fileName, buildAction)
		{
		}
	}
}
