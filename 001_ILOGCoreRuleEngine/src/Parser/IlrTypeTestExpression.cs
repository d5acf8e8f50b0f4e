/*
 * Types and builds an instanceof test that checks whether a value belongs to a named type. Explore
 * evaluates the value expression and resolves the type expression, reporting the errors of both
 * before giving up, so one pass shows errors on either side. When both resolve, the type must
 * report itself as a possible instance of the value's static type. Otherwise Expr.12 is reported
 * over the span from the value's first token to the type's last token. The result is an
 * IlrInstanceOfTest pairing the value with an IlrClassTypeValue for the type, and the Simplify
 * overloads add it to and/or lists, negated through IlrFalseTestExpression in the SimplifyNot
 * overloads.
 */
using System;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util;
using ILOG.CoreRuleEngine.Util.Prefs;
using Debug = System.Diagnostics.Debug;
namespace ILOG.CoreRuleEngine.Parser
{
    /// <summary>
    /// Expression of the form A instanceof B.
    /// 
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrTypeTestExpression : IlrTestExpression
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrExpression value_ren;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrTypeExpression type;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrTypeTestExpression(IlrExpression value_ren, IlrTypeExpression type)
        {
            this.value_ren = value_ren;
            this.type = type;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void Simplify(IlrAndExpression expr)
        {
            expr.tests.Add(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void Simplify(IlrOrExpression expr)
        {
            expr.tests.Add(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SimplifyNot(IlrAndExpression expr)
        {
            expr.tests.Add(new IlrFalseTestExpression(this));
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SimplifyNot(IlrOrExpression expr)
        {
            expr.tests.Add(new IlrFalseTestExpression(this));
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override Token GetBeginToken()
        {
            return value_ren.GetBeginToken();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override Token GetEndToken()
        {
            return type.GetEndToken();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override IlrTest Explore(IlrRuleExplorer explorer)
        {
            IlrRulesetParser parser = explorer.parser;
            IlrErrorReporter reporter = parser.reporter;
            IlrValue value_ren = this.value_ren.GetValue(explorer);
            // Both sides are resolved before either null check so that each can report its own
            // error in the same pass.
            IlrReflectClass typeClass = type.GetClass(parser);
            if (value_ren == null)
            {
                this.value_ren.InsertErrors(parser);
            }
            if (typeClass == null)
            {
                reporter.InsertError(type.error);
            }
            if (value_ren == null || typeClass == null)
            {
                return null;
            }
            IlrReflectClass cl = value_ren.GetReflectType();
            // The target type is asked with the value's reflect type; when it answers false, the
            // test is rejected with Expr.12 and no test is built.
            if (!typeClass.IsPossibleInstanceOf(cl))
            {
                String msg = IlrMessages.GetMessage("messages.Expr.12");
                Token begin = this.value_ren.GetBeginToken();
                Token end = type.GetEndToken();
                IlrSourceZone zone = parser.MakeSourceZone(begin, end);
                reporter.InsertError(new IlrParserError(zone, msg, parser.support));
                return null;
            }
            IlrClassTypeValue typeval = new IlrClassTypeValue(typeClass);
            IlrTest @out = new IlrInstanceOfTest(value_ren, typeval);
            SetSourceZone(explorer, @out);
            return @out;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
            internal override bool HasError()
        {
            // Because && binds tighter than ||, this is true when the value expression has counted
            // errors or when the type expression holds a stored error; null parts count as having
            // no error.
            return value_ren != null && value_ren.GetErrorCount() > 0 || type != null && type.error != null;
        }
    }
}
