/*
 * Converts a parsed cast into a runtime value. It resolves the target type and evaluates the
 * operand, then first tries to adapt the operand to that type before falling back to an explicit
 * cast value. It reports an error when neither works. Its source span starts at the opening
 * parenthesis and ends with the operand.
 */
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util;
using ILOG.CoreRuleEngine.Util.Prefs;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Parser
{
  /// <exclude></exclude>
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal class IlrCastExpression : IlrExpression
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Token open;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Token close;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IlrTypeExpression type;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IlrExpression argument;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IlrCastExpression(Token open, Token close, IlrTypeExpression type, IlrExpression expr)
    {
      this.open = open;
      this.close = close;
      this.type = type;
      this.argument = expr;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override Token GetBeginToken()
    {
      return open;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override Token GetEndToken()
    {
      return argument.GetEndToken();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override IlrValue GetValue(IlrRuleExplorer explorer)
    {
      IlrRulesetParser parser = explorer.parser;
      IlrReflectClass clazz = type.GetClass(parser);
      if (clazz == null)
      {
        AddError(type.error);
      }
      // The operand is evaluated even when the type failed to resolve, so the errors of both parts
      // are collected in one pass.
      IlrValue value = argument.GetValue(explorer);
      if (value == null)
      {
        AddErrors(argument);
      }
      if ((clazz == null) || (value == null))
      {
        return null;
      }
      // If adaptation already yields exactly the target class, no cast node is made. An adapted
      // value of some other type becomes the cast's operand instead of the original value.
      IlrValue rtValue = value.AdaptTo(clazz,false);
      if (rtValue != null)
      {
        if (rtValue.GetReflectType() == clazz)
        {
          return rtValue;
        }
        else
        {
          value = rtValue;
        }
      }
      IlrCastValue result = new IlrCastValue(clazz,value);
      // A cast value without an operator means no conversion exists; this is reported with
      // messages.Expr.11 followed by the type name.
      if (result.GetOperator() != null)
      {
        return result;
      }
      else
      {
        string message = IlrMessages.GetMessage("messages.Expr.11") + " " + type.GetName();
        MakeError(parser,message);
        return null;
      }
    }
  }
}
