/*
 * Defines the base of condition terms, each of which is explored into a runtime IlrCondition, and
 * the base for class conditions that match objects of a given type. A class condition's Explore
 * resolves the type and applies platform checks on .NET. It then hands the resolved class to the
 * subclass overload. Subclasses can call ExploreEnumerator to attach a from or in source to the
 * condition, and ExploreTests to explore the selector tests and add each resulting test to the
 * explorer.
 */
using System.ComponentModel;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util.Prefs;

namespace ILOG.CoreRuleEngine.Parser
{
  /// <summary>
  /// Root class of expression objects representing condition terms. <para><b>Warning</b>:
  /// only <see cref="T:ILOG.CoreRuleEngine.Data.IlrSourceZone"></see> and <see cref="T:ILOG.CoreRuleEngine.Parser.IlrParserExpression"></see> are
  /// supported on these objects. <tt>IlrStaticParser</tt> users only see these objects.</para> 
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public abstract class IlrConditionExpression
  {

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal abstract IlrCondition Explore(IlrRuleExplorer explorer
                                            );

    /// <exclude></exclude>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IlrConditionExpression()
    {
    }
  }

  /// <exclude></exclude>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public abstract class IlrClassExpression : IlrConditionExpression
  {
    /// <summary>
    /// Type of the matched objects; it is resolved to a class at the start of Explore.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IlrTypeExpression type;
    /// <summary>
    /// Tests that filter the matched objects; it is null when the condition has none, and
    /// ExploreTests then does nothing.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IlrAndExpression selector;
    /// <summary>
    /// Token whose image selects the kind of source clause; ExploreEnumerator compares it with from
    /// and in.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Token enumeratorClause;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IlrExpression enumerator;
    /// <summary>
    /// When set, the enumerator value is checked against the event types before it is attached.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Token eventKeyword;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Token opar, cpar;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal abstract IlrCondition Explore(IlrRuleExplorer explorer
                                            , IlrReflectClass clazz
                                            );

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IlrClassExpression(IlrTypeExpression type, IlrAndExpression selector)
    {
      this.type = type;
      this.selector = selector;
    }

    /// <exclude></exclude>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override IlrCondition Explore(IlrRuleExplorer explorer
                                            )
    {
      IlrRulesetParser parser = explorer.parser;
      IlrReflectClass clazz = type.GetClass(parser);
      if (clazz == null)
      {
        parser.reporter.InsertError(type.error);
        return null;
      }
      // The primitive and generic checks below apply only when the reflect targets the .NET
      // platform.
      if (((ILOG.CoreRuleEngine.Bom.IlrObjectModel_Constants.Platform) parser.reflect.GetPlatform() == ILOG.CoreRuleEngine.Bom.IlrObjectModel_Constants.Platform.DOTNET))
      {
        if (clazz.IsPrimitive())
        {
          string className = "'" + clazz.GetFullyQualifiedName() + "'";
          string msg = IlrMessages.Format("messages.Names.52",className);
          parser.reporter.InsertError(type.GetError(parser,msg));
          return null;
        }
        IlrReflect reflect = parser.reflect;
        // Outside a business object model, a generic class is accepted only when an enumerator
        // supplies the objects; otherwise messages.Lang.53 is reported with the quoted class name.
        if ((reflect.GetKind() != ILOG.CoreRuleEngine.Bom.IlrObjectModel_Constants.Kind.BUSINESS) && (clazz.GetGenericInfo() != null) && (enumerator == null))
        {
          string className = "'" + clazz.GetFullyQualifiedName() + "'";
          string reason = IlrMessages.Format("messages.Lang.53",className);
          parser.reporter.InsertError(type.GetError(parser,reason));
          return null;
        }
      }

      return Explore(explorer,clazz);
    }

    /// <exclude></exclude>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void ExploreEnumerator(IlrRuleExplorer explorer, IlrClassCondition cond)
    {
      if (enumerator == null)
      {
        return;
      }
      IlrRulesetParser parser = explorer.parser;
      IlrValue value = enumerator.GetValue(explorer);
      if (value == null)
      {
        enumerator.InsertErrors(parser);
        return;
      }
      // The event checks use the reflect of the condition's class scope, and the value's own type
      // is what gets checked.
      IlrReflectClass scope = cond.GetReflectClassScope();
      string image = enumeratorClause.image;
      IlrReflectClass type = value.GetReflectType();
      if (eventKeyword != null)
      {
        IlrReflect refl = scope.GetReflect();
        // from clause
        if (image.Equals("from") && (!(refl.ImplementsIlrEvent(type))))
        {
          string msg = IlrMessages.GetMessage("messages.Enumerator.1");
          parser.reporter.InsertError(enumerator.GetError(parser,msg));
          return;
        }
        // in clause
        else
          if (image.Equals("in"))
        {
          // An in source must be assignable to an array of the event class; if it is not,
          // messages.Enumerator.2 is reported and nothing is attached.
          IlrReflectClass eventClass = refl.IlrEventClass();
          IlrReflectClass rclass = eventClass.GetReflectArrayClass();
          if (!rclass.IsAssignableFrom(type))
          {
            string msg = IlrMessages.GetMessage("messages.Enumerator.2");
            parser.reporter.InsertError(enumerator.GetError(parser,msg));
            return;
          }
        }
      }
      // SetEnumerator is given the clause name and the value. If it leaves no enumerator, the pair
      // is rejected and messages.Typing.51 naming the clause is reported.
      cond.SetEnumerator(image,value);
      if (cond.GetEnumerator() == null)
      {
        string op = image;
        string reason = IlrMessages.Format("messages.Typing.51",op);
        parser.reporter.InsertError(enumerator.GetError(parser,reason));
      }
    }

    /// <exclude></exclude>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void ExploreTests(IlrRuleExplorer explorer)
    {
      if (selector == null)
      {
        return;
      }
      // Simplify runs first so that tests holds the flattened entries. The test overloads shown
      // add themselves, or a false-test wrapper, to this list.
      selector.Simplify();
      int n = selector.tests.Count;
      for (int i = 0; i < n; i++)
      {
        IlrTestExpression exp = (IlrTestExpression)selector.tests[i];
        // A test that fails to explore gives null and is skipped, so the remaining tests are still
        // added.
        IlrTest test = exp.Explore(explorer);
        if (test != null)
          explorer.AddTest(test);
      }
    }
  }
}
