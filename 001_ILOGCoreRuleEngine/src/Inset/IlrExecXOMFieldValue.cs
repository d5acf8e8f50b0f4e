/*
 * Readable and assignable field access: the object expression is evaluated on each call, then the
 * reader or writer delegate gets or sets the field on that object.
 */
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;

using ILOG.J2CsMapping.Text;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Engine;

namespace ILOG.CoreRuleEngine.Inset
{
	[EditorBrowsable(EditorBrowsableState.Never)]public sealed class IlrExecXOMFieldValue : IlrComputingValue, IlrExecAssignable
	{
		
		[EditorBrowsable(EditorBrowsableState.Never)]public IlrExecValue objectValue;
		[EditorBrowsable(EditorBrowsableState.Never)]public IlrClassDriver_Constants.Reader reader;
		[EditorBrowsable(EditorBrowsableState.Never)]public IlrClassDriver_Constants.Writer writer;
		
		[EditorBrowsable(EditorBrowsableState.Never)]public IlrExecXOMFieldValue(IlrExecValue obj0, IlrClassDriver_Constants.Reader reader_0, IlrClassDriver_Constants.Writer writer_1)
		{
			this.objectValue = obj0;
			this.reader = reader_0;
			this.writer = writer_1;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]public override Object GetValue(IlrMatchContext env)
		{
			// The object is evaluated outside the try, so its errors propagate. Only reader
			// failures go to env.context.HandleException, and null is returned afterwards.
			Object obj0 = this.objectValue.GetValue(env);
			try
			{
				return this.reader.Get(obj0);
			}
			catch (Exception ex)
			{
				env.context.HandleException(ex, null, false);
				return null;
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]public void SetValue(Object value_ren, IlrMatchContext env)
		{
			// As in GetValue, only writer failures are handled; errors while evaluating the object
			// expression propagate.
			Object obj0 = this.objectValue.GetValue(env);
			try
			{
				this.writer.Set(obj0, value_ren);
			}
			catch (Exception ex)
			{
				env.context.HandleException(ex, null, false);
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]public override Object Explore(IlrExecValueExplorer explorer)
		{
			return explorer.ExploreValue(this);
		}
	}
}
