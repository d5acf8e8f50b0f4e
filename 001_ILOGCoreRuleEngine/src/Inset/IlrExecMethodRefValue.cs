using System;
using ILOG.J2CsMapping.Collections;
namespace ILOG.CoreRuleEngine.Inset
{
	/// <summary>Execution class for method call.
	/// 
	/// 
	/// </summary>
	public sealed class IlrExecMethodRefValue : IlrExecNaryValue, IlrExecStatement
	{
		public IlrExecValue objectValue;
		public System.Reflection.MethodInfo method;
		private bool[] paramIsRef;

		/// <summary> Constructs a method call value.
		/// 
		/// param obj The object to query.
		/// param method The method to calll
		/// param arguments The arguments to call the method with
		/// param paramIsRef The table that indicates whether a parameter is passed as ref -
		/// if yes - the value in arguments can be a IlrExecBitSimpleValue.
		/// 
		/// </summary>
		public IlrExecMethodRefValue(IlrExecValue obj, System.Reflection.MethodInfo method, IlrExecValue[] arguments, bool[] paramIsRef):base(arguments)
		{
			this.objectValue = obj;
			this.method = method;
			this.paramIsRef = paramIsRef;
		}
		
		/// <summary>Calls the method on the object with arguments.
		/// 
		/// param  env      The match environment
		/// return The object which results from the method's call.
		/// 
		/// </summary>
		public override System.Object GetValue(IlrMatchContext env)
		{
			// The target object and the arguments are computed outside the try block, so their
			// exceptions bypass the handler below.
			System.Object obj = this.objectValue.GetValue(env);
			System.Object[] parameters = ComputeArguments(env);
			try
			{
				// A null target is passed on to Invoke as is; for an instance method that throws
				// and ends up in the general catch.
				System.Object result = method.Invoke(obj, parameters);
				int length = this.arguments.Length;
				for (int i = 0; i < length; i++)
				{
					// Ref arguments must implement IlrExecAssignable, or the cast here throws
					// inside the try and is reported as a general exception.
					if (paramIsRef[i])
					{
						((IlrExecAssignable) this.arguments[i]).SetValue(parameters[i], env);
					}
				}
				return result;
			}
			catch (System.MemberAccessException e)
			{
				// Access and argument errors are reported with true, other exceptions with false;
				// in every handled case the result is null.
				env.context.HandleException(e, method, true);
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
			env.NextAction("MethodCall");
			// Notification happens before evaluation, so a failing call is still announced.
			env.NotifyMethodCall(null, this.method);
			GetValue(env);
		}
		
		public override System.Object Explore(IlrExecValueExplorer explorer)
		{
			return explorer.ExploreValue(this);
		}
	}
}
