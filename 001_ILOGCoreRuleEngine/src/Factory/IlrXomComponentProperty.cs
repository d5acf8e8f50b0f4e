/*
 * Represents a property of a reflected class in the rule engine's object model, adding
 * reflect-specific views and cached invokers to the dynamic component property. The base class
 * finds the getter and setter lazily from the native PropertyInfo. This class casts them to
 * reflect methods and, when either invoker is first requested, asks each for its invoker if the
 * declaring class has a driver. Both invoker getters lock on the instance and share the
 * accessorsInitialized flag, so one call to InitializeAccessors fills both invokers.
 */
using System;
using System.Reflection;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Bom.Dynamic;
using ILOG.CoreRuleEngine.Bom.Mutable;
using ILOG.J2CsMapping.IO;
using ILOG.J2CsMapping.Reflect;

namespace ILOG.CoreRuleEngine.Factory
{
	/// <summary>XOM-based component property reifier. An instance of such a class represents a component property as an object.
	/// The component property may already exist, in which case the corresponding instance is reified, or may be created.</summary>
	
	[Serializable]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrXomComponentProperty : IlrDynamicComponentProperty, IlrReflectComponentProperty
	{
		/// <summary>Whether the accessors have been initialized or not.</summary>
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal bool accessorsInitialized;

		/// <summary>The reader invoker.</summary>

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal IlrClassDriver_Constants.Invoker readerInvoker;

		/// <summary>The writer invoker.</summary>

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal IlrClassDriver_Constants.Invoker writerInvoker;
		
		/// <summary>
		/// The base constructor takes the name from the descriptor and marks the property public.
		/// When declare is true, it also adds the property to the property set of aClass.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrXomComponentProperty(IlrMutableClass aClass, PropertyInfo descriptor, bool declare) : base(aClass, descriptor, declare)
		{
		}
		
		/// <summary>
		/// Always declares the property in aClass.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrXomComponentProperty(IlrMutableClass aClass, PropertyInfo descriptor) : this(aClass, descriptor, true)
		{
		}
		
		/// <summary>
		/// Builds a property by name with no native descriptor yet; GetNativeDescriptor later asks
		/// the object model's native binding to supply one.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrXomComponentProperty(IlrObjectModel objectModel, String name, IlrMutableClass aClass, bool declare) : base(objectModel, name, aClass, declare)
		{
		}
		
		/// <summary>
		/// Declares the property in aClass, because the base three-argument constructor passes
		/// declare as true.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrXomComponentProperty(IlrObjectModel objectModel, String name, IlrMutableClass aClass) : base(objectModel, name, aClass)
		{
		}

		// --------------------------------------------------------------
		// Javadoc in interface IlrReflectMember.
		// --------------------------------------------------------------

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrReflect GetReflect()
		{
			// The containing object model must be an IlrReflect, or this cast throws
			// InvalidCastException.
			return (IlrReflect) GetObjectModel();
		}

		//
		// Returns a string representation of this reflect component
		// property.
		//

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override String ToString()
		{
			// Needs a declaring class that is a non-null IlrReflectClass.
			String declaringClassFullName = GetDeclaringReflectClass().GetFullyQualifiedName();
			// GetType here is this class's own method, which returns the property type. So for
			// property p of class C with type T, the text is T's qualified name, a space, then C's
			// qualified name, a dot and p.
			return GetType().GetFullyQualifiedName() + " " + declaringClassFullName + "." + GetName();
		}

		// --------------------------------------------------------------
		// Javadoc in interface IlrReflectMember.
		// --------------------------------------------------------------

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrComponentProperty GetXOMComponentProperty()
		{
			return this;
		}

		// --------------------------------------------------------------
		// Javadoc in interface IlrReflectComponentProperty.
		// --------------------------------------------------------------
		
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrClassDriver_Constants.Invoker GetReaderInvoker()
		{
			// Whichever getter runs first fills both invokers, and the method-level lock keeps two
			// threads from initializing at the same time.
			if (!accessorsInitialized)
				InitializeAccessors();
			return readerInvoker;
		}
		
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrClassDriver_Constants.Invoker GetWriterInvoker()
		{
		    if (!accessorsInitialized)
                InitializeAccessors();
		    return writerInvoker;
		}

		// --------------------------------------------------------------
		// Javadoc in interface IlrReflectComponentProperty.
		// --------------------------------------------------------------

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual MethodInfo GetNativeReadMethod()
		{
			IlrMethod readMethod = GetReadMethod();
			// Null when the property has no getter, whether none was set or none was found through
			// the native descriptor.
			return readMethod != null ? readMethod.GetNativeMethod() : null;
		}

		// --------------------------------------------------------------
		// Javadoc in interface IlrReflectComponentProperty.
		// --------------------------------------------------------------

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual MethodInfo GetNativeWriteMethod()
		{
			IlrMethod writeMethod = GetWriteMethod();
			// Null when no setter was set or found through the native descriptor.
			return writeMethod != null ? writeMethod.GetNativeMethod() : null;
		}

		// --------------------------------------------------------------
		// Javadoc in interface IlrReflectComponentProperty.
		// --------------------------------------------------------------

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrReflectMethod GetReflectReadMethod()
        {
			// The cast assumes the resolved getter is a reflect method; a null getter passes
			// through as null.
			return (IlrReflectMethod)GetReadMethod();
		}

		// --------------------------------------------------------------
		// Javadoc in interface IlrReflectComponentProperty.
		// --------------------------------------------------------------

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrReflectMethod GetReflectWriteMethod()
		{
			return (IlrReflectMethod)GetWriteMethod();
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal virtual void InitializeAccessors()
		{
			// The flag is set before any lookup, so a missing driver or accessor is never retried
			// and the invokers stay null from then on.
			accessorsInitialized = true;
			IlrClassDriver driver = GetDeclaringReflectClass().GetDriver();
			// Without a driver on the declaring class no invoker is requested, and both stay null.
			if (driver != null)
			{
				// GetReadMethod may look up the getter by name among the declaring class's
				// inherited methods, then caches it in the base readMethod field.
				if (GetReadMethod() != null)
				{
					IlrReflectMethod reflectMethod = (IlrReflectMethod) GetReadMethod();
					readerInvoker = reflectMethod.GetInvoker();
				}
				// The setter lookup matches the setter's name and a single parameter of the
				// property type.
				if (GetWriteMethod() != null)
				{
				    IlrReflectMethod reflectMethod = (IlrReflectMethod) GetWriteMethod();
					writerInvoker = reflectMethod.GetInvoker();
				}
			}
		}

		// --------------------------------------------------------------
		// Javadoc in interface IlrReflectComponentProperty.
		// --------------------------------------------------------------

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrReflectClass GetDeclaringReflectClass()
		{
			return (IlrReflectClass) GetDeclaringClass();
		}

		// --------------------------------------------------------------
		// Javadoc in interface IlrReflectComponentProperty.
		// --------------------------------------------------------------

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrReflectClass GetType()
		{
			// Hides object.GetType inside this class and returns the property type instead, which
			// must be a reflect class for the cast to succeed.
			return (IlrReflectClass)GetPropertyType();
		}

		// --------------------------------------------------------------
		// Javadoc in interface IlrReflectComponentProperty.
		// --------------------------------------------------------------

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual bool CanWrite()
		{
			// True exactly when the base IsReadonly returns false.
			return GetWriteMethod() != null;
		}

		// --------------------------------------------------------------
		// Javadoc in interface IlrReflectComponentProperty.
		// --------------------------------------------------------------

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual bool CanRead()
		{
			// True exactly when the base IsWriteonly returns false.
			return GetReadMethod() != null;
		}
	}
}
