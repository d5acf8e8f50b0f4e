/*
 * Base for AND/OR-style tests that keep their operands in an ordered list. The source span runs
 * from the first operand's begin token to the last operand's end token, so the list must be
 * non-empty when tokens are asked for. Exploration converts every operand and fails as a whole if
 * any one fails.
 */
using System.Collections;
using System.ComponentModel;

using ILOG.CoreRuleEngine.Factory;

namespace ILOG.CoreRuleEngine.Parser {
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrNaryTestExpression : IlrTestExpression {
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal System.Collections.ArrayList tests;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal abstract override IlrTest Explore(IlrRuleExplorer explorer);
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrNaryTestExpression() {
			tests = new System.Collections.ArrayList(5);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override Token GetBeginToken() {
			return ((IlrTestExpression) tests[0]).GetBeginToken();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override Token GetEndToken() {
			return ((IlrTestExpression) tests[tests.Count - 1]).GetEndToken();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrTest[] ExploreTestOperands(IlrRuleExplorer explorer) {
			int testCount = tests.Count;
			IlrTest[] rtests = new IlrTest[testCount];
			bool isValid = true;
			IlrTestExpression t;
			// The loop does not stop at a failed operand, so each operand is explored and its
			// errors are produced.
			for (int i = 0; i < testCount; i++) {
				t = (IlrTestExpression) tests[i];
				rtests[i] = t.Explore(explorer);
				if (rtests[i] == null) {
					isValid = false;
				}
			}
			return isValid ? rtests : null;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override bool HasError() {
			bool result = false;
			int testCount = tests.Count;
			// Stops at the first operand reporting an error; the result is the same, only later
			// operands are not visited.
			for (int i = 0; i < testCount; i++) {
				IlrTestExpression t = (IlrTestExpression) tests[i];
				if (t.HasError()) {
					result = true;
					break;
				}
			}
			return result;
		}
	}
}
