/*
 * Represents reading or assigning a static field, optionally with an explicit object value, and
 * can be visited both as a value and as an assignable target. Two such values are equivalent when
 * their fields are equal and their object values are either both null or equal under Equals.
 */
using System;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Engine.Base;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Base
{


	/// <summary>
	/// A run-time value that represents accessing a static member (method or field).
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrRtStaticFieldValue:IlrRtValue, IlrRtAssignable
	{
		/// <summary>The field name</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrReflectField field;

		/// <summary>Explicit object (usually null)</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtValue objectValue;

		/// <summary>Creates a value that represents static field access</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtStaticFieldValue(IlrReflectField field, IlrRtValue objectValue):base(field.GetReflect(), field.GetReflectType())
		{
			this.field = field;
			this.objectValue = objectValue;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool IsEquivalentTo(IlrRtValue arg, int level)
		{
			arg = IlrRtValue.UnwrapValue(arg);
			if (!(arg is IlrRtStaticFieldValue))
			{
				return false;
			}
			IlrRtStaticFieldValue sv = (IlrRtStaticFieldValue) arg;

			// Both null gives true and exactly one null gives false; otherwise Equals decides
			// rather than IsEquivalentTo, so level plays no part here.
			bool sameObject = true;
			if (objectValue == null)
			{
				sameObject = (sv.objectValue == null);
			}
			else if (sv.objectValue == null)
			{
				sameObject = (objectValue == null);
			}
			else
			{
				sameObject = objectValue.Equals(sv.objectValue);
			}

			// The object comparison is computed first but is returned only when the fields match.
			if (this.field.Equals(sv.field))
				return sameObject;

			return false;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override System.Object ExploreValue(IlrValueExplorer explorer)
		{
			return explorer.ExploreValue(this);
		}

		/// <summary>
		/// Dispatches to the explorer's assignable overload, separate from ExploreValue, so the
		/// same node can be visited as an assignment target.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Object ExploreAssignable(IlrActionExplorer explorer)
		{
			return explorer.ExploreAssignable(this);
		}
	}
}
