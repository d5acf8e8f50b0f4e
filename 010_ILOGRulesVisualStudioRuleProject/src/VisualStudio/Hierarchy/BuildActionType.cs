namespace ILOG.Rules.VisualStudio.Hierarchy
{
	/// <summary>
	/// What the build does with a project file. <c>Compile</c> and <c>CoreCompile</c> name the
	/// compile action too; the project file names each action once: None, Compile, Content.
	/// </summary>
	public enum BuildActionType
	{
		NoneBuildAction,
		CompileBuildAction,
		ContentBuildAction,
		Compile = CompileBuildAction,
		CoreCompile = CompileBuildAction
	}
}
