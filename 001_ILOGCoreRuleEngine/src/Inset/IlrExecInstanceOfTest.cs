/*
 * Rule test that succeeds when the operand's runtime value is an instance of clazz. Evaluate gets
 * the value through the inherited value_ren and delegates the check to the tester object that
 * clazz returns, so that tester decides how a null value is treated.
 */
using System.ComponentModel;
using ILOG.CoreRuleEngine.Factory;
namespace ILOG.CoreRuleEngine.Inset
{
    [EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrExecInstanceOfTest : IlrExecUnaryTest
	{
		// Final fields. Direct access mandatory for performance.
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrReflectClass clazz;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecInstanceOfTest(IlrExecValue value_ren, IlrReflectClass clazz) : base(value_ren)
		{
			this.clazz = clazz;
 		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object Explore(IlrExecTestExplorer explorer)
		{
      return explorer.ExploreTest(this);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool Evaluate(IlrMatchContext env)
		{
			object obj = value_ren.GetValue(env);
            return clazz.GetTester().IsInstance(obj);
		}
	}
}
