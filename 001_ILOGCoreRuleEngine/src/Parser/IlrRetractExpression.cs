/*
 * Represents a retract action in a rule's action part, built from its keyword, its end token and
 * the expression naming the object to retract. Explore turns the expression into a value and wraps
 * it in a retract action, and BuildSupport records its source zones.
 */
using System.ComponentModel;


using ILOG.CoreRuleEngine.Util.Prefs;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Factory;

namespace ILOG.CoreRuleEngine.Parser
{
  /// <summary> 
  /// End users must not use this class. 
  /// </summary> 

  [EditorBrowsable(EditorBrowsableState.Never)]
  public class IlrRetractExpression : IlrActionExpression
  {
    /// <summary> 
    /// End users must not use this class. 
    /// </summary> 

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Token keyword;

    /// <summary> 
    /// End users must not use this class. 
    /// </summary> 

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Token end;

    /// <summary> 
    /// End users must not use this class. 
    /// </summary> 

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IlrExpression objectExpression;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IlrRetractExpression(Token keyword, Token end, IlrExpression objectExpression)
    {
      this.keyword = keyword;
      this.end = end;
      // The statement's span is recorded as running from the keyword to the end token.
      this.beginToken = keyword;
      this.endToken = end;
      this.objectExpression = objectExpression;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override IlrStatement Explore(IlrRuleExplorer explorer)
    {
      IlrValue value = objectExpression.GetValue(explorer);

      // When the expression cannot be typed, its errors are reported and null is returned, so the
      // caller adds no statement.
      if (value == null)
      {
        objectExpression.InsertErrors(explorer.parser);
        return null;
      }

      IlrRetractAction retractAction = new IlrRetractAction(value);
      SetSourceZone(explorer, retractAction);
      return retractAction;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void BuildSupport(IlrRulesetParser parser, IlrBlockSourceSupport support)
    {
      Token beginTk = objectExpression.GetBeginToken();
      Token endTk = objectExpression.GetEndToken();

      // Two zones are added, in this order: the object expression's span, then the keyword alone.
      support.AddActionZone((IlrSourceZone)parser.MakeSourceZone(beginTk, endTk));
      support.AddActionZone(parser.MakeSourceZone(keyword));
    }
  }
}
