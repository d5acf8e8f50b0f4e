/*
 * Statement that binds a variable slot in the match context and reports the binding. Execute
 * evaluates value_ren into slot index when there is one, otherwise it reads the value already in
 * env.objects. In both cases it passes the result to NotifyAssignVariable.
 */
using ILOG.CoreRuleEngine.Factory;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Inset
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrExecLhsVariable : IlrExecVariable
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecLhsVariable(string name, IlrReflectClass type, int index, IlrExecValue value_ren) : base(name, type, index, value_ren)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override int GetStatementCount()
		{
			return 0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Execute(IlrMatchContext env)
		{
			object value1;
			if (value_ren != null)
			{
				value1 = value_ren.GetValue(env);
				env.SetLocationValue(index, value1);
			}
			else
			{
				value1 = env.objects[index];
			}

			env.NotifyAssignVariable(name, type, value1, false);
		}
	}
}
