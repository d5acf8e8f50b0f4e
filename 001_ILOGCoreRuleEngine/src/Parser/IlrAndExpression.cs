/*
 * Represents a conjunction of test expressions and rewrites it into a flatter form before it
 * becomes an engine test. Simplification works by double dispatch: each child is handed a target
 * AND or OR expression and adds its own simplified form to that target's tests list. Explore then
 * turns the operands that remain into one n-ary test.
 */
using System.Collections;
using System.ComponentModel;

using ILOG.CoreRuleEngine.Factory;

namespace ILOG.CoreRuleEngine.Parser {
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrAndExpression : IlrNaryTestExpression {
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrAndExpression() {
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void Simplify() {
			// A fresh list is swapped in before the loop, so the children append their simplified
			// forms to the new list while the old one is read; without the swap they would land
			// after the originals in the same list.
			System.Collections.ArrayList tests0 = tests;
			tests = new System.Collections.ArrayList(5);
			IlrTestExpression t;
			{
				int size = tests0.Count;
				
				for (int i = 0; i < size; i++)
				{
					t = (IlrTestExpression) tests0[i];
					t.Simplify(this);
				}
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void Simplify(IlrAndExpression expr) {
			IlrTestExpression t;
			{
				
				for (int i = 0; i < tests.Count; i++)
				{
					t = (IlrTestExpression) tests[i];
					t.Simplify(expr);
				}
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void Simplify(IlrOrExpression expr) {
			IlrTestExpression t;
			// A one-operand AND is dropped, and its single child is simplified directly into the
			// OR.
			if (tests.Count == 1) {
				t = (IlrTestExpression) tests[0];
				t.Simplify(expr);
				return ;
			}
			// With more operands, the children are grouped under a new AND so the conjunction
			// stays a single operand of the OR.
			IlrAndExpression e = new IlrAndExpression();
			for (int i = 0; i < tests.Count; i++) {
				t = (IlrTestExpression) tests[i];
				t.Simplify(e);
			}
			expr.tests.Add(e);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SimplifyNot(IlrAndExpression expr) {
			IlrAndExpression e = new IlrAndExpression();
			IlrTestExpression t;
			int size = tests.Count;
			for (int i = 0; i < size; i++) {
				t = (IlrTestExpression) tests[i];
				t.Simplify(e);
			}
			// A single surviving operand is negated directly instead of through a one-element AND.
			if (e.tests.Count == 1) {
				t = (IlrTestExpression) e.tests[0];
				expr.tests.Add(new IlrFalseTestExpression(t));
			}
			else {
				expr.tests.Add(new IlrFalseTestExpression(e));
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SimplifyNot(IlrOrExpression expr) {
			IlrAndExpression e = new IlrAndExpression();
			IlrTestExpression t;
			int size = tests.Count;
			for (int i = 0; i < size; i++) {
				t = (IlrTestExpression) tests[i];
				t.Simplify(e);
			}
			if (e.tests.Count == 1) {
				t = (IlrTestExpression) e.tests[0];
				expr.tests.Add(new IlrFalseTestExpression(t));
			}
			else {
				expr.tests.Add(new IlrFalseTestExpression(e));
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override IlrTest Explore(IlrRuleExplorer explorer) {
			IlrTest[] rtests = ExploreTestOperands(explorer);
			// Null as soon as any operand failed to explore, so no partial test is built.
			if (rtests == null) {
				return null;
			}
			IlrTest result = new IlrNaryTest(0, rtests);
			SetSourceZone(explorer, result);
			return result;
		}
	}
}
