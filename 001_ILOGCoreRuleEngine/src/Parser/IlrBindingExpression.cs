/*
 * Represents a binding of a rule variable name to a value expression inside a condition.
 * Simplification puts the binding into And and Or test lists unchanged, whether or not the context
 * is negated. Its source span runs from the variable to the end of the expression. Explore
 * evaluates the expression and rejects a name that the explorer already binds. Otherwise it
 * declares the new variable to the parser and registers it as a left-hand-side binding, and on
 * every path it returns no test of its own.
 */
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util.Prefs;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Parser
{
  /// <exclude></exclude>
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal class IlrBindingExpression : IlrTestExpression
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IlrVariableExpression variable;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IlrExpression expression;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IlrBindingExpression(IlrVariableExpression variable, IlrExpression expr)
    {
      this.variable = variable;
      this.expression = expr;
    }

    /// <exclude></exclude>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void Simplify(IlrAndExpression expr)
    {
      expr.tests.Add(this);
    }

    /// <exclude></exclude>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void Simplify(IlrOrExpression expr)
    {
      expr.tests.Add(this);
    }

    /// <exclude></exclude>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void SimplifyNot(IlrAndExpression expr)
    {
      // Unlike the binary and temporal tests, a binding added under negation is not wrapped in
      // IlrFalseTestExpression.
      expr.tests.Add(this);
    }

    /// <exclude></exclude>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void SimplifyNot(IlrOrExpression expr)
    {
      expr.tests.Add(this);
    }

    /// <exclude></exclude>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override Token GetBeginToken()
    {
      return variable.GetBeginToken();
    }

    /// <exclude></exclude>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override Token GetEndToken()
    {
      return expression.GetEndToken();
    }

    /// <exclude></exclude>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override IlrTest Explore(IlrRuleExplorer explorer)
    {
      IlrRulesetParser parser = explorer.parser;
      // An expression that cannot be evaluated stops the binding: its own errors are inserted and
      // no variable is created.
      IlrValue value = expression.GetValue(explorer);
      if (value == null)
      {
        expression.InsertErrors(parser);
        return null;
      }
      string image = variable.nameToken.image;
      // A name that is already bound is reported with messages.Variable.1, so a second binding of
      // the same name is rejected and the first one is kept.
      IlrVariable old = explorer.GetBinding(image, true);
      if (old != null)
      {
        string msg = IlrMessages.Format("messages.Variable.1", image);
        parser.reporter.InsertError(variable.GetError(parser, msg));
        return null;
      }
      // The variable is built from the name and the evaluated value, and its declared zone spans
      // from the variable to the end of the expression.
      IlrVariable var = new IlrVariable(image, value);
      parser.DeclareBinding(var, variable.GetBeginToken(), expression.GetEndToken());
      explorer.AddLhsBinding(var);
      return null;
    }

    /// <exclude></exclude>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override bool HasError()
    {
      return ((variable != null) && (variable.GetErrorCount() > 0)) || ((expression != null) && (expression.GetErrorCount() > 0));
    }
  }
}
