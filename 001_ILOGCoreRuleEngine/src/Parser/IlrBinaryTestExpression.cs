/*
 * Serves as the shared base for two-operand tests in a parsed rule condition. It holds the two
 * operand expressions and adds itself to the test lists of And and Or expressions during
 * simplification. In a negated context it is added wrapped in IlrFalseTestExpression instead. Its
 * source span runs from the first operand's start to the second operand's end. Subclasses supply
 * Explore, which turns the expression into a runtime test, and can call ReportIncompatibleValues
 * when the two operands cannot be combined.
 */
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util.Prefs;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Parser
{
  /// <summary>
  /// Root class of expression objects representing binary tests. <para><b>Warning</b>:
  /// only <see cref="T:ILOG.CoreRuleEngine.Data.IlrSourceZone"></see> and <see cref="T:ILOG.CoreRuleEngine.Parser.IlrParserExpression"></see> are
  /// supported on these objects. <tt>IlrStaticParser</tt> users only see these objects.</para> 
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public abstract class IlrBinaryTestExpression : IlrTestExpression
  {
    /// <summary>
    /// Left operand; its begin token opens the source zone of the whole test.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IlrExpression value1;
    /// <summary>
    /// Right operand; its end token closes the source zone of the whole test.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IlrExpression value2;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal abstract override IlrTest Explore(IlrRuleExplorer explorer);

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IlrBinaryTestExpression(IlrExpression e1, IlrExpression e2)
    {
      value1 = e1;
      value2 = e2;
    }

    /// <exclude></exclude>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void Simplify(IlrAndExpression expr
                                    )
    {
      expr.tests.Add(this);
    }

    /// <exclude></exclude>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void Simplify(IlrOrExpression expr
                                    )
    {
      expr.tests.Add(this);
    }

    /// <exclude></exclude>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void SimplifyNot(IlrAndExpression expr
                                       )
    {
      // In a negated context the test keeps its own form, and the negation is carried by the
      // IlrFalseTestExpression wrapper around it.
      expr.tests.Add(new IlrFalseTestExpression(this));
    }

    /// <exclude></exclude>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void SimplifyNot(IlrOrExpression expr
                                       )
    {
      expr.tests.Add(new IlrFalseTestExpression(this));
    }

    /// <exclude></exclude>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override Token GetBeginToken()
    {
      return value1.GetBeginToken();
    }

    /// <exclude></exclude>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override Token GetEndToken()
    {
      return value2.GetEndToken();
    }

    /// <exclude></exclude>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void ReportIncompatibleValues(IlrRulesetParser parser)
    {
      // The error zone spans both operands, from value1's first token to value2's last, and is
      // tagged with the current definition and the section being parsed before the reporter stores
      // it.
      IlrSourceZone p = parser.MakeSourceZone(value1.GetBeginToken(),value2.GetEndToken());
      string message = IlrMessages.GetMessage("messages.Expr.21");
      IlrSourceSupport p0 = parser.support;
      IlrParserError p1 = new IlrParserError(p,message,p0,parser.currentDefinition);
      p1.errorPlace = parser.currentParsedSection;
      parser.reporter.InsertError(p1);
    }

    /// <exclude></exclude>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override bool HasError()
    {
      // A missing operand counts as error-free, so the test reports an error only when an operand
      // exists and carries errors.
      return ((value1 != null) && (value1.GetErrorCount() > 0)) || ((value2 != null) && (value2.GetErrorCount() > 0));
    }
  }
}
