/*
 * Wraps a type from an underlying object model so that every related type, domain, namespace and
 * component type it hands out is rewrapped through the composite model. Name, kind and visibility
 * queries go straight to the wrapped type. Assignability and castability are decided by the
 * composite model's casting policy, with this wrapper as the target type. The array class wrapper
 * is built lazily on first request and then cached, while SetVisible throws and persistent
 * properties are reported as unsupported.
 */
using System;
using ILOG.CoreRuleEngine.Bom;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Factory.Proxy
{
	[Serializable]
	public class IlrAbstractTypeProxy : IlrPropertiesProxy, IlrType
	{
		/// <summary>
		/// Composite model that owns this wrapper; used to look up or build wrappers for related
		/// types and to supply the casting policy.
		/// </summary>
		internal IlrCompositeReflect compositeModel;
		internal IlrType realType;
		/// <summary>
		/// Cached wrapper for the array class, null until GetArrayClass first runs.
		/// </summary>
		internal IlrClass arrayClassProxy;

		internal IlrAbstractTypeProxy(IlrCompositeReflect compositeModel, IlrType realType)
		{
			this.compositeModel = compositeModel;
			this.realType = realType;
		}

		protected internal override IlrProperties GetRealProperties()
		{
			return realType;
		}

		public virtual bool HasArrayType()
		{
			// True only once GetArrayClass or GetArrayType has built the cached wrapper; it does
			// not ask whether the wrapped type has an array class.
			return !(arrayClassProxy == null);
		}

		public virtual IlrType GetArrayType()
		{
			return GetArrayClass();
		}

		public virtual IlrClass GetArrayClass()
		{
			if (arrayClassProxy == null)
			{
				// Built once around the wrapped type's array class; later calls return this same
				// instance.
				arrayClassProxy = new IlrClassProxy(compositeModel, realType.GetArrayClass());
			}
			return arrayClassProxy;
		}

		public virtual bool IsArray()
		{
			return realType.IsArray();
		}

		public virtual IlrType GetComponentType()
		{
			// The component type is rewrapped through the composite model rather than returned
			// raw.
			return compositeModel.GetTypeProxy(realType.GetComponentType());
		}

		public virtual System.Type GetJavaClass()
		{
			return realType.GetNativeClass();
		}

		public virtual System.Type GetNativeClass()
		{
			return realType.GetNativeClass();
		}

		public virtual void Detach()
		{
		}

		public virtual IlrObjectModel GetObjectModel()
		{
			return compositeModel;
		}

		public virtual IlrNamespace GetEnclosingNamespace()
		{
			IlrNamespace rd = realType.GetEnclosingNamespace();
			if (rd == null) return null;
			// A class that encloses this type is looked up as a class wrapper by its fully
			// qualified name; any other namespace is looked up as a package.
			if (rd is IlrClass)
				return compositeModel.GetClassProxy(rd.GetFullyQualifiedName());
			return compositeModel.GetPackage(rd.GetFullyQualifiedName());
		}

		public virtual bool IsVisible()
		{
			return realType.IsVisible();
		}

		public virtual void SetVisible(bool visibleFlag)
		{
			throw new System.NotSupportedException();
		}

		public virtual System.String GetName()
		{
			return realType.GetName();
		}

		public virtual System.String GetFullyQualifiedName()
		{
			return realType.GetFullyQualifiedName();
		}

		public virtual System.String GetFullyQualifiedRawName()
		{
			return realType.GetFullyQualifiedRawName();
		}

		public virtual System.String GetDisplayName()
		{
			return realType.GetDisplayName();
		}

		public virtual System.String GetShortDisplayName()
		{
			return realType.GetShortDisplayName();
		}

		public virtual bool SupportsPersistentProperties()
		{
			return false;
		}

		public virtual System.String GetRawName()
		{
			return realType.GetRawName();
		}

		public override System.String ToString()
		{
			return realType.ToString();
		}

		public virtual bool IsMissingReference()
		{
			return realType.IsMissingReference();
		}

		public virtual bool IsTypeVariable()
		{
			return realType.IsTypeVariable();
		}

		public virtual bool IsWildcardType()
		{
			return realType.IsWildcardType();
		}

		public virtual bool IsPrimitiveType()
		{
			return realType.IsPrimitiveType();
		}

		public virtual bool IsEnum()
		{
			return realType.IsEnum();
		}

		public virtual bool IsClass()
		{
			return realType.IsClass();
		}

		public virtual IlrDomain GetDomain()
		{
			IlrDomain realDomain = realType.GetDomain();
			// A domain is rewrapped only when present, otherwise null is returned; GetLocalDomain
			// follows the same rule.
			if (realDomain != null)
			{
				return IlrProxyUtilities.CreateDomainProxy(compositeModel, realDomain);
			}
			return null;
		}

		public virtual IlrDomain GetLocalDomain()
		{
			IlrDomain realDomain = realType.GetLocalDomain();
			if (realDomain != null)
			{
				return IlrProxyUtilities.CreateDomainProxy(compositeModel, realDomain);
			}
			return null;
		}

		public virtual bool IsApplicable(IlrType argument)
		{
			// The checks run on this wrapper, so IsAssignableFrom applies the composite casting
			// policy. A null argument fits any non-primitive formal type: an object type accepts
			// it, a primitive type rejects it.
			IlrType formalType = this;
			if (argument == null)
			{
				return !formalType.IsPrimitiveType();
			}
			else if (formalType.IsAssignableFrom(argument))
			{
				return true;
			}
			return false;
		}

		public virtual bool IsAssignableFrom(IlrType otherClass)
		{
			// The policy receives this wrapper as the target type and the argument as the source.
			return compositeModel.GetCastingPolicy().IsAssignableFrom(this, otherClass);
		}

		public virtual bool IsCastableTo(IlrType otherClass)
		{
			return compositeModel.GetCastingPolicy().IsCastableTo(this, otherClass);
		}

		public virtual IIterator ModelElementIterator()
		{
			return new IteratorAdapter(J2CsMapping.Collections.Collections.EMPTY_LIST.GetEnumerator());
		}

		public virtual bool IsInstantiableTo(System.Collections.IDictionary bindings, IlrType otherType)
		{
			// Reference identity, not Equals.
			if (this == otherType)
			{
				return true;
			}
			// Arrays recurse on their component types with the same bindings dictionary, so two
			// array types match when their element types do; any other non-identical pair fails.
			return IsArray() && otherType.IsArray() &&
					GetComponentType().IsInstantiableTo(bindings, otherType.GetComponentType());
		}
	}
}
