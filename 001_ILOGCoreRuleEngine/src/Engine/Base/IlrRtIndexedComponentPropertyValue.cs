/*
 * Represents an indexed component property read on an object, or on no object for a static
 * property. The call arguments are passed to the n-ary base class. Its type is the property's
 * indexed type. A null objectValue marks the static case, which IsStatic reports. It can be
 * explored as a value or as an assignment target.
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
	public class IlrRtIndexedComponentPropertyValue : IlrRtNaryValue, IlrRtAssignable
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtValue objectValue;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrReflectIndexedComponentProperty index;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtIndexedComponentPropertyValue(IlrRtValue obj, IlrReflectIndexedComponentProperty index_0, IlrRtValue[] args) : base(index_0.GetIndexedType(), args)
		{
			objectValue = obj;
			index = index_0;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool IsEquivalentTo(IlrRtValue arg, int level)
		{
			arg = UnwrapValue(arg);
			if(!(arg is IlrRtIndexedComponentPropertyValue)) {
				return false;
			}
			IlrRtIndexedComponentPropertyValue ipval = (IlrRtIndexedComponentPropertyValue) arg;
			if(index.Equals(ipval.index)) {
				// When this value is static, the other value's object is not compared. Otherwise
				// the two objects must be equivalent, and then the base comparison decides.
				if(objectValue == null || objectValue.IsEquivalentTo(ipval.objectValue, level)) {
					return base.IsEquivalentTo(arg, level);
				}
			}
			return false;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsStatic()
		{
			return this.objectValue == null;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object ExploreValue(IlrValueExplorer explorer)
		{
			return explorer.ExploreValue(this);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object ExploreAssignable(IlrActionExplorer explorer)
		{
			return explorer.ExploreAssignable(this);
		}
	}
}
