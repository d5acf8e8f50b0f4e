/*
 * Builds a function, the shared base of constructors and methods. It holds a mutable parameter
 * list, a list of declared exception types and a body statement. It also creates, on first use,
 * the local that stands for the instance and the expression that refers to it. The class writer
 * reads the parameters, exception types and body to print signatures and blocks. Whether the
 * function can be called with given argument types is decided by the reflect object the base
 * member supplies, and subclasses provide the type substitution.
 */
using System.Collections.Generic;
using ILOG.J2CsMapping.Collections.Generics;

using ILOG.CoreRuleEngine.Jit.Lang;

namespace ILOG.CoreRuleEngine.Jit
{

    /// Generic representation of a function element.

    public abstract class SolbevanJITFunctionFactory : SolbevanJITMemberFactory
            , SolbevanJITFunction
    {
        /// <summary>
        /// Method parameter list
        /// </summary>
        private IList<SolbevanJITLocal> parameters;

        /// <summary>
        /// list of declared exception types
        /// </summary>
        private readonly IList<SolbevanJITType> exceptionType;

        /// <summary>
        /// Method body.
        /// </summary>
        private SolbevanJITStat body;

        /// <summary>
        /// this.self 
        /// </summary>
        private SolbevanJITLocal self;

        /// <summary>
        /// this.this
        /// </summary>
        private SolbevanJITThisExpr selfExpr;

        /// <summary>
        /// The parameter list is left null here and is created only by the constructor that takes a
        /// declaring class. Parameter methods need that list to exist.
        /// </summary>
        protected internal SolbevanJITFunctionFactory() : base()
        {
            this.exceptionType = new List<SolbevanJITType>();
            this.parameters = null;
            this.body = null;
            this.self = null;
            this.selfExpr = null;
        }

        protected internal SolbevanJITFunctionFactory(SolbevanJITClassFactory declaringClass)
            : base(declaringClass)
        {
            this.exceptionType = new List<SolbevanJITType>();
            this.parameters = new List<SolbevanJITLocal>();
            this.body = null;
            this.self = null;
            this.selfExpr = null;
        }

        /// <summary>
        /// Empties the parameters and drops the body and the cached this-objects. Declared
        /// exception types are kept, and ClearExceptionType removes them.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            Collections.Clear(parameters);
            body = null;
            self = null;
            selfExpr = null;
        }

        /// <summary>
        /// Static functions have no instance, so the cached local is cleared and null is returned.
        /// Otherwise one local named "this" of the declaring type is created on the first call and
        /// then reused.
        /// </summary>
        public SolbevanJITLocal GetThis()
        {
            int modifiers = GetModifiers();
            if (SolbevanJITModifier.IsStatic(modifiers))
            {
                self = null;
            }
            else if (self == null)
            {
                SolbevanJITType type = GetDeclaringType();
                self = new SolbevanJITLocal(16, type, "this");
            }
            return self;
        }

        /// <summary>
        /// Created on first call and reused afterwards, whether or not the function is static.
        /// </summary>
        public SolbevanJITThisExpr GetThisExpr()
        {
            if (selfExpr == null)
            {
                selfExpr = new SolbevanJITThisExpr(this);
            }
            return selfExpr;
        }

        public int GetParameterCount()
        {
            return parameters.Count;
        }

        public SolbevanJITLocal GetParameterAt(int index)
        {
            return parameters[index];
        }

        public SolbevanJITType GetParameterTypeAt(int index)
        {
            SolbevanJITLocal parameter = GetParameterAt(index);
            return parameter.GetType();
        }

        public string GetParameterNameAt(int index)
        {
            SolbevanJITLocal parameter = GetParameterAt(index);
            return parameter.GetName();
        }

        /// <summary>
        /// Declared annotations and annotations are the same thing here: both come from the
        /// parameter local's annotations.
        /// </summary>
        public SolbevanJITAnnotation[] GetParameterDeclaredAnnotationsAt(int index)
        {
            return GetParameterAnnotationsAt(index);
        }

        public SolbevanJITAnnotationFactory[] GetParameterAnnotationsAt(int index)
        {
            SolbevanJITLocal parameter = GetParameterAt(index);
            return parameter.GetAnnotations();
        }

        public void AddParameter(SolbevanJITLocal parameter)
        {
            parameters.Add(parameter);
        }

        /// <summary>
        /// Appends the parameters in array order, one at a time.
        /// </summary>
        public void AddParameters(SolbevanJITLocal[] parameters)
        {
            int i=0, len = parameters.Length;
            while (i<len)
            {
                SolbevanJITLocal parameter = parameters[i];
                AddParameter(parameter);
                i++;
            }
        }

        public void AddParameters(ICollection<SolbevanJITLocal> parameters)
        {
            Collections.AddAll(parameters, this.parameters);
        }

        /// <summary>
        /// Removes only the first occurrence. A parameter that is not in the list is ignored.
        /// </summary>
        public void RemoveParameter(SolbevanJITLocal parameter)
        {
            int index = parameters.IndexOf(parameter);
            if (index >= 0)
            {
                RemoveParameter(index);
            }
        }

        public void RemoveParameter(int index)
        {
            Collections.RemoveAt(parameters, index);
        }

        public void ClearParameters()
        {
            Collections.Clear(parameters);
        }

        public abstract SolbevanJITTypeSubstitution GetTypeSubstitution();

        /// <summary>
        /// The check is delegated to the reflect object, with this function passed in.
        /// </summary>
        public bool IsCallableWith(SolbevanJITType[] argTypes)
        {
            SolbevanJITReflect reflect = GetReflect();
            return reflect.IsCallableWith(this, argTypes);
        }

        public SolbevanJITStat GetBody()
        {
            return body;
        }

        public void SetBody(SolbevanJITStat body)
        {
            this.body = body;
        }

        /// <summary>
        /// Builds a new array sized to the current number of exception types on every call, so
        /// callers receive an array rather than the internal list.
        /// </summary>
        public SolbevanJITType[] GetExceptionType()
        {
            SolbevanJITType[] result = new SolbevanJITType[exceptionType.Count];
            return Collections.ToArray(exceptionType, result);
        }

        public void AddExceptionType(SolbevanJITType type)
        {
            exceptionType.Add(type);
        }

        public void ClearExceptionType()
        {
            Collections.Clear(exceptionType);
        }
    }
}
