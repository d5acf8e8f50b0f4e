using System;
using System.ComponentModel;
using System.Collections;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Engine;
using ILOG.J2CsMapping.Collections;
namespace ILOG.CoreRuleEngine.Inset
{
	
    /// <summary>Execution class for getting the value of an "object method" objectvalue.getter().
    ///
    /// .NET:#br#
    /// this calss corresponds to IlrExecPrimitiveGetterValue plus IlrExecObjectGetterValue
    /// since primitive and object getters are indistinguishable in .NET.
    /// 
    /// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class IlrExecObjectGetterMethod:IlrComputingValue, IlrExecStatement
    {
        /// <summary>
        /// Used only when index is -1 or the indexed slot is null.
        /// </summary>
        internal IlrExecValue execobj;
        internal IlrMethodGetter getter;
        internal IlrExecValue[] args;
        /// <summary>
        /// -1 means the target is not taken from env.objects.
        /// </summary>
        public int index = - 1;
        public bool checkIlrDefaultEvent;
        /// <summary>
        /// A negative value means no variable-argument packing; otherwise arguments from this index
        /// on go into one array.
        /// </summary>
        internal int varArgIndex;
        internal System.Type varArgComponentType;
        /// <summary>If paramIsRef[n] then argument[n] is IlrExecAssignable</summary>
        private bool[] paramIsRef;
        /// <summary>Constructs an "object method" getter value.
        /// 
        /// param  index       The index of the object in the match environment
        /// param args         The arguments to give to the method
        /// param  getter      The object used to get the field value.
        /// param checkIDE     Check if the object is an instance of IlrEventCreator
        /// param paramIsRef   If paramIsRef[n] then argument[n] is IlrExecAssignable
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrExecObjectGetterMethod(int index, IlrExecValue[] args, IlrMethodGetter getter, bool checkIDE, int varArgIndex, System.Type varArgComponentType, bool[] paramIsRef)
        {
            this.index = index;
            this.getter = getter;
            this.args = args;
            this.checkIlrDefaultEvent = checkIDE;
            this.varArgIndex = varArgIndex;
            this.varArgComponentType = varArgComponentType;
            this.paramIsRef = paramIsRef;
        }
        /// <summary>Constructs an "object method" getter value.
        /// 
        /// param  obj         The object value used to extract the object in wich the
        /// value must be getted.
        /// param args         The arguments to give to the method
        /// param  getter      The object used to get the field value.
        /// param checkIDE     Check if the object is an instance of IlrEventCreator
        /// param paramIsRef   If paramIsRef[n] then argument[n] is IlrExecAssignable
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrExecObjectGetterMethod(IlrExecValue execobj, IlrExecValue[] args, IlrMethodGetter getter, bool checkIDE, int varArgIndex, System.Type varArgComponentType, bool[] paramIsRef)
        {
            this.execobj = execobj;
            this.getter = getter;
            this.args = args;
            this.checkIlrDefaultEvent = checkIDE;
            this.varArgIndex = varArgIndex;
            this.varArgComponentType = varArgComponentType;
            this.paramIsRef = paramIsRef;
        }

        /// <summary>Executes this statement by calling the getter method.
        /// 
        /// param  env      The match environment.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Execute(IlrMatchContext env)
        {
            GetValue(env);
        }

        /// <summary>Calls the getter method on the object with the computed arguments.
        /// 
        /// param  env      The match environment.
        /// return The value returned by the method.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override System.Object GetValue(IlrMatchContext env)
        {
            System.Object obj = null;
            // The object slot takes priority; execobj is a fallback also when the slot holds null.
            if (this.index != - 1)
            {
                obj = env.objects[index];
            }
            if (obj == null && this.execobj != null)
            {
                obj = this.execobj.GetValue(env);
            }
            System.Object[] argsValue = ComputeArguments(this.varArgIndex, this.varArgComponentType, env);
            // When enabled, an IlrDefaultEvent wrapper is replaced by the object it carries before
            // the call.
            if (checkIlrDefaultEvent)
                if (obj is IlrDefaultEvent)
                    obj = ((IlrDefaultEvent)obj).obj0;
			
            try
            {
                // Call goes through getter.Method, while error reporting and parameter conversion
                // use getter.meth.
                System.Object o_cst = getter.Method.Invoke(obj, argsValue);
                return o_cst;
            }
            catch (System.Exception o_exc)
            {
                // Failures on a rule engine target are rethrown instead of being handled; throw
                // o_exc resets the stack trace.
                if (obj is ILOG.Rules.RuleEngineBase)
                    throw o_exc;
                env.context.HandleException(o_exc, getter.meth, false);
            }
            return null;
        }

        /// <summary>Compute arguments vector value.
        /// 
        /// 
        /// param  env      The match environment.
        /// return The argument vector value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal System.Object[] ComputeArguments(IlrMatchContext env)
        {
            int length = this.args.Length;
            System.Object[] result = new System.Object[length];
            for (int i = 0; i < length; i++)
            {
                if (this.args[i] == null)
                    result[i] = null;
                else
                {
                    result[i] = this.args[i].GetValue(env);
                    // Only primitive values are converted to the declared parameter type, for
                    // example a boxed int to long; other types, and values the parameter already
                    // takes (a double for an IComparable), pass unchanged.
                    if (result[i] != null && result[i].GetType().IsPrimitive)
                        if (getter.meth != null)
                            if (!this.getter.meth.GetParameters()[i].ParameterType.IsInstanceOfType(result[i]))
                                result[i] = System.Convert.ChangeType(result[i], this.getter.meth.GetParameters()[i].ParameterType);
                }
            }
            return result;
        }

        /// <summary>Compute arguments vector value.
        /// If the method has variable
        /// arguments, pack arguments can be computed from IlrExecValues.
        /// 
        /// param  env      The match environment.
        /// return The argument vector value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal System.Object[] ComputeArguments(int varArgIndex, System.Type varArgComponentType, IlrMatchContext env)
        {
            if (varArgIndex < 0)
                return ComputeArguments(env);
            // varArgIndex equal to args.Length is allowed and yields an empty trailing array.
            if (varArgIndex > this.args.Length)
                throw new System.ArgumentException("varArgIndex > arguments.length");
            if (varArgComponentType == null)
                throw new System.NullReferenceException("Missing varArg component class");
            // Example: 5 args with varArgIndex 2 gives 3 slots, the last holding a 3-element array
            // of args 2 to 4.
            System.Object[] result = new System.Object[varArgIndex + 1];
            int i;
            for (i = 0; i < varArgIndex; i++)
            {
                if (this.args[i] == null)
                    result[i] = null;
                else
                    result[i] = this.args[i].GetValue(env);
            }

            // Packed values are not converted, so each must already fit varArgComponentType or
            // SetValue throws.
            System.Object o = (System.Object) ILOG.J2CsMapping.Collections.Arrays.CreateArray(varArgComponentType, (int) (this.args.Length - varArgIndex));
            result[varArgIndex] = o;
            int j = 0;
            for (i = varArgIndex; i < this.args.Length; i++)
            {
                if (this.args[i] == null)
                    ((System.Array)o).SetValue(null, j);
                else
                    ((System.Array)o).SetValue(this.args[i].GetValue(env), j);
                j++;
            }
            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal System.Collections.ArrayList ComputeLengths(IlrMatchContext env, System.Collections.ArrayList lengths)
        {
            // Null anywhere in a nested list makes the whole result null, not just that branch.
            if (lengths == null)
                return null;
            System.Collections.ArrayList result = new ArrayList();
            int size = lengths.Count;
            System.Object lo = null;
            for (int counter = 0; counter < size; counter ++)
            {
                lo = lengths[counter];
                if (lo is System.Collections.ArrayList)
                {
                    System.Collections.ArrayList rslt = ComputeLengths(env, (System.Collections.ArrayList) lo);
                    if (rslt != null)
                        result.Add(rslt);
                    else
                        return null;
                }
                else if (lo == null)
                    result.Add(null);
                else
                {
                    IlrExecValue lengthValue = (IlrExecValue) lo;
                    System.Object intValue = lengthValue.GetValue(env);
                    result.Add(intValue);
                }
            }
            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override System.Object Explore(IlrExecValueExplorer explorer)
        {
            return explorer.ExploreValue(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetStatementCount()
        {
            // Counted as 0 statements, unlike the method call classes, which count 1.
            return 0;
        }
    }
}
