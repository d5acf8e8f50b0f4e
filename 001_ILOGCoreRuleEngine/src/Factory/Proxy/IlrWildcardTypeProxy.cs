/*
 * Wraps a wildcard type and returns its upper and lower bounds rewrapped through the composite
 * model. Equality is decided from the bounds alone, and the hash comes from the wrapped wildcard.
 */
using System;
using ILOG.CoreRuleEngine.Bom;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Factory.Proxy
{
	public class IlrWildcardTypeProxy : IlrAbstractTypeProxy, IlrWildcardType
	{
		/// <summary>
		/// Same object as the base realType, kept with its wildcard type so the bound getters need
		/// no cast.
		/// </summary>
		internal IlrWildcardType realWildcardType;

		internal IlrWildcardTypeProxy(IlrCompositeReflect compositeModel, IlrWildcardType realType)
			: base(compositeModel, realType)
		{
			this.realWildcardType = realType;
		}

		public virtual IlrType[] GetUpperBounds()
		{
			// Each call builds a new array of wrappers from the wrapped bounds.
			return compositeModel.GetTypeProxies(realWildcardType.GetUpperBounds());
		}

		public virtual void SetUpperBounds(IlrType[] bounds)
		{
		}

		public virtual IlrType[] GetLowerBounds()
		{
			return compositeModel.GetTypeProxies(realWildcardType.GetLowerBounds());
		}

		public virtual void SetLowerBounds(IlrType[] bounds)
		{
		}

         public override int GetHashCode()
         {
            return realWildcardType.GetHashCode();
         }

         public override bool Equals(System.Object obj)
		{
			if (obj is IlrWildcardType)
			{
				IlrWildcardType wildcard = (IlrWildcardType)obj;
				// Bound arrays are compared element by element, since GetTypeProxies builds
				// fresh arrays on each call.
				return ILOG.CoreRuleEngine.Util.IlrUtils.Equals(GetUpperBounds(), wildcard.GetUpperBounds()) &&
						ILOG.CoreRuleEngine.Util.IlrUtils.Equals(GetLowerBounds(), wildcard.GetLowerBounds());
			}
			return false;
		}
	}
}
