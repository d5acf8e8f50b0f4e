using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Parser
{
    /// <summary>
    /// The variable "?name" of a binding "?name: expression" in a condition. Its token image is the
    /// name without the "?"; as a value it resolves like an identifier.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class IlrVariableExpression : IlrIdentifierExpression
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrVariableExpression(Token t)
            : base(t)
        {
        }
    }
}
