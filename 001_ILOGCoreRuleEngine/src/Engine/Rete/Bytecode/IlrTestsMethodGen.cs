/*
 * Rewrites a condition tree of tests and values into an equivalent tree where data access goes
 * through a match-context binding. Object values become casts of elements of the context's objects
 * array, and ruleset variables become calls to the context's global-object accessors, passing the
 * variable's position. Other nodes are rebuilt from their explored children, keeping their own
 * type and operator fields. The replacer remembers each variable and object replacement, so later
 * occurrences reuse the first result. A stack of variables being explored tells object values
 * whether they sit inside a bound value. Scope and collect constructs throw.
 */
using System;
using System.Collections;

using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Engine.Sequential.Test;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Inset;

namespace ILOG.CoreRuleEngine.Engine.Rete.Bytecode
{
    /// <summary>
    /// This is a transformer that preserves structure of object but explicit 
    /// some expressions.
    /// All value work either on object or on fields and still preserve the real structure of the condition
    /// </summary>
    class IlrTestsMethodGen : IlrTestExplorer, IlrValueExplorer
    {
        /// <summary>
        /// Sets level back to zero and empties locals; the replacer, the bindings stack and binding
        /// are left as they are.
        /// </summary>
        private void  Reset()
        {
            level = 0;
            locals.Clear();
        }

		/// <summary>
		/// The matchObj binding is the root for every generated access: matchfield is
		/// matchObj.objects, built from the reflected IlrMatchContext "objects" field.
		/// </summary>
		public IlrTestsMethodGen(IlrBytecodeOptimizer optimizer, ILOG.Rules.RuleEngineBase context, bool debug, IlrVariableBinding matchObj)
        {
            this.optimizer = optimizer;
            this.context = context;
            this.ruleset = context.GetRuleset();
            this.support = (IlrExecXOMSupport)ruleset.GetReflect().GetExecSupport();
            this.debug = debug;
            reflect = context.GetRuleset().GetReflect();
            objField = reflect.MapField(typeof(IlrMatchContext).GetField("objects"));
            this.matchObj = matchObj;
            replacer = new IlrRtTestVariableReplacer();
            matchfield = new IlrRtFieldValue(matchObj, objField);
        }

        int level;
        private bool debug;
        /// <summary>
        /// The innermost variable whose bound value is being explored; it is null at top level,
        /// which the object-value visitor uses to decide whether to record thisExpr.
        /// </summary>
        private IlrVariableBinding binding;
        /// <summary>
        /// an eventual already present value when we access a second time
        /// a ruleset variable, and hence its value is already placed in the stack
        /// 
        /// </summary>
        IlrRtValue alreadyPresent;
        /// <summary>
        /// When true, Transform reads every object from IlrRtObjectValue.VARIABLE_INDEX instead of
        /// its own condition's index.
        /// </summary>
        public bool defaultIndex;
        /// <summary>
        /// Variables currently being explored, innermost on top, so binding can be restored when a
        /// nested exploration ends.
        /// </summary>
        Stack bindings = new Stack();
        IList locals = new ArrayList(5);

        private IlrReflectField objField;
        private IlrVariableBinding matchObj;
        private IlrReflect reflect;
        public IlrRtTestVariableReplacer replacer;
        private IlrBytecodeOptimizer optimizer;
        private IlrRtFieldValue matchfield;
        private ILOG.Rules.RuleEngineBase context;
        private ILOG.Rules.RuleSetBase ruleset;
        private IlrExecXOMSupport support;


