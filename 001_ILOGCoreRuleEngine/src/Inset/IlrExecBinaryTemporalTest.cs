/*
 * Passes when the time gap between two events lies inside an inclusive window. Evaluate reads both
 * event times from the match context and converts them with IlrTimestamp.DateValue. It then takes
 * IlrTimestamp.Minus of the second time against the first and compares that gap with the lower and
 * upper bounds, which DateValue also converts.
 */
namespace ILOG.CoreRuleEngine.Inset {
    using System.ComponentModel;
	using ILOG.CoreRuleEngine.Engine;
	using ILOG.CoreRuleEngine.Factory;
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrExecBinaryTemporalTest : IlrExecTest {
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecValue event1Time;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecValue event2Time;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecTimestampValue lowerBound;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecTimestampValue upperBound;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal int event1Index;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal int event2Index;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrReflectClass event1Class;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrReflectClass event2Class;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecBinaryTemporalTest(IlrExecObjectValue event1, IlrExecObjectValue event2, IlrExecValue event1Time, IlrExecValue event2Time, IlrExecTimestampValue lowerBound, IlrExecTimestampValue upperBound) {
			this.event1Time = event1Time;
			this.event2Time = event2Time;
			// Only the slot index and reflected type of each event are kept, not the event value
			// objects themselves.
			event1Index = event1.index;
			event2Index = event2.index;
			event1Class = event1.type;
			event2Class = event2.type;
			this.lowerBound = lowerBound;
			this.upperBound = upperBound;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object Explore(IlrExecTestExplorer explorer) {
			return explorer.ExploreTest(this);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool Evaluate(IlrMatchContext env) {
			long time1 = IlrTimestamp.DateValue(event1Time.GetValue(env));
			long time = IlrTimestamp.DateValue(event2Time.GetValue(env));
			// Example: if Minus yields 50 and the bounds convert to 0 and 60, the test passes; a
			// gap of -1 or 61 fails, and a gap equal to either bound passes.
			long deltaT = IlrTimestamp.Minus(time, time1);
			object bound = lowerBound.GetValue(env);
			long bound_0 = IlrTimestamp.DateValue(bound);
			if (deltaT < bound_0) {
				return false;
			}
			// The upper bound is read only after the lower-bound check has passed.
			bound = upperBound.GetValue(env);
			bound_0 = IlrTimestamp.DateValue(bound);
			if (deltaT > bound_0) {
				return false;
			}
			return true;
		}
    }
}
