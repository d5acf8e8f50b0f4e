/*
 * Boolean test that evaluates one value expression and asks a checker whether the result is
 * unknown. The unknown flag sets the polarity: when it is true the test passes for unknown values,
 * and when it is false the test passes for known values.
 */
namespace ILOG.CoreRuleEngine.Inset
{
	using System;
	using System.ComponentModel;
	

using IlrClassDriver_Constants =
           ILOG.CoreRuleEngine.Factory.IlrClassDriver_Constants;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class IlrExecXOMUnknownTest : IlrExecUnaryTest
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrClassDriver_Constants.UnknownChecker checker;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool unknown;

        [EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecXOMUnknownTest(IlrExecValue value, IlrClassDriver_Constants.UnknownChecker checker, bool unknown) : base(value)
		{
			this.checker = checker;
			this.unknown = unknown;
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
		public override Object Explore(IlrExecTestExplorer explorer)
		{
			return explorer.ExploreTest(this);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool Evaluate(IlrMatchContext env)
		{
			object obj = value_ren.GetValue(env);
			// For example, with unknown set to false and IsUnknown returning true, Evaluate
			// returns false.
			if (unknown)
			{
				return checker.IsUnknown(obj);
			}
			else
			{
				return !checker.IsUnknown(obj);
			}
		}
    }
}
