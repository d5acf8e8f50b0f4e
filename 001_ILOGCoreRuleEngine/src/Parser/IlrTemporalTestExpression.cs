/*
 * Covers tests on when events occur. The abstract base enters And and Or test lists as itself, or
 * wrapped in IlrFalseTestExpression when negated, and leaves Explore to subclasses. The binary
 * form compares two event expressions with after or before, optionally within an interval. Missing
 * interval bounds default to the factory's NULL value, and the result is an IlrAfterTest or an
 * IlrBeforeTest. Its source span runs from the first event to the second.
 */
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util;
using ILOG.CoreRuleEngine.Util.Prefs;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Parser
{
  /// <summary>
  /// Root class of expression objects representing temporal tests. <para>Temporal tests
  /// specify constraints on the date of occurrence of events.</para> <para><b>Warning</b>:
  /// only <see cref="T:ILOG.CoreRuleEngine.Data.IlrSourceZone"></see> and <see cref="T:ILOG.CoreRuleEngine.Parser.IlrParserExpression"></see> are
  /// supported on these objects. <tt>IlrStaticParser</tt> users only see these objects.</para> 
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public abstract class IlrTemporalTestExpression : IlrTestExpression
  {	
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal abstract override IlrTest Explore(IlrRuleExplorer explorer);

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
      expr.tests.Add(new IlrFalseTestExpression(this));
    }

    /// <exclude></exclude>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void SimplifyNot(IlrOrExpression expr
                                       )
    {
      expr.tests.Add(new IlrFalseTestExpression(this));
    }
  }

  /// <exclude></exclude>
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal class IlrBinaryTemporalTestExpression : IlrTemporalTestExpression
  {
    /// <summary>
    /// Interned so that a reference comparison with the interned operator image picks the kind of
    /// test.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static readonly string AFTER = System.String.Intern("after");
    [EditorBrowsable(EditorBrowsableState.Never)]
    private static readonly string BEFORE = System.String.Intern("before");

    /// <summary>
    /// Operator token; its image selects the test, and its position is where typing errors are
    /// placed.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Token operat;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IlrExpression event1;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IlrExpression event2;
    /// <summary>
    /// Optional time window; when it is null, the two-argument test constructors are used.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IlrTimeInterval interval;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IlrBinaryTemporalTestExpression(Token operat,
                                              IlrExpression event1,
                                              IlrExpression event2,
                                              IlrTimeInterval interval
                                              )
    {
      this.operat = operat;
      this.event1 = event1;
      this.event2 = event2;
      this.interval = interval;
    }

    /// <exclude></exclude>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override Token GetBeginToken()
    {
      return event1.GetBeginToken();
    }

    /// <exclude></exclude>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override Token GetEndToken()
    {
      return event2.GetEndToken();
    }

    /// <exclude></exclude>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override IlrTest Explore(IlrRuleExplorer explorer)
    {
      IlrRulesetParser parser = explorer.parser;
      // Both operands are evaluated and checked before any early return, so errors in either one
      // are reported in a single pass.
      IlrValue param1 = event1.GetValue(explorer);
      if (param1 == null) {
        event1.InsertErrors(parser);
      }
      // Each operand that evaluates must be an event; otherwise messages.Typing.42 naming the
      // operator is reported at the operator token.
      if ((param1 != null) && (!param1.IsEvent())) {
        string op = System.String.Intern(operat.image);
        string reason = IlrMessages.Format("messages.Typing.42",op);
        IlrSourceZone p = parser.MakeSourceZone(operat);
        IlrSourceSupport p0 = parser.support;
        IlrParserError p1 = new IlrParserError(p,reason,p0,parser.currentDefinition);
        p1.errorPlace = parser.currentParsedSection;
        parser.reporter.InsertError(p1);
      }
      IlrValue param2 = event2.GetValue(explorer);
      if (param2 == null) {
        event2.InsertErrors(parser);
      }
      if ((param2 != null) && (!param2.IsEvent())) {
        string op = System.String.Intern(operat.image);
        string reason = IlrMessages.Format("messages.Typing.42",op);
        IlrSourceZone p = parser.MakeSourceZone(operat);
        IlrSourceSupport p0 = parser.support;
        IlrParserError p1 = new IlrParserError(p,reason,p0,parser.currentDefinition);
        p1.errorPlace = parser.currentParsedSection;
        parser.reporter.InsertError(p1);
      }
      IlrValue param3 = null;
      IlrValue param4 = null;
      if (interval != null) {
        if (interval.lowerBound != null) {
          param3 = interval.lowerBound.GetValue(explorer);
          if (param3 == null) {
            interval.lowerBound.InsertErrors(parser);
          }
        } else {
          // A missing lower bound becomes the factory's NULL value so that the four-argument
          // constructor still receives a value. For example, an interval with only an upper bound
          // passes NULL and the upper value.
          param3 = parser.reflect.factory.NULL;
        }
        if (interval.upperBound != null) {
          param4 = interval.upperBound.GetValue(explorer);
          if (param4 == null) {
            interval.upperBound.InsertErrors(parser);
          }
        } else {
          param4 = parser.reflect.factory.NULL;
        }
      }
      // Exploring ends with null if any operand, or any bound of a present interval, failed to
      // evaluate; their errors have already been inserted above.
      if (((param1 == null) || (param2 == null)) || ((interval != null) && ((param3 == null) || (param4 == null)))) {
        return null;
      }
      string operator_ = System.String.Intern(operat.image);
      IlrTest resultTest = null;
      // An operator other than after or before leaves resultTest null, so null is returned without
      // a source zone.
      if (operator_ == AFTER) {
        if (interval != null) {
          resultTest = new IlrAfterTest(param1,param2,param3,param4);
        } else {
          resultTest = new IlrAfterTest(param1,param2);
        }
      } else if (operator_ == BEFORE) {
        if (interval != null) {
          resultTest = new IlrBeforeTest(param1,param2,param3,param4);
        } else {
          resultTest = new IlrBeforeTest(param1,param2);
        }
      }
      if (resultTest != null) {
        SetSourceZone(explorer,resultTest);
      }
      return resultTest;
    }

    /// <exclude></exclude>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override bool HasError()
    {
      // A null event operand counts as error-free.
      return ((event1 != null) && (event1.GetErrorCount() > 0)) || ((event2 != null) && (event2.GetErrorCount() > 0));
    }
  }
}
