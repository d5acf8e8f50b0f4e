/*
 * Creates a new object by calling a constructor with arguments built from the argument nodes and
 * the variable-argument settings. GetValue computes the arguments on each call and invokes the
 * constructor through Helper.Invoke. Any exception thrown by that invocation is reported to
 * env.context.HandleException, and the value becomes null.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using ILOG.CoreRuleEngine.Engine;
using ILOG.CoreRuleEngine.Factory;
using ILOG.J2CsMapping.Reflect;
namespace ILOG.CoreRuleEngine.Inset
{
    [EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrExecNewInstanceValue : IlrExecNaryValue
	{
		// Final fields. Direct access mandatory for performance.
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ConstructorInfo constructor;
		// Final fields. Direct access mandatory for performance.			
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal int varArgIndex;
		// Final fields. Direct access mandatory for performance.			
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal System.Type varArgComponentType;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecNewInstanceValue(ConstructorInfo cons, IlrExecValue[] arguments) : this(cons, arguments, -1, null)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecNewInstanceValue(ConstructorInfo cons, IlrExecValue[] arguments, int varArgIndex, System.Type varArgComponentType) : base(arguments)
		{
			constructor = cons;

			// Varargs handling.
			this.varArgIndex = varArgIndex;
			this.varArgComponentType = varArgComponentType;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object GetValue(IlrMatchContext env)
		{
			// Arguments are computed outside the try, so failures while evaluating them are not
			// reported through this method's handlers.
			Object[] args = ComputeArguments(varArgIndex, varArgComponentType, env);
			try
			{
				return Helper.Invoke(constructor, args);
			}
			catch (MemberAccessException e)
			{
				// MemberAccessException, ArgumentException and TargetException pass true to
				// HandleException; any other exception passes false.
				env.context.HandleException(e, constructor, true);
				return null;
			}
			catch (ArgumentException e)
			{
                env.context.HandleException(e, constructor, true);
				return null;
			}
			catch (TargetException e)
			{
                env.context.HandleException(e, constructor, true);
				return null;
			}
			catch (Exception e)
			{
                env.context.HandleException(e, constructor, false);
				return null;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object Explore(IlrExecValueExplorer explorer)
		{
      return explorer.ExploreValue(this);
		}
	}
}
