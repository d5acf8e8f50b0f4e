/*
 * Turns a continue statement into an IlrContinueStatement when the explorer is inside an action
 * loop; anywhere else it reports an error through NotifyError and returns null.
 */
namespace ILOG.CoreRuleEngine.Parser
{
    using System.ComponentModel;
    using ILOG.CoreRuleEngine.Util;
    using ILOG.CoreRuleEngine.Util.Prefs;
    using ILOG.CoreRuleEngine.Factory;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed class IlrContinueExpression : IlrControlExpression
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrContinueExpression(Token keyword, Token semiColon)
            : base(keyword, semiColon)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
		override internal IlrStatement Explore(IlrRuleExplorer explorer)
        {
            IlrStatement result = null;
            if (explorer.IsInsideActionLoop())
            {
                result = new IlrContinueStatement();
            }
            else
            {
                NotifyError(
                    explorer,
                    IlrMessages.GetMessage(
                        "messages.Lang.11"));
            }
            // The source zone is set only on a statement that was created, so the error case
            // returns null with no zone attached.
            if (result != null) {
                SetSourceZone(explorer, result);
            }
            return result;
        }
    }
}
