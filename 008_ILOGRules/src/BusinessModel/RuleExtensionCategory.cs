namespace ILOG.Rules.BusinessModel
{
	/// <summary>
	/// The kinds of rule extensions (user classes that the rules and their editors load by name).
	/// </summary>
	public enum RuleExtensionCategory
	{
		/// <summary>Any class, such as a value converter or a value editor.</summary>
		General
	}
}
