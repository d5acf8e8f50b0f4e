/*
 * Reads and writes a reflected field on the object produced by another exec value, so one node
 * serves both as an expression and as an assignment target. The target object is evaluated again
 * on every read and write. Exceptions from the reflected access go to env.context.HandleException
 * together with the FieldInfo, and GetValue returns null once the handler returns.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using ILOG.CoreRuleEngine.Data;
namespace ILOG.CoreRuleEngine.Inset
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrExecFieldValue : IlrComputingValue, IlrExecAssignable
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecValue objectValue;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public FieldInfo field;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecFieldValue(IlrExecValue obj0, FieldInfo field)
		{
            objectValue = obj0;
			this.field = field;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object GetValue(IlrMatchContext env)
		{
			object obj = objectValue.GetValue(env);
			FieldInfo fi = field;
			// A null target is reported as a NullReferenceException before FieldInfo.GetValue is
			// called, with the same false flag the generic catch uses.
			if (obj == null)
			{
				NullReferenceException throwable = new NullReferenceException("Object reference not set to an instance of an object.");
				env.context.HandleException(throwable, fi, false);
				return null;
			}
			try
			{
				return fi.GetValue(obj);
			}
			catch (System.MemberAccessException exc2)
			{
				// Access and argument errors, such as a target that is not of the field's
				// declaring type, pass true to the handler, unlike the generic catch.
				env.context.HandleException(exc2, fi, true);
				return null;
			}
			catch (System.ArgumentException exc3)
			{
				env.context.HandleException(exc3, fi, true);
				return null;
			}
			catch (System.Exception exc4)
			{
				env.context.HandleException(exc4, fi, false);
				return null;
			}
		}
		/// <summary>
		/// Assigning a value to an IlrExecFieldValue.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetValue(object value_ren, IlrMatchContext env)
		{
            FieldInfo f = field;
            try
            {
                // Here the target is evaluated inside the try, so exceptions from it also reach
                // the handler.
                object obj = objectValue.GetValue(env);
                // Listeners are told before and after the write; if SetValue throws, the end
                // notification is not sent.
                env.NotifyAssignField(obj, f, value_ren);
                f.SetValue(obj, value_ren);
                env.NotifyEndAssignField(obj, f, value_ren);
            }
            catch (System.MemberAccessException thrown0)
            {
                env.context.HandleException(thrown0, f, true);
            }
            catch (System.ArgumentException thrown1)
            {
                env.context.HandleException(thrown1, f, true);
            }
            catch (System.Exception thrown2)
            {
                env.context.HandleException(thrown2, f, false);
            }
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object Explore(IlrExecValueExplorer explorer)
		{
			return explorer.ExploreValue(this);
		}
	}
}