        /// <summary>
        /// Linear search comparing each IlrRhsBind's binding by reference with var; gives -1 when
        /// absent. Example: var held by the third entry gives 2.
        /// </summary>
        private int GetRulesetVariableIndex(IlrVariableBinding var, IList bindings)
        {
            for (int i = 0, size = bindings.Count ; i < size ; i++) 
            {
				IlrRhsBind binding = (IlrRhsBind) bindings[i];
                if ((object)binding.binding == (object)var) 
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// builds the value used to access a ruleset variable through the match context
        /// </summary>
        /// <param name="var">the variable to be searched</param>
        /// <returns>the RuntTestValue used to access the variable</returns>
        private IlrRtValue GetRulesetVariableObject(IlrVariableBinding var, IList bindings, String mname)
        {
			// The position in the caller's list becomes the argument; a -1 from a missing variable
			// is passed on as that constant.
			int varInd = this.GetRulesetVariableIndex(var, bindings);
			IlrReflectMethod method = this.reflect.MapMethod(typeof (IlrMatchContext).GetMethod(mname));
			// Builds the call matchObj.mname(varInd), for example GetInGlobalObject(0) for the
			// first in-parameter.
			IlrRtValue val = new IlrMethodValue(this.matchObj, method, new IlrRtValue[] { new IlrRtConstantValue(this.reflect, this.reflect.IntType(), varInd) });
            // The call result is cast to the variable's declared type through a class-cast
            // evaluator.
            IlrRtValue result = new IlrRtCastValue(var.type, val, new IlrClassCastEvaluator(var.type));

			return result;
        }
        
        #region IlrValueExplorer Members

        /// <summary>
        /// <para>
        /// when the constant holds an object value, that value is explored
        /// and a new constant is built from it; all the other cases are just
        /// returned unchanged
        /// </para>
        /// </summary>
        /// <param name="value">the IlrRtConstantValue to be builded from this value</param>
        /// <returns>the new IlrRtConstantValue</returns>
        public Object ExploreValue(IlrRtConstantValue value)
        {
            // Only constants holding an object value are rebuilt; every other constant comes back
            // as the same instance.
            if (value.objectValue != null)
            {
                //we may have an instance value either directly or inside
                //arrays or objectvalues
                IlrRtValue expr = (IlrRtValue)value.objectValue.ExploreValue(this);
                return new IlrRtConstantValue(value.field, expr);
            }
            return value;
        }

        /// <summary>
        /// Leaf nodes carry nothing to explore and are rebuilt from their type or reflect alone.
        /// </summary>
        public Object ExploreValue(IlrRtContextValue value)
        {
            return new IlrRtContextValue(value.type);
        }

        public Object ExploreValue(IlrRtInstanceValue value)
        {
            return new IlrRtInstanceValue(value.reflect);
        }
        
        /// <summary>
        /// Here we do something more interesting
        /// we replace the variable binding with the value used to access it,
        /// either through the match context for ruleset variables or by
        /// exploring the bound value, and we remember the replacement.
        /// </summary>
        /// <param name="var">the IlrVariableBinding we must replace</param>
        /// <returns> the replacement value</returns>
        public Object ExploreValue(IlrVariableBinding var)
        {
			// Earlier replacement of the same variable, if any; it is returned as is, so a
			// variable is translated once.
			this.alreadyPresent = this.replacer.GetLocalVariableBinding(var);
            if (this.alreadyPresent == null)
            {
                IlrRtValue newValue = null;
                int modifier = var.modifier;
                // Bit 1 selects the ruleset-variable path; bit 2 is tested before bit 4. Examples:
                // modifier 3 reads in-parameters, 5 out-parameters, 1 plain ruleset variables, 7
                // in-parameters, and 0 explores the bound value.
                if ((modifier & 1) != 0)
                {
					if ((modifier & 2) != 0)
					{
						IList inSlots = ruleset.GetInParameterBindings();
						newValue = GetRulesetVariableObject(var, inSlots, "GetInGlobalObject");
					}
					else if ((modifier & 4) != 0)
					{
						IList outSlots = ruleset.GetOutParameterBindings();
						newValue = GetRulesetVariableObject(var, outSlots, "GetOutGlobalObject");
					}
					else
					{
						IList slots = ruleset.GetVariableBindings();
						newValue = GetRulesetVariableObject(var, slots, "GetLocalGlobalObject");
					}
                }
                else
                {
                    // Pushing var makes binding non-null while its bound value is explored, so
                    // object values found inside do not register thisExpr.
                    binding = var;
                    bindings.Push(var);
                    newValue = (IlrRtValue)var.value_ren.ExploreValue(this);
                    bindings.Pop();
                    // Restores the enclosing variable, or null once the outermost exploration
                    // ends.
                    binding = bindings.Count > 0 ? (IlrVariableBinding)bindings.Peek() : null;
                }
                // Recorded before returning so repeated uses of var resolve to this same node.
                replacer.AddVariableReplacement(var, newValue);
                return newValue;
            }
            return this.alreadyPresent;
        }

        /// <summary>
        /// here we simply create a new IlrRtCastValue from this one, with the same
        /// type and with all the other fields that have been explored with this
        /// explorer.
        /// </summary>
        /// <param name="arg">the IlrRtCastValue to be transformed</param>
        /// <returns>the new IlrRtCastValue</returns>
        /// 
        public Object ExploreValue(IlrRtCastValue arg)
        {
            // Only the inner value is explored; target type and cast operator are carried over
            // unchanged.
            IlrRtValue value = (IlrRtValue)arg.value_ren.ExploreValue(this);
            return new IlrRtCastValue(arg.type, value, arg.operat);
        }

        public Object ExploreValue(IlrRtAsValue arg)
        {
            IlrRtValue value = (IlrRtValue)arg.value_ren.ExploreValue(this);
            return new IlrRtAsValue(arg.type, value, arg.operat);
        }

        /// <summary>
        /// we build a IlrRtCastValue reading this object from the objects
        /// array of the match context, and remember the replacement
        /// </summary>
        /// <param name="objet">the IlrRtObjectValue to be transformed</param>
        /// <returns> The new IlrRtCastValue</returns>
        public Object ExploreValue(IlrRtObjectValue objet)
        {
            IlrRtObjectValue value = objet;
            // A replacement already made for this object value is reused, so each object is turned
            // into one array access.
            IlrRtValue alreadyPresent = replacer.GetLocalObjectBinding(value);
            if (alreadyPresent == null)
            {
                IlrRtValue result = Transform(value, defaultIndex);
                replacer.AddObjectReplacement(value, result);
                // Only objects met outside any variable's bound value are mapped to matchObj in
                // the optimizer's thisExpr table, keyed by the original object value.
                if (binding == null)
                    optimizer.thisExpr[value] = this.matchObj;

                return result;
            }
            return alreadyPresent;
        }

        public Object ExploreValue(IlrRtUnaryValue arg)
        {
            IlrRtValue value = (IlrRtValue)arg.value_ren.ExploreValue(this);
            return new IlrRtUnaryValue(value, arg.operat);
        }

        public Object ExploreValue(IlrRtBinaryValue arg)
        {
            // First is explored before second; with replacement caching, the first occurrence of a
            // shared variable or object is the one that creates its replacement.
            IlrRtValue first = (IlrRtValue)arg.first.ExploreValue(this);
            IlrRtValue second = (IlrRtValue)arg.second.ExploreValue(this);
            return new IlrRtBinaryValue(first, second, arg.operat);
        }

        public Object ExploreValue(IlrRtArrayLength arg)
        {
            IlrRtValue value = (IlrRtValue)arg.array.ExploreValue(this);
            return new IlrRtArrayLength(value);
        }

        public Object ExploreValue(IlrRtArrayElement arg)
        {
            IlrRtValue value = (IlrRtValue)arg.array.ExploreValue(this);
            // Indexes are reused without exploring, so variables or objects inside index
            // expressions are not replaced.
            return new IlrRtArrayElement(value, arg.indexes);
        }

        public Object ExploreValue(IlrRtEventTimeValue arg)
        {
            IlrRtValue value = (IlrRtValue)arg.evt0.ExploreValue(this);
            return new IlrRtEventTimeValue(value);
        }

        public Object ExploreValue(IlrRtTestValue arg)
        {
            // A test embedded in a value is rewritten through the test visitors below.
            IlrRtTest test = (IlrRtTest)arg.GetTest().ExploreTest(this);
            return new IlrRtTestValue(arg.reflect, arg.type, test);
        }

        public Object ExploreValue(IlrRtStaticFieldValue arg)
        {
            IlrReflectField field = arg.field;
            IlrRtValue objectValue = null;
            // A static field may have no target object; null stays null in the rebuilt node.
            if (arg.objectValue != null)
            {
                objectValue = (IlrRtValue)arg.objectValue.ExploreValue(this);
             }
            return new IlrRtStaticFieldValue(field, objectValue);
        }

        public Object ExploreValue(IlrRtFieldValue arg)
        {
            IlrReflectField field = arg.field;
            IlrRtValue objectValue = (IlrRtValue)arg.objectValue.ExploreValue(this);
            return new IlrRtFieldValue(objectValue, field);
        }

        public Object ExploreValue(IlrStaticMethodValue arg)
        {
            int length = arg.arguments.Length;
            IlrRtValue[] val = new IlrRtValue[length];
            // Arguments are explored left to right, before the optional target object.
            for (int i = 0; i < length; i++)
            {
                IlrRtValue value = arg.arguments[i];
                val[i] = (IlrRtValue)value.ExploreValue(this);
            }
            IlrRtValue objectValue = null;
			if (arg.objectValue != null)
			{
				objectValue = (IlrRtValue)arg.objectValue.ExploreValue(this);
			}
            return new IlrStaticMethodValue(arg.method, val, objectValue);
        }

        public Object ExploreValue(IlrMethodValue arg)
        {
            int length = arg.arguments.Length;
            IlrRtValue[] val = new IlrRtValue[length];
            for (int i = 0; i < length; i++)
            {
                IlrRtValue value = arg.arguments[i];
                val[i] = (IlrRtValue)value.ExploreValue(this);
            }
            // Unlike the static case, the target object is required here and is explored after the
            // arguments.
            IlrRtValue objectValue = (IlrRtValue)arg.objectValue.ExploreValue(this);
            return new IlrMethodValue(objectValue, arg.method, val);
        }

        public Object ExploreValue(IlrRtComponentPropertyValue arg)
        {
            IlrReflectComponentProperty property = arg.property;
            IlrRtValue objectValue = (IlrRtValue)arg.objectValue.ExploreValue(this);
            return new IlrRtComponentPropertyValue(objectValue, property);
        }

		public Object ExploreValue(IlrRtIndexedComponentPropertyValue arg)
		{
			IlrReflectIndexedComponentProperty property = arg.index;
			int length = arg.arguments.Length;
			IlrRtValue[] val = new IlrRtValue[length];
			for (int i = 0; i < length; i++)
			{
				val[i] = (IlrRtValue)arg.arguments[i].ExploreValue(this);
			}
			// Same order as method calls: index arguments first, then the owning object.
			IlrRtValue objectValue = (IlrRtValue)arg.objectValue.ExploreValue(this);
			return new IlrRtIndexedComponentPropertyValue(objectValue, property, val);
		}

        public Object ExploreValue(IlrFunctionValue arg)
        {
            int length = arg.arguments.Length;
            IlrRtValue[] val = new IlrRtValue[length];
            for (int i = 0; i < length; i++)
            {
                IlrRtValue value = arg.arguments[i];
                val[i] = (IlrRtValue)value.ExploreValue(this);
            }
            // Function and type are kept; only the arguments are rebuilt.
            return new IlrFunctionValue(arg.function, arg.type, val);
        }

        public Object ExploreValue(IlrRtNewInstanceValue arg)
        {
            int length = arg.arguments.Length;
            IlrRtValue[] val = new IlrRtValue[length];
            for (int i = 0; i < length; i++)
            {
                IlrRtValue value = arg.arguments[i];
                val[i] = (IlrRtValue)value.ExploreValue(this);
            }
            return new IlrRtNewInstanceValue(arg.constructor, val);
        }

        public Object ExploreValue(IlrRtNewArrayInstanceValue arg)
        {
			// A null argument array is treated as zero dimension expressions.
			int length = 0;
			if (arg.arguments != null)
			{
				length = arg.arguments.Length;
			}
            IlrRtValue[] val = new IlrRtValue[length];
            for (int i = 0; i < length; i++)
            {
                IlrRtValue value = arg.arguments[i];
                val[i] = (IlrRtValue)value.ExploreValue(this);
            }
            // With initial values the array is rebuilt from the explored values and the original
            // lengths and dimension.
            if (arg.GetInitValuesAsVector() != null)
            {
                IList values = arg.GetInitValuesAsVector();
                ArrayList results = new ArrayList();
                this.ExploreValues(values, results);
                return new IlrRtNewArrayInstanceValue(arg.type, arg.componentType, arg.dimension, arg.GetLengths(), results);
            }
            return new IlrRtNewArrayInstanceValue(arg.type, arg.componentType, val, arg.dimension);
        }

        /// <summary>
        /// Walks nested initial values: each element is either a value, which is explored, or an
        /// ArrayList for an inner dimension, handled recursively, so the nesting shape is kept.
        /// Example: [[a, b], c] gives [[a', b'], c']. Any other element type fails on the ArrayList
        /// cast.
        /// </summary>
        private void ExploreValues(IList values, IList results)
        {
            foreach (object obj in values)
            {
                if (obj is IlrRtValue)
                {
                    results.Add((IlrRtValue)((IlrRtValue)obj).ExploreValue(this));
                }
                else
                {
                    ArrayList list = new ArrayList();
                    this.ExploreValues((ArrayList)obj, list);
                    results.Add(list);
                }
            }
        }

        public Object ExploreValue(IlrRtIntervalValue arg)
        {
            // Both bounds are explored; openness of each end is copied unchanged.
            IlrRtValue leftValue = (IlrRtValue)arg.GetLeftValue().ExploreValue(this);
            IlrRtValue rightValue = (IlrRtValue)arg.GetRightValue().ExploreValue(this);
            return new IlrRtIntervalValue(arg.reflect, arg.type, leftValue, rightValue, arg.GetLeftOpen(), arg.GetRightOpen());
        }

        public Object ExploreValue(IlrRtPropertyAccessValue arg)
		{
			IlrRtValue value = (IlrRtValue)arg.obj0.ExploreValue(this);
			return new IlrRtPropertyAccessValue(arg.reflect, value, arg.property, arg.type);
        }

        public Object ExploreValue(IlrRtScopeValue arg)
        {
            // Conditions containing a scope construct cannot be rewritten here, so the whole
            // rewrite stops with a plain exception.
            System.Exception exc = new System.Exception("The ?scope construct not allowed ixbelix conditions");
            throw exc;
        }

		public Object ExploreValue(IlrRtCollectInSourceValue arg)
		{
			// Collect expressions are likewise rejected with a plain exception.
			System.Exception exc = new System.Exception("The 'collect' expression not allowed ixbelix conditions");
			throw exc;
		}

        #endregion

        #region IlrTestExplorer Members

        public Object ExploreTest(IlrTrueTest ilrtruetest)
        {
            // Every test visitor rebuilds the same test type with explored values or child tests,
            // keeping its tester, class, flags or direction.
            IlrRtValue value = (IlrRtValue)ilrtruetest.value_ren.ExploreValue(this);
            return new IlrTrueTest(value);
        }

        public Object ExploreTest(IlrRtBinaryTest ilrrtbinarytest)
        {
            IlrRtValue first = (IlrRtValue)ilrrtbinarytest.first.ExploreValue(this);
            IlrRtValue second = (IlrRtValue)ilrrtbinarytest.second.ExploreValue(this);
            return new IlrRtBinaryTest(first, second, ilrrtbinarytest.tester);
        }

        public Object ExploreTest(IlrRtInstanceOfTest ilrrtinstanceoftest)
        {
            IlrRtValue value = (IlrRtValue)ilrrtinstanceoftest.value_ren.ExploreValue(this);
            return new IlrRtInstanceOfTest(value, ilrrtinstanceoftest.clazz);
        }

        public Object ExploreTest(IlrRtUnknownTest ilrrtunknowntest)
        {
            IlrRtValue value = (IlrRtValue)ilrrtunknowntest.value_ren.ExploreValue(this);
            return new IlrRtUnknownTest(value, ilrrtunknowntest.unknown);
        }

        public Object ExploreTest(IlrRtUnaryTemporalTest ilrrtunarytemporaltest)
        {
            // Explored in the order event, lower bound, upper bound, which fixes which occurrence
            // creates a shared replacement.
            IlrRtValue event0 = (IlrRtValue)ilrrtunarytemporaltest.evt0.ExploreValue(this);
            IlrRtValue lowerBound = (IlrRtValue)ilrrtunarytemporaltest.lowerBound.ExploreValue(this);
            IlrRtValue upperBound = (IlrRtValue)ilrrtunarytemporaltest.upperBound.ExploreValue(this);
            return new IlrRtUnaryTemporalTest(event0, lowerBound, upperBound);
        }

        public Object ExploreTest(IlrRtBinaryTemporalTest ilrrtbinarytemporaltest)
        {
            IlrRtValue firstEvent = (IlrRtValue)ilrrtbinarytemporaltest.firstEvent.ExploreValue(this);
            IlrRtValue lowerBound = (IlrRtValue)ilrrtbinarytemporaltest.lowerBound.ExploreValue(this);
            IlrRtValue secondEvent = (IlrRtValue)ilrrtbinarytemporaltest.secondEvent.ExploreValue(this);
            IlrRtValue upperBound = (IlrRtValue)ilrrtbinarytemporaltest.upperBound.ExploreValue(this);
            // The before flag is carried over as is; the constructor takes secondEvent ahead of
            // the bounds.
            return new IlrRtBinaryTemporalTest(firstEvent, secondEvent, lowerBound, upperBound, ilrrtbinarytemporaltest.before);
        }

        public Object ExploreTest(IlrNegatedTest ilrnegatedtest)
        {
            IlrRtTest test = (IlrRtTest)ilrnegatedtest.test.ExploreTest(this);
            return new IlrNegatedTest(test);
        }

        public Object ExploreTest(IlrAndTest ilrandtest)
        {
            // Children keep their original order, so evaluation order of the conjunction is
            // unchanged.
            IlrRtTest[] children = new IlrRtTest[ilrandtest.tests.Length];
            for (int i = 0; i < ilrandtest.tests.Length; i++)
            {
                IlrRtTest test = ilrandtest.tests[i];
                children[i] = (IlrRtTest)test.ExploreTest(this);
            }
            return new IlrAndTest(children);
        }

        public Object ExploreTest(IlrOrTest ilrortest)
        {
            // Same per-child rewrite as the conjunction, keeping the original order.
            IlrRtTest[] children = new IlrRtTest[ilrortest.tests.Length];
            for (int i = 0; i < ilrortest.tests.Length; i++)
            {
                IlrRtTest test = ilrortest.tests[i];
                children[i] = (IlrRtTest)test.ExploreTest(this);
            }
            return new IlrOrTest(children);
        }
        #endregion

        #region private methods

        private IlrRtValue Transform(IlrRtObjectValue v, bool defaultValue)
        {
            // Worked example: defaultValue false and v.condition.index 3 give (T)
            // matchObj.objects[3], where T is v.type; with defaultValue true the index is
            // VARIABLE_INDEX.
            int index = defaultValue ? IlrRtObjectValue.VARIABLE_INDEX : v.condition.index;
            IlrReflectClass type = v.type;
            IlrRtValue result = new IlrRtCastValue(type, new IlrRtArrayElement(matchfield, new IlrRtValue[] { new IlrRtConstantValue(reflect, reflect.IntType(), index) }), new IlrClassCastEvaluator(v.type));
            return result;
        }

        private void ChangeIndex(IlrRtValue alreadyPresent, int index)
        {
            // Expects the shape Transform builds, a cast over an array element; any other shape
            // throws InvalidCastException. The first index is replaced in place, which also
            // changes every holder of that node.
            IlrRtValue castValue = alreadyPresent;
            IlrRtArrayElement arrayValue = (IlrRtArrayElement)((IlrRtCastValue)castValue).value_ren;
            arrayValue.indexes[0] = new IlrRtConstantValue(reflect, reflect.IntType(), index);
        }

        #endregion
    }
}
