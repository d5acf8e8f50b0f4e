/*
 * Parse-tree nodes for rule actions, each of which remembers the tokens that bound it in the
 * source. Explore turns a node into an executable statement through the rule explorer; on failure
 * it reports problems to the parser and returns null. BuildSupport records the node's source zone
 * into a block source support. Block expressions hold an ordered list of child actions and open
 * explorer and parser scopes around them before exploring each child, then close those scopes
 * again afterwards. The begin and end tokens feed the source-zone helpers of the parsing element
 * base.
 */
namespace ILOG.CoreRuleEngine.Parser
{
    using System;
    using System.Collections;
    using ILOG.CoreRuleEngine.Factory;
    using ILOG.CoreRuleEngine.Data;
    using ILOG.J2CsMapping.Collections;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public abstract class IlrActionExpression : IlrParsingElement
    {
        
        /// <summary>
        /// First and last tokens of the node. Subclasses set them, and GetBeginToken and
        /// GetEndToken read them back for source zones.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal Token beginToken;
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal Token endToken;
        
        /// <summary>
        /// Builds the statement for this action, or returns null after reporting errors. Block
        /// expressions treat a null result as failure of the whole block.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal abstract IlrStatement Explore(IlrRuleExplorer explorer);
        
        /// <summary>
        /// Records this action's source zone into support. BuildBlock calls it for each child
        /// action while the support level is raised.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal abstract void BuildSupport(IlrRulesetParser parser, IlrBlockSourceSupport support);
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrActionExpression()
        {
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override Token GetBeginToken()
        {
            return beginToken;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override Token GetEndToken()
        {
            return endToken;
        }
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrActionStatement : IlrActionExpression
    {
        
        /// <summary>
        /// The expression that forms the statement. Its first token starts the node, and the
        /// closing semicolon ends it.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrExpression left;
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal Token semiColon;
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrActionStatement(IlrExpression left, Token semiColon)
        {
            this.left = left;
            this.semiColon = semiColon;
            this.beginToken = left.GetBeginToken();
            this.endToken = semiColon;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override IlrStatement Explore(IlrRuleExplorer explorer)
        {
            // If the left expression cannot act as a statement, its pending errors are flushed to
            // the parser and null signals the failure to the enclosing block.
            IlrStatement statement = this.left.GetValueAsStatement(explorer);
            if (statement == null)
            {
                left.InsertErrors(explorer.parser);
                return null;
            }
            // The source zone is attached only when the parser keeps line positions; see
            // SetSourceZone.
            SetSourceZone(explorer, statement);
            return statement;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void BuildSupport(IlrRulesetParser parser, IlrBlockSourceSupport support)
        {
            // The zone runs from the first token of the expression through the semicolon, the same
            // span as beginToken and endToken.
            Token from = left.GetBeginToken();
            Token to = semiColon;
            support.AddActionZone(parser.MakeSourceZone(from, to));
        }
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal class IlrActionAssignStatement : IlrActionStatement
    {
        
        /// <summary>
        /// Operation code for the assignment. Code 1 is handled apart by adapting the right value
        /// to the target type, while any other code is passed to the IlrAssignment constructor.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal int operation;
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrExpression right;
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrActionAssignStatement(IlrExpression left, int op, IlrExpression right, Token semiColon)
            : 
                base(left, semiColon)
        {
            this.operation = op;
            this.right = right;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override IlrStatement Explore(IlrRuleExplorer explorer)
        {
            IlrRulesetParser parser = explorer.parser;
            IlrSourceSupport support = parser.support;
            // Both sides are evaluated before returning, so errors on the left and on the right
            // are reported in one pass.
            IlrAssignable assignable = this.left.GetValueAsAssignable(explorer);
            if (assignable == null)
            {
                this.left.InsertErrors(parser);
            }
            IlrValue value_Renamed = this.right.GetValue(explorer);
            if (value_Renamed == null)
            {
                this.right.InsertErrors(parser);
            }
            if (assignable == null || value_Renamed == null)
            {
                return null;
            }
            IlrAssignment assignment = null;
            // For operation 1, the right value is adapted to the assignable's reflect type with
            // the flag set to true. If adaptation fails, a message is reported on the left
            // expression.
            if (this.operation == 1)
            {
                IlrValue temp = value_Renamed.AdaptTo(assignable.GetReflectType(), true);
                if (temp != null)
                {
                    assignment = new IlrAssignment(assignable, temp);
                    SetSourceZone(explorer, assignment);
                    return assignment;
                }
                else
                {
                    String errorMsg = ILOG.CoreRuleEngine.Util.Prefs.IlrMessages.GetMessage("messages.Expr.22");
                    // The error is made on the left expression and then flushed with InsertErrors,
                    // so it is placed at the assignment target.
                    this.left.MakeError(parser, errorMsg);
                    this.left.InsertErrors(parser);
                    return null;
                }
            }
            // Any other code builds an assignment from the operation itself. A null operator from
            // GetOperator is treated as an invalid assignment.
            assignment = new IlrAssignment(this.operation, assignable, value_Renamed);
            if (assignment.GetOperator() == null)
            {
                // Here the error zone spans the whole assignment, from the first token of the left
                // side to the last token of the right side. The error is inserted directly, tagged
                // with the current definition and the current parsed section.
                Token from = this.left.GetBeginToken();
                Token to = this.right.GetEndToken();
                IlrSourceZone zone = parser.MakeSourceZone(from, to);
                String errorMsg = ILOG.CoreRuleEngine.Util.Prefs.IlrMessages.GetMessage("messages.Expr.22");
                IlrParserError error = new IlrParserError(zone, errorMsg, support, parser.currentDefinition);
                error.errorPlace = parser.currentParsedSection;
                parser.reporter.InsertError(error);
                return null;
            }
            else
            {
                SetSourceZone(explorer, assignment);
                return assignment;
            }
        }
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public abstract class IlrActionBlockExpression : IlrActionExpression
    {
        
        /// <summary>
        /// Tokens of the block syntax. cbrace is null in the simple syntax, or until Close is
        /// called, and obrace may also be null.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal Token keyword;
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal Token obrace;
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal Token cbrace;
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal Token semiColon;
        
        /// <summary>
        /// Child actions in source order; the list may be null until AddAction creates it.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IList actions;
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrActionBlockExpression(Token keyword, Token obrace, Token cbrace, Token semiColon, IList actions)
        {
            this.keyword = keyword;
            this.obrace = obrace;
            this.cbrace = cbrace;
            this.semiColon = semiColon;
            this.actions = actions;
            // With braces, the node spans the braces themselves, not the keyword. Without braces
            // it takes the span of the first action, and with no actions both tokens stay null
            // until AddAction sets them.
            if (cbrace != null)
            {
                // open/close syntax.
                this.beginToken = obrace;
                this.endToken = cbrace;
            }
            else
            {
                // simple syntax.
                if (actions != null && actions.Count > 0)
                {
                    IlrActionExpression expr = (IlrActionExpression) actions[0];
                    this.beginToken = expr.GetBeginToken();
                    this.endToken = expr.GetEndToken();
                }
            }
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void AddAction(IlrActionExpression action)
        {
            if (actions == null)
            {
                // Created lazily, with room for five actions.
                actions = new ArrayList(5);
            }
            Collections.Add(actions, action);
            // An action sets the span only when no span was known yet. Later actions leave
            // endToken on the first action until Close moves it to the brace.
            if (beginToken == null)
            {
                beginToken = action.GetBeginToken();
                endToken = action.GetEndToken();
            }
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void Close(Token cbrace)
        {
            // Close moves the end of the span to the closing brace but keeps the begin token.
            this.cbrace = cbrace;
            this.endToken = cbrace;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrStatement[] ExploreActions(IlrRuleExplorer explorer, IlrValue obj0)
        {
            IlrRulesetParser parser = explorer.parser;
            // With an object value, an object scope is opened first. When braces are present, the
            // parser also gets a code block, the object value and, for events, the event time
            // value.
            if (obj0 != null)
            {
                explorer.BeginObjectScope(obj0);
                if (this.obrace != null)
                {
                    // An unclosed block uses the opening brace as its reference token. The last
                    // argument tells the parser whether the block was closed.
                    Token reference = (this.cbrace == null) ? this.obrace : this.cbrace;
                    parser.DeclareCodeBlock(this.obrace, reference, (this.cbrace != null));
                    IlrValue objectValue = explorer.GetObjectValue();
                    parser.DeclareObjectValue(objectValue);
                    if (objectValue.IsEvent())
                    {
                        parser.DeclareTimeValue(explorer.GetEventTimeValue());
                    }
                }
            }
            // The explorer block nests inside any object scope and is exited before that scope
            // ends.
            explorer.EnterBlock();
            bool needCloseScope = false;
            // A second code block is declared for the braces, or for the first action's span when
            // there are no braces. needCloseScope records that this block must be ended below.
            if (this.obrace != null)
            {
                Token reference = (this.cbrace == null) ? this.obrace : this.cbrace;
                parser.DeclareCodeBlock(this.obrace, reference, (this.cbrace != null));
                needCloseScope = true;
            }
            else if (this.actions != null && this.actions.Count > 0)
            {
                IlrActionExpression expr = (IlrActionExpression) this.actions[0];
                parser.DeclareCodeBlock(expr.GetBeginToken(), expr.GetEndToken(), true);
                needCloseScope = true;
            }
            int n = this.actions.Count;
            IList ls = new ArrayList(n);
            bool result = true;
            // Every action is explored even after one fails, so all errors get reported. Failed
            // actions are left out of ls.
            for (int i = 0; i < n; i++)
            {
                IlrActionExpression action = (IlrActionExpression) this.actions[i];
                IlrStatement statement = action.Explore(explorer);
                if (statement != null)
                {
                    Collections.Add(ls, statement);
                }
                else
                {
                    result = false;
                }
            }
            explorer.ExitBlock();
            // Each DeclareCodeBlock above is matched by one EndCodeBlock. With an object value and
            // braces, two blocks are declared and two are ended; otherwise at most one of each.
            if (obj0 != null)
            {
                explorer.EndObjectScope();
                if (this.obrace != null)
                {
                    parser.EndCodeBlock();
                }
            }
            if (needCloseScope)
            {
                parser.EndCodeBlock();
            }
            // A single failed action makes the whole block fail with null. Otherwise the
            // statements come back in action order: for example, three actions give an array of
            // three.
            if (!result)
            {
                return null;
            }
            return (IlrStatement[]) Collections.ToArray(ls, new IlrStatement[ls.Count]);
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void BuildBlock(IlrRulesetParser parser, IlrBlockSourceSupport support)
        {
            // Child zones are recorded one level deeper than the block, and the level is restored
            // afterwards.
            support.IncrementLevel();
            int len = this.actions.Count;
            for (int i = 0; i < len; i++)
            {
                IlrActionExpression expr = (IlrActionExpression) this.actions[i];
                expr.BuildSupport(parser, support);
            }
            support.DecrementLevel();
        }
    }
}
