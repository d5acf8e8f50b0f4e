/*
 * Wraps a generic type variable, rewrapping its declaring element and bounds through the composite
 * model. Instantiation matching records bindings in the caller's dictionary, so a binding map
 * shared across calls keeps each variable bound to a single type. Equality compares declaring
 * element, name and bounds rather than identity, while the hash comes from the wrapped variable.
 */
using System;
using ILOG.CoreRuleEngine.Bom;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Factory.Proxy
{
	public class IlrTypeVariableProxy : IlrAbstractTypeProxy, IlrTypeVariable
	{
		internal IlrTypeVariable realTypeVariable;

		internal IlrTypeVariableProxy(IlrCompositeReflect compositeModel, IlrTypeVariable realTypeVariable)
			: base(compositeModel, realTypeVariable)
		{
			this.realTypeVariable = realTypeVariable;
		}

		public virtual IlrModelElement GetDeclaringElement()
		{
			IlrModelElement declaringElement = realTypeVariable.GetDeclaringElement();
			// A declaring type is rewrapped directly, and a constructor or method is rewrapped
			// through its declaring class wrapper. Any other element gives null.
			if (declaringElement is IlrType)
			{
				return compositeModel.GetTypeProxy((IlrType)declaringElement);
			}
			else if (declaringElement is IlrConstructor)
			{
				IlrConstructor c = (IlrConstructor)declaringElement;
				return ((IlrClassProxy)compositeModel.GetClassProxy(c.GetDeclaringClass())).GetConstructorProxy(c);
			}
			else if (declaringElement is IlrMethod)
			{
				IlrMethod m = (IlrMethod)declaringElement;
				return ((IlrClassProxy)compositeModel.GetClassProxy(m.GetDeclaringClass())).GetMethodProxy(m);
			}
			return null;
		}

		public virtual IlrType[] GetBounds()
		{
			return compositeModel.GetTypeProxies(realTypeVariable.GetBounds());
		}

		public virtual void SetBounds(IlrType[] bounds)
		{
		}

		public override bool IsInstantiableTo(System.Collections.IDictionary bindings, IlrType otherType)
		{
			if (this == otherType)
			{
				return true;
			}
			if (otherType is IlrTypeVariable)
			{
				// The other variable is the key. When it is unbound, this wrapper is stored and
				// the match succeeds; afterwards the match succeeds only when the stored value is
				// this same wrapper.
				System.Object bound = J2CsMapping.Collections.Collections.Get(bindings, otherType);
				if (bound == null)
				{
					J2CsMapping.Collections.Collections.Put(bindings, otherType, this);
					return true;
				}
				else if (bound == this)
				{
					return true;
				}
			}
			return false;
		}

		public override bool Equals(System.Object obj)
		{
			if (obj == this)
				return true;
			if (obj is IlrTypeVariable)
			{
				IlrTypeVariable otherTypeVariable = (IlrTypeVariable)obj;
				// Declaring elements are compared by reference and names by value.
				return otherTypeVariable.GetDeclaringElement() == GetDeclaringElement() &&
						otherTypeVariable.GetName().Equals(GetName()) &&
						ILOG.CoreRuleEngine.Util.IlrUtils.Equals(GetBounds(), otherTypeVariable.GetBounds());
			}
			return false;
		}

         public override int GetHashCode()
         {
            return realTypeVariable.GetHashCode();
         }
	}
}
