/*
 * Wraps a .NET MethodInfo as a JIT method. Name, modifiers and declaring type come straight from
 * reflection, while the return type, type parameters and parameter annotations are resolved once
 * and cached. Generic instantiations are interned in a map kept per method, so equal requests
 * share one object. GetRawMethod decides whether the method needs an erased view; if so, the
 * nested SolbevanJITRawNativeMethod presents the same method with generic types reduced through
 * GetRawType and no generic abilities of its own.
 */
namespace ILOG.CoreRuleEngine.Jit
{
    using System;
    using System.Reflection;
    using System.Collections.Generic;
    using ILOG.J2CsMapping.Collections.Generics;
    using ILOG.J2CsMapping.Reflect;

    public class SolbevanJITNativeMethod : SolbevanJITNativeFunction, SolbevanJITMethod
    {
        /// <summary>
        /// Identity of the wrapper: Equals and GetHashCode use only this MethodInfo.
        /// </summary>
        private MethodInfo method;
        private SolbevanJITNativeAnnotation[][] parameterAnnotations;
        /// <summary>
        /// Type parameters the method declares itself; null until the first type-parameter query.
        /// </summary>
        private SolbevanJITType[] typeParameters;
        /// <summary>
        /// Interning map whose keys map to themselves; created when the first instance is stored.
        /// </summary>
        private IDictionary<SolbevanJITGenericMethodInstance, SolbevanJITGenericMethodInstance> instantiatedMethods;
        private SolbevanJITType returnType;
        /// <summary>
        /// Set on the first GetRawMethod call to either this object or a raw wrapper, then reused.
        /// </summary>
        private SolbevanJITMethod rawMethod;

        override protected internal SolbevanJITNativeAnnotation[] GetDeclaredAnnotations()
        {
            SolbevanJITReflect reflect = GetReflect();
            return reflect.GetDeclaredAnnotations(method);
        }

        protected internal SolbevanJITType[] GetDeclaredTypeParameters()
        {
            SolbevanJITReflect reflect = GetReflect();
            return reflect.GetDeclaredTypeParameters(method);
        }

        protected internal SolbevanJITTypeConstraint[] GetDeclaredTypeConstraints()
        {
            SolbevanJITReflect reflect = GetReflect();
            return reflect.GetDeclaredTypeConstraints(method);
        }

        public SolbevanJITNativeMethod(SolbevanJITReflect reflect, MethodInfo method) : base(reflect, method.GetParameters())
        {
            this.method = method;
            this.parameterAnnotations = null;
            this.typeParameters = null;
            this.instantiatedMethods = null;
            this.returnType = null;
        }

        public override int GetHashCode()
        {
            return method.GetHashCode();
        }

        public sealed override bool Equals(Object other)
        {
            if (this == other)
            {
                return true;
            }
            if (other is SolbevanJITNativeMethod)
            {
                SolbevanJITNativeMethod m = (SolbevanJITNativeMethod)other;
                return method.Equals(m.method);
            }
            return false;
        }

        public MethodInfo GetNativeMethod()
        {
            return method;
        }

        public sealed override int GetModifiers()
        {
            IlrModifier reflectMethod = new IlrModifier(method);
            return reflectMethod.GetModifiers();
        }

        public sealed override SolbevanJITType GetDeclaringType()
        {
            Type declaringType = method.DeclaringType;
            SolbevanJITReflect reflect = GetReflect();
            return reflect.GetType(declaringType);
        }

        public SolbevanJITType GetReturnType()
        {
            // Resolved once through ResolveNativeGenericType and cached, so a generic return type
            // keeps its generic form here, unlike in the raw wrapper.
            if (returnType == null)
            {
                returnType = ResolveGenericType(method.ReturnType);
            }
            return returnType;
        }

        public String GetName()
        {
            return method.Name;
        }

        public override sealed SolbevanJITNativeAnnotation[] GetParameterAnnotationsAt(int index)
        {
            // Annotations of all parameters are loaded together on the first call and indexed by
            // parameter position.
            if (parameterAnnotations == null)
            {
                SolbevanJITReflect reflect = GetReflect();
                parameterAnnotations = reflect.GetDeclaredParameterAnnotations(method);
            }
            return parameterAnnotations[index];
        }

