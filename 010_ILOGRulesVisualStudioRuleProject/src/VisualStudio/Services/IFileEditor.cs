namespace ILOG.Rules.VisualStudio.Services
{
	/// <summary>
	/// An editor of a file, asked before the file is changed behind it.
	/// </summary>
	public interface IFileEditor
	{
		/// <summary>Whether the file may be edited now.</summary>
		bool CanEditFile();
	}
}
