/*
 * Holds a compile-time flag set to false, and C# substitutes that value wherever it is read.
 */
namespace ILOG.CoreRuleEngine.Engine
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal class IlrCompilationFlags_Constants
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public const bool USE_LISTENER = false;
	}
}
