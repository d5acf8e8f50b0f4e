using System.Text;
using ILOG.CoreRuleEngine.Bom;

namespace ILOG.CoreRuleEngine.Inset 
{
	/// <summary> 
    /// Tracer of IlrExecTest  
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrExecTestTracer : IlrExecValueTracer, IlrExecTestExplorer 
	{
		/// <summary> 
        /// Returns the string representation of a test 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public string TestDescription(IlrExecTest test)
		{
			return (System.String) test.Explore(this);
		}
		
		/// <summary> 
        /// Returns the string representation of the tests with a separator 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public string TestsDescription(IlrExecTest[] tests, System.String separator)
		{
			// An empty array returns "<no test>" rather than an empty string, so a missing
			// condition stays visible.
			int n = tests.Length;
			if (n == 0)
			{
				return "<no test>";
			}
			System.String s = TestDescription(tests[0]);
			// A single test is returned without parentheses. Two or more tests are wrapped, for
			// example "(a && b)", which keeps nested And/Or groups unambiguous.
			if (n == 1)
			{
				return s;
			}
			else
			{
				StringBuilder buffer = new StringBuilder("(");
				buffer.Append(s);
				for (int i = 1; i < n; i ++)
				{
					buffer.Append(separator);
					buffer.Append(TestDescription(tests[i]));
				}
				buffer.Append(")");
				return buffer.ToString();
			}
		}
		
		/// <summary> 
		/// /// Returns the string representation of a true test
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreTest(IlrExecTrueTest test)
		{
			return ValueDescription(test.value_ren);
		}
		
		/// <summary> 
		/// /// Returns the string representation of a binary test
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreTest(IlrExecBinaryTest test)
		{
			// The table is indexed by kind - 2. Kinds 2 to 7 map in order to ==, !=, >, >=, <, <=,
			// so kind 4 prints ">". Other kinds print an "unknown" text.
			System.String[] relationalOperator = new System.String[]{"==", "!=", ">", ">=", "<", "<="};
			int kind = test.tester.GetKind();
			if (2 <= kind && kind <= 7)
			{
				StringBuilder buf = new StringBuilder();
				buf.Append(ValueDescription(test.first));
				buf.Append(' ');
				buf.Append(relationalOperator[kind - 2]);
				buf.Append(' ');
				buf.Append(ValueDescription(test.second));
				return buf.ToString();
			}
			else
			{
				return 
					"<unknown binary test (kind=" + kind + ") applied to " + 
                    ValueDescription(test.first) + " and " + 
                    ValueDescription(test.second) + ">";
			}
		}
		
		/// <summary> 
		/// /// Returns the string representation of an instanceOf test
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreTest(IlrExecInstanceOfTest test)
		{
			return ValueDescription(test.value_ren) + " instanceof " + ((IlrModelElement) test.clazz).GetFullyQualifiedName();
		}
		
		/// <summary> 
		/// /// Returns the string representation of an unary temporal test
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreTest(IlrExecUnaryTemporalTest test)
		{
			System.Text.StringBuilder buf = new System.Text.StringBuilder();
			// The cast assumes eventTime is a method call on the event, and the event is its
			// receiver. Any other value type throws an InvalidCastException.
			IlrExecValue event_Renamed = ((IlrExecMethodValue) test.eventTime).objectValue;
			buf.Append(ValueDescription(event_Renamed));
			buf.Append(" occursin[");
			buf.Append(ValueDescription(test.lowerBound));
			buf.Append(',');
			buf.Append(ValueDescription(test.upperBound));
			buf.Append(']');
			return buf.ToString();
		}
		
		/// <summary> 
		/// /// Returns the string representation of a binary temporal test
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreTest(IlrExecBinaryTemporalTest test)
		{
			System.Text.StringBuilder buf = new System.Text.StringBuilder();
			// Both event times must be method calls. Only their receivers are printed, with event1
			// before "after" and event2 after it.
			IlrExecValue event1 = ((IlrExecMethodValue) test.event1Time).objectValue;
			IlrExecValue event2 = ((IlrExecMethodValue) test.event2Time).objectValue;
			buf.Append(ValueDescription(event1));
			buf.Append(" after[");
			buf.Append(ValueDescription(test.lowerBound));
			buf.Append(',');
			buf.Append(ValueDescription(test.upperBound));
			buf.Append("] ");
			buf.Append(ValueDescription(event2));
			return buf.ToString();
		}
		
		/// <summary> 
		/// /// Returns the string representation of a unknown test
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreTest(IlrExecXOMUnknownTest test)
		{
			return ValueDescription(test.value_ren) + (test.unknown?" isunknown":" isknown");
		}
		
		/// <summary> 
		/// /// Returns the string representation of a negated test
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreTest(IlrExecNegatedTest test)
		{
			return "!(" + TestDescription(test.test) + ")";
		}
		
		/// <summary> 
		/// /// Returns the string representation of an and test
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreTest(IlrExecAndTest test)
		{
			return TestsDescription(test.tests, " && ");
		}
		
		/// <summary> 
		/// /// Returns the string representation of an or test
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual System.Object ExploreTest(IlrExecOrTest test)
		{
			return TestsDescription(test.tests, " || ");
		}
	}
}
