/*
 * Reads and writes an indexed property of an object while rules run. GetValue and SetValue both
 * evaluate the target through objectValue and the index arguments. They then call the property's
 * native read or write method, or the property's invoker when there is no native method. When
 * env.debugNotification is set, native calls go through the breakpoint utility class instead of
 * Helper.Invoke. Exceptions from a native call are passed to env.context.HandleException, after
 * which GetValue yields null.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Inset.Debug;
using ILOG.J2CsMapping.Reflect;
namespace ILOG.CoreRuleEngine.Inset
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrExecIndexedComponentPropertyValue : IlrExecNaryValue, IlrExecAssignable
	{
		// (Almost) Final fields. Direct access mandatory for performance.
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecValue objectValue;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrReflectIndexedComponentProperty property;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecIndexedComponentPropertyValue(IlrExecValue obj, IlrReflectIndexedComponentProperty property, IlrExecValue[] arguments) : base(arguments)
		{
			this.objectValue = obj;
			this.property = property;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object Explore(IlrExecValueExplorer explorer)
		{
			// IlrExecIndexedComponentPropertyValue doesn't implement IlrExecMember.
      return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object GetValue(IlrMatchContext env)
		{
			// A null objectValue leaves obj null, which in debug mode selects InvokeStaticMethod
			// below.
			object obj = objectValue == null ? null : objectValue.GetValue(env);

			object[] args = ComputeArguments(env);
			MethodInfo method = property.GetNativeReadMethod();
			if (method == null)
			{
                // Without a native read method the reader invoker does the work. This call sits
                // outside the try, so its exceptions reach the caller rather than HandleException.
                IlrClassDriver_Constants.Invoker invoker = property.GetReaderInvoker();
				object obj1 = invoker.Invoke(obj, args);
				return obj1;
			}
			try
			{
                if (env.debugNotification)
                {
                    if (obj == null)
                        return IlrEclipseBreakpointUtils.InvokeStaticMethod(method, args);
                    else return IlrEclipseBreakpointUtils.InvokeMethod(method, obj, args);
                }
                else return Helper.Invoke(method, obj, args);
			}
			catch (MemberAccessException e)
			{
				env.context.HandleException(e, method, true);
			}
			catch (ArgumentException e)
			{
				env.context.HandleException(e, method, false);
			}
			catch (Exception e)
			{
				env.context.HandleException(e, method, false);
			}
			// Reached only after HandleException returns from one of the catches.
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void SetValue(Object value_ren, IlrMatchContext env)
		{
			Object obj = objectValue == null ? null : objectValue.GetValue(env);
			Object[] args = ComputeArguments(env);

			// The writer takes the index arguments followed by the new value. For indices [i, j]
			// it receives [i, j, value_ren], three elements.
			Object[] args1 = new Object[args.Length + 1];
			System.Array.Copy(args, 0, args1, 0, args.Length);
			args1[args.Length] = value_ren;

			MethodInfo method = property.GetNativeWriteMethod();
      if (method == null)
			{
                // Same fallback as in GetValue, but with the extended argument array, and also
                // outside the try.
                IlrClassDriver_Constants.Invoker invoker = property.GetWriterInvoker();
				invoker.Invoke(obj, args1);
				return;
			}

			try
			{
                if (env.debugNotification)
                {
                    if (obj == null)
                        IlrEclipseBreakpointUtils.InvokeStaticMethod(method, args1);
                    else IlrEclipseBreakpointUtils.InvokeMethod(method, obj, args1);
                }
                else Helper.Invoke(method, obj, args1);
			}
			catch (System.MemberAccessException e)
			{
				env.context.HandleException(e, method, false);
			}
			catch (System.ArgumentException e)
			{
				env.context.HandleException(e, method, false);
			}
			catch (System.Exception e)
			{
				env.context.HandleException(e, method, false);
			}
		}
	}
}
