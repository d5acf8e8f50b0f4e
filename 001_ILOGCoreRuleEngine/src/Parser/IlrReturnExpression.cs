/*
 * Turns a return statement into a function return, accepting it only while the explorer is in
 * function mode. The optional value is typed first, and the function factory then builds the
 * statement, returning null when the value is a type error for that function.
 */
using System;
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
  internal sealed class IlrReturnExpression : IlrControlExpression
  {
    /// <summary> 
    /// End users must not use this class. 
    /// </summary> 

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IlrExpression value_ren;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IlrReturnExpression(Token keyword, Token semiColon, IlrExpression value_ren) :
      base(keyword, semiColon)
    {
      this.value_ren = value_ren;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override IlrStatement Explore(IlrRuleExplorer explorer)
    {
      IlrStatement statement = null;
      IlrRulesetParser parser = explorer.parser;

      if (explorer.IsFunctionMode())
      {
        IlrFunctionFactory function = explorer.GetFunction();
        IlrValue value = null;
        // A return with no value passes null to CreateReturnStatement.
        if (this.value_ren != null)
        {
          value = this.value_ren.GetValue(explorer);

          // A value that cannot be typed reports its error and stops before any statement is
          // created.
          if (value == null)
          {
            string message = IlrMessages.GetMessage("messages.Expr.30");
            this.value_ren.MakeError(parser, message);
            this.value_ren.InsertErrors(parser);
            return null;
          }
        }
        statement = function.CreateReturnStatement(value);

        if (statement == null)
        {
          // Type error
          NotifyError(explorer, IlrMessages.GetMessage("messages.Expr.30"));
        }
      }
      else
      {
        // Outside a function, the return is reported as an error and null is returned.
        NotifyError(explorer, IlrMessages.GetMessage("messages.Lang.14"));
      }
      // Only a built statement gets a source zone; every error path returns null.
      if (statement != null)
      {
        SetSourceZone(explorer, statement);
      }
      return statement;
    }
  }
}
