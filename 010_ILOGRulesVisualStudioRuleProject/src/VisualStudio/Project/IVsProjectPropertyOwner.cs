using ILOG.Rules.VisualStudio.Services;

namespace ILOG.Rules.VisualStudio.Project
{
	/// <summary>
	/// A browse object that knows its project, for the property editors.
	/// </summary>
	public interface IVsProjectPropertyOwner
	{
		BaseProject Project { get; }

		ServiceProvider ServiceProvider { get; }
	}
}
