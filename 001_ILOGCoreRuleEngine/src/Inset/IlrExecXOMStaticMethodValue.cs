/*
 * Calls a static method through a stored invoker and can serve either as a value expression or as
 * a standalone statement. GetValue evaluates the arguments using the variable-argument settings
 * and invokes the method with a null target. Execute first records a "StaticMethodCall" action on
 * the context and then calls GetValue, discarding the result.
 */
namespace ILOG.CoreRuleEngine.Inset
{
	using System;
	using System.ComponentModel;
	

	using IlrClassDriver_Constants = ILOG.CoreRuleEngine.Factory.IlrClassDriver_Constants;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class IlrExecXOMStaticMethodValue : IlrExecNaryValue, IlrExecStatement
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrClassDriver_Constants.Invoker invoker;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal int varArgIndex;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Type varArgComponentType;

        [EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecXOMStaticMethodValue(IlrClassDriver_Constants.Invoker invoker, IlrExecValue[] arguments) : this(invoker, arguments, -1, null)
		{
		}
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecXOMStaticMethodValue(IlrClassDriver_Constants.Invoker invoker, IlrExecValue[] arguments, int varArgIndex, Type varArgComponentType) : base(arguments)
		{
			this.invoker = invoker;
			this.varArgIndex = varArgIndex;
			this.varArgComponentType = varArgComponentType;
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
		public override Object GetValue(IlrMatchContext env)
		{
			object[] arg = ComputeArguments(varArgIndex, varArgComponentType, env);
			// Passes no target object, and the value returned by the invoker becomes the value of
			// the expression.
			return invoker.Invoke(null, arg);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
		public int GetStatementCount()
		{
			// When used as a statement, this node always counts as exactly one statement.
			return 1;
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
		public void Execute(IlrMatchContext env)
		{
			// The action is recorded before evaluation, so it is recorded even if evaluating the
			// arguments or making the call throws.
			env.NextAction("StaticMethodCall");
			GetValue(env);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
		public override Object Explore(IlrExecValueExplorer explorer)
		{
			return explorer.ExploreValue(this);
		}
    }
}
