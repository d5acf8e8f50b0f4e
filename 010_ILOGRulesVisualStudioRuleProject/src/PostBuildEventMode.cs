namespace ILOG.Rules.VisualStudio.RuleProject
{
	/// <summary>
	/// When the post-build event runs.
	/// </summary>
	public enum PostBuildEventMode
	{
		Always,
		OnBuildSuccessful,
		OnBuildUpdatedProjectOutput
	}
}
