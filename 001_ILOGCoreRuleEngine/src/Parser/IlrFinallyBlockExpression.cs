namespace ILOG.CoreRuleEngine.Parser
{
    /// <summary>Represents a block in a ruleset.</summary>
    /// <remarks>Represents a block in a ruleset.</remarks>
    /// <exclude></exclude>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrFinallyBlockExpression : IlrActionBlockExpression
    {
        /// <summary>
        /// Constructs an 'action' block expression, with begin and end
        /// markers.
        /// </summary>
        /// <remarks>
        /// Constructs an 'action' block expression, with begin and end
        /// markers.
        /// </remarks>
        /// <param name="keyword">The keyword token.</param>
        /// <param name="obrace">The open brace token.</param>
        /// <param name="cbrace">The close brace token.</param>
        /// <param name="semiColon">The semicolon token (if any).</param>
        /// <param name="actions">The actions in the block.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrFinallyBlockExpression(Token keyword, Token obrace, Token cbrace, Token semiColon, System.Collections.ArrayList actions)
            : base(keyword, obrace, cbrace, semiColon, actions)
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override ILOG.CoreRuleEngine.Factory.IlrStatement Explore(IlrRuleExplorer explorer)
        {
            // A finally block always produces no statement here, so it never reaches the built
            // rule.
            return null;
        }

        /// <summary>
        /// No source support is built for finally blocks.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void BuildSupport(IlrRulesetParser parser, ILOG.CoreRuleEngine.Data.IlrBlockSourceSupport support)
        {
        }
    }
}
