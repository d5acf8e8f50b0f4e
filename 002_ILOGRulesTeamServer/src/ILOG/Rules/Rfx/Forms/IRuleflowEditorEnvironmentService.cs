namespace ILOG.Rules.Rfx.Forms
{
	/// <summary>
	/// What the host of a ruleflow editor offers it: the editing of an element's property in the
	/// host's own editor.
	/// </summary>
	public interface IRuleflowEditorEnvironmentService
	{
		void EditProperty(object element, string propertyName);
	}
}
