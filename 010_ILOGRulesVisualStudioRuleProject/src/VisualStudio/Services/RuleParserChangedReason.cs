namespace ILOG.Rules.VisualStudio.Services
{
	/// <summary>
	/// Why the rule parsers of a project changed.
	/// </summary>
	public enum RuleParserChangedReason
	{
		AllParsersChanged,
		BusinessModelChange,
		BusinessModelRenamed,
		SpecialVariablesChange,
		SchemaChange,
		CultureChanged
	}
}
