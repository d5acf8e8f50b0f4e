/*
 * Walks condition trees, putting a caller-supplied set into the inherited functions field for one
 * Collect call and restoring the previous set in a finally block. CollectQuick hands each test
 * this collector as its explorer. The ExploreTest overloads then pass every value operand to the
 * inherited value-level CollectQuick, and they recurse into nested tests for negation, and, and
 * or. The statement collector derives from this class, so its if, while and for conditions end up
 * here.
 */
using ILOG.CoreRuleEngine.Engine.Base;
namespace ILOG.CoreRuleEngine.Engine.Sequential.Test
{
	using ISet = ILOG.J2CsMapping.Collections.ISet;
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrRtTestFunctionCollector : IlrRtValueFunctionCollector, IlrTestExplorer, IlrValueExplorer
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrRtTestFunctionCollector() : base()
		{
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void  Collect(IlrRtTest test, ISet functions)
		{
			// Saving the outer set lets this call nest inside another walk and still hand that
			// walk's set back.
			ISet saveFunctions = this.functions;
			try
			{
				this.functions = functions;
				CollectQuick(test);
			}
			finally
			{
				this.functions = saveFunctions;
			}
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal override void  CollectQuick(IlrRtTest test)
		{
			test.ExploreTest(this);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal void  CollectQuick(IlrRtTest[] tests)
		{
			int numTests = tests.Length;
			for (int i = 0; i < numTests; i++)
			{
				IlrRtTest test = tests[i];
				CollectQuick(test);
			}
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreTest(IlrTrueTest test)
		{
			IlrRtValue value_ren = test.value_ren;
			CollectQuick(value_ren);
			return null;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreTest(IlrRtBinaryTest test)
		{
			IlrRtValue first = test.first;
			IlrRtValue second = test.second;
			CollectQuick(first);
			CollectQuick(second);
			return null;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreTest(IlrRtInstanceOfTest test)
		{
			IlrRtValue value_ren = test.value_ren;
			CollectQuick(value_ren);
			return null;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreTest(IlrRtUnknownTest test)
		{
			IlrRtValue value_ren = test.value_ren;
			CollectQuick(value_ren);
			return null;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreTest(IlrRtUnaryTemporalTest test)
		{
			IlrRtValue evt0 = test.evt0;
			IlrRtValue lowerBound = test.lowerBound;
			IlrRtValue upperBound = test.upperBound;
			CollectQuick(evt0);
			CollectQuick(lowerBound);
			CollectQuick(upperBound);
			return null;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreTest(IlrRtBinaryTemporalTest test)
		{
			IlrRtValue firstEvent = test.firstEvent;
			IlrRtValue secondEvent = test.secondEvent;
			IlrRtValue lowerBound = test.lowerBound;
			IlrRtValue upperBound = test.upperBound;
			CollectQuick(firstEvent);
			CollectQuick(secondEvent);
			CollectQuick(lowerBound);
			CollectQuick(upperBound);
			return null;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreTest(IlrNegatedTest test)
		{
			IlrRtTest test2 = test.test;
			CollectQuick(test2);
			return null;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreTest(IlrAndTest test)
		{
			IlrRtTest[] tests = test.tests;
			CollectQuick(tests);
			return null;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Object ExploreTest(IlrOrTest test)
		{
			IlrRtTest[] tests = test.tests;
			CollectQuick(tests);
			return null;
		}
	}
}
