/*
 * Models one method of a mutable dynamic object model. A method is either backed by a reflected
 * MethodInfo, in which case its return type, parameters and exceptions are loaded lazily through
 * the object model's native binding, or built purely from SetReturnType, AddParameter and similar
 * calls. Most setters report their change through FireUpdate with the old and new values. For
 * generics, a definition's IlrDynamicGenericMethodInfo owns an IlrGenericInstances registry that
 * the definition and every bound instance share. BindGenericParameters checks type-variable
 * bounds, then creates and caches each instance, so equal argument lists return the cached method.
 */
namespace ILOG.CoreRuleEngine.Bom.Dynamic
{
    using IlrMutableMethod = ILOG.CoreRuleEngine.Bom.Mutable.IlrMutableMethod;
    using IlrMutableObjectModel = ILOG.CoreRuleEngine.Bom.Mutable.IlrMutableObjectModel;
    using IlrMutableClass = ILOG.CoreRuleEngine.Bom.Mutable.IlrMutableClass;
    using IlrMutableParameter = ILOG.CoreRuleEngine.Bom.Mutable.IlrMutableParameter;
    using IlrMutableTypeVariable = ILOG.CoreRuleEngine.Bom.Mutable.IlrMutableTypeVariable;
    using IlrModifier = ILOG.J2CsMapping.Reflect.IlrModifier;
    using IlrGenericParameters = ILOG.CoreRuleEngine.Bom.Util.IlrGenericParameters;
    using IlrGenericUtilities = ILOG.CoreRuleEngine.Bom.Util.IlrGenericUtilities;
    using IlrModelUtilities = ILOG.CoreRuleEngine.Bom.Util.IlrModelUtilities;
    using IlrClassUtilities = ILOG.CoreRuleEngine.Bom.Util.IlrClassUtilities;
    using IlrSelector = ILOG.CoreRuleEngine.Util.IlrSelector;
    using Collections = ILOG.J2CsMapping.Collections.Collections;

