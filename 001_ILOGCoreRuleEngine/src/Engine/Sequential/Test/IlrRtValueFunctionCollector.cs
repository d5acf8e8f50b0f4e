using System;
using System.ComponentModel;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Util;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Test
{
    /// <summary>
    /// Base visitor that adds every function called anywhere inside a value tree to the current
    /// target set. Only function-call nodes add entries. All other nodes only pass the visit on to
    /// their operands. Subclasses supply how tests are visited.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class IlrRtValueFunctionCollector : ILOG.CoreRuleEngine.Engine.Base.IlrValueExplorer
    {

        /// <summary> Collects the functions of a value.</summary>
        /// <param name="value_ren">The value to collect.</param>
        /// <param name="functions_0">The set to store the functions.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Collect(ILOG.CoreRuleEngine.Engine.Base.IlrRtValue value_ren, ILOG.J2CsMapping.Collections.ISet functions_0)
        {
            // The previous target set is saved and restored in finally, so a nested Collect call,
            // or one that throws, leaves the outer collection writing to its own set.
            ILOG.J2CsMapping.Collections.ISet savedFunctions = this.functions;
            try
            {
                this.functions = functions_0;
                // Everything below this point writes to this.functions directly and saves nothing.
                CollectQuick(value_ren);
            }
            finally
            {
                this.functions = savedFunctions;
            }
        }

        /// <summary> Collects the functions of a value with no reentrancy.</summary>
        /// <param name="value_ren">The value to collect.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal void CollectQuick(ILOG.CoreRuleEngine.Engine.Base.IlrRtValue value_ren)
        {
            // Double dispatch: the value calls back the ExploreValue overload that matches its
            // runtime type. The value must be non-null.
            value_ren.ExploreValue(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal void CollectQuick(ILOG.CoreRuleEngine.Engine.Base.IlrRtValue[] values)
        {
            // The array must be non-null, and so must each element. There is no null check at this
            // level.
            for (int i = 0, length = values.Length; i < length; i++)
            {
                ILOG.CoreRuleEngine.Engine.Base.IlrRtValue value_ren = values[i];
                CollectQuick(value_ren);
            }
        }

        /// <summary>
        /// Init values may be nested to any depth. Null entries are skipped, and arrays or
        /// collections are walked recursively.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void CollectInitValuesQuick(System.Collections.ICollection values)
        {
            ILOG.J2CsMapping.Collections.IIterator iter = new ILOG.J2CsMapping.Collections.IteratorAdapter(values.GetEnumerator());
            while (iter.HasNext())
            {
                Object value_ren = iter.Next();
                if (value_ren != null)
                {
                    if (value_ren is ILOG.CoreRuleEngine.Engine.Base.IlrRtValue)
                    {
                        ILOG.CoreRuleEngine.Engine.Base.IlrRtValue singleValue = (ILOG.CoreRuleEngine.Engine.Base.IlrRtValue)value_ren;
                        CollectQuick(singleValue);
                    }
                    else if (value_ren is ILOG.CoreRuleEngine.Engine.Base.IlrRtValue[])
                    {
                        ILOG.CoreRuleEngine.Engine.Base.IlrRtValue[] valueArray = (ILOG.CoreRuleEngine.Engine.Base.IlrRtValue[])value_ren;
                        CollectQuick(valueArray);
                    }
                    else if (value_ren is System.Collections.ICollection)
                    {
                        System.Collections.ICollection valueCollection = (System.Collections.ICollection)value_ren;
                        CollectInitValuesQuick(valueCollection);
                    }
                    else
                    {
                        // Any other element type is rejected with an exception, not skipped, so no
                        // unexpected value can be counted as having no function calls.
                        throw new ILOG.J2CsMapping.RuntimeException();
                    }
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal void CollectTestsQuick(System.Collections.ArrayList tests)
        {
            for (int i = 0, length = tests.Count; i < length; i++)
            {
                // Every entry must be a test; any other type fails the cast.
                ILOG.CoreRuleEngine.Engine.Base.IlrRtTest test = (ILOG.CoreRuleEngine.Engine.Base.IlrRtTest)tests[i];
                CollectQuick(test);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal abstract void CollectQuick(ILOG.CoreRuleEngine.Engine.Base.IlrRtTest test);

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal void CollectBindingsQuick(System.Collections.ArrayList bindings)
        {
            for (int i = 0, length = bindings.Count; i < length; i++)
            {
                ILOG.CoreRuleEngine.Engine.Base.IlrVariableBinding binding = (ILOG.CoreRuleEngine.Engine.Base.IlrVariableBinding)bindings[i];
                // A binding without a value is skipped, since there is nothing to visit.
                ILOG.CoreRuleEngine.Engine.Base.IlrRtValue value_ren = binding.value_ren;
                if (value_ren != null)
                {
                    CollectQuick(value_ren);
                }
            }
        }

        /// <summary> Appends a function to collect.</summary>
        /// <param name="function">the function to append.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Add(ILOG.CoreRuleEngine.Engine.IlrFunction function)
        {
            Collections.Add(this.functions, function);
        }


        //*************************************************
        //        internal stuff  (no reentrancy)
        //*************************************************

        /// <summary> Method for visiting constant value expression.</summary>
        /// <param name="value">the value to visit.</param>
        /// <returns> Always null.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtConstantValue value_ren)
        {
            return null;
        }

        /// <summary> Method for visiting variable value expression.</summary>
        /// <param name="value">the value to visit.</param>
        /// <returns> Always null.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtContextValue value_ren)
        {
            return null;
        }

        /// <summary> Method for visiting class name value expression.</summary>
        /// <param name="value">the value to visit.</param>
        /// <returns> Always null.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtInstanceValue value_ren)
        {
            return null;
        }

        /// <summary> Method for visiting binding value expression.</summary>
        /// <param name="value">the value to visit.</param>
        /// <returns> Always null.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrVariableBinding value_ren)
        {
            return null;
        }

        /// <summary> Method for visiting cast value expression.</summary>
        /// <param name="value">the value to visit.</param>
        /// <returns> Always null.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtCastValue value_ren)
        {
            // Cast, as, unary, array-length, event-time and property-access nodes only pass the
            // visit on to their single operand, which must be non-null.
            ILOG.CoreRuleEngine.Engine.Base.IlrRtValue content = value_ren.value_ren;
            CollectQuick(content);
            return null;
        }

        /// <summary> Method for visiting as value expression.</summary>
        /// <param name="value">the value to visit.</param>
        /// <returns> Always null.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtAsValue value_ren)
        {
            ILOG.CoreRuleEngine.Engine.Base.IlrRtValue content = value_ren.value_ren;
            CollectQuick(content);
            return null;
        }

        /// <summary> Method for visiting unary value expression.</summary>
        /// <param name="value">the value to visit.</param>
        /// <returns> Always null.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtUnaryValue value_ren)
        {
            ILOG.CoreRuleEngine.Engine.Base.IlrRtValue argument = value_ren.value_ren;
            CollectQuick(argument);
            return null;
        }

        /// <summary> Method for visiting binary value expression.</summary>
        /// <param name="value">the value to visit.</param>
        /// <returns> Always null.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtBinaryValue value_ren)
        {
            ILOG.CoreRuleEngine.Engine.Base.IlrRtValue first = value_ren.first;
            ILOG.CoreRuleEngine.Engine.Base.IlrRtValue second = value_ren.second;
            // Both operands are visited. The order does not matter, because the result is a set.
            CollectQuick(first);
            CollectQuick(second);
            return null;
        }

        /// <summary> Method for visiting array length value expression.</summary>
        /// <param name="value">the value to visit.</param>
        /// <returns> Always null.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtArrayLength value_ren)
        {
            ILOG.CoreRuleEngine.Engine.Base.IlrRtValue array = value_ren.array;
            CollectQuick(array);
            return null;
        }

        /// <summary> Method for visiting array element value expression.</summary>
        /// <param name="value">the value to visit.</param>
        /// <returns> Always null.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtArrayElement value_ren)
        {
            ILOG.CoreRuleEngine.Engine.Base.IlrRtValue array = value_ren.array;
            ILOG.CoreRuleEngine.Engine.Base.IlrRtValue[] indexes = value_ren.indexes;
            CollectQuick(array);
            CollectQuick(indexes);
            return null;
        }

        /// <summary> Method for visiting object value expression.</summary>
        /// <param name="value">the value to visit.</param>
        /// <returns> Always null.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtObjectValue value_ren)
        {
            return null;
        }

        /// <summary> Method for visiting event time value expression.</summary>
        /// <param name="value">the value to visit.</param>
        /// <returns> Always null.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtEventTimeValue value_ren)
        {
            ILOG.CoreRuleEngine.Engine.Base.IlrRtValue evtValue = value_ren.evt0;
            CollectQuick(evtValue);
            return null;
        }

        /// <summary> Method for visiting static field value expression.</summary>
        /// <param name="value">the value to visit.</param>
        /// <returns> Always null.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtStaticFieldValue value_ren)
        {
            // The target of a static access may be null, so it is checked before visiting. Field
            // and method targets below are visited without a check and must be non-null.
            ILOG.CoreRuleEngine.Engine.Base.IlrRtValue target = value_ren.objectValue;
            if (target != null)
            {
                CollectQuick(target);
            }
            return null;
        }

        /// <summary> Method for visiting field value expression.</summary>
        /// <param name="value">the value to visit.</param>
        /// <returns> Always null.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtFieldValue value_ren)
        {
            ILOG.CoreRuleEngine.Engine.Base.IlrRtValue target = value_ren.objectValue;
            CollectQuick(target);
            return null;
        }

        /// <summary> Method for visiting component property value expression.</summary>
        /// <param name="value">the value to visit.</param>
        /// <returns> Always null.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtComponentPropertyValue value_ren)
        {
            ILOG.CoreRuleEngine.Engine.Base.IlrRtValue target = value_ren.objectValue;
            if (target != null)
            {
                CollectQuick(target);
            }
            return null;
        }

        /// <summary> Method for visiting indexed component property value expression.</summary>
        /// <param name="value">the value to visit.</param>
        /// <returns> Always null.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtIndexedComponentPropertyValue value_ren)
        {
            // Arguments are visited after the target. The argument array itself must be non-null.
            ILOG.CoreRuleEngine.Engine.Base.IlrRtValue[] args = value_ren.arguments;
            ILOG.CoreRuleEngine.Engine.Base.IlrRtValue target = value_ren.objectValue;
            if (target != null)
            {
                CollectQuick(target);
            }
            CollectQuick(args);
            return null;
        }

        /// <summary> Method for visiting test value.</summary>
        /// <param name="value">the value to visit.</param>
        /// <returns> Always null.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtTestValue value_ren)
        {
            // Tests are visited through the abstract overload, so each subclass decides which
            // parts of a test are explored.
            ILOG.CoreRuleEngine.Engine.Base.IlrRtTest test = value_ren.GetTest();
            CollectQuick(test);
            return null;
        }

        /// <summary> Method for visiting static method value expression.</summary>
        /// <param name="value">the value to visit.</param>
        /// <returns> Always null.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrStaticMethodValue value_ren)
        {
            ILOG.CoreRuleEngine.Engine.Base.IlrRtValue target = value_ren.objectValue;
            ILOG.CoreRuleEngine.Engine.Base.IlrRtValue[] args = value_ren.arguments;
            if (target != null)
            {
                CollectQuick(target);
            }
            CollectQuick(args);
            return null;
        }

        /// <summary> Method for visiting method value expression.</summary>
        /// <param name="value">the value to visit.</param>
        /// <returns> Always null.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrMethodValue value_ren)
        {
            ILOG.CoreRuleEngine.Engine.Base.IlrRtValue target = value_ren.objectValue;
            ILOG.CoreRuleEngine.Engine.Base.IlrRtValue[] args = value_ren.arguments;
            CollectQuick(target);
            CollectQuick(args);
            return null;
        }

        /// <summary> Method for visiting function value expression.</summary>
        /// <param name="value">the value to visit.</param>
        /// <returns> Always null.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrFunctionValue value_ren)
        {
            // The only place a function is recorded. The arguments are still visited, so a call
            // nested inside another call's arguments (f(g(x))) records both f and g.
            ILOG.CoreRuleEngine.Engine.IlrFunction function = value_ren.function;
            ILOG.CoreRuleEngine.Engine.Base.IlrRtValue[] args = value_ren.arguments;
            // The called function's own body is not explored. Only direct calls are recorded, and
            // the sorter follows indirect calls later through its own map.
            Add(function);
            CollectQuick(args);
            return null;
        }

        /// <summary> Method for visiting new instance value expression.</summary>
        /// <param name="value">the value to visit.</param>
        /// <returns> Always null.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtNewInstanceValue value_ren)
        {
            ILOG.CoreRuleEngine.Engine.Base.IlrRtValue[] args = value_ren.arguments;
            CollectQuick(args);
            return null;
        }

        /// <summary> Method for visiting new array instance value expression.</summary>
        /// <param name="value">the value to visit.</param>
        /// <returns> Always null.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtNewArrayInstanceValue value_ren)
        {
            // Both the size arguments and the init values are optional here and are checked for
            // null.
            ILOG.CoreRuleEngine.Engine.Base.IlrRtValue[] args = value_ren.arguments;
            System.Collections.IList initValues = value_ren.GetInitValuesAsVector();
            if (args != null)
            {
                CollectQuick(args);
            }
            if (initValues != null)
            {
                CollectInitValuesQuick(initValues);
            }
            return null;
        }

        /// <summary> Method for visiting interval instance value expression.</summary>
        /// <param name="value">the value to visit.</param>
        /// <returns> Always null.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtIntervalValue value_ren)
        {
            ILOG.CoreRuleEngine.Engine.Base.IlrRtValue left = value_ren.GetLeftValue();
            ILOG.CoreRuleEngine.Engine.Base.IlrRtValue right = value_ren.GetRightValue();
            CollectQuick(left);
            CollectQuick(right);
            return null;
        }

        /// <summary> Method for visiting property access value expression.</summary>
        /// <param name="value">the value to visit.</param>
        /// <returns> Always null.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtPropertyAccessValue value_ren)
        {
            ILOG.CoreRuleEngine.Engine.Base.IlrRtValue obj = value_ren.obj0;
            CollectQuick(obj);
            return null;
        }

        /// <summary> Method for visiting collect in source values.</summary>
        /// <param name="value">the value to visit.</param>
        /// <returns> Always null.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtCollectInSourceValue value_ren)
        {
            // Container and source must be non-null. The bindings and tests lists must also be
            // non-null, although bindings with a null value are skipped.
            ILOG.CoreRuleEngine.Engine.Base.IlrRtValue container = value_ren.container;
            ILOG.CoreRuleEngine.Engine.Base.IlrRtValue source = value_ren.source;
            System.Collections.ArrayList objectBindings = value_ren.objectBindings;
            System.Collections.ArrayList collectionBindings = value_ren.collectionBindings;
            System.Collections.ArrayList objectTests = value_ren.objectTests;
            System.Collections.ArrayList collectionTests = value_ren.collectionTests;

            CollectQuick(container);
            CollectQuick(source);
            CollectBindingsQuick(objectBindings);
            CollectBindingsQuick(collectionBindings);
            CollectTestsQuick(objectTests);
            CollectTestsQuick(collectionTests);
            return null;
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Object ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrRtScopeValue value_ren)
        {
            return null;
        }

        /// <summary>
        /// The set currently receiving functions. It is non-null only while a Collect call is
        /// running.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal ISet functions;

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrRtValueFunctionCollector()
        {
            // Starts with no target set. Calling Add or CollectQuick before Collect would write to
            // null.
            functions = null;
        }

    }

}
