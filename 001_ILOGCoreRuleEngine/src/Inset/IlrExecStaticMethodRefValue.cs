using System;
using ILOG.J2CsMapping.Collections;
namespace ILOG.CoreRuleEngine.Inset
{
	/// <summary>Execution class for static method calls.
	/// 
	/// 
	/// </summary>
	public sealed class IlrExecStaticMethodRefValue : IlrExecNaryValue, IlrExecStatement
	{
		public System.Reflection.MethodInfo method;
		/// <summary>
		/// paramIsRef is indexed in step with arguments, so it must be at least as long as
		/// arguments.
		/// </summary>
		private bool[] paramIsRef;
		
		/// <summary>Constructs execution class for static method calls.
		/// 
		/// param method       The static method to call.
		/// param arguments    The arguments.
		/// param paramIsRef   True for ref parameters.
		/// 
		/// </summary>
		public IlrExecStaticMethodRefValue(System.Reflection.MethodInfo method, IlrExecValue[] arguments, bool[] paramIsRef):base(arguments)
		{
			this.method = method;
			this.paramIsRef = paramIsRef;
		}
		
		/// <summary>Call the encapsulated static method with arguments from its arguments.
		/// 
		/// Exceptions
		/// thrown by the method are caught here and passed to the handler.
		/// 
		/// param  env      The match environment
		/// return The object which result from the method call.
		/// 
		/// </summary>
		public override System.Object GetValue(IlrMatchContext env)
		{
			// Arguments are evaluated before the try block, so exceptions raised while computing
			// them are not routed to the handler.
			System.Object[] parameters = ComputeArguments(env);
			try
			{
				System.Object result = method.Invoke(null, parameters);
				int length = this.arguments.Length;
				for (int i = 0; i < length; i++)
				{
					// After the call, the invoked method has updated parameters in place for ref
					// slots; those values are written back to the assignable argument.
					if (paramIsRef[i])
					{
						((IlrExecAssignable) this.arguments[i]).SetValue(parameters[i], env);
					}
				}
				return result;
			}
			catch (System.MemberAccessException e)
			{
				// Access and argument errors come from the reflective call itself and are reported
				// with true; everything else is reported with false.
				env.context.HandleException(e, method, true);
				// When the handler returns instead of throwing, the call yields null.
				return null;
			}
			catch (System.ArgumentException e)
			{
				env.context.HandleException(e, method, true);
				return null;
			}
			catch (System.Exception e)
			{
				env.context.HandleException(e, method, false);
				return null;
			}
		}
		
		/// <summary> Returns the size of this statement, that is the number of leafs excepting
		/// sequences (children will be counted).Here returns 1 since all IlrExecValue
		/// receive this interface by inheritance.
		/// return The size of this statement.
		/// 
		/// </summary>
		public int GetStatementCount()
		{
			return 1;
		}
		
		/// <summary>Execute this statement within the given environnement.
		/// param      env      The match execution environnement.
		/// 
		/// </summary>
		public void  Execute(IlrMatchContext env)
		{
			// The action is announced and the call notified before the method runs, so listeners
			// see it even if the call fails.
			env.NextAction("StaticMethodCall");
			env.NotifyMethodCall(null, this.method);
			GetValue(env);
		}
		
		public override System.Object Explore(IlrExecValueExplorer explorer)
		{
			return explorer.ExploreValue(this);
		}
	}
}
