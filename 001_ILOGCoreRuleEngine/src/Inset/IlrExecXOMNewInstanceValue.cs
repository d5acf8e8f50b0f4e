/*
 * Expression node that constructs an object from a stored constructor handle. GetValue evaluates
 * the argument expressions in the match context and passes the resulting array to NewInstance. The
 * variable-argument index and component type are forwarded to the inherited ComputeArguments, so
 * that helper can shape the argument array before the constructor is called.
 */
namespace ILOG.CoreRuleEngine.Inset
{
	using System;
	using System.ComponentModel;
	

using IlrClassDriver_Constants = ILOG.CoreRuleEngine.Factory.IlrClassDriver_Constants;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class IlrExecXOMNewInstanceValue : IlrExecNaryValue
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrClassDriver_Constants.Constructor constructor;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal int varArgIndex;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Type varArgComponentType;

        [EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecXOMNewInstanceValue(IlrClassDriver_Constants.Constructor cons, IlrExecValue[] arguments) : this(cons, arguments, -1, null)
		{
		}
		
        [EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecXOMNewInstanceValue(IlrClassDriver_Constants.Constructor cons, IlrExecValue[] arguments, int varArgIndex, Type varArgComponentType) : base(arguments)
		{
			this.constructor = cons;
			this.varArgIndex = varArgIndex;
			this.varArgComponentType = varArgComponentType;
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
		public override Object GetValue(IlrMatchContext env)
		{
			// The arguments are evaluated again on every call, and NewInstance is called again
			// each time GetValue runs.
			object[] args = ComputeArguments(varArgIndex, varArgComponentType, env);
			return constructor.NewInstance(args);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
		public override Object Explore(IlrExecValueExplorer explorer)
		{
			return explorer.ExploreValue(this);
		}
    }
}
