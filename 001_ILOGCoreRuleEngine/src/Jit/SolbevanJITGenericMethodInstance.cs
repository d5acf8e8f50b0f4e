using ILOG.J2CsMapping.Collections.Generics;
using System.Collections.Generic;
namespace ILOG.CoreRuleEngine.Jit
{

    /// <summary>
    /// A method which corresponds to a generic method instantiation.
    /// </summary>
    public class SolbevanJITGenericMethodInstance : SolbevanJITGenericFunctionInstance,
        SolbevanJITMethod
    {
        /// <summary>
        /// The generic method this instance was built from; name, genericity and raw method are all
        /// forwarded to it.
        /// </summary>
        private SolbevanJITMethod method;
        private SolbevanJITTypeSubstitution substitution;
        private SolbevanJITType[] typeParameters;
        private SolbevanJITType returnType;

        /// <summary>
        /// Cache of instances created from this one, keyed by itself so that equal instantiations
        /// return the first object built; created on first insert.
        /// </summary>
        private IDictionary<SolbevanJITGenericMethodInstance, SolbevanJITGenericMethodInstance> instantiatedMethods;

        /// <summary>
        /// Creates a new SolbevanJITGenericMethodInstance from the given
        /// declaring type and method.
        /// </summary>
        /// <param name="declaringType">generic method's declaring type
        /// instantiation</param>
        /// <param name="method">generic method</param>
        public SolbevanJITGenericMethodInstance(SolbevanJITType declaringType, SolbevanJITMethod method)
            : base(declaringType, method)
        {
            this.method = method;
            substitution = declaringType.GetTypeSubstitution();
            typeParameters = GetReflect().GetDeclaredTypeParameters(method);
            returnType = null;
            instantiatedMethods = null;

            // Parameter types are set up before the return type, and both read the substitution,
            // so it must be assigned above.
            InitializeParameterTypes();
            InitializeReturnType();
        }

        /// <summary>
        /// Resolves the return type: first a direct lookup in the substitution (the return type is
        /// itself a type parameter), then instantiation if the type is generic, otherwise the
        /// declared type unchanged.
        /// </summary>
        private void InitializeReturnType()
        {
            SolbevanJITType returnType_0 = method.GetReturnType();
            SolbevanJITType instantiatedReturnType = substitution.Get(returnType_0);
            if (instantiatedReturnType == null)
            {
                // A non-generic return type gets no instantiation attempt and falls through to the
                // declared type below.
                if (returnType_0.IsGeneric())
                {
                    instantiatedReturnType =
                        returnType_0.Instantiate(substitution);
                }
            }
            // Instantiate may return null, so this fallback also covers a generic return type that
            // could not be instantiated.
            if (instantiatedReturnType == null)
            {
                instantiatedReturnType = returnType_0;
            }
            this.returnType = instantiatedReturnType;
        }


        /// <summary>
        /// Creates a new SolbevanJITGeneciMethodInstance from the given
        /// generic method and type arguments.
        /// </summary>
        /// <param name="method">generic method</param>
        /// <param name="typeArguments">type arguments</param>
        public SolbevanJITGenericMethodInstance(SolbevanJITMethod method, SolbevanJITType[] typeArguments)
            :
            base(method.GetDeclaringType(), method)
        {
            this.method = method;
            this.substitution = null;
            this.typeParameters = typeArguments;
            this.returnType = null;
            this.instantiatedMethods = null;

            // Must run first: InitializeParameterTypes and InitializeReturnType read the
            // substitution this builds.
            InitializeSubstitution();
            InitializeParameterTypes();
            InitializeReturnType();
        }

        /// <summary>
        /// Combines the declaring type's substitution with one mapping the method's own type
        /// parameters to the given arguments, so both class-level and method-level parameters
        /// resolve.
        /// </summary>
        private void InitializeSubstitution()
        {
            SolbevanJITReflect reflect = this.GetReflect();

            SolbevanJITType declaringType_0 = this.GetDeclaringType();
            SolbevanJITTypeSubstitution declaringTypeSubstitution = declaringType_0.GetTypeSubstitution();

            SolbevanJITType[] typeParameters_1 =
                reflect.GetDeclaredTypeParameters(method);

            SolbevanJITTypeSubstitution mySubstitution =
                reflect.GetTypeSubstitution(typeParameters_1, this.typeParameters);
            if (declaringTypeSubstitution != null)
            {
                // PutAll writes into the object returned by the declaring type, so the method's
                // bindings are added to that substitution as well as used here.
                declaringTypeSubstitution.PutAll(mySubstitution);
            }
            else
            {
                declaringTypeSubstitution = mySubstitution;
            }
            this.substitution = declaringTypeSubstitution;
        }

        /// <summary>
        /// Creates a new SolbevanJITGenericMethodInstance from the generic method and
        /// the given substitution.
        /// </summary>
        /// <param name="method">generic method</param>
        /// <param name="substitution">type substitutions</param>
        public SolbevanJITGenericMethodInstance(SolbevanJITMethod method, SolbevanJITTypeSubstitution substitution)
            : base(method.GetDeclaringType(), method)
        {
            this.method = method;
            this.substitution = substitution;
            this.typeParameters = null;
            this.returnType = null;
            this.instantiatedMethods = null;

            // Derives the type arguments by applying the given substitution to the method's
            // declared type parameters; must run before the parameter and return types.
            InitializeTypeParameters();
            InitializeParameterTypes();
            InitializeReturnType();
        }

        private void InitializeTypeParameters()
        {
            SolbevanJITReflect reflect = this.GetReflect();

            SolbevanJITType[] typeParameters_0 =
                reflect.GetDeclaredTypeParameters(method);

            SolbevanJITType[] instantatedTypeParameters =
                reflect.GetSubstitutedTypes(typeParameters_0, substitution);

            this.typeParameters = instantatedTypeParameters;
        }


        /// <summary>
        /// Returns the return type of this method.
        /// </summary>
        public SolbevanJITType GetReturnType()
        {
            return returnType;
        }

        /// <summary>
        /// Returns the name of this method.
        /// </summary>
        public string GetName()
        {
            return method.GetName();
        }

        /// <summary>
        /// Returns true if this method is a generic method instantiation.
        /// </summary>
        public bool IsGeneric()
        {
            return method.IsGeneric();
        }

        /// <summary>
        /// If this is a generic method instance,
        /// returns the generic method this instance
        /// was created from.
        /// </summary>
        /// <returns>null if not a generic method instance</returns>
        public SolbevanJITMethod GetGenericMethod()
        {
            return method;
        }

        /// <summary>
        /// Returns the number of declared type parameter of this method.
        /// </summary>
        public int GetDeclaredTypeParameterCount()
        {
            // Holds type arguments or declared parameters depending on the constructor; no null
            // check is made here.
            return typeParameters.Length;
        }

        /// <summary>
        /// Returns the declared type parameter at the given index.
        /// </summary>
        public SolbevanJITType GetDeclaredTypeParameterAt(int index)
        {
            return typeParameters[index];
        }

        /// <summary>
        /// Creates a non-generic instance of this method
        /// from the generic method, the type arguments
        /// and the current substitution.
        /// </summary>
        /// <param name="arguments">type arguments</param>
        /// <returns>generic method instantiation</returns>
        public SolbevanJITMethod Instantiate(SolbevanJITType[] arguments)
        {
            SolbevanJITReflect reflect = GetReflect();
            // Returns null when the arguments are not a valid instantiation of this method, rather
            // than throwing.
            if (!reflect.IsInstantiation(this, arguments))
            {
                return null;
            }

            // A new instance is always built, then discarded in favour of a cached equal one if
            // one exists, so callers get a single object per instantiation.
            SolbevanJITGenericMethodInstance instance
                = new SolbevanJITGenericMethodInstance(this, arguments);

            SolbevanJITGenericMethodInstance oldInstance = GetGenericMethodInstance(instance);
            if (oldInstance != null)
            {
                return oldInstance;
            }
            PutGenericMethodInstance(instance);
            return instance;
        }

        /// <summary>
        /// Creates a non-generic instance of this method
        /// from the generic method, the substitution and
        /// the current substitution.
        /// </summary>
        /// <param name="substitution">substitution</param>
        /// <returns>generic method instantiation</returns>
        public SolbevanJITMethod Instantiate(SolbevanJITTypeSubstitution substitution_0)
        {
            SolbevanJITReflect reflect = GetReflect();
            if (!reflect.IsInstantiation(this, substitution_0))
            {
                return null;
            }

            SolbevanJITGenericMethodInstance instance
                = new SolbevanJITGenericMethodInstance(this, substitution_0);

            SolbevanJITGenericMethodInstance oldInstance = GetGenericMethodInstance(instance);
            if (oldInstance != null)
            {
                return oldInstance;
            }
            PutGenericMethodInstance(instance);
            return instance;
        }

        /// <summary>
        /// Returns null when nothing has been cached yet.
        /// </summary>
        private SolbevanJITGenericMethodInstance GetGenericMethodInstance(
            SolbevanJITGenericMethodInstance key
            )
        {
            if (instantiatedMethods == null)
            {
                return null;
            }
            return (SolbevanJITGenericMethodInstance)Collections.Get(instantiatedMethods, key);
        }

        private void PutGenericMethodInstance(SolbevanJITGenericMethodInstance key)
        {
            if (instantiatedMethods == null)
            {
                instantiatedMethods =
                    new Dictionary<SolbevanJITGenericMethodInstance, SolbevanJITGenericMethodInstance>();
            }
            Collections.Put(instantiatedMethods, key, key);
        }


        public sealed override SolbevanJITTypeSubstitution GetTypeSubstitution()
        {
            return substitution;
        }

        public virtual SolbevanJITMethod GetRawMethod()
        {
            return method.GetRawMethod();
        }


        public override bool Equals(object o)
        {
            if (this == o) return true;
            if (o == null || GetType() != o.GetType()) return false;

            SolbevanJITGenericMethodInstance that = (SolbevanJITGenericMethodInstance)o;
            // The type parameter arrays are compared element by element.
            return method.Equals(that.method) &&
                    ILOG.CoreRuleEngine.Util.IlrUtils.Equals(typeParameters, that.typeParameters);
        }

        public override int GetHashCode()
        {
            int result = 0;
            result = 31 * result + method.GetHashCode();
            // Uses an element-wise hash, consistent with the element comparison in Equals.
            result = 31 * result + ArrayHashCode(typeParameters);
            return result;
        }

        private static int ArrayHashCode(SolbevanJITType[] a)
        {
            if (a == null) return 0;
            int result = 1;
            foreach (SolbevanJITType t in a)
            {
                result = 31 * result + ((t != null) ? t.GetHashCode() : 0);
            }
            return result;
        }
    }

}
