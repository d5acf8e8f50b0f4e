/*
 * Models one attribute of a class in an editable object model, which is either bound to a
 * reflected FieldInfo or exists only in the model. The FieldInfo is cached in a private slot,
 * filled lazily from the object model's native binding and cleared when the attribute is moved or
 * detached; IsDynamic is true whenever that lookup yields nothing. Readonly, writeonly, abstract,
 * transient and final are kept as modifier bits, while the type, the inverse name and the initial
 * value use the inherited member storage, the string property map and update events. Attaching to
 * a class, renaming and deserializing all keep the declaring class's attribute registry in step
 * with this object.
 */
namespace ILOG.CoreRuleEngine.Bom.Dynamic
{
    using System;
    using System.ComponentModel;
    using System.Reflection;

    using ILOG.CoreRuleEngine;
    using ILOG.CoreRuleEngine.Bom;
    using ILOG.CoreRuleEngine.Bom.Mutable;
    using ILOG.J2CsMapping.IO;
    using ILOG.J2CsMapping.Reflect;

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Serializable]
    public class IlrDynamicAttribute : IlrDynamicMember, IlrMutableAttribute
    {
        /// <summary>
        /// Key under which GetInverse and SetInverse store the inverse attribute's name in the
        /// string property map.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const string InversePropertyName = "inverse";

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrDynamicAttribute() : base()
        {
            field = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrDynamicAttribute(IlrObjectModel objectModel)
            : base(objectModel)
        {
            field = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrDynamicAttribute(IlrObjectModel objectModel, string name)
            : base(objectModel, name)
        {
            field = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrDynamicAttribute(IlrObjectModel objectModel, string name,
                                   IlrMutableClass aClass)
            : base(objectModel, name)
        {
            field = null;
            // Registers the new attribute with aClass through SetDeclaringClass, so it is added to
            // that class's attributes and an update event fires.
            SetDeclaringClass(aClass);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrDynamicAttribute
                (string name, IlrType type, IlrMutableClass aClass)
            : this(aClass.GetObjectModel(), name, aClass)
        {
            SetAttributeType(type);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrDynamicAttribute
                    (IlrMutableClass aClass, FieldInfo field)
            : this(aClass.GetObjectModel(), field.Name, aClass)
        {
            // The field is cached before the modifiers are applied, and SetModifiers puts that
            // cached value back when it finishes; the modifiers come from an IlrModifier built on
            // the reflected field.
            this.field = field;
            SetModifiers(new IlrModifier(this.field).GetModifiers());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsRestriction()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrAttribute GetOriginAttribute()
        {
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsReadonly()
        {
            return GetModifier(READONLY_QUALIFIER);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsWriteonly()
        {
            return GetModifier(WRITEONLY_QUALIFIER);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsAbstract()
        {
            return GetModifier(ABSTRACT_QUALIFIER);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void SetReadonly(Boolean set)
        {
            // Readonly and writeonly exclude each other: turning one on first clears the other,
            // while turning it off leaves the other untouched.
            if(set)
            {
                SetModifier(false, WRITEONLY_QUALIFIER);
            }
            SetModifier(set, READONLY_QUALIFIER);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void SetWriteonly(Boolean set)
        {
            // Mirror of SetReadonly: enabling writeonly first clears readonly.
            if(set)
            {
                SetModifier(false, READONLY_QUALIFIER);
            }
            SetModifier(set, WRITEONLY_QUALIFIER);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void SetAbstract(Boolean set)
        {
            SetModifier(set, ABSTRACT_QUALIFIER);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetFinal(bool flag)
        {
            // A final attribute is also made readonly, which through SetReadonly clears writeonly
            // as well; SetFinal(false) leaves readonly as it is.
            if (flag)
                SetReadonly(true);
            base.SetFinal(flag);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetDeclaringClass(IlrMutableClass aClass)
        {
            // The old class is kept so the update event can report both the old and the new value.
            IlrMutableClass foldClass = parentClass;
            // Leaves the old class's registry and drops the FieldInfo resolved for it, so the next
            // GetNativeField asks the binding again in the context of the new class.
            if (parentClass != null)
            {
                parentClass.RemoveAttribute(this);
                field = null;
            }
            parentClass = aClass;
            // A null aClass leaves the attribute unattached; the event still fires, with null as
            // the new value.
            if (parentClass != null)
            {
                parentClass.AddAttribute(this);
            }
            FireUpdate("declaringClass", foldClass, aClass);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual FieldInfo GetJavaField()
        {
            return GetNativeField();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual FieldInfo GetNativeField()
        {
            // Only a call with an empty cache asks the binding; a null answer is not remembered,
            // so each later call asks again until a field is found.
            if (field == null)
            {
                field = GetObjectModel().GetNativeBinding().GetNativeField(this);
            }
            return field;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool IsDynamic()
        {
            // True when the binding finds no FieldInfo, so this call can itself trigger the
            // lookup.
            return GetNativeField() == null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Detach()
        {
            IlrType type = GetAttributeType();
            // Drops the cached FieldInfo so the next GetNativeField looks it up again.
            field = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal override void SetModifiers(int modifiers)
        {
            // The cached FieldInfo is held aside and the slot cleared while the base modifiers and
            // the transient bit are applied, then it is put back, so the slot ends with the same
            // FieldInfo it had on entry.
            FieldInfo fieldInfo = field;
            field = null;
            base.SetModifiers(modifiers);
            // The transient bit is derived from the same modifier value through
            // IlrModifier.IsTransient.
            SetTransient(IlrModifier.IsTransient(modifiers));
            field = fieldInfo;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetName(string name)
        {
            // The attribute is removed under its old name and re-added under the new one, so the
            // declaring class's registry finds it by its current name; with no declaring class
            // only the name changes.
            if (GetDeclaringClass() != null)
            {
                GetDynamicDeclaringClass().RemoveAttribute(this);
            }
            base.SetName(name);
            if (GetDeclaringClass() != null)
            {
                GetDynamicDeclaringClass().AddAttribute(this);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CheckRW()
        {
            // Do nothing.
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrType GetType()
        {
            // Goes through GetMemberType, which this class routes to GetAttributeType, so it gets
            // the same lazy lookup.
            return GetMemberType();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetType(IlrType type)
        {
            SetMemberType(type);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrType GetAttributeType()
        {
            // A type is fetched from the binding only when none is stored and a native field
            // exists; a purely dynamic attribute returns whatever SetAttributeType stored.
            if (memberType == null && GetNativeField() != null)
            {
                memberType = GetObjectModel().GetNativeBinding().
                                GetAttributeType(this);
            }
            // While the object model is linking, the stored type is passed through FixType on
            // every call and the result stored back.
            if (GetDynamicObjectModel().IsLinking())
            {
                memberType = FixType(memberType);
            }
            return memberType;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void SetAttributeType(IlrType type)
        {
            SetMemberType(type);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrType GetMemberType()
        {
            return GetAttributeType();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsTransient()
        {
            // IsTransient and SetTransient read and write the same modifier bit, 64; SetVolatile
            // below sets bit 128, which no getter here reads.
            return GetModifier(64);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void SetTransient(Boolean flag)
        {
            SetModifier(flag, 64);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetVolatile(Boolean flag)
        {
            SetModifier(flag, 128);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual string GetInverse()
        {
            return GetStringProp(InversePropertyName);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void SetInverse(string inverse)
        {
            SetStringProp(InversePropertyName, inverse);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool Visit(IlrObjectModel_Constants.Visitor visitor)
        {
            // The object system's VisitAttribute decides the return value.
            return GetObjectModel().GetObjectSystem().VisitAttribute(visitor, this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string GetDisplayName()
        {
            return GetFullyQualifiedName();
        }

        //-------------------------------------------------------------------------
        // Initial value

        /// <summary>
        /// Returns the initial value of this attribute.
        /// </summary>
        /// <returns>The initial value of this attribute.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual object GetInitialValue()
        {
            return initialValue;
        }

        /// <summary>
        /// Sets the initial value of this attribute.
        /// </summary>
        /// <param name="initialValue">The new initial value.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void SetInitialValue(IlrAbstractValue initialValue)
        {
            // Listeners receive the old and new values under the event name "initialValue".
            object oldInitialValue = this.initialValue;
            this.initialValue = initialValue;
            FireUpdate("initialValue", oldInitialValue, initialValue);
        }

        //-------------------------------------------------------------------------
        // Serialization

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ReadObject(IlObjectInputStream stream)
        {
            // Default field data is read first, then a separate boolean flag that follows it in
            // the stream.
            stream.DefaultReadObject();
            bool isDynamic = stream.ReadBoolean();
            // Only attributes flagged as dynamic and having a declaring class are re-registered,
            // through AddAttributeInternal rather than the AddAttribute used by SetDeclaringClass.
            if (isDynamic && GetDeclaringClass() != null)
            {
                GetDynamicDeclaringClass().AddAttributeInternal(this);
            }
        }

        //-------------------------------------------------------------------------
        // The data section

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrAbstractValue initialValue;

        /// <summary>
        /// Cached reflected field; null means not yet resolved or not backed by a FieldInfo.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private FieldInfo field;
    }
}
