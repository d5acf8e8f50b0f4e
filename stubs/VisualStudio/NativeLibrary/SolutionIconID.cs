// Stands in for the type library of the rule project's native satellite (…RuleProject.NativeLibrary):
// the IDs of the icons it holds.
namespace ILOG.Rules.VisualStudio.RuleProject.NativeLibrary
{
	/// <summary>
	/// The IDs of the satellite's solution explorer icons.
	/// </summary>
	public enum SolutionIconID
	{
		RULE_FILE_BROKEN_ICO,
		RULE_FILE_BROKEN_REFERENCE_ICO,
		RULE_FILE_NON_MEMBER_ICO,
		RULE_FILE_REFERENCE_ICO,
		RULE_FOLDER_ICO,
		RULE_FOLDER_NON_MEMBER_ICO,
		RULE_FOLDER_NON_MEMBER_OPEN_ICO,
		RULE_FOLDER_OPENED_ICO,
		RULE_FOLDER_REFERENCES_ICO,
		RULE_FOLDER_REFERENCES_OPENED_ICO,
		RULE_PROJECT_ICO,
	}
}
