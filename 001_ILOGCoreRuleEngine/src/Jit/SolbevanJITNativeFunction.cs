/*
 * Base for constructor and method wrappers over .NET reflection. It stores the parameter types
 * given at construction and resolves each one into a JIT type on first request, caching it by
 * position. SolbevanJITNativeConstructor adds identity by its ConstructorInfo, lazy loading of
 * parameter annotations and declaring-type lookup, and reports no exception types or type
 * substitution.
 */
namespace ILOG.CoreRuleEngine.Jit {
    using System.Reflection;

    /// <summary>
    /// Implementation for a constructor or a method
    /// using a native .NET {@link ConstructorInfo} or {@link MethodInfo}.
    /// </summary>
    public abstract class SolbevanJITNativeFunction : SolbevanJITNativeMember, SolbevanJITFunction {

        /// <summary>
        /// Native parameter types in declaration order. GetParameterCount reads this array's
        /// length, so it is set by the constructors that take parameters.
        /// </summary>
        private System.Type[] parameterTypes;
        /// <summary>
        /// Parallel cache of resolved types, allocated at full length on first access. A null slot
        /// means that position has not been resolved yet.
        /// </summary>
        private SolbevanJITType[] jitParameterTypes;

        public abstract SolbevanJITNativeAnnotation[] GetParameterAnnotationsAt(int index);

        protected internal SolbevanJITNativeFunction() 
        {
            parameterTypes = null;
        }

        protected internal SolbevanJITNativeFunction(SolbevanJITReflect reflect, System.Type[] parameterTypes) 
            : base(reflect)
        {
            this.parameterTypes = parameterTypes;
        }

        protected internal SolbevanJITNativeFunction(SolbevanJITReflect reflect, ParameterInfo[] parameterTypes) 
            : base(reflect)
        {
            // ParameterInfo entries are reduced to a Type array through the adapter, so the lazy
            // resolution below works the same for both constructors.
            this.parameterTypes = new ILOG.J2CsMapping.Reflect.IlrMethodInfoAdapter(parameterTypes).GetTypes();
        }

        public int GetParameterCount() 
        {
            return parameterTypes.Length;
        }

        public SolbevanJITType GetParameterTypeAt(int index) 
        {
            // For example, with parameters (int, List<T>), a call with index 1 allocates two slots
            // and resolves only slot 1 through ResolveNativeGenericType; slot 0 stays null until
            // it is asked for.
            if (jitParameterTypes == null) { 
                jitParameterTypes = new SolbevanJITType[parameterTypes.Length]; 
            }
            SolbevanJITType jitParameterType = jitParameterTypes[index];
            if (jitParameterType == null) { 
                System.Type nativeParameterType = parameterTypes[index];
                jitParameterType = ResolveGenericType(nativeParameterType); 
                jitParameterTypes[index] = jitParameterType; 
            } 
            return jitParameterType;
        }

        /// <summary>
        /// Gets the resolved parameter annotation at the given index.
        /// </summary>
        public virtual SolbevanJITAnnotation[] GetParameterDeclaredAnnotationsAt(int index)
        {
            return GetParameterAnnotationsAt(index);
        }

        public bool IsCallableWith(SolbevanJITType[] argTypes) 
        {
            SolbevanJITReflect reflect = GetReflect();
            // Whether arguments fit is decided entirely by the reflect, which is given this
            // function.
            return reflect.IsCallableWith(this, argTypes);
        }

        public abstract SolbevanJITType[] GetExceptionType();

        /// <summary>
        /// Get generic types substitution
        /// </summary>
        public abstract SolbevanJITTypeSubstitution GetTypeSubstitution();

        /* Module internal methods */

        /// <summary>
        /// Resolves a generic native type.
        /// </summary>
        protected internal SolbevanJITType ResolveGenericType(System.Type nativeType) 
        {
            SolbevanJITReflect reflect = GetReflect();
            return reflect.ResolveNativeGenericType(nativeType);
        }



    }

    public class SolbevanJITNativeConstructor : SolbevanJITNativeFunction, SolbevanJITConstructor {

        /// <summary>
        /// Identity of the wrapper: Equals and GetHashCode use only this ConstructorInfo.
        /// </summary>
        private ConstructorInfo constructor;
        /// <summary>
        /// Annotation arrays for every parameter, loaded all at once on the first
        /// GetParameterAnnotationsAt call and indexed by parameter position.
        /// </summary>
        private SolbevanJITNativeAnnotation[][] parameterAnnotations;

        private SolbevanJITNativeConstructor() 
        {
            constructor = null;
            parameterAnnotations = null;
        }

        /* JIT Annotation */

        protected internal override SolbevanJITNativeAnnotation[] GetDeclaredAnnotations() 
        {
            SolbevanJITReflect reflect = GetReflect();
            return reflect.GetDeclaredAnnotations(constructor);
        }

        /// <summary>
        /// The base constructor reads the parameters from the ConstructorInfo before the field is
        /// assigned.
        /// </summary>
        public SolbevanJITNativeConstructor(SolbevanJITReflect reflect, ConstructorInfo constructor) 
            : base(reflect, constructor.GetParameters())
        {
            this.constructor = constructor;
            this.parameterAnnotations = null;
        }

        public override int GetHashCode() 
        {
            return constructor.GetHashCode();
        }

        public sealed override bool Equals(object other) 
        {
            if (this == other) {
                return true;
            }
            if (other is SolbevanJITNativeConstructor) { 
                SolbevanJITNativeConstructor otherNativeConstructor = (SolbevanJITNativeConstructor)other;
                return constructor.Equals(otherNativeConstructor.constructor);
            } 
            return false;
        }

        public ConstructorInfo GetNativeConstructor() {
            return constructor;
        }

        public sealed override int GetModifiers() 
        {
            return new ILOG.J2CsMapping.Reflect.IlrModifier(constructor).GetModifiers();
        }

        public sealed override SolbevanJITType GetDeclaringType() 
        {
            System.Type other = constructor.DeclaringType;
            SolbevanJITReflect reflect = GetReflect();
            return reflect.GetType(other);
        }

        public sealed override SolbevanJITNativeAnnotation[] GetParameterAnnotationsAt(int index) 
        {
            if (parameterAnnotations == null) { 
                SolbevanJITReflect reflect = GetReflect();
                parameterAnnotations = reflect.GetDeclaredParameterAnnotations(constructor);
            } 
            return parameterAnnotations[index]; 
        }

        public override SolbevanJITType[] GetExceptionType()
        {
            // Constructors report no exception types and no type substitution; both return null.
            return null;
        }

        public override SolbevanJITTypeSubstitution GetTypeSubstitution()
        {
            return null;
        }
    }
}
