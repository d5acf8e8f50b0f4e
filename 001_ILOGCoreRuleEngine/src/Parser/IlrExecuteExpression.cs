namespace ILOG.CoreRuleEngine.Parser
{
    /// <summary>Represents a block in a ruleset.</summary>
    /// <remarks>Represents a block in a ruleset.</remarks>
    /// <exclude></exclude>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrExecuteExpression : IlrActionBlockExpression
    {
        /// <summary>
        /// Constructs an 'execute' block expression, with begin and end
        /// markers.
        /// </summary>
        /// <remarks>
        /// Constructs an 'execute' block expression, with begin and end
        /// markers.
        /// </remarks>
        /// <param name="keyword">The keyword token.</param>
        /// <param name="obrace">The open brace token.</param>
        /// <param name="cbrace">The close brace token.</param>
        /// <param name="semiColon">The semicolon token (if any).</param>
        /// <param name="actions">The actions in the block.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrExecuteExpression(Token keyword, Token obrace, Token cbrace, Token semiColon, System.Collections.IList actions)
            : base(keyword, obrace, cbrace, semiColon, actions)
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override ILOG.CoreRuleEngine.Factory.IlrStatement Explore(IlrRuleExplorer explorer)
        {
            int n = actions.Count;
            // An empty execute block produces no statement at all, not an empty one.
            if (n == 0)
            {
                return null;
            }
            ILOG.CoreRuleEngine.Factory.IlrStatement[] actionsE = ExploreActions(explorer, null);
            // A null result from exploring the actions means the block could not be built, and the
            // null is passed on to the caller.
            if (actionsE == null)
            {
                return null;
            }
            ILOG.CoreRuleEngine.Factory.IlrExecuteStatement statement = new ILOG.CoreRuleEngine.Factory.IlrExecuteStatement(actionsE);
            // The source zone is set after construction, so the statement maps back to the block's
            // tokens.
            SetSourceZone(explorer, statement);
            return statement;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void BuildSupport(IlrRulesetParser parser, ILOG.CoreRuleEngine.Data.IlrBlockSourceSupport support)
        {
            BuildBlock(parser, support);
        }
    }
}
