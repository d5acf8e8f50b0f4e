namespace ILOG.CoreRuleEngine.Bom.Dynamic
{
    using System;
    using System.Collections;
    using System.Reflection;
    using ArrayList = System.Collections.ArrayList;
    using IList = System.Collections.IList;
    using Collections = ILOG.J2CsMapping.Collections.Collections;
    using IlrMutableIndexedComponentProperty =
        ILOG.CoreRuleEngine.Bom.Mutable.IlrMutableIndexedComponentProperty;
    using IlrMutableClass = ILOG.CoreRuleEngine.Bom.Mutable.IlrMutableClass;
    using IlrClassUtilities = ILOG.CoreRuleEngine.Bom.Util.IlrClassUtilities;
    using IlrEditorBrowsable = System.ComponentModel.EditorBrowsableAttribute;
    using IlrEditorBrowsableState = System.ComponentModel.EditorBrowsableState;

    /// <summary>
    /// This class is an <c><see cref="IlrIndexedComponentProperty"/></c> 
    /// created at run-time.
    /// </summary>
    [IlrEditorBrowsable(IlrEditorBrowsableState.Never)]
    [Serializable]
    public class IlrDynamicIndexedComponentProperty
        : IlrDynamicComponentProperty,
          IlrMutableIndexedComponentProperty
    {
        /// <summary>
        /// The parameters list.
        /// </summary>
        [IlrEditorBrowsable(IlrEditorBrowsableState.Never)]
        IList parameters;

        /// <summary>
        /// Zero-argument constructor. Used to support serialization.
        /// </summary>
        [IlrEditorBrowsable(IlrEditorBrowsableState.Never)]
        public IlrDynamicIndexedComponentProperty()
        { }

        /// <summary>
        /// Returns an <c>IlrDynamicIndexedComponentProperty</c>.
        /// </summary>
        /// <param name="objectModel">The object model containing this property.</param>
        [IlrEditorBrowsable(IlrEditorBrowsableState.Never)]
        public IlrDynamicIndexedComponentProperty(IlrObjectModel objectModel)
            : base(objectModel)
        { }

        /// <summary>
        /// Returns an <c>IlrDynamicIndexedComponentProperty</c>.
        /// </summary>
        /// <param name="objectModel">The object model containing this property.</param>
        /// <param name="name">The name of this property.</param>
        [IlrEditorBrowsable(IlrEditorBrowsableState.Never)]
        public IlrDynamicIndexedComponentProperty(IlrObjectModel objectModel,
                                                  string name)
            : base(objectModel, name)
        { }

        /// <summary>
        /// Returns an <c>IlrDynamicIndexedComponentProperty</c>.
        /// </summary>
        /// <param name="objectModel">The object model containing this property.</param>
        /// <param name="name">The name of this property.</param>
        /// <param name="aClass">The class declaring this property.</param>
        [IlrEditorBrowsable(IlrEditorBrowsableState.Never)]
        public IlrDynamicIndexedComponentProperty(IlrObjectModel objectModel,
                                                  string name,
                                                  IlrMutableClass aClass)
            : base(objectModel, name, aClass, false)
        {
            // Registers this property with the class; SetDeclaringClass also removes it from any
            // previous class and fires a change event.
            SetDeclaringClass(aClass);
        }

        /// <summary>
        /// Creates a rule engine indexed component property model corresponding
        /// to the supplied native <c>PropertyInfo</c>.
        /// </summary>
        /// <param name="aClass">The declaring class.</param>
        /// <param name="descriptor">The corresponding Reflection descriptor.</param>
        [IlrEditorBrowsable(IlrEditorBrowsableState.Never)]
        public IlrDynamicIndexedComponentProperty(IlrMutableClass aClass,
                                                  PropertyInfo descriptor)
            : base(aClass, descriptor, false)
        {
            // Binds the native descriptor's property to its declaring class the same way as the
            // name-based constructor.
            SetDeclaringClass(aClass);
        }

        [IlrEditorBrowsable(IlrEditorBrowsableState.Never)]
        public override void SetDeclaringClass(IlrMutableClass aClass)
        {
            // The old class is captured before reassignment so the update event can report both
            // values.
            IlrMutableClass oldClass = parentClass;
            if (parentClass != null)
            {
                parentClass.RemoveIndexedComponentProperty(this);
                // Moving to another class clears the native descriptor, because it described the
                // member on the old class.
                descriptor = null;
            }

            parentClass = aClass;

            if (parentClass != null)
            {
                parentClass.AddIndexedComponentProperty(this);
            }

            // Fired even when the class is unchanged or null, so listeners see every call.
            FireUpdate("declaringClass", oldClass, aClass);
        }

        [IlrEditorBrowsable(IlrEditorBrowsableState.Never)]
        public override IlrType GetPropertyType()
        {
            // For a native property the type is resolved lazily from the reflected property type
            // and cached.
            if (memberType == null && GetNativeDescriptor() != null)
            {
                memberType = GetObjectModel().GetTypeReference(
                    GetNativeDescriptor().PropertyType);
            }
            // While the model is linking, the cached type is re-resolved on every call so that
            // unresolved references can be replaced.
            if (GetDynamicObjectModel().IsLinking())
            {
                memberType = FixType(memberType);
            }
            return memberType;
        }

        [IlrEditorBrowsable(IlrEditorBrowsableState.Never)]
        public override IlrMethod GetReadMethod()
        {
            // The getter is resolved once and cached; the lookup matches the getter's name against
            // the index parameters, so those must be available first.
            if (readMethod == null && GetNativeDescriptor() != null)
            {
                PropertyInfo pi = GetNativeDescriptor();
                if (pi.GetGetMethod() != null)
                {
                    readMethod = IlrClassUtilities.GetInheritedMethod(
                        GetDeclaringClass(),
                        pi.GetGetMethod().Name,
                        GetIndexParameters());
                }
            }
            return readMethod;
        }

        [IlrEditorBrowsable(IlrEditorBrowsableState.Never)]
        public override IlrMethod GetWriteMethod()
        {
            if (writeMethod == null && GetNativeDescriptor() != null)
            {
                PropertyInfo pi = GetNativeDescriptor();
                // A setter takes the index parameters followed by the value, so for an indexer
                // with one int index the lookup signature is (int, propertyType).
                if (pi.GetSetMethod() != null)
                {
                    // A copy is made so that appending the value type does not change the
                    // property's own parameter list.
                    ArrayList parameterTypes =
                        new ArrayList(GetIndexParameters());
                    Collections.Add(parameterTypes, GetPropertyType());

                    writeMethod = IlrClassUtilities.GetInheritedMethod(
                        GetDeclaringClass(),
                        pi.GetSetMethod().Name,
                        parameterTypes);
                }
            }
            return writeMethod;
        }


        /// <summary>
        /// Returns the parameters of the method associated with the component
        /// property.
        /// </summary>
        /// <seealso cref="GetParameters"/>
        [IlrEditorBrowsable(IlrEditorBrowsableState.Never)]
        public virtual IList GetIndexParameters()
        {
            // Native parameters are created on first use. The list is assigned before the binding
            // call, which is expected to fill it, presumably through AddParameter.
            if (parameters == null && GetNativeDescriptor() != null)
            {
                parameters = new ArrayList();

                GetObjectModel().GetNativeBinding().CreateIndexedComponentPropertyParameters(
                                                            this,
                                                            GetDynamicObjectModel().GetModelFactory());
            }
            return parameters;
        }

        /// <summary>
        ///  Returns the parameters of the method associated to the component
        ///  property.
        ///  For a native property, the parameters are created on demand based
        ///  on its write and read method arguments.
        /// </summary>
        /// <returns>A list of <c><see cref="IlrParameter"/></c>s.</returns>
        /// <seealso cref="IlrIndexedComponentProperty.GetIndexParameters"/>
        [IlrEditorBrowsable(IlrEditorBrowsableState.Never)]
        public virtual IList GetParameters()
        {
            return GetIndexParameters();
        }

        /// <summary>
        /// Appends <c><see cref="IlrParameter"/></c> to the parameters of this
        /// property.
        /// </summary>
        [IlrEditorBrowsable(IlrEditorBrowsableState.Never)]
        public virtual void AddParameter(IlrParameter parameter)
        {
            // Calling GetIndexParameters first lets native parameters be created before the new
            // one is appended, so the order stays natives first.
            if (GetIndexParameters() == null)
            {
                parameters = new ArrayList();
            }
            Collections.Add(parameters, parameter);
        }

        [IlrEditorBrowsable(IlrEditorBrowsableState.Never)]
        public virtual void SetParameters(IList parameters)
        {
            // The list is stored as given, so the caller's list becomes the property's own list.
            this.parameters = parameters;
        }

        [IlrEditorBrowsable(IlrEditorBrowsableState.Never)]
        public virtual bool RemoveParameter(IlrParameter parameter)
        {
            // Returns false when there is no list or the parameter is not in it.
            if (parameters != null && Collections.Remove(parameters, parameter))
            {
                return true;
            }

            return false;
        }

        [IlrEditorBrowsable(IlrEditorBrowsableState.Never)]
        protected internal override void RegisterInDeclaringClass()
        {
            // Only properties of classes backed by a native type are registered through the
            // internal path; purely dynamic classes are skipped.
            if (GetDeclaringClass() != null &&
                GetDeclaringClass().GetNativeClass() != null)
            {
                GetDynamicDeclaringClass().AddIndexedComponentPropertyInternal(
                    this);
            }
        }
    }
}
