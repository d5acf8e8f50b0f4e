/*
 * Models the catch part of a try/catch action block together with its exception parameter.
 * GetValue resolves the parameter's type and requires it to be assignable to System.Exception as
 * mapped by the parser's reflect. It then creates a variable named after the parameter and binds
 * it for use inside the block. Explore and BuildSupport produce nothing for the catch block
 * itself, so its variable is set up only through GetValue.
 */
using System.ComponentModel;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util.Prefs;

namespace ILOG.CoreRuleEngine.Parser
{
  /// <summary>
  /// A Catch block expression. It is associated to a Try/Catch block.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class IlrCatchBlockExpression : IlrActionBlockExpression
  {
    /// <summary>
    /// Declared exception parameter; its type gives the caught class and its end token gives the
    /// variable name.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IlrFunctionArgExpression exceptionDeclaration;

    /// <exclude></exclude>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IlrCatchBlockExpression(Token keyword
                                      , Token obrace
                                      , Token cbrace
                                      , Token semiColon
                                      , System.Collections.ArrayList actions
                                      , IlrFunctionArgExpression arg
                                      ) : base (keyword
                                                  , obrace
                                                  , cbrace
                                                  , semiColon
                                                  , actions
                                                  )
    {
      this.exceptionDeclaration = arg;
    }

    /// <exclude></exclude>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IlrReflectClass GetExceptionClass(IlrRulesetParser parser
                                                )
    {
      if (exceptionDeclaration != null) {
        return exceptionDeclaration.GetType(parser);
      }
      return null;
    }

    /// <exclude></exclude>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IlrValue GetValue(IlrRuleExplorer explorer
                                )
    {
      IlrVariable result = null;
      IlrRulesetParser parser = explorer.parser;
      IlrReflectClass exceptionClass = GetExceptionClass(parser);
      IlrReflect refl = parser.reflect;
      // The declared class must be assignable to this mapped root, so a parameter typed with a
      // non-exception class is rejected with messages.Expr.31.
      IlrReflectClass exceptionRoot = refl.MapClass(typeof(System.Exception));
      // An unresolved type is reported with messages.Names.51 and the type name, and the method
      // then returns null.
      if (exceptionClass == null) {
        string typeName = exceptionDeclaration.type.GetName();
        string msg = IlrMessages.Format("messages.Names.51",typeName);
        exceptionDeclaration.MakeError(parser,msg);
        exceptionDeclaration.InsertErrors(parser);
      }
      else
        if (!(exceptionRoot.IsAssignableFrom(exceptionClass))) {
        string msg = IlrMessages.GetMessage("messages.Expr.31");
        exceptionDeclaration.MakeError(parser,msg);
        exceptionDeclaration.InsertErrors(parser);
      }
      else {
        // The declaration's last token supplies the variable name.
        Token name = exceptionDeclaration.GetEndToken();
        string image = name.image;
        result = new IlrVariable(image,exceptionClass);
        explorer.AddBinding(result);
        // The binding is always added to the explorer, but it is declared to the parser only when
        // the block has an opening brace.
        if (obrace != null) {
          parser.DeclareBinding(result,name);
        }
      }
      return result;
    }

    /// <exclude></exclude>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override IlrStatement Explore(IlrRuleExplorer explorer
                                            )
    {
      return null;
    }

    /// <exclude></exclude>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override void BuildSupport(IlrRulesetParser parser
                                         , IlrBlockSourceSupport support)
    {
    }
  }
}
