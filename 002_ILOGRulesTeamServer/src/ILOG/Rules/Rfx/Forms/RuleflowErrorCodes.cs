using ILOG.Rules.Compilers.Rfx;

namespace ILOG.Rules.Rfx.Forms
{
	/// <summary>
	/// The codes of the ruleflow checker's errors (<see cref="RfxErrorCodes"/>) as the editor
	/// names them: RF and the code on four digits.
	/// </summary>
	public static class RuleflowErrorCodes
	{
		public const int RF0001 = RfxErrorCodes.EmptyRuleTask;
		public const int RF0002 = RfxErrorCodes.EmptyActionTask;
		public const int RF0011 = RfxErrorCodes.InitialActionsParsingError;
		public const int RF0012 = RfxErrorCodes.FinalActionsParsingError;
		public const int RF0013 = RfxErrorCodes.DynamicSelectParsingError;
		public const int RF0014 = RfxErrorCodes.TransitionGuardParsingError;
		public const int RF0020 = RfxErrorCodes.TransitionMissingSource;
		public const int RF0022 = RfxErrorCodes.TransitionMissingGuard;
		public const int RF0023 = RfxErrorCodes.TransitionGuardWithoutElse;
		public const int RF0040 = RfxErrorCodes.NodeNotConnectedToStart;
		public const int RF0041 = RfxErrorCodes.NodeNotConnectedToStop;
		public const int RF0050 = RfxErrorCodes.UnresolvedSubflowReference;
		public const int RF0051 = RfxErrorCodes.InvalidScopeReference;
	}
}
