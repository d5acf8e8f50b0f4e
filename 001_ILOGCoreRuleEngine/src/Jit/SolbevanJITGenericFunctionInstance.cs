/*
 * Views a generic function through a type substitution supplied by the subclass. Subclasses must
 * call InitializeParameterTypes once both the declaring type and the function are set. That call
 * replaces each parameter type with its instantiated form and caches the result for
 * GetParameterTypeAt. The parameter count, annotations and reflect object come from the wrapped
 * function, and the callability check is sent to the reflect object.
 */
namespace ILOG.CoreRuleEngine.Jit
{
    /// Generic representation of a helper function element.

    public abstract class SolbevanJITGenericFunctionInstance : SolbevanJITGenericMemberInstance
            , SolbevanJITFunction
    {
        private SolbevanJITFunction function;

        private SolbevanJITType[] parameterTypes;

        protected internal SolbevanJITGenericFunctionInstance() : base()
        {
            this.function = null;
            this.parameterTypes = null;
        }

        protected internal SolbevanJITGenericFunctionInstance(SolbevanJITType declaringType, SolbevanJITFunction function)
            : base(declaringType, function)
        {
            this.function = function;
            this.parameterTypes = null;
        }

        /// <summary>
        /// A function with no parameters uses the shared NO_TYPES array. For each other parameter:
        /// an array type has its component type looked up and is wrapped in a new array type, and
        /// falls back to a lookup of the whole type. A non-array type is looked up directly.
        /// Generic types that are still unresolved go through Instantiate. Anything still null
        /// keeps its declared type. With a null substitution, every type is left unchanged.
        /// </summary>
        protected internal void InitializeParameterTypes()
        {
            int parameterCount = function.GetParameterCount();
            if (parameterCount == 0)
            {
                parameterTypes = SolbevanJITReflect.NO_TYPES;
            }
            else
            {
                SolbevanJITTypeSubstitution substitution = GetTypeSubstitution();
                SolbevanJITType[] parameters = new SolbevanJITType[parameterCount];
                {
                    int i = 0, len = parameterCount;
                    while (i < len)
                    {
                        SolbevanJITType parameterType = function.GetParameterTypeAt(i);
                        SolbevanJITType parameter = null;
                        if (substitution != null)
                        {
                            if (parameterType.IsArray())
                            {
                                SolbevanJITType instanceComponentType = substitution.Get(parameterType.GetComponentType());
                                if (instanceComponentType != null)
                                {
                                    parameter = new SolbevanJITArrayType(instanceComponentType);
                                }
                                else
                                {
                                    parameter = substitution.Get(parameterType);
                                }
                            }
                            else
                            {
                                parameter = substitution.Get(parameterType);
                            }
                        }
                        if (parameter == null && substitution != null && parameterType.IsGeneric())
                        {
                            parameter = parameterType.Instantiate(substitution);
                        }
                        if (parameter == null)
                        {
                            parameter = parameterType;
                        }
                        parameters[i] = parameter;
                        i++;
                    }
                }
                parameterTypes = parameters;
            }
        }

        /// <summary>
        /// Subclasses supply the substitution used to instantiate parameter types.
        /// </summary>
        public abstract SolbevanJITTypeSubstitution GetTypeSubstitution();

        public SolbevanJITFunction GetGenericFunction()
        {
            return function;
        }

        /// <summary>
        /// The count comes from the wrapped function, while the types come from the array built by
        /// InitializeParameterTypes. That array is null until that method has run.
        /// </summary>
        public int GetParameterCount()
        {
            return function.GetParameterCount();
        }

        public SolbevanJITType GetParameterTypeAt(int index)
        {
            return parameterTypes[index];
        }

        public SolbevanJITAnnotation[] GetParameterDeclaredAnnotationsAt(int index)
        {
            return function.GetParameterDeclaredAnnotationsAt(index);
        }

        public bool IsCallableWith(SolbevanJITType[] argumentTypes)
        {
            SolbevanJITReflect reflect = GetReflect();
            return reflect.IsCallableWith(this, argumentTypes);
        }

        /// <summary>
        /// Returns a new empty array on every call, whatever the wrapped function declares.
        /// </summary>
        public SolbevanJITType[] GetExceptionType()
        {
            return new SolbevanJITType[0];
        }
    }
}