        public Boolean IsGeneric()
        {
            // Counting fills the type parameter cache as a side effect.
            int n = GetDeclaredTypeParameterCount();
            return (n != 0);
        }

        public SolbevanJITMethod GetGenericMethod()
        {
            return null;
        }

        public int GetDeclaredTypeParameterCount()
        {
            if (typeParameters == null)
            {
                typeParameters = GetDeclaredTypeParameters();
                GetDeclaredTypeConstraints();
            }
            return typeParameters.Length;
        }

        public SolbevanJITType GetDeclaredTypeParameterAt(int index)
        {
            if (typeParameters == null)
            {
                typeParameters = GetDeclaredTypeParameters();
                GetDeclaredTypeConstraints();
            }
            return typeParameters[index];
        }

        public SolbevanJITMethod Instantiate(SolbevanJITType[] arguments)
        {
            SolbevanJITReflect reflect = GetReflect();
            // Returns null when the reflect rejects the arguments. Otherwise it returns an
            // interned instance, so argument lists that are equal by
            // SolbevanJITGenericMethodInstance equality yield the same object.
            if (!reflect.IsInstantiation(this, arguments))
            {
                return null;
            }
            SolbevanJITGenericMethodInstance instance = new SolbevanJITGenericMethodInstance(this, arguments);
            SolbevanJITGenericMethodInstance other = GetGenericMethodInstance(instance);
            if (other != null)
            {
                return other;
            }
            PutGenericMethodInstance(instance);
            return instance;
        }

        public SolbevanJITMethod Instantiate(SolbevanJITTypeSubstitution substitution)
        {
            SolbevanJITReflect reflect = GetReflect();
            // Same interning, keyed by a substitution, in the same map as the argument
            // instantiations.
            if (!reflect.IsInstantiation(this, substitution))
            {
                return null;
            }
            SolbevanJITGenericMethodInstance instance = new SolbevanJITGenericMethodInstance(this, substitution);
            SolbevanJITGenericMethodInstance other = GetGenericMethodInstance(instance);
            if (other != null)
            {
                return other;
            }
            PutGenericMethodInstance(instance);
            return instance;
        }

        private SolbevanJITGenericMethodInstance GetGenericMethodInstance(SolbevanJITGenericMethodInstance key)
        {
            if (instantiatedMethods == null)
            {
                return null;
            }
            else
            {
                // Get and Put here are the mapping library's dictionary helpers. A null result
                // means the key is not interned yet.
                return (SolbevanJITGenericMethodInstance)instantiatedMethods.Get(key);
            }
        }

        private void PutGenericMethodInstance(SolbevanJITGenericMethodInstance key)
        {
            if (instantiatedMethods == null)
            {
                instantiatedMethods = new Dictionary<SolbevanJITGenericMethodInstance, SolbevanJITGenericMethodInstance>();
            }
            instantiatedMethods.Put(key, key);
        }

        public sealed override SolbevanJITTypeSubstitution GetTypeSubstitution()
        {
            return null;
        }

        public override SolbevanJITType[] GetExceptionType()
        {
            return null;
        }

        public virtual SolbevanJITMethod GetRawMethod()
        {
            if (rawMethod == null)
            {
                // The raw view is needed when the method has its own type parameters or its
                // declaring type is generic. For example, a method of a generic class gets a
                // SolbevanJITRawNativeMethod even if it declares no parameters itself. Methods
                // that are not generic in either way are their own raw form.
                if (IsGeneric() || GetDeclaringType().IsGeneric())
                {
                    rawMethod = new SolbevanJITRawNativeMethod(this);
                }
                else
                {
                    rawMethod = this;
                }
            }
            return rawMethod;
        }

