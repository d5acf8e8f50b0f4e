namespace ILOG.Rules.VisualStudio.RuleProject
{
	/// <summary>
	/// What a rule project builds.
	/// </summary>
	public enum OutputType
	{
		/// <summary>An assembly holding the compiled ruleset.</summary>
		ClassLibrary
	}
}