    /// <summary>
    /// <para>Represents a  <see cref="ILOG.CoreRuleEngine.Bom.Mutable.IlrMutableMethod">mutable method</see> in the dynamic object model.
    /// All modifications are directly subject to propagation.</para>
    /// </summary>
    /// <seealso cref="IlrDynamicObjectModel"></seealso>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrDynamicMethod : IlrDynamicMember, IlrMutableMethod
    {
        /// <summary>
        /// Key of the string property read and written by GetInverse and SetInverse.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public const string
        InversePropertyName = "inverse";
        
        /// <summary>
        /// Exception classes of the method. Null until set, added to, or loaded from the native
        /// method by GetMethodExceptions.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal System.Collections.IList exceptions;
        
        /// <summary>
        /// Parameter list. Null until a parameter is added or GetParameters loads it from the
        /// native method.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal System.Collections.IList parameters;
        
        /// <summary>
        /// Generic information. Set only by the bound-instance constructor or by SetTypeParameters,
        /// and otherwise null, so GetGenericInfo returns null for non-generic methods.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrDynamicGenericMethodInfo genericInfo;
        
        /// <summary>
        /// Cached reflected method. Null for a purely dynamic method, after Detach, or after
        /// SetDeclaringClass moves the method away from an earlier class. The lazy getters consult
        /// this field before they query the binding.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Reflection.MethodInfo method;
        
        /// <summary>
        /// Builds a method from reflection and flags it as an operator. The declaring class is
        /// attached first by the chained constructor, and the MethodInfo is stored last.
        /// </summary>
        public IlrDynamicMethod(IlrMutableClass aClass, System.String name, System.Reflection.MethodInfo method)
        : this(aClass.GetObjectModel(), name, aClass, true)
        {
            // The SetModifiers override also derives the abstract and synchronized flags from
            // these bits.
            SetModifiers(new IlrModifier(method).GetModifiers());
            SetOperator(true);
            this.method = method;
        }
        
        /// <summary>
        /// Same as the previous constructor, but without setting the operator flag.
        /// </summary>
        public IlrDynamicMethod(IlrMutableClass aClass, System.String name, System.Boolean isImplicit, 
        System.Reflection.MethodInfo method)
        : this(aClass.GetObjectModel(), name, aClass, true)
        {
            SetModifiers(new IlrModifier(method).GetModifiers());
            this.method = method;
        }
        
        /// <summary>
        /// Creates a method with no object model, name or declaring class.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrDynamicMethod()
        {
            method = null;
            parameters = null;
            exceptions = null;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrDynamicMethod(IlrObjectModel objectModel)
        : base(objectModel)
        {
            method = null;
            parameters = null;
            exceptions = null;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrDynamicMethod(IlrObjectModel objectModel, System.String name)
        : base(objectModel, name)
        {
            method = null;
            parameters = null;
            exceptions = null;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrDynamicMethod(IlrObjectModel objectModel, System.String name, IlrMutableClass aClass)
        : this(objectModel, name, aClass, true)
        {
        }
        
        /// <summary>
        /// Base constructor for the named variants. When isMethod is false, the declaring class is
        /// left unset and the method is not registered with aClass.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrDynamicMethod(IlrObjectModel objectModel, System.String name, IlrMutableClass aClass, 
        System.Boolean isMethod)
        : base(objectModel, name)
        {
            method = null;
            parameters = null;
            exceptions = null;
            if (isMethod)
            {
                // Goes through the override, which adds this method to aClass. At this point
                // parentClass is still null, so no cached native method is cleared.
                SetDeclaringClass(aClass);
            }
        }
        
        /// <summary>
        /// Builds a native-backed method named after the MethodInfo. InitNativeMethod stores the
        /// MethodInfo before the binding's CreateTypeParameters runs, so the binding sees an
        /// already bound member.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrDynamicMethod(IlrMutableClass aClass, System.Reflection.MethodInfo method)
        : this(aClass.GetObjectModel(), method.Name, aClass, true)
        {
            InitNativeMethod(method);
            GetObjectModel().GetNativeBinding().CreateTypeParameters(aClass, this, method);
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void InitNativeMethod(System.Reflection.MethodInfo method)
        {
            SetModifiers(new IlrModifier(method).GetModifiers());
            this.method = method;
            if (GetObjectModel().GetNativeBinding().IsVarArgs(this))
            {
                SetVarArgs(true);
            }
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrDynamicMethod(System.String name, IlrType returnType, IlrMutableClass aClass)
        : this(aClass.GetObjectModel(), name, aClass)
        {
            SetReturnType(returnType);
        }
        
        /// <summary>
        /// Builds a bound instance of the generic method originMethod for the given type arguments.
        /// The return type and parameter types are mapped from the origin's type variables to these
        /// arguments.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrDynamicMethod(IlrMethod originMethod, IlrType[] typeParameters)
        : base(originMethod.GetObjectModel(), originMethod.GetName())
        {
            method = null;
            parameters = null;
            exceptions = null;
            // Created first, because MapParameter is needed below for the return and parameter
            // types. The new info shares the origin's instance registry.
            genericInfo = new IlrDynamicGenericMethodInfo(originMethod, typeParameters, 
            GetDynamicObjectModel());
            // A native origin is bound to a closed reflected method through the binding. For a
            // dynamic origin, method stays null and the parameters are copied in the else branch.
            if (originMethod.GetNativeMethod() != null)
            {
                method = GetObjectModel().GetNativeBinding().BindGenericMethod(this, originMethod.GetNativeMethod(), 
                typeParameters);
            }
            // Calls the base implementation rather than this class's override, so the override's
            // RemoveMethod/AddMethod and cache reset are not run here.
            base.SetDeclaringClass((IlrMutableClass)originMethod.GetDeclaringClass());
            SetReturnType(genericInfo.MapParameter(originMethod.GetReturnType()));
            if (method != null)
            {
                // With a native method, this lazily builds the parameter list from the binding.
                // The loop then overwrites each type with the mapped type of the origin's
                // parameter at the same index. For example, an origin parameter of type T with
                // type argument String becomes String.
                System.Collections.IList parameters = GetParameters();
                if (parameters != null)
                {
                    for (System.Int32 i = 0;
                     i < parameters.Count; i++)
                    {
                        IlrMutableParameter parameter = ((IlrMutableParameter)(System.Object)parameters[i]
                        );
                        IlrParameter parentParameter = ((IlrParameter)originMethod.GetParameters()[i]
                        );
                        parameter.SetParameterType(genericInfo.MapParameter(parentParameter.GetParameterType()
                        ));
                    }
                }
            }
            else
            {
                // Dynamic origin: recreates each parameter through AddParameter(name, type), with
                // its type mapped to the type arguments.
                System.Collections.IList parameters = originMethod.GetParameters();
                if (parameters != null)
                {
                    foreach (System.Object p in parameters)
                    {
                        IlrParameter parameter = (IlrParameter)p;
                        AddParameter(parameter.GetName(), genericInfo.MapParameter(parameter.GetParameterType()
                        ));
                    }
                }
            }
            // Takes over the origin's qualifiers value. The cast requires the origin to be an
            // IlrDynamicMethod.
            this.qualifiers = ((IlrDynamicMethod)originMethod).qualifiers;
            AddAll(originMethod);
        }
        
        /// <summary>
        /// Builds the raw (type-erased) form of a generic method and tags it with the raw
        /// method-kind property.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrDynamicMethod(IlrMethod originMethod)
        : base(originMethod.GetObjectModel(), originMethod.GetName())
        {
            method = null;
            this.parameters = null;
            exceptions = null;
            SetPersistentProperty(IlrMethod_Constants.METHOD_KIND_PROPERTY, IlrMethod_Constants.RAW_METHOD_KIND
            );
            base.SetDeclaringClass((IlrMutableClass)originMethod.GetDeclaringClass());
            // A native origin only needs its MethodInfo. The early return leaves return type and
            // parameters to the lazy getters and skips the qualifiers and AddAll steps below.
            if (originMethod.GetNativeMethod() != null)
            {
                InitNativeMethod(originMethod.GetNativeMethod());
                return ;
            }
            // Dynamic origin: the return type and each parameter type have their generic
            // information erased.
            SetReturnType(IlrGenericUtilities.EraseGenericInfo(originMethod.GetReturnType()));
            System.Collections.IList parameters = originMethod.GetParameters();
            if (parameters != null)
            {
                foreach (System.Object p in parameters)
                {
                    IlrParameter parameter = (IlrParameter)p;
                    AddParameter(parameter.GetName(), IlrGenericUtilities.EraseGenericInfo(parameter.GetParameterType(
                    )));
                }
            }
            this.qualifiers = ((IlrDynamicMethod)originMethod).qualifiers;
            AddAll(originMethod);
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void SetDeclaringClass(IlrMutableClass aClass)
        {
            // Moves the method between classes. It is removed from the old class and added to the
            // new one, and the cached native method is dropped only when there was an old class,
            // because the MethodInfo was resolved against it. Passing null detaches the method
            // from any class. Listeners always receive the old and new class.
            IlrMutableClass oldDeclaringClass = parentClass;
            if (parentClass != null)
            {
                parentClass.RemoveMethod(this);
                method = null;
            }
            parentClass = aClass;
            if (parentClass != null)
            {
                parentClass.AddMethod((IlrMethod)this);
            }
            FireUpdate("declaringClass", oldDeclaringClass, aClass);
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Reflection.MethodInfo GetJavaMethod()
        {
            return GetNativeMethod();
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Reflection.MethodInfo GetNativeMethod()
        {
            // Lazy lookup. When the binding returns null, the field stays null and the binding is
            // asked again on the next call.
            if (method == null)
            {
                method = GetObjectModel().GetNativeBinding().GetNativeMethod(this);
            }
            return method;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override System.Boolean IsDynamic()
        {
            // A method counts as dynamic exactly when no native method can be resolved. Calling
            // this may therefore trigger a binding lookup.
            return GetNativeMethod() == null;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void Detach()
        {
            // Forces the lazy getters to copy return type, exceptions and parameters into fields
            // while method is still set. Clearing method first would leave them unloaded for good,
            // since each getter loads only when method is non-null.
            GetReturnType();
            GetMethodExceptions();
            GetParameters();
            method = null;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void CheckRW()
        {
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal override void SetModifiers(System.Int32 modifiers)
        {
            base.SetModifiers(modifiers);
            SetAbstract(IlrModifier.IsAbstract(modifiers));
            SetSynchronized(IlrModifier.IsSynchronized(modifiers));
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void SetName(System.String name)
        {
            // The method is taken out of its declaring class before the rename and put back
            // afterwards, so the class never holds it while the name is changing. Without a
            // declaring class, only the name changes.
            if (GetDeclaringClass() != null)
            {
                GetDynamicDeclaringClass().RemoveMethod(this);
            }
            base.SetName(name);
            if (GetDeclaringClass() != null)
            {
                GetDynamicDeclaringClass().AddMethod(this);
            }
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Boolean IsAbstract()
        {
            // Every method of an interface reports abstract, whatever its own modifier says.
            if (GetDeclaringClass() != null && GetDeclaringClass().IsInterface())
            {
                return true;
            }
            return GetModifier(ABSTRACT_QUALIFIER);
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void SetAbstract(System.Boolean flag)
        {
            SetModifier(flag, ABSTRACT_QUALIFIER);
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Boolean IsSynchronized()
        {
            return GetModifier(SYNCHRONIZED_QUALIFIER);
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void SetSynchronized(System.Boolean flag)
        {
            SetModifier(flag, SYNCHRONIZED_QUALIFIER);
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Boolean IsOperator()
        {
            // Shares modifier bit 1 with SetOperator.
            return GetModifier(1);
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void SetOperator(System.Boolean flag)
        {
            SetModifier(flag, 1);
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Boolean IsVarArgs()
        {
            return GetModifier(VARARGS_QUALIFIER);
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void SetVarArgs(System.Boolean flag)
        {
            SetModifier(flag, VARARGS_QUALIFIER);
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Boolean IsMethod()
        {
            return true;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Boolean IsConstructor()
        {
            return false;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Boolean IsDestructor()
        {
            return false;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrType GetReturnType()
        {
            // Loads the return type from the binding only once and only for a native method. A
            // void native method yields the model's void type rather than null. A purely dynamic
            // method returns whatever SetReturnType stored.
            if (memberType == null && method != null)
            {
                memberType = GetObjectModel().GetNativeBinding().GetReturnType(this);
                if (memberType == null)
                {
                    memberType = GetObjectModel().GetVoidType();
                }
            }
            // While the object model is linking, the stored type is replaced by FixType's result
            // on every call.
            if (GetDynamicObjectModel().IsLinking())
            {
                memberType = FixType(memberType);
            }
            return memberType;
        }




        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override IlrType GetMemberType()
        {
                return GetReturnType();
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void SetReturnType(IlrType returnType)
        {
            SetMemberType(returnType);
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Collections.IList GetMethodExceptions()
        {
            // Lazy load from the binding, for native methods only.
            if (exceptions == null && method != null)
            {
                exceptions = GetObjectModel().GetNativeBinding().GetExceptions(this);
            }
            // During linking, each entry is replaced by its fixed type in place, so the stored
            // list itself changes.
            if (GetDynamicObjectModel().IsLinking() && exceptions != null)
            {
                for (System.Int32 i = 0, n = exceptions.Count;
                 i < n; ++i)
                {
                    exceptions[i] = FixType((IlrType)exceptions[i]);
                }
            }
            return exceptions;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void SetExceptions(System.Collections.IList exceptions)
        {
            // Replaces the list reference as given, without copying. Listeners get the previous
            // reference.
            System.Collections.IList old = this.exceptions;
            this.exceptions = exceptions;
            FireUpdate("exceptions", old, exceptions);
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void AddException(IlrClass aClass)
        {
            CheckRW();
            // Going through GetMethodExceptions loads native exceptions before the addition. A new
            // list is built instead of changing the old one, so the old value passed to FireUpdate
            // keeps its previous contents.
            System.Collections.IList old = GetMethodExceptions();
            if (old == null)
            {
                exceptions = new System.Collections.ArrayList();
            }
            else
            {
                exceptions = new System.Collections.ArrayList(old);
            }
            Collections.Add(exceptions, aClass);
            FireUpdate("exceptions", old, exceptions);
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrParameter GetParameter(System.String name)
        {
            // Returns null when the method has no parameter list. Otherwise the lookup by name is
            // delegated to IlrModelUtilities.
            if (GetParameters() != null)
            {
                return (IlrParameter)IlrModelUtilities.GetModelElement(GetParameters(), name);
            }
            return null;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Collections.IList GetParameters()
        {
            // The empty list is assigned before the binding call. So parameters the binding adds
            // through this method land in it, and a re-entrant GetParameters call sees the list
            // instead of starting the load again. The binding's return value is not used.
            if (parameters == null && method != null)
            {
                parameters = new System.Collections.ArrayList();
                GetObjectModel().GetNativeBinding().GetParameters(this, GetDynamicObjectModel().GetModelFactory()
                );
            }
            return parameters;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void SetParameters(System.Collections.IList parameters)
        {
            System.Collections.IList old = this.parameters;
            this.parameters = parameters;
            FireUpdate("parameters", old, parameters);
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void AddParameter(IlrParameter parameter)
        {
            // Calling GetParameters first loads native parameters, so the new one is appended
            // after them.
            if (GetParameters() == null)
            {
                parameters = new System.Collections.ArrayList();
            }
            System.Collections.IList old = null;
            // The old list is copied only when someone is listening, which avoids an allocation
            // otherwise. Without listeners, FireUpdate receives null as the old value. The
            // parameter is added to the existing list in place.
            if (HasListeners())
            {
                old = new System.Collections.ArrayList(parameters);
            }
            Collections.Add(GetParameters(), parameter);
            FireUpdate("parameters", old, parameters);
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrDynamicParameter AddParameter(System.String name, IlrType type)
        {
            CheckRW();
            return (IlrDynamicParameter)GetMutableObjectModel().GetModelFactory().CreateParameter(this, name, 
            type);
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Boolean RemoveParameter(IlrParameter parameter)
        {
            // Returns false, and fires no event, when there is no list or the parameter is not in
            // it. This does not trigger lazy loading, so an unloaded native parameter list is
            // never touched.
            if (parameters != null)
            {
                System.Collections.IList old = null;
                if (HasListeners())
                {
                    old = new System.Collections.ArrayList(parameters);
                }
                if (Collections.Remove(parameters, parameter))
                {
                    FireUpdate("parameters", old, parameters);
                    return true;
                }
            }
            return false;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.String GetInverse()
        {
            // The inverse is kept as a plain string property, not as a method reference.
            return GetStringProp(InversePropertyName);
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void SetInverse(System.String inverse)
        {
            SetStringProp(InversePropertyName, inverse);
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Boolean Visit(IlrObjectModel_Constants.Visitor visitor)
        {
            return GetObjectModel().GetObjectSystem().VisitMethod(visitor, this);
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void AppendParameterList(System.Text.StringBuilder buf)
        {
            buf.Append("(");
            GetSignature(buf);
            buf.Append(")");
        }
        
        /// <summary>
        /// Appends the fully qualified type name of each parameter, separated by ", ". For example,
        /// parameter types a.B and c.D give "a.B, c.D". No parameters, or a null list, appends
        /// nothing.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void GetSignature(System.Text.StringBuilder buf)
        {
            System.Collections.IList parameters = GetParameters();
            if (parameters != null)
            {
                for (System.Int32 i = 0;
                 i < parameters.Count; i++)
                {
                    if (i > 0)
                    {
                        buf.Append(", ");
                    }
                    IlrType type = (((IlrParameter)parameters[i]).GetParameterType());
                    buf.Append(type.GetFullyQualifiedName());
                }
            }
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override System.String GetDisplayName()
        {
            // Result shape: an optional "operator " prefix, the fully qualified name, then the
            // parenthesised parameter types, such as "operator x.Y.plus(a.B, c.D)".
            System.Text.StringBuilder buf = new System.Text.StringBuilder();
            if (IsOperator())
            {
                buf.Append("operator ");
            }
            buf.Append(GetFullyQualifiedName());
            AppendParameterList(buf);
            return buf.ToString();
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override System.String GetShortDisplayName()
        {
            // Like GetDisplayName but starts from the simple name. The parameter types are still
            // written fully qualified by GetSignature.
            System.Text.StringBuilder buf = new System.Text.StringBuilder();
            if (IsOperator())
            {
                buf.Append("operator ");
            }
            buf.Append(GetName());
            AppendParameterList(buf);
            return buf.ToString();
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrMethod GetOverloadedMethod(IlrSelector selector)
        {
            return IlrClassUtilities.GetOverloadedMethod(this, selector);
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrMethod GetUppermostOverloadedMethod(IlrSelector selector)
        {
            return IlrClassUtilities.GetUppermostOverloadedMethod(this, selector);
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrMethod_Constants.IlrGenericMethodInfo GetGenericInfo()
        {
            return genericInfo;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void SetTypeParameters(IlrMutableTypeVariable[] typeParameters)
        {
            // Claims each type variable for this method, then makes this method a generic
            // definition. The new info starts a fresh instance registry holding only this method,
            // so earlier bound instances are no longer reachable through it.
            foreach (IlrMutableTypeVariable typeParameter in typeParameters)
            {
                typeParameter.SetDeclaringElement(this);
            }
            genericInfo = new IlrDynamicGenericMethodInfo(typeParameters, this, GetDynamicObjectModel()
            );
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void TrimToSize()
        {
            // Trims spare capacity only when the lists are ArrayLists. Other IList implementations
            // are left untouched.
            if (exceptions is System.Collections.ArrayList)
            {
                ((System.Collections.ArrayList)exceptions).TrimToSize();
            }
            if (parameters is System.Collections.ArrayList)
            {
                ((System.Collections.ArrayList)parameters).TrimToSize();
            }
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override System.String ToString()
        {
            return GetDisplayName();
        }
        
        /// <summary>
        /// Registry of a generic method's instantiations, shared by the definition's info and the
        /// info of every bound instance. Entries are keyed by an IlrGenericParameters built from
        /// the type arguments. It also holds the origin method and the lazily created raw method.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Serializable]
        internal class IlrGenericInstances
        {
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            private System.Collections.IDictionary boundTypes;
            
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal IlrMethod originMethod;
            
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal IlrMethod rawMethod;
            
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal IlrGenericInstances(IlrMethod origin, IlrGenericInfo originInfo)
            {
                boundTypes = new System.Collections.Hashtable();
                originMethod = origin;
                PutInstance(origin, originInfo);
            }
            
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal void PutInstance(IlrMethod genericMethod, IlrGenericInfo genericInfo)
            {
                // Adding a method under a key that is already present replaces the earlier entry.
                Collections.Put(boundTypes, new IlrGenericParameters(genericInfo.GetTypeParameters()
                ), genericMethod);
            }
            
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal IlrMethod GetInstance(IlrType[] typeParameters)
            {
                IlrGenericParameters parameters = new IlrGenericParameters(typeParameters);
                return GetInstance(parameters);
            }
            
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal IlrMethod GetInstance(IlrGenericParameters parameters)
            {
                return (IlrMethod)Collections.Get(boundTypes, parameters);
            }
            
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal System.Collections.IList GetInstances()
            {
                // Returns a copy of the registered methods. Changing it does not affect the
                // registry.
                return new System.Collections.ArrayList(boundTypes.Values);
            }
        }


        /// <summary>
        /// Generic information for one method, either a definition or a bound instance, connected
        /// to the shared registry of instantiations.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal class IlrDynamicGenericMethodInfo : IlrDynamicGenericInfo, IlrMethod_Constants.IlrGenericMethodInfo, IlrGenericInfo
        {
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal IlrGenericInstances instances;
            
            /// <summary>
            /// Instance form: the origin's type parameters and the given type arguments go to the
            /// base class. The cast to IlrDynamicGenericMethodInfo requires the origin's info to be
            /// of this class. The registry is shared, not copied.
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal IlrDynamicGenericMethodInfo(IlrMethod genericMethod, IlrType[] typeParameters, 
            IlrMutableObjectModel objectModel)
            : base(genericMethod.GetGenericInfo().GetTypeParameters(), typeParameters, objectModel)
            {
                instances = ((IlrDynamicGenericMethodInfo)genericMethod.GetGenericInfo()).instances;
            }
            
            /// <summary>
            /// Definition form: starts a new registry with the origin method registered.
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal IlrDynamicGenericMethodInfo(IlrType[] typeParameters, IlrMethod originMethod, 
            IlrMutableObjectModel objectModel)
            : base(typeParameters, objectModel)
            {
                instances = new IlrGenericInstances(originMethod, this);
            }
            
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public virtual IlrMethod BindGenericParameters(IlrType[] parameters)
            {
                // The argument count must equal the number of this info's type parameters, or an
                // ArgumentException is thrown.
                if (((IlrType[])typeParameters.GetTypeParameters()).Length != parameters.Length)
                {
                    throw new System.ArgumentException();
                }
                IlrTypeVariable[] typeVariables = (IlrTypeVariable[])instances.originMethod.GetGenericInfo().GetTypeParameters();
            
                // A cached instance for the same arguments is returned at once, so the bounds
                // below are checked only on the first binding.
                IlrMethod method = instances.GetInstance(parameters);
                if (method != null)
                {
                    return method;
                }
                // Maps each origin type variable to its argument by position. The bounds can then
                // be written in terms of the arguments, which handles bounds that mention other
                // variables.
                System.Collections.IDictionary typeMap = new System.Collections.Hashtable();
                for (System.Int32 i = 0; i < parameters.Length; i++)
                {
                    Collections.Put(typeMap, typeVariables[i], parameters[i]);
                }
                // Every bound of every variable, once mapped, must be assignable from its
                // argument. For example, for T bounded by Comparable of T with argument String,
                // Comparable of String must accept String. The first failure returns null rather
                // than throwing, and nothing is cached.
                for (System.Int32 i = 0; i < parameters.Length; i++)
                {
                    IlrTypeVariable type = (IlrTypeVariable)typeVariables[i];
                    IlrType[] parameterBounds = type.GetBounds();
                    if (parameterBounds != null)
                    {
                        foreach (IlrType parameterBound in parameterBounds)
                        {
                            IlrType mappedParameterBound = MapParameter(parameterBound, typeMap);
                            if (!mappedParameterBound.IsAssignableFrom(parameters[i]))
                            {
                                return null;
                            }
                        }
                    }
                }
                // The new instance is created from the origin, not from this possibly bound
                // method. It is then registered under its own type arguments so later calls find
                // it.
                method = objectModel.GetModelFactory().CreateBoundMethod(instances.originMethod, parameters
                );
                instances.PutInstance(method, method.GetGenericInfo());
                return method;
            }
            
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public virtual IlrMethod GetRawMethod()
            {
                // Created once per registry, so the definition and all its bound instances share
                // one raw method.
                if (instances.rawMethod == null)
                {
                    instances.rawMethod = objectModel.GetModelFactory().CreateRawMethod(instances.originMethod);
                }
                return instances.rawMethod;
            }
            
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override System.Boolean IsGenericDefinition()
            {
                // True only for the info object that belongs to the origin method. Bound instances
                // have their own info objects and report false.
                return this == instances.originMethod.GetGenericInfo();
            }
            
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public override System.Collections.IList GetInstances()
            {
                return instances.GetInstances();
            }
            
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal void Register(IlrMethod method)
            {
                // Registers a method under its own generic info's type parameters. That info must
                // not be null.
                instances.PutInstance(method, method.GetGenericInfo());
            }
        }
    }
}
