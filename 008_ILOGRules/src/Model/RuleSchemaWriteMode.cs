namespace ILOG.Rules.Model
{
	/// <summary>
	/// How a model definition writes its extension schemas.
	/// </summary>
	public enum RuleSchemaWriteMode
	{
		/// <summary>Only the target namespaces; a schema resolver gives the schemas back.</summary>
		External,
		/// <summary>The extension schemas themselves, inline.</summary>
		InlineExtensions,
		/// <summary>Everything inline.</summary>
		Full
	}
}
