namespace ILOG.Rules.VisualStudio.Project
{
	/// <summary>
	/// A build configuration of a project, e.g. "Debug" on ".NET".
	/// </summary>
	public interface IConfiguration
	{
		string Name { get; }

		string Platform { get; }
	}
}
