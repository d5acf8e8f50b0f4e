/*
 * Represents reading an instance field from an object value. The value's reflect comes from the
 * object and its type from the field. It can be explored as a value or, through IlrRtAssignable,
 * as an assignment target.
 */
using System;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Factory;
using ILOG.Rules;
using System.ComponentModel;
using ILOG.CoreRuleEngine;
using ILOG.J2CsMapping.Collections;


namespace ILOG.CoreRuleEngine.Engine.Base
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrRtFieldValue : IlrRtValue, IlrRtAssignable
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtValue objectValue;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrReflectField field;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtFieldValue(IlrRtValue obj0, IlrReflectField field) : base(obj0.reflect, field.GetReflectType())
		{
			objectValue = obj0;
			this.field = field;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool IsEquivalentTo(IlrRtValue arg, int level)
		{
			arg = UnwrapValue(arg);
			if(!(arg is IlrRtFieldValue)) {
				return false;
			}
			IlrRtFieldValue v0 = (IlrRtFieldValue) arg;
			// Equivalent means the same field, by Equals, on an equivalent object value at the
			// same level. The field is compared first, so the object is compared only when the
			// fields match.
			return this.field.Equals(v0.field) && objectValue.IsEquivalentTo(v0.objectValue, level);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object ExploreValue(IlrValueExplorer explorer)
		{
			return explorer.ExploreValue(this);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object ExploreAssignable(IlrActionExplorer explorer)
		{
			return explorer.ExploreAssignable(this);
		}
	}
}
