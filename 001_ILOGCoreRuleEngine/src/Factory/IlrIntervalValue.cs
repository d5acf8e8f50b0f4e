/*
 * Holds an interval as two bound values plus an open flag for each end, all fixed at construction
 * and exposed through getters. Its reflect type is worked out from the types of the two bounds.
 * Visitors reach it through ExploreValue, which hands the instance to the explorer's own overload.
 */
using System;
using ILOG.J2CsMapping.IO;
using ILOG.J2CsMapping.Util;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Bom;
namespace ILOG.CoreRuleEngine.Factory
{
	
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrIntervalValue:IlrValue
	{
		/// <summary>
		/// GetReflectType calls GetReflectType on both bounds, so neither bound may be null when
		/// the interval's type is asked for.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrValue leftValue;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrValue rightValue;
		/// <summary>
		/// The open flags are stored and returned as given; nothing in this class reads them or
		/// relates them to the bound values.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private System.Boolean leftopen;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private System.Boolean rightopen;
		
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrIntervalValue(IlrReflect reflect, IlrValue left, IlrValue right, System.Boolean leftopen, System.Boolean rightopen):base(reflect)
		{
			this.leftValue = left;
			this.rightValue = right;
			this.leftopen = leftopen;
			this.rightopen = rightopen;
		}
		
		/// <summary>
		/// Picks the interval's type from its bounds. It returns the shared class when both bounds
		/// report the same class object. Otherwise it returns the bound type for which
		/// IlrType.IsApplicable accepts the other, trying the left first, so the left wins when
		/// both directions hold. It returns null when neither does.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override IlrReflectClass GetReflectType()
		{
			System.Object obj;
			System.Object obj2;
			IlrReflectClass cls1 = leftValue.GetReflectType();
			IlrReflectClass cls2 = rightValue.GetReflectType();
			obj = cls1;
			obj2 = cls2;
			// Both sides are typed as object so that == is a reference comparison rather than a
			// call to any equality overload on the reflect class type.
			if (obj == obj2)
				return cls1;
			// The casts assume every reflect class here is also an IlrType; a class that is not
			// makes them throw InvalidCastException.
			if (((IlrType) cls1).IsApplicable(cls2))
				return cls1;
			
			if (((IlrType) cls2).IsApplicable(cls1))
				return cls2;
			return null;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Boolean GetLeftOpen()
		{
			return leftopen;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Boolean GetRightOpen()
		{
			return rightopen;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrValue GetLeftValue()
		{
			return leftValue;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrValue GetRightValue()
		{
			return rightValue;
		}
		
		/// <summary>
		/// Double dispatch: the compiler picks the explorer overload from this class's static type,
		/// so each value kind gets its own ExploreValue handler.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override System.Object ExploreValue(IlrFactoryExplorer explorer)
		{
			return explorer.ExploreValue(this);
		}
	}
}
