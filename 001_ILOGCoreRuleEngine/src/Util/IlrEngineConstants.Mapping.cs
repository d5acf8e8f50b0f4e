/*
 * Holds one integer constant, RULE_MAX_OBJECT_NUMBER, fixed at 20; the class has no other members.
 */
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Util
{
	[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrEngineConstants_Constants
    {
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public const int RULE_MAX_OBJECT_NUMBER = 20;
    }
}