        /// <summary>
        /// Erased view of a native method. It is not generic, has no type parameters and cannot be
        /// instantiated; it returns itself as its raw method and the wrapped native method as its
        /// generic method.
        /// </summary>
        public class SolbevanJITRawNativeMethod : SolbevanJITTransientPropertyMap, SolbevanJITMethod
        {
            /// <summary>
            /// All data comes from this wrapped method, which is both the reflection source and the
            /// generic counterpart.
            /// </summary>
            private SolbevanJITNativeMethod nativeMethod;

            public SolbevanJITRawNativeMethod(SolbevanJITNativeMethod nativeMethod)
            {
                this.nativeMethod = nativeMethod;
            }

            public virtual SolbevanJITType GetReturnType()
            {
                // Resolves the native return type through GetType rather than
                // ResolveNativeGenericType and reduces a generic result to its raw view. This is
                // computed on every call.
                SolbevanJITReflect reflect = GetReflect();
                Type returnType = nativeMethod.GetNativeMethod().ReturnType;
                SolbevanJITType t = reflect.GetType(returnType);
                if (t.IsGeneric())
                {
                    return t.GetRawType();
                }
                return t;
            }

            public virtual String GetName()
            {
                return nativeMethod.GetName();
            }

            public virtual Boolean IsGeneric()
            {
                return false;
            }

            public virtual SolbevanJITMethod GetGenericMethod()
            {
                return nativeMethod;
            }

            public virtual int GetDeclaredTypeParameterCount()
            {
                return 0;
            }

            public virtual SolbevanJITType GetDeclaredTypeParameterAt(int index)
            {
                return null;
            }

            public virtual SolbevanJITMethod Instantiate(SolbevanJITType[] arguments)
            {
                return null;
            }

            public virtual SolbevanJITMethod Instantiate(SolbevanJITTypeSubstitution substitution)
            {
                return null;
            }

            public virtual SolbevanJITTypeSubstitution GetTypeSubstitution()
            {
                return null;
            }

            public virtual SolbevanJITMethod GetRawMethod()
            {
                return this;
            }

            public virtual int GetParameterCount()
            {
                return nativeMethod.GetParameterCount();
            }

            public virtual SolbevanJITType GetParameterTypeAt(int index)
            {
                SolbevanJITReflect reflect = GetReflect();
                // Reads the native parameter array afresh on every call, without the cache the
                // native method keeps, then erases a generic result the same way as the return
                // type.
                SolbevanJITType t = reflect.GetType((new IlrMethodInfoAdapter(nativeMethod.GetNativeMethod().GetParameters())).GetTypes()[index]);
                if (t.IsGeneric())
                {
                    t = t.GetRawType();
                }
                return t;
            }

            public virtual SolbevanJITAnnotation[] GetParameterDeclaredAnnotationsAt(int index)
            {
                return nativeMethod.GetParameterAnnotationsAt(index);
            }

            public virtual Boolean IsCallableWith(SolbevanJITType[] argumentTypes)
            {
                SolbevanJITReflect reflect = GetReflect();
                // The reflect receives this raw view, not the native method, when checking whether
                // the arguments fit.
                return reflect.IsCallableWith(this, argumentTypes);
            }

            public virtual SolbevanJITType[] GetExceptionType()
            {
                return nativeMethod.GetExceptionType();
            }

            public virtual SolbevanJITType GetDeclaringType()
            {
                // The declaring type is erased too, matching the raw class whose
                // GetDeclaredMethodAt hands out these wrappers.
                SolbevanJITType t = nativeMethod.GetDeclaringType();
                if (t.IsGeneric())
                {
                    return t.GetRawType();
                }
                return t;
            }

            public virtual int GetModifiers()
            {
                return nativeMethod.GetModifiers();
            }

            public virtual SolbevanJITReflect GetReflect()
            {
                // The wrapped method's reflect is used for all type resolution in this view.
                return nativeMethod.GetReflect();
            }

            public virtual int GetDeclaredAnnotationCount()
            {
                return nativeMethod.GetDeclaredAnnotationCount();
            }

            public virtual SolbevanJITAnnotation GetDeclaredAnnotationAt(int index)
            {
                // Annotations are passed through unchanged from the native method.
                return nativeMethod.GetDeclaredNativeAnnotationAt(index);
            }
        }
    }

}
