/*
 * Checks a binary predicate test, written as a predicate token between two operands, and turns it
 * into a boolean method call. The call is made on the first operand, with the predicate token's
 * image as the method name and the second operand as the only argument. Both operands are resolved
 * first, and errors are inserted for each one that fails. The call is then rejected if no method
 * is found, if its type is not boolean, or if the parser's equals-check flag is set and the
 * argument check fails. A call that passes is wrapped in a unary test that carries this
 * expression's source zone.
 */
using System;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Bom.Util;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util.Prefs;
using ILOG.J2CsMapping.Util;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Parser
{
	
	using IlrFormat = ILOG.CoreRuleEngine.Bom.Util.IlrFormat;
	
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class IlrPredicateExpression:IlrBinaryTestExpression
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal Token predicateToken;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrPredicateExpression(Token t, IlrExpression arg1, IlrExpression arg2):base(arg1, arg2)
		{
			predicateToken = t;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override IlrTest Explore(IlrRuleExplorer explorer)
		{
			IlrRulesetParser parser = explorer.parser;
			IlrSourceSupport support = parser.support;
			IlrErrorReporter reporter = parser.reporter;
			Token t = this.predicateToken;
			System.String pname = t.image;
			// Both operands are evaluated before any early return, so errors are inserted for each
			// operand that fails, not only the first.
			IlrValue val1 = value1.GetValue(explorer);
			if (val1 == null)
				value1.InsertErrors(parser);
			IlrValue val2 = value2.GetValue(explorer);
			if (val2 == null)
				value2.InsertErrors(parser);
			if (val1 == null || val2 == null)
				return null;
			// For example, "a p b" becomes the call a.p(b), with a one-element argument array.
			IlrValue[] largs = new IlrValue[] {val2};
			IlrMethodInvocation invoc = new IlrMethodInvocation(val1, pname, largs);
			// Each failing branch builds an error at the predicate token, tagged with the current
			// definition and parsed section, and returns null.
			if (invoc.GetReflectMethod() == null)
			{
				System.String message = IlrMessages.Format("messages.Names.73", new System.Object[]{t});
				IlrSourceZone place = parser.MakeSourceZone(t);
				IlrParserError perr = new IlrParserError(place, message, support, parser.currentDefinition);
				perr.errorPlace = parser.currentParsedSection;
				reporter.InsertError(perr);
				return null;
			}
			else if (invoc.GetReflectType() != parser.reflect.BooleanType())
			{
				System.String message = IlrMessages.Format("messages.Typing.11", new System.Object[]{invoc.GetReflectMethod()});
				IlrSourceZone place = parser.MakeSourceZone(t);
				IlrParserError perr = new IlrParserError(place, message, support, parser.currentDefinition);
				perr.errorPlace = parser.currentParsedSection;
				reporter.InsertError(perr);
				return null;
			}
			else if (parser.GetCheckEqualsMethodFlag() && !invoc.CheckEqualsArgument())
			{
				System.String message = IlrMessages.Format("messages.Expr.23", new System.Object[]{val1.GetReflectType().GetFullyQualifiedName()});
				IlrSourceZone place = parser.MakeSourceZone(t);
				IlrParserError perr = new IlrParserError(place, message, support, parser.currentDefinition);
				perr.errorPlace = parser.currentParsedSection;
				reporter.InsertError(perr);
				return null;
			}
			// The test is the invocation itself, which has already been checked to be boolean.
			IlrTest result_ren = new IlrUnaryTest(invoc);
			this.SetSourceZone(explorer, result_ren);
			return result_ren;
		}
	}
}
