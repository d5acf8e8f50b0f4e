/*
 * Reads a field from one of the matched objects. GetValue takes the object at slot index of
 * env.objects, unwraps it to its obj0 when checkIlrDefaultEvent is set and the object is an
 * IlrDefaultEvent, and reads field by reflection. Reflection failures go to
 * env.context.HandleException and yield null.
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
	public sealed class IlrExecObjectFieldValue : IlrComputingValue
	{
		// Final fields. Direct access mandatory for performance.
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int index;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public FieldInfo field;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool checkIlrDefaultEvent;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecObjectFieldValue(int index, FieldInfo field, bool checkIDE)
		{
			this.index = index;
			this.field = field;
			this.checkIlrDefaultEvent = checkIDE;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object GetValue(IlrMatchContext env)
		{
			Object obj = env.objects[index];
			if (checkIlrDefaultEvent && obj is IlrDefaultEvent)
			{
				// Without the flag an IlrDefaultEvent is read as it is.
				obj = ((IlrDefaultEvent) obj).obj0;
			}
			try
			{
				// For a static field the object is ignored. For an instance field, a null object
				// makes FieldInfo.GetValue throw, which lands in the last handler with the flag
				// false.
				return this.field.GetValue(obj);
			}
			catch (MemberAccessException e)
			{
				env.context.HandleException(e, this.field, true);
				return null;
			}
			catch(ArgumentException e)
			{
				env.context.HandleException(e, this.field, true);
				return null;
			}
			catch (Exception e)
			{
				env.context.HandleException(e, this.field, false);
				return null;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object  Explore(IlrExecValueExplorer explorer)
		{
	    return explorer.ExploreValue(this);
		}
	}
}
