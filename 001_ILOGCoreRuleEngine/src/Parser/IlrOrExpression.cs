/*
 * Represents a disjunction of tests and rewrites it while simplifying. Simplify flattens nested
 * disjunctions into an enclosing one, and SimplifyNot applies De Morgan's law by wrapping each
 * operand in a false-test. Explore turns the explored operands into one n-ary test with its source
 * zone.
 */
#pragma warning disable 1591

namespace ILOG.CoreRuleEngine.Parser
{
	
	using IlrTest = ILOG.CoreRuleEngine.Factory.IlrTest;
	using IlrNaryTest = ILOG.CoreRuleEngine.Factory.IlrNaryTest;
	using System.ComponentModel;
	
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrOrExpression:IlrNaryTestExpression
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrOrExpression()
		{
		}


        /// <summary>
        /// A single-operand disjunction dissolves into the enclosing conjunction. Otherwise the
        /// operands are simplified into a fresh disjunction, which is added to the conjunction as
        /// one test.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void Simplify(IlrAndExpression expr)
        {
            if (tests.Count == 1)
            {
                IlrTestExpression test = (IlrTestExpression)tests[(0)];
                test.Simplify(expr);
                return ;
            }
            IlrOrExpression result = new IlrOrExpression();
            for (int i = 0; i < tests.Count; i++)
            {
                IlrTestExpression test = (IlrTestExpression)tests[(i)];
                test.Simplify(result);
            }

            expr.tests.Add(result);
        }

        /// <summary>
        /// Inside another disjunction, the operands are added directly, flattening (a or (b or c))
        /// into (a or b or c).
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void Simplify(IlrOrExpression expr)
        {
            for (int i = 0; i < tests.Count; i++)
            {
                IlrTestExpression test = (IlrTestExpression)tests[(i)];
                test.Simplify(expr);
            }
        }
		
		/// <summary>
		/// not(a or b) inside a conjunction becomes not a and not b, with each negation simplified
		/// straight into the conjunction.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void  SimplifyNot(IlrAndExpression expr)
		{
			for (int i = 0; i < tests.Count; i++)
			{
				IlrTestExpression test = (IlrTestExpression) tests[(i)];
				
				IlrFalseTestExpression e = new IlrFalseTestExpression(test);
				e.Simplify(expr);
			}
		}

        /// <summary>
        /// Inside a disjunction, the negated operands are grouped into one conjunction, and a
        /// conjunction left with a single test is unwrapped.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SimplifyNot(IlrOrExpression expr)
        {
            IlrAndExpression result = new IlrAndExpression();
            for (int i = 0; i < tests.Count; i++)
            {
                IlrTestExpression test = (IlrTestExpression)tests[(i)];

                IlrFalseTestExpression e = new IlrFalseTestExpression(test);
                e.Simplify(result);
            }

            if (result.tests.Count > 1)
            {
                expr.tests.Add(result);
            }
            else expr.tests.Add(result.tests[0]);
        }

        
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override IlrTest Explore(IlrRuleExplorer explorer)
		{
			// A null from operand exploration aborts building the test.
			IlrTest[] tst = ExploreTestOperands(explorer);
			if (tst == null)
			{
				return null;
			}

            IlrTest result = new IlrNaryTest(1, tst);
			SetSourceZone(explorer, result);
			return result;
		}
	}
}
#pragma warning restore 1591
