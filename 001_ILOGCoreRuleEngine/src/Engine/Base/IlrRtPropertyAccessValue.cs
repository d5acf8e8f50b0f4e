/*
 * Represents reading a named property from the value obj0, and treats two such accesses as
 * equivalent when the property names are equal and the target values are equivalent at the same
 * level.
 */
using System;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Engine.Base;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Base
{


	/// <summary>A run-time value that represents accessing a programmatic property</summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrRtPropertyAccessValue:IlrRtValue
	{
		/// <summary>First argument</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtValue obj0;

		/// <summary>Name of the property</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.String property;

		/// <summary>Create a new value for accessing the programmatic property</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtPropertyAccessValue(IlrReflect reflect, IlrRtValue obj0, System.String property, IlrReflectClass type):base(reflect, type)
		{
			this.obj0 = obj0;
			this.property = property;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool IsEquivalentTo(IlrRtValue arg, int level)
		{
			arg = IlrRtValue.UnwrapValue(arg);
			if (!(arg is IlrRtPropertyAccessValue))
			{
				return false;
			}
			IlrRtPropertyAccessValue valueArg = (IlrRtPropertyAccessValue) arg;

			// The name is compared with string.Equals, an ordinal case-sensitive match, before
			// recursing into obj0; property must be non-null here.
			if (!this.property.Equals(valueArg.property))
			{
				return false;
			}

			// obj0 must be non-null, and its own IsEquivalentTo decides, so equivalence recurses
			// through chained accesses such as a.b.c.
			if (!this.obj0.IsEquivalentTo(valueArg.obj0, level))
			{
				return false;
			}

			return true;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override System.Object ExploreValue(IlrValueExplorer explorer)
		{
			return explorer.ExploreValue(this);
		}
	}
}
