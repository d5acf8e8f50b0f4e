namespace ILOG.Rules.ComponentModel.Design
{
	/// <summary>
	/// What an editor asks of the thing it edits: resources by name ("Font", "BackColor",
	/// "CurrentCulture", ...) and help.
	/// </summary>
	public interface IEditorContext
	{
		/// <summary>
		/// The resource of that name, or null when the context has none.
		/// </summary>
		object GetEditorResource(string name);

		/// <summary>
		/// Shows the help for what is edited.
		/// </summary>
		void RequestHelp();
	}
}
