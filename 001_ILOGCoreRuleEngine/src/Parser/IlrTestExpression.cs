/*
 * Contract for test expressions. Simplify adds a test's simplified form to the given AND or OR
 * expression, SimplifyNot adds its negated form, and Explore turns the test into an engine test or
 * null when it fails.
 */
using System.ComponentModel;
using ILOG.CoreRuleEngine.Factory;

namespace ILOG.CoreRuleEngine.Parser {
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrTestExpression : IlrParsingElement {
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal abstract void Simplify(IlrAndExpression expr);
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal abstract void Simplify(IlrOrExpression expr);
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal abstract void SimplifyNot(IlrAndExpression expr);
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal abstract void SimplifyNot(IlrOrExpression expr);
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal abstract IlrTest Explore(IlrRuleExplorer explorer);
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal abstract bool HasError();
	}
}
