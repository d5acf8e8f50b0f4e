namespace ILOG.CoreRuleEngine.Engine
{
    using ILOG.J2CsMapping.Collections;
    using ILOG.J2CsMapping.Text;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using DotNetCollections= ILOG.J2CsMapping.Collections;
    using ILOG.CoreRuleEngine.Util.Prefs;
    using ILOG.CoreRuleEngine.Engine.Base;
    using ILOG.CoreRuleEngine.Factory;

    /// <summary>
    ///  This class creates an IlrRtHasher from an IlrHasher.
    /// It formats the hashing expression:
    /// transforms the argument of the hasher in produce a hashing value:
    /// the hashing expression should be the call  to a hashing method with
    /// only properties call with the argument of  hasher.
    /// Assume that we have a method with two param we create a new formal variable
    /// and we add two property calls to it as first parameter of the hashing method call
    /// The IlrRtHasher should have four parameters:
    /// The new hashing method, the formal parameter, the list of variable bingin for call and
    /// the list of property call in the  same order as the variable bindind
    /// In our example the parameter are hashCode formalParameter  arguments =
    /// [HowlingPlan.getSpecies() HowlingPlan.getWeight()] variable = [var1
    /// var2]
    /// </summary>
    /// <seealso cref="ILOG.CoreRuleEngine.Util.Prefs.IlrMessages"/>
    /// <seealso cref="ILOG.CoreRuleEngine.Engine.Base.IlrVariableBinding"/>
    /// <seealso cref="ILOG.CoreRuleEngine.Engine.Base.IlrStaticMethodValue"/>
    /// <seealso cref="ILOG.CoreRuleEngine.Engine.Base.IlrValueExplorer"/>
    /// <seealso cref="IlrRtHasher"/>
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrRtHasherFactory : IlrValueExplorer
    {
        /// <summary>
        ///  The list where errors are recorded.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        internal ArrayList errors;

        /// <summary>
        ///  The arguments of the hashing expression.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        internal ArrayList hashingArguments;

        /// <summary>
        ///  The formal variable of the hasher.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrVariableBinding formalVariable;

        /// <summary>
        ///  The parsed hasher.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrHasher hasherF;

        /// <summary>
        ///  Creates a new IlrRtHasherFactory object.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRtHasherFactory() {
            // Every field except the argument list stays null until CreateHasher sets it. The list
            // is created once and cleared after each use.
            this.hasherF = null;
            this.formalVariable = null;
            this.hashingArguments = new ArrayList();
            this.errors = null;
        }
        
        /// <summary>
        ///  Creates a runtime model for the hasher.
        /// </summary>
        /// <param name="hasherF_0"> the parsed hasher.
        /// </param>
        /// <param name="factoryParser"> the parser.
        /// </param>
        /// <param name="errors_1"> the list where errors are to be recorded.
        /// </param>
        /// <returns> the new run-time object.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRtHasher CreateHasher(IlrHasher hasherF_0, IlrFactoryParser factoryParser, ArrayList errors_1) {
            // The explore methods write to this.errors and read this.hasherF. They must only run
            // while these fields are set here, because outside CreateHasher both are null.
            this.errors = errors_1;
            this.hasherF = hasherF_0;
            IlrRtHasher ret = null;
            IlrVariable formalVariableF = hasherF_0.GetFormalVariable();
            // The formal variable is cast to IlrVariableElement to obtain its declared type. Any
            // other implementation fails here with an InvalidCastException.
            IlrReflectClass variableClass = factoryParser.Map(((IlrVariableElement)formalVariableF).GetReflectType());
            this.formalVariable = new IlrVariableBinding(formalVariableF.GetName(), variableClass);
            IlrVariableBinding[] variables = new IlrVariableBinding[]{this.formalVariable};
            // The parser resolves the expression against this exact binding instance. The explore
            // methods compare object values to this.formalVariable by reference, so a reference to
            // the formal variable is only recognised if it points to this same object.
            IlrRtValue hashingInitialValue = factoryParser.MakeValue(variables, hasherF_0.GetHashingExpression());
            IlrRtValue hashingFinalValue = this.CreateHashingFinalValue(hashingInitialValue, hasherF_0);
            // The argument array is sized only after the final value has been built. Every
            // argument is added during that exploration, so taking the count earlier would miss
            // them.
            IlrRtHasher.Argument[] arguments = new IlrRtHasher.Argument[this.hashingArguments.Count];
            DotNetCollections.Collections.ToArray(this.hashingArguments, arguments);
            // The runtime hasher is built only when the shared list holds no errors at all. Errors
            // that were already in the list before this call also stop the hasher from being
            // built, and null is then returned.
            if (errors_1.Count == 0) {
                ret = new IlrRtHasher(this.formalVariable, hashingInitialValue, hashingFinalValue, arguments, hasherF_0.GetSize(), hasherF_0.IsConstant(), hasherF_0.IsAccurate(), hasherF_0.IsOrdered());
            }
            // The per-call state is reset after the argument list has been copied into the array.
            // This lets one factory be reused for another hasher without arguments or numbering
            // leaking from the previous one.
            this.errors = null;
            Collections.Clear(this.hashingArguments);
            this.formalVariable = null;
            this.hasherF = null;
            return ret;
        }
        
        /// <summary>
        ///  Creates the final hashing expression value.
        /// </summary>
        /// <param name="hashingInitialValue"> the initial hashing value.
        /// </param>
        /// <param name="hasherF_0"> the parsed hasher.
        /// </param>
        /// <returns> the final hashing expression value.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        private IlrRtValue CreateHashingFinalValue(IlrRtValue hashingInitialValue, IlrHasher hasherF_0) {
            IlrRtValue hashingFinalValue = this.MakeValue(hashingInitialValue);
            // The type is read before any cast wrapper is added. The checks below look at what the
            // expression itself produces.
            IlrReflectClass hashingValueType = hashingFinalValue.type;
            // An accurate hasher keeps its value type unchanged and may not also be ordered.
            if (hasherF_0.IsAccurate()) {
                if (hasherF_0.IsOrdered()) {
                    string msg = IlrMessages.Format("messages.Hasher.2", new object[]{hasherF_0.GetIdentifier()});
                    Collections.Add(this.errors, msg);
                }
            }
            else {
                // An ordered, non-accurate hasher must rest on exactly one member read and produce
                // a number. Both checks run, so both errors can be reported together.
                if (hasherF_0.IsOrdered()) {
                    if (this.hashingArguments.Count != 1) {
                        string msg = IlrMessages.Format("messages.Hasher.3", new object[]{hasherF_0.GetIdentifier()});
                        Collections.Add(this.errors, msg);
                    }
                    if (!hashingValueType.IsNumber()) {
                        string msg = IlrMessages.Format("messages.Hasher.0", new object[]{hasherF_0.GetIdentifier()});
                        Collections.Add(this.errors, msg);
                    }
                }
                else if (!hashingValueType.IsNumber()){
                    hashingFinalValue = this.CreateValueCastIntoInt(hashingFinalValue);
                }
            }
            return hashingFinalValue;
        }
        
        /// <summary>
        ///  Creates a value casting the specified one into int.
        /// </summary>
        /// <param name="value_ren"> to cast.
        /// </param>
        /// <returns> the result of casting value_ren.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        private IlrRtValue CreateValueCastIntoInt(IlrRtValue value_ren) {
            IlrRtValue ret = null;
            IlrReflect reflect = value_ren.type.GetReflect();
            // The conversion method is looked up by reflection on IlrRtHasher with a single Object
            // parameter, in the same reflect model as the value's type. The value is then passed
            // as the only argument of a static call.
            IlrReflectClass hasherClass = reflect.MapClass(typeof(IlrRtHasher));
            IlrReflectClass[] argsClasses = new IlrReflectClass[]{reflect.ObjectClass()};
            IlrReflectMethod method = hasherClass.GetMethod("CastValueIntoInt", argsClasses);
            IlrRtValue[] args = new IlrRtValue[]{value_ren};
            ret = new IlrStaticMethodValue(method, args, null);
            return ret;
        }
        
        /// <summary>
        ///  Returns the values for expressions.
        /// </summary>
        /// <param name="args"> expressions.
        /// </param>
        /// <returns> the values.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        private IlrRtValue[] MakeValues(IlrRtValue[] args) {
            int nb = args.Length;
            IlrRtValue[] newArgs = new IlrRtValue[nb];
            for (int i = 0; i < nb; i++) {
                // Each argument is explored in turn, left to right. The argument numbering
                // therefore follows the order in which they are written.
                newArgs[i] = this.MakeValue(args[i]);
            }
            return newArgs;
        }
        
        /// <summary>
        ///  Explores the value.
        /// </summary>
        /// <param name="arg"> to explore.
        /// </param>
        /// <returns> the value.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        private IlrRtValue MakeValue(IlrRtValue arg) {
            // A null sub-value, for example an absent operand, stays null instead of being
            // explored.
            if (arg != null) {
                // ExploreValue dispatches back to the overload in this class that matches the
                // runtime kind of the value. Each overload returns a rebuilt copy, a new argument
                // variable, or the original value.
                return (IlrRtValue)arg.ExploreValue(this);
            }
            return null;
        }
        
        /// <summary>
        ///  Adds a specified value to the list of hashing expression value.
        /// </summary>
        /// <param name="type"> the type of the value.
        /// </param>
        /// <param name="member"> the member (field or property) associated to the value.
        /// </param>
        /// <returns> a new variable where the value is stored.
        /// </returns>
        /// <seealso cref="IlrVariableBinding"/>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        private IlrVariableBinding AddArgument(IlrReflectClass type, IlrReflectMember member) {
            // The name comes from the count before the add, so arguments are named var0, var1, ...
            // in the order the explorer first meets them. For example, hashCode(x.getSpecies(),
            // x.getWeight()) yields var0 for getSpecies and var1 for getWeight. The same member
            // read twice gets two separate variables.
            string name = "var" + this.hashingArguments.Count;
            IlrVariableBinding variable = new IlrVariableBinding(name, type);
            // Each argument pairs the member to read on the hashed object with the variable that
            // receives its value. A list position always matches the numeric suffix of the
            // variable name.
            Collections.Add(this.hashingArguments, new IlrRtHasher.Argument(member, variable));
            return variable;
        }
        
        /// <summary>
        ///  Explores  an IlrFunctionValue.
        /// </summary>
        /// <param name="value_ren"> to explore.
        /// </param>
        /// <returns> the explorer result.
        /// </returns>
        /// <seealso cref="IlrFunction"/>
        /// <seealso cref="IlrFunctionValue"/>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreValue(IlrFunctionValue value_ren) {
            IlrFunction function = value_ren.function;
            // Arguments are explored left to right, so member reads inside them are numbered in
            // that order. The function value is then rebuilt with the function's declared return
            // type.
            IlrRtValue[] args = this.MakeValues(value_ren.arguments);
            return new IlrFunctionValue(function, function.GetReflectReturnType(), args);
        }
        
        /// <summary>
        ///  Explores  an IlrMethodValue.
        /// </summary>
        /// <param name="value_ren"> to explore.
        /// </param>
        /// <returns> the explorer result.
        /// </returns>
        /// <seealso cref="IlrClass"/>
        /// <seealso cref="IlrMethod"/>
        /// <seealso cref="IlrMethodValue"/>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreValue(IlrMethodValue value_ren) {
            IlrRtValue objectValue = value_ren.objectValue;
            IlrRtValue[] args = value_ren.arguments;
            // Only a read made directly on the formal variable becomes a numbered argument, and
            // the test is by reference. A longer chain such as x.getOwner().getName() has its
            // inner read replaced and its outer call rebuilt around the new variable.
            if (objectValue == this.formalVariable) {
                if (args.Length == 0) {
                    return this.AddArgument(value_ren.type, value_ren.method);
                }
                else {
                    string errorMsg = IlrMessages.Format("messages.Hasher.10", new object[]{this.hasherF.GetIdentifier()});
                    Collections.Add(this.errors, errorMsg);
                    // The call with arguments is still turned into an argument after the error is
                    // recorded. This keeps the rewrite going, so later constructs can report their
                    // own errors in the same pass.
                    return this.AddArgument(value_ren.type, value_ren.method);
                }
            }
            // The target is explored before the arguments. Reads in the target are numbered first.
            IlrRtValue newBinding = this.MakeValue(objectValue);
            IlrRtValue[] newArgs = this.MakeValues(args);
            return new IlrMethodValue(newBinding, value_ren.method, newArgs);
        }
        
        /// <summary>
        ///  Explores  an IlrRtArrayElement.
        /// </summary>
        /// <param name="value_ren"> to explore.
        /// </param>
        /// <returns> the explorer result.
        /// </returns>
        /// <seealso cref="IlrRtArrayElement"/>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtArrayElement value_ren) {
            // The array expression is explored before its indexes, and the indexes are explored in
            // order.
            IlrRtValue newArray = this.MakeValue(value_ren.array);
            int count = value_ren.indexes.Length;
            IlrRtValue[] newIndexes = new IlrRtValue[count];
            for (int i = 0; i < count; i++) {
                newIndexes[i] = this.MakeValue(value_ren.indexes[i]);
            }
            return new IlrRtArrayElement(newArray, newIndexes);
        }
        
        /// <summary>
        ///  Explores  an IlrRtArrayLength.
        /// </summary>
        /// <param name="value_ren"> to explore.
        /// </param>
        /// <returns> the explorer result.
        /// </returns>
        /// <seealso cref="IlrRtArrayLength"/>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtArrayLength value_ren) {
            IlrRtValue newArray = this.MakeValue(value_ren.array);
            return new IlrRtArrayLength(newArray);
        }
        
        /// <summary>
        ///  Explores  an IlrRtAsValue.
        /// </summary>
        /// <param name="value_ren"> to explore.
        /// </param>
        /// <returns> the explorer result.
        /// </returns>
        /// <seealso cref="IlrRtAsValue"/>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtAsValue value_ren) {
            IlrRtValue rvalue = this.MakeValue(value_ren.value_ren);
            return new IlrRtAsValue(value_ren.type, rvalue, value_ren.operat);
        }
        
        /// <summary>
        ///  Explores  an IlrRtBinaryValue.
        /// </summary>
        /// <param name="value_ren"> to explore.
        /// </param>
        /// <returns> the explorer result.
        /// </returns>
        /// <seealso cref="IlrRtBinaryValue"/>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtBinaryValue value_ren) {
            // The left operand is explored before the right, so its member reads receive the lower
            // numbers.
            IlrRtValue newFirst = this.MakeValue(value_ren.first);
            IlrRtValue newSecond = this.MakeValue(value_ren.second);
            return new IlrRtBinaryValue(newFirst, newSecond, value_ren.operat);
        }
        
        /// <summary>
        ///  Explores  an IlrRtCastValue.
        /// </summary>
        /// <param name="value_ren"> to explore.
        /// </param>
        /// <returns> the explorer result.
        /// </returns>
        /// <seealso cref="IlrRtCastValue"/>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtCastValue value_ren) {
            // Only the inner value is rewritten. The target type and operator are kept.
            IlrRtValue newValue = this.MakeValue(value_ren.value_ren);
            return new IlrRtCastValue(value_ren.type, newValue, value_ren.operat);
        }
        
        /// <summary>
        ///  Explores  an IlrRtCollectInSourceValue.
        /// </summary>
        /// <param name="value_ren"> to explore.
        /// </param>
        /// <returns> the explorer result.
        /// </returns>
        /// <seealso cref="IlrRtCollectInSourceValue"/>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtCollectInSourceValue value_ren) {
            // Unsupported constructs record an error that names the hasher and return the value
            // untouched. Exploration of the rest of the expression therefore continues, and every
            // problem is collected in one pass.
            Collections.Add(this.errors, IlrMessages.Format("messages.Hasher.16", new object[]{this.hasherF.GetIdentifier()}));
            return value_ren;
        }
        
        /// <summary>
        ///  Explores  an IlrRtComponentPropertyValue.
        /// </summary>
        /// <param name="value_ren"> to explore.
        /// </param>
        /// <returns> the explorer result.
        /// </returns>
        /// <seealso cref="IlrClass"/>
        /// <seealso cref="IlrProperty"/>
        /// <seealso cref="IlrRtComponentPropertyValue"/>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtComponentPropertyValue value_ren) {
            IlrRtValue objectValue = value_ren.objectValue;
            if (objectValue == this.formalVariable) {
                return this.AddArgument(value_ren.type, value_ren.property);
            }
            // A property read on anything other than the formal variable is rebuilt around the
            // explored target.
            IlrRtValue newBinding = this.MakeValue(objectValue);
            return new IlrRtComponentPropertyValue(newBinding, value_ren.property);
        }
        
        /// <summary>
        ///  Explores  an IlrRtConstantValue.
        /// </summary>
        /// <param name="value_ren"> to explore.
        /// </param>
        /// <returns> the explorer result.
        /// </returns>
        /// <seealso cref="IlrRtConstantValue"/>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtConstantValue value_ren) {
            // Constants carry nothing from the hashed object, so they are kept as they are and no
            // error is recorded.
            return value_ren;
        }
        
        /// <summary>
        ///  Explores  an IlrRtContextValue.
        /// </summary>
        /// <param name="value_ren"> to explore.
        /// </param>
        /// <returns> the explorer result.
        /// </returns>
        /// <seealso cref="IlrRtContextValue"/>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtContextValue value_ren) {
            // Context values are kept as they are without an error.
            return value_ren;
        }
        
        /// <summary>
        ///  Explores  an IlrRtEventTimeValue.
        /// </summary>
        /// <param name="value_ren"> to explore.
        /// </param>
        /// <returns> the explorer result.
        /// </returns>
        /// <seealso cref="IlrRtEventTimeValue"/>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtEventTimeValue value_ren) {
            Collections.Add(this.errors, IlrMessages.Format("messages.Hasher.14", new object[]{this.hasherF.GetIdentifier()}));
            return value_ren;
        }
        
        /// <summary>
        ///  Explores  an IlrRtFieldValue.
        /// </summary>
        /// <param name="value_ren"> to explore.
        /// </param>
        /// <returns> the explorer result.
        /// </returns>
        /// <seealso cref="IlrClass"/>
        /// <seealso cref="IlrField"/>
        /// <seealso cref="IlrRtFieldValue"/>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtFieldValue value_ren) {
            IlrRtValue objectValue = value_ren.objectValue;
            if (objectValue == this.formalVariable) {
                return this.AddArgument(value_ren.type, value_ren.@field);
            }
            // A field read on anything other than the formal variable is rebuilt around the
            // explored target.
            IlrRtValue newBinding = this.MakeValue(objectValue);
            return new IlrRtFieldValue(newBinding, value_ren.@field);
        }
        
        /// <summary>
        ///  Explores  an IlrRtIndexedComponentPropertyValue.
        /// </summary>
        /// <param name="value_ren"> to explore.
        /// </param>
        /// <returns> the explorer result.
        /// </returns>
        /// <seealso cref="IlrClass"/>
        /// <seealso cref="IlrIndexedProperty"/>
        /// <seealso cref="IlrRtIndexedComponentPropertyValue"/>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtIndexedComponentPropertyValue value_ren) {
            IlrRtValue objectValue = value_ren.objectValue;
            IlrRtValue[] args = value_ren.arguments;
            if (objectValue == this.formalVariable) {
                if (args.Length == 0) {
                    return this.AddArgument(value_ren.type, value_ren.index);
                }
                else {
                    string errorMsg = IlrMessages.Format("messages.Hasher.10", new object[]{this.hasherF.GetIdentifier()});
                    Collections.Add(this.errors, errorMsg);
                    // As for method calls, an indexed read with arguments is recorded as an error
                    // but still becomes an argument, and the index arguments are dropped. This
                    // lets exploration continue.
                    return this.AddArgument(value_ren.type, value_ren.index);
                }
            }
            IlrRtValue newBinding = this.MakeValue(objectValue);
            IlrRtValue[] newArgs = this.MakeValues(args);
            return new IlrRtIndexedComponentPropertyValue(newBinding, value_ren.index, newArgs);
        }
        
        /// <summary>
        ///  Explores  an IlrRtInstanceValue.
        /// </summary>
        /// <param name="value_ren"> to explore.
        /// </param>
        /// <returns> the explorer result.
        /// </returns>
        /// <seealso cref="IlrRtInstanceValue"/>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtInstanceValue value_ren) {
            Collections.Add(this.errors, IlrMessages.Format("messages.Hasher.11", new object[]{this.hasherF.GetIdentifier()}));
            return value_ren;
        }
        
        /// <summary>
        ///  Explores  an IlrRtIntervalValue.
        /// </summary>
        /// <param name="value_ren"> to explore.
        /// </param>
        /// <returns> the explorer result.
        /// </returns>
        /// <seealso cref="IlrRtIntervalValue"/>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtIntervalValue value_ren) {
            Collections.Add(this.errors, IlrMessages.Format("messages.Hasher.17", new object[]{this.hasherF.GetIdentifier()}));
            return value_ren;
        }
        
        /// <summary>
        ///  Explores  an IlrRtNewArrayInstanceValue.
        /// </summary>
        /// <param name="value_ren"> to explore.
        /// </param>
        /// <returns> the explorer result.
        /// </returns>
        /// <seealso cref="IlrRtNewArrayInstanceValue"/>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtNewArrayInstanceValue value_ren) {
            Collections.Add(this.errors, IlrMessages.Format("messages.Hasher.15", new object[]{this.hasherF.GetIdentifier()}));
            return value_ren;
        }
        
        /// <summary>
        ///  Explores  an IlrRtNewInstanceValue.
        /// </summary>
        /// <param name="value_ren"> to explore.
        /// </param>
        /// <returns> the explorer result.
        /// </returns>
        /// <seealso cref="IlrRtNewInstanceValue"/>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtNewInstanceValue value_ren) {
            // Object creation shares the message used for new arrays.
            Collections.Add(this.errors, IlrMessages.Format("messages.Hasher.15", new object[]{this.hasherF.GetIdentifier()}));
            return value_ren;
        }
        
        /// <summary>
        ///  Explores  an IlrRtObjectValue.
        /// </summary>
        /// <param name="value_ren"> to explore.
        /// </param>
        /// <returns> the explorer result.
        /// </returns>
        /// <seealso cref="IlrRtObjectValue"/>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtObjectValue value_ren) {
            Collections.Add(this.errors, IlrMessages.Format("messages.Hasher.13", new object[]{this.hasherF.GetIdentifier()}));
            return value_ren;
        }
        
        /// <summary>
        ///  Explores  an IlrRtPropertyAccessValue.
        /// </summary>
        /// <param name="value_ren"> to explore.
        /// </param>
        /// <returns> the explorer result.
        /// </returns>
        /// <seealso cref="IlrRtPropertyAccessValue"/>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtPropertyAccessValue value_ren) {
            Collections.Add(this.errors, IlrMessages.Format("messages.Hasher.18", new object[]{this.hasherF.GetIdentifier()}));
            return value_ren;
        }
        
        /// <summary>
        ///  Explores  an IlrRtScopeValue.
        /// </summary>
        /// <param name="value_ren"> to explore.
        /// </param>
        /// <returns> the explorer result.
        /// </returns>
        /// <seealso cref="IlrRtScopeValue"/>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtScopeValue value_ren) {
            Collections.Add(this.errors, IlrMessages.Format("messages.Hasher.19", new object[]{this.hasherF.GetIdentifier()}));
            return value_ren;
        }
        
        /// <summary>
        ///  Explores  an IlrRtStaticFieldValue.
        /// </summary>
        /// <param name="value_ren"> to explore.
        /// </param>
        /// <returns> the explorer result.
        /// </returns>
        /// <seealso cref="IlrRtStaticFieldValue"/>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtStaticFieldValue value_ren) {
            // Static fields do not depend on the hashed object, so they are kept unchanged.
            return value_ren;
        }
        
        /// <summary>
        ///  Explores  an IlrRtTestValue.
        /// </summary>
        /// <param name="value_ren"> to explore.
        /// </param>
        /// <returns> the explorer result.
        /// </returns>
        /// <seealso cref="IlrRtTestValue"/>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtTestValue value_ren) {
            Collections.Add(this.errors, IlrMessages.Format("messages.Hasher.20", new object[]{this.hasherF.GetIdentifier()}));
            return value_ren;
        }
        
        /// <summary>
        ///  Explores  an IlrRtUnaryValue.
        /// </summary>
        /// <param name="value_ren"> to explore.
        /// </param>
        /// <returns> the explorer result.
        /// </returns>
        /// <seealso cref="IlrRtUnaryValue"/>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreValue(IlrRtUnaryValue value_ren) {
            Collections.Add(this.errors, IlrMessages.Format("messages.Hasher.21", new object[]{this.hasherF.GetIdentifier()}));
            return value_ren;
        }
        
        /// <summary>
        ///  Explores  an IlrStaticMethodValue.
        /// </summary>
        /// <param name="value_ren"> to explore.
        /// </param>
        /// <returns> the explorer result.
        /// </returns>
        /// <seealso cref="IlrStaticMethodValue"/>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreValue(IlrStaticMethodValue value_ren) {
            // Static calls do not depend on the hashed object themselves. Only their arguments are
            // rewritten.
            IlrRtValue[] newArgs = this.MakeValues(value_ren.arguments);
            return new IlrStaticMethodValue(value_ren.method, newArgs, null);
        }
        
        /// <summary>
        ///  Explores  an IlrVariableBinding.
        /// </summary>
        /// <param name="value_ren"> to explore.
        /// </param>
        /// <returns> the explorer result.
        /// </returns>
        /// <seealso cref="IlrVariableBinding"/>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public Object ExploreValue(IlrVariableBinding value_ren) {
            if (value_ren == this.formalVariable) {
                // Using the formal variable itself, instead of one of its members, also becomes an
                // argument. It has a null member, which marks that the whole object is the value.
                return this.AddArgument(value_ren.type, null);
            }
            else {
                // Any variable other than the formal one cannot be bound when hashing, so it is
                // recorded as an error. The binding is returned unchanged.
                Collections.Add(this.errors, IlrMessages.Format("messages.Hasher.12", new object[]{this.hasherF.GetIdentifier()}));
                return value_ren;
            }
        }
    }
}
