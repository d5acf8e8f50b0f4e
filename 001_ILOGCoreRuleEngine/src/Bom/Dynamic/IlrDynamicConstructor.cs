/*
 * Models a constructor in an editable object model, either bound to a reflected ConstructorInfo or
 * existing only in the model. Its name is the declaring class's raw name, its return type is the
 * model's void type, and setting a return or member type throws NotSupportedException. The
 * ConstructorInfo is cached and looked up lazily from the native binding, and it is dropped when
 * the constructor moves to another class or is detached. Parameters and exceptions come from the
 * binding only once a ConstructorInfo is cached.
 */
namespace ILOG.CoreRuleEngine.Bom.Dynamic
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Reflection;

    using ILOG.CoreRuleEngine;
    using ILOG.CoreRuleEngine.Bom;
    using ILOG.CoreRuleEngine.Bom.Mutable;

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrDynamicConstructor : IlrDynamicMethod, IlrMutableConstructor
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrDynamicConstructor()
            : base()
        {
            constructor = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrDynamicConstructor(IlrObjectModel objectModel)
            : base(objectModel)
        {
            constructor = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrDynamicConstructor
                (IlrObjectModel objectModel, IlrMutableClass aClass)
            : base(objectModel, null, aClass, false)
        {
            constructor = null;
            SetDeclaringClass(aClass);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrDynamicConstructor(IlrMutableClass aClass)
            : base(aClass.GetObjectModel(), null, aClass, false)
        {
            constructor = null;
            SetDeclaringClass(aClass);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrDynamicConstructor
                (IlrMutableClass aClass, ConstructorInfo constructor)
            : base(aClass.GetObjectModel(), null, aClass, false)
        {
            // Modifiers are read from the reflected constructor while the cached slot is still
            // null, and the slot is filled only afterward.
            this.constructor = null;
            SetModifiers
                    (new ILOG.J2CsMapping.Reflect.IlrModifier(constructor).
                     GetModifiers());
            this.constructor = constructor;
            SetDeclaringClass(aClass);
            // The binding decides whether the constructor takes variable arguments; only a true
            // answer sets the flag, so false leaves the inherited setting.
            if (GetObjectModel().GetNativeBinding().IsVarArgs(this))
            {
                SetVarArgs(true);
            }
            // The binding creates type parameters for this member in aClass from the reflected
            // constructor.
            GetObjectModel().GetNativeBinding().
                CreateTypeParameters(aClass, this, constructor);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetDeclaringClass(IlrMutableClass aClass)
        {
            IlrMutableClass foldClass = parentClass;
            if (parentClass != null)
            {
                // Leaves the old class's constructor list and forgets the ConstructorInfo resolved
                // for it; a null aClass leaves the constructor unattached while the update still
                // fires.
                parentClass.RemoveConstructor(this);
                constructor = null;
            }
            parentClass = aClass;
            if (parentClass != null)
            {
                parentClass.AddConstructor(this);
            }
            FireUpdate("declaringClass", foldClass, aClass);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual ConstructorInfo GetJavaConstructor()
        {
            return GetNativeConstructor();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual ConstructorInfo GetNativeConstructor()
        {
            // A null answer from the binding is not remembered, so later calls retry the lookup.
            if (constructor == null)
            {
                constructor = GetObjectModel().GetNativeBinding().
                    GetNativeConstructor(this);
            }
            return constructor;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool IsDynamic()
        {
            // True when no ConstructorInfo can be found for this constructor.
            return GetNativeConstructor() == null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool IsMethod()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool IsConstructor()
        {
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool IsDestructor()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Detach()
        {
            base.Detach();
            constructor = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void CheckRW()
        {
            // Do nothing.
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string GetName()
        {
            IlrClass aClass = null;
            aClass = GetDeclaringClass();
            // An unattached constructor has no name.
            if (aClass == null)
            {
                return null;
            }
            return aClass.GetRawName();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IList GetParameters()
        {
            // Tests the cached slot directly rather than GetNativeConstructor, so without a cached
            // ConstructorInfo this returns whatever list is held, possibly null. The list is
            // created empty and then the binding is called with this constructor and the model
            // factory; the call's result is not used.
            if (parameters == null && constructor != null)
            {
                parameters = new ArrayList();
                GetObjectModel().GetNativeBinding().
                    GetParameters(this, GetDynamicObjectModel().GetModelFactory());
            }
            return parameters;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IList GetMethodExceptions()
        {
            // Same rule as GetParameters: the binding is asked only when a ConstructorInfo is
            // cached and no list is held yet.
            if (exceptions == null && constructor != null)
            {
                exceptions = GetObjectModel().GetNativeBinding().
                    GetExceptions(this);
            }
            return exceptions;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrType GetReturnType()
        {
            return GetObjectModel().GetVoidType();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetReturnType(IlrType returnType)
        {
            // The return type is fixed to void, so this setter and SetMemberType reject any
            // change.
            throw new NotSupportedException();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetMemberType(IlrType type)
        {
            throw new NotSupportedException();
        }

        //-------------------------------------------------------------------------
        // The data section

        [EditorBrowsable(EditorBrowsableState.Never)]
        private ConstructorInfo constructor;
    }
}
