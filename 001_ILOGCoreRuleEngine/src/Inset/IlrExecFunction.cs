/*
 * Holds the compiled body of a rule-language function and runs it, returning whatever the body
 * left in env.returnValue. The body is attached after construction through SetStatements, so the
 * function node can exist before its statements are built. With a debugger attached, Invoke also
 * announces the start of the call, reports each argument as a variable assignment and reports the
 * result.
 */
using System.ComponentModel;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Engine;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Factory;
namespace ILOG.CoreRuleEngine.Inset
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrExecFunction : IlrExecStatementBlock
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal int statementCount;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal object function;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal string functionIdent;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecFunction(string fid, object function_0)
			: base(null)
		{
			this.function = function_0;
			functionIdent = fid;
			statementCount = 0;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetStatements(IlrExecStatement[] statements)
		{
			this.statements = statements;
			// Uses the base count, so unlike GetStatementCount this leaves out the extra call
			// slot.
			statementCount = base.GetStatementCount();
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object GetFunction()
		{
			return function;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override int GetStatementCount()
		{
			// the code of the function + the call
			return base.GetStatementCount() + 1;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Execute(IlrMatchContext env)
		{
			Invoke(env);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object Invoke(IlrMatchContext env)
		{
            if (env.debugger == null)
            {
                // Without a debugger the body runs with no notifications.
                base.Execute(env);
                return env.returnValue;
            }
            else
            {
                env.NextAction("StartingFunction");
                env.NotifyBeginFunction(function);
                // Only the debugger path casts the function object to IlrFunction.
                ILOG.CoreRuleEngine.Engine.IlrFunction func = (ILOG.CoreRuleEngine.Engine.IlrFunction)function;
                int nArgs = func.GetArgumentCount();
                // Arguments are read from env.objects starting just after
                // IlrMatchContext.VARIABLE_INDEX, in declaration order; if that constant were 0,
                // the second argument would be env.objects[2].
                int argIndex = IlrMatchContext.VARIABLE_INDEX + 1;
                for (int i = 0; i < nArgs; i++)
                {
                    IlrVariableBinding binding = func.GetArgumentAt(i);
                    IlrReflectClass[] argsTypes = func.GetReflectArgumentTypes();
                    // The last flag is true exactly when env.inCondition is false.
                    env.NotifyAssignVariable(binding.name, argsTypes[i], env.objects[argIndex + i], !env.inCondition);
                }
                base.Execute(env);
                object result = env.returnValue;
                env.NotifyEndFunction(function, result);
                return result;
            }
        }
	}
}
