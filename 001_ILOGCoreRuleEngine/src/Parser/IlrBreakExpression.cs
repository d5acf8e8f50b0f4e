/*
 * Turns a parsed break action into an IlrBreakStatement, but only while exploring inside an action
 * loop. Anywhere else it reports messages.Lang.10 over the keyword-to-semicolon span and yields
 * null.
 */
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util.Prefs;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Parser
{
  /// <exclude></exclude>
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal sealed class IlrBreakExpression : IlrControlExpression
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IlrBreakExpression(Token keyword, Token semiColon) : base(keyword,
                                                                        semiColon)
    {
    }
    
    /// <exclude></exclude>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override IlrStatement Explore(IlrRuleExplorer explorer)
    {
      IlrStatement statement = null;
      if (explorer.IsInsideActionLoop())
      {
        statement = new IlrBreakStatement();
      }
      else
      {
        NotifyError(explorer,IlrMessages.GetMessage("messages.Lang.10"));
      }
      // Only a statement that was actually created gets a source zone, so the error path returns
      // null without one.
      if (statement != null)
      {
        SetSourceZone(explorer,statement);
      }
      return statement;
    }
  }
}
