namespace ILOG.CoreRuleEngine.Parser
{
    using System.ComponentModel;
    using ILOG.CoreRuleEngine.Data;
    using ILOG.CoreRuleEngine.Factory;

    /// <summary>
    /// The action "update [refresh] object;", which tells the engine that the object has changed.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrUpdateExpression : IlrActionExpression
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Token keyword;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrExpression objectExpression;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool refresh;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrUpdateExpression(Token keyword, Token end, IlrExpression objectExpression, bool refresh)
        {
            this.keyword = keyword;
            // The source span runs from the keyword to the end token passed by the parser.
            this.beginToken = keyword;
            this.endToken = end;
            this.objectExpression = objectExpression;
            this.refresh = refresh;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override IlrStatement Explore(IlrRuleExplorer explorer)
        {
            IlrValue value = objectExpression.GetValue(explorer);
            // With no value, the expression's own errors go to the parser and no action is built;
            // the caller gets null.
            if (value == null)
            {
                objectExpression.InsertErrors(explorer.parser);
                return null;
            }
            IlrUpdateAction updateAction = new IlrUpdateAction(value);
            updateAction.SetFlushing(refresh);
            SetSourceZone(explorer, updateAction);
            return updateAction;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void BuildSupport(IlrRulesetParser parser, IlrBlockSourceSupport support)
        {
            // Two action zones are added: the span of the object expression, then the keyword
            // alone.
            support.AddActionZone(parser.MakeSourceZone(objectExpression.GetBeginToken(), objectExpression.GetEndToken()));
            support.AddActionZone(parser.MakeSourceZone(keyword));
        }
    }
}
