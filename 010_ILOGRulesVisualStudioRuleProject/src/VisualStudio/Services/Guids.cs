using System;

namespace ILOG.Rules.VisualStudio.Services
{
	/// <summary>
	/// The GUIDs of the rule services other packages proffer and query.
	/// </summary>
	public static class Guids
	{
		public static readonly Guid RuleModelProviderService = typeof(IRuleModelProviderService).GUID;
		public static readonly Guid RuleParserProviderService = typeof(IRuleParserProviderService).GUID;
		public static readonly Guid BusinessModelProviderService = typeof(IBusinessModelProviderService).GUID;
		public static readonly Guid RuleOptionsService = typeof(IRuleOptionsService).GUID;
	}
}
