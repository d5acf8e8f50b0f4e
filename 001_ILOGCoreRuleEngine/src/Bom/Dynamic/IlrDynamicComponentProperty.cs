using System;
using System.Reflection;
using ILOG.CoreRuleEngine.Bom.Mutable;
using ILOG.CoreRuleEngine.Bom.Util;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.IO;

namespace ILOG.CoreRuleEngine.Bom.Dynamic
{
    /// <summary>Dynamic component property implementation.</summary>

    [Serializable]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrDynamicComponentProperty : IlrDynamicMember, IlrMutableComponentProperty
    {
        /// <summary>The read method.</summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal IlrMethod readMethod;

        /// <summary>The write method.</summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal IlrMethod writeMethod;

        /// <summary>The native descriptor of the component property.</summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal PropertyInfo descriptor;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrDynamicComponentProperty()
        {
            // A null descriptor is resolved later through the native binding in
            // GetNativeDescriptor.
            descriptor = null;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrDynamicComponentProperty(IlrObjectModel objectModel) : base(objectModel)
        {
            descriptor = null;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrDynamicComponentProperty(IlrObjectModel objectModel, String name) : base(objectModel, name)
        {
            descriptor = null;
        }

        /// <summary>Builds a dynamic component property using the specified 
        /// name, parent class, and a "declare" boolean.</summary>
        /// 
        /// <remarks>
        /// Use the "declare" parameter to specify if the property should
        /// be added to the property set of the class.
        /// </remarks>
        /// <param name="objectModel">The object model containing the component property.</param>
        /// <param name="name">The component property name.</param>
        /// <param name="aClass">The class declaring the component.</param>
        /// <param name="declare"><c>true</c> if the component property should be added 
        /// to the class property list, <c>false</c> otherwise.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrDynamicComponentProperty(IlrObjectModel objectModel, string name, IlrMutableClass aClass, bool declare)
			: base(objectModel, name)
		{
			descriptor = null;
			// When declare is false the property keeps no parent class and is not added to any
			// class property set.
			if (declare)
			{
				SetDeclaringClass(aClass);
			}
		}

        /// <summary>Builds a dynamic component property using the specified
        /// name and parent class and declaring the property on demand.</summary>
        /// 
        /// <param name="objectModel">The object model containing the component property.</param>
        /// <param name="name">The component property name.</param>
        /// <param name="aClass">The class declaring the component.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrDynamicComponentProperty(IlrObjectModel objectModel, string name, IlrMutableClass aClass)
			: this(objectModel, name, aClass, true) 
		{
		}

        /// <summary>Builds a dynamic component property using the specified 
        /// class, reflect field, and a "declare" boolean.<br></br>
        /// The new property name is set using the field name.
        /// </summary>
        /// 
        /// <remarks>
        /// Use the "declare" parameter to specify if the property should
        /// be added to the property set of the class.
        /// </remarks>
		/// <param name="aClass">The class declaring the component property.</param>
		/// <param name="descriptor">The property descriptor.</param>
		/// <param name="declare"><c>true</c> if the component property should be added 
		/// to the class property list, <c>false</c> otherwise.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrDynamicComponentProperty(IlrMutableClass aClass, PropertyInfo descriptor, bool declare)
			: this(aClass.GetObjectModel(), descriptor.Name, aClass, declare)
		{
			// The descriptor must be assigned after the chained constructor, because
			// SetDeclaringClass clears the descriptor only when a previous parent exists, which is
			// never the case during construction.
			this.descriptor = descriptor;
			// Public is forced even for non-business models, where the base constructor leaves
			// package visibility.
			SetPublic(); // By default, a given property is public
		}

        /// <summary>Builds a dynamic component property using the specified parent class,
        /// a given native descriptor, and declares the property on demand.</summary>
        /// 
        /// <param name="aClass">The class declaring the component property.</param>
        /// <param name="descriptor">The property descriptor.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrDynamicComponentProperty(IlrMutableClass aClass, PropertyInfo descriptor)
			: this(aClass, descriptor, true) 
		{
		}

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void SetDeclaringClass(IlrMutableClass aClass)
		{
			// The old parent is kept so that the update event reports both old and new values.
			IlrMutableClass old = parentClass;
			if (parentClass != null)
			{
				parentClass.RemoveComponentProperty(this);
				// Moving to another class drops the cached descriptor, so it is looked up again
				// through the native binding for the new class.
				descriptor = null;
			}
			parentClass = aClass;
			if (parentClass != null)
			{
				// Adding to the new parent keeps the class property set and parentClass in step;
				// passing null only detaches.
				parentClass.AddComponentProperty(this);
			}
			FireUpdate("declaringClass", old, aClass);
		}

		// --------------------------------------------------------------
		// Javadoc in interface IlrComponentProperty.
		// --------------------------------------------------------------

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override bool IsStatic()
		{
			// When accessors exist, the static flag comes from the read method first, then the
			// write method; the stored static bit is used only for a property with neither.
			if (GetReadMethod() != null)
			{
				return GetReadMethod().IsStatic();
			}
			else if (GetWriteMethod() != null)
			{
				return GetWriteMethod().IsStatic();
			}
			else
			{
				return base.IsStatic();
			}
		}

		// --------------------------------------------------------------
		// Javadoc in interface IlrComponentProperty.
		// --------------------------------------------------------------

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual bool IsReadonly()
		{
			// A property with neither accessor counts as both read-only and write-only.
			return GetWriteMethod() == null;
		}

		// --------------------------------------------------------------
		// Javadoc in interface IlrComponentProperty.
		// --------------------------------------------------------------

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual bool IsWriteonly()
		{
			return GetReadMethod() == null;
		}

		// --------------------------------------------------------------
		// Javadoc in interface IlrMutableComponentProperty.
		// --------------------------------------------------------------

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void SetReadMethod(IlrMethod readMethod)
		{
			IlrMethod oldReadMethod = this.readMethod;
			this.readMethod = readMethod;
			FireUpdate("readMethod", oldReadMethod, readMethod);
		}

		// --------------------------------------------------------------
		// Javadoc in interface IlrMutableComponentProperty.
		// --------------------------------------------------------------

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void SetWriteMethod(IlrMethod writeMethod)
		{
			IlrMethod oldWriteMethod = this.writeMethod;
			this.writeMethod = writeMethod;
			FireUpdate("writeMethod", oldWriteMethod, writeMethod);
		}

		// --------------------------------------------------------------
		// Javadoc in interface IlrMutableComponentProperty.
		// --------------------------------------------------------------

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void SetPropertyType(IlrType propertyType)
		{
			SetMemberType(propertyType);
		}

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual PropertyInfo GetNativeDescriptor()
		{
			if (descriptor == null)
			{
				// The lookup result is cached only when it is not null; a null result is asked of
				// the native binding again on every call.
				descriptor = GetObjectModel().GetNativeBinding().GetNativeDescriptor(this);
			}
			return descriptor;
		}

		// --------------------------------------------------------------
		// Javadoc in class IlrDynamicMember.
		// --------------------------------------------------------------

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override bool IsDynamic()
		{
			// A property is dynamic exactly when no native descriptor can be found.
			return GetNativeDescriptor() == null;
		}

		// --------------------------------------------------------------
		// Javadoc in interface IlrComponentProperty.
		// --------------------------------------------------------------

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrType GetPropertyType()
		{
			// The type is resolved from the native binding only once, while memberType is still
			// null.
			if ((memberType == null && GetNativeDescriptor() != null))
			{
				memberType = GetObjectModel().GetNativeBinding().GetPropertyType(this);
			}
			// While the object model is linking, the stored type is replaced by FixType's result
			// on every call.
			if (GetDynamicObjectModel().IsLinking())
            {
				memberType = FixType(memberType);
            }
			return memberType;
		}

		// --------------------------------------------------------------
		// Javadoc in class IlrDynamicMember.
		// --------------------------------------------------------------

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override IlrType GetMemberType()
		{
			return GetPropertyType();
		}

		// --------------------------------------------------------------
		// Javadoc in interface IlrComponentProperty.
		// --------------------------------------------------------------

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrMethod GetReadMethod()
		{
			// The read method is resolved once by the getter name among inherited methods, with
			// null arguments; it stays null when the descriptor has no getter.
			if ((readMethod == null && GetNativeDescriptor() != null) && GetNativeDescriptor().GetGetMethod() != null)
			{
				String methodName = GetNativeDescriptor().GetGetMethod().Name;
				readMethod = IlrClassUtilities.GetInheritedMethod(GetDeclaringClass(), methodName, null);
			}
			return readMethod;
		}

		// --------------------------------------------------------------
		// Javadoc in interface IlrComponentProperty.
		// --------------------------------------------------------------

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrMethod GetWriteMethod()
		{
			if ((writeMethod == null && GetNativeDescriptor() != null) && GetNativeDescriptor().GetSetMethod() != null)
			{
				String methodName = GetNativeDescriptor().GetSetMethod().Name;
                // The setter is matched with a single argument of the property type, so the
                // property type is resolved before the write method.
                System.Collections.IList args = ILOG.J2CsMapping.Collections.Generics.Collections.SingletonList(GetPropertyType());
				writeMethod = IlrClassUtilities.GetInheritedMethod(GetDeclaringClass(), methodName, args);
			}
			return writeMethod;
		}

		/// <summary>Reads the content of this dynamic component property from an input stream.</summary>
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private void ReadObject(IlObjectInputStream stream)
		{
			// A boolean written after the default fields tells whether the property was registered
			// in its class; it must be read in this order.
			stream.DefaultReadObject();
			bool isRegistered = stream.ReadBoolean();
			if (isRegistered)
			{
				RegisterInDeclaringClass();
			}
		}

		/// <summary>Registers this dynamic component property in its declaring class.</summary>

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal virtual void RegisterInDeclaringClass()
		{
			if (GetDeclaringClass() != null)
			{
				// Registration uses the internal add, so unlike SetDeclaringClass it fires no
				// declaringClass update; the cast requires an IlrDynamicClass parent.
				GetDynamicDeclaringClass().AddComponentPropertyInternal(this);
			}
		}
	}
}
