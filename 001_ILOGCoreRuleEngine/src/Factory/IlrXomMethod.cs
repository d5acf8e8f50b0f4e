using System;
using System.Collections;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Bom.Dynamic;
using ILOG.CoreRuleEngine.Bom.Mutable;

namespace ILOG.CoreRuleEngine.Factory
{
    /// <summary>
    /// Implementation of IlrXomMethod.
    /// </summary>
    [Serializable]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrXomMethod : IlrDynamicMethod, IlrReflectMethod
    {
        /// <summary>
        /// Built lazily from the parameters and the varargs flag on first call to GetArgument, then
        /// reused for the life of the method.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrReflectArgument argument;

        /// <summary>
        /// Boxed bool so that null can mean "not yet computed"; the result of
        /// ComputeHasWildcardArgument is cached after the first call.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private System.Object hasWildcardArgument;

        /// <summary>
        /// Separate flag because a null invoker is a valid result when the declaring class has no
        /// driver; it stops the driver being asked again.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private bool invokerInitialized;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrClassDriver_Constants.Invoker invoker;

        /// <summary>
        /// Constructor.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrXomMethod(IlrMutableClass aClass, System.Reflection.MethodInfo method) : base(aClass, method)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrXomMethod(IlrMutableClass aClass, System.String methodName) : base(aClass.GetObjectModel(), methodName, aClass)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrXomMethod(IlrMethod genericMethod, IlrType[] typeParameters) : base(genericMethod, typeParameters)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrXomMethod(IlrMethod genericMethod) : base(genericMethod)
        {
        }

        /// <summary>
        /// Returns the reflect object model owning the XOM.
        /// </summary>
        /// <returns>
        /// The reflect object model.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrReflect GetReflect()
        {
            return (IlrReflect) GetObjectModel();
        }

        /// <summary>
        /// Returns the method erasure string.
        /// </summary>
        /// <returns>
        /// The method erasure string.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public System.String GetSignature()
        {
            return GetArgument().GetSignature();
        }

        /// <summary>
        /// Returns the method argument.
        /// </summary>
        /// <returns>
        /// The method argument.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrReflectArgument GetArgument()
        {
            // Lazy build; parameters or varargs changed after the first call are not reflected in
            // the cached argument.
            if (argument == null)
            {
                argument = new IlrReflectArgument(GetParameters(), IsVarArgs());
            }
            return argument;
        }

        /// <summary>
        /// Returns the method description.
        /// </summary>
        /// <returns>
        /// The method description.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrMethod GetXOMMethod()
        {
            return this;
        }

        /// <summary>
        /// Returns the reflect class declaring the method.
        /// </summary>
        /// <returns>
        /// The reflect declaring class.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrReflectClass GetDeclaringReflectClass()
        {
            return (IlrReflectClass) GetDeclaringClass();
        }

        /// <summary>
        /// Returns the reflect class defining the return type of the method.
        /// </summary>
        /// <returns>
        /// The return class.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrReflectClass GetReflectReturnType()
        {
            IlrType type = GetReturnType();
            // A wildcard return type is reduced to its first upper bound, so "? extends T" reports
            // T.
            if (type.IsWildcardType())
            {
                IlrType[] bounds = ((IlrWildcardType) type).GetUpperBounds();
                if (bounds != null && bounds.Length > 0)
                {
                    type = bounds[0];
                }
                else
                {
                    // A wildcard with no upper bound has no class to report, so callers must
                    // accept null here.
                    return null;
                }
            }
            // The cast throws if the return type is neither a reflect class nor a wildcard bounded
            // by one.
            return (IlrReflectClass) type;
        }

        /// <summary>
        /// Returns the Invoker.
        /// </summary>
        /// <returns>
        /// The Invoker.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public IlrClassDriver_Constants.Invoker GetInvoker()
        {
            if (!invokerInitialized)
            {
                // Set before the driver lookup, so a lookup that returns null or throws is not
                // retried; later calls return whatever invoker holds.
                invokerInitialized = true;
                // The lookup needs the declaring class to be an IlrReflectClass; another class
                // type fails the cast.
                IlrClassDriver driver = GetDeclaringReflectClass().GetDriver();
                if (driver != null)
                {
                    invoker = driver.GetInvoker(this);
                }
            }
            return invoker;
        }

        /// <summary>
        /// Returns true if this method is an instance of java.lang.Object's equals(Object).
        /// </summary>
        /// <returns>
        /// true if this method is an equals.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool IsEqualsMethod()
        {
            IlrReflect reflect = GetReflect();
            // All four conditions must hold: one parameter of exactly the object class, the name
            // "equals" and a boolean return, compared by reference. The parameter count is checked
            // first so that index 0 is never read on a parameterless method.
            return GetArgumentNumber() == 1 && (object) ((IlrParameter) GetParameters()[0]).GetParameterType() == (object) reflect.GetObjectClass() && GetName().Equals("equals") && (object) GetReflectReturnType() == (object) reflect.BooleanType();
        }

        /// <summary>
        /// Returns the number of arguments for this method.
        /// </summary>
        /// <returns>
        /// The number of arguments.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int GetArgumentNumber()
        {
            System.Collections.IList parameters = GetParameters();
            if (parameters != null)
            {
                return parameters.Count;
            }
            return 0;
        }

        /// <summary>
        /// Returns the method reflect argument list.
        /// </summary>
        /// <returns>
        /// The array of argument types.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrReflectClass[] GetArgumentTypes()
        {
            return GetArgument().types;
        }

        /// <summary>
        /// Returns the type of the method's last argument.
        /// </summary>
        /// <returns>
        /// The type of the last argument.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrReflectClass GetLastArgumentType()
        {
            IlrReflectClass[] types = GetArgument().types;
            // Throws when the method has no parameters, since the index becomes -1.
            return types[types.Length - 1];
        }

        /// <summary>
        /// Returns true if the method argument has wildcard parameters.
        /// </summary>
        /// <returns>
        /// true if one of the argument parameterized type has wildcard.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool HasWildcardArgument()
        {
            if (hasWildcardArgument == null)
            {
                // Stores a boxed bool in the object field; the later unboxing cast relies on that.
                hasWildcardArgument = (IlrXomUtilities.ComputeHasWildcardArgument(GetParameters()) ? 1 : 0) != 0;
            }
            return (System.Boolean) hasWildcardArgument;
        }

        /// <summary>
        /// Returns the matching method for the specified argument.
        /// </summary>
        /// <returns>
        /// The matching method.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrMethod Match(IlrReflectClass[] argumentTypes)
        {
            return Match(argumentTypes, IlrReflectArgument.MatchKind.REGULAR);
        }

        /// <summary>
        /// Returns the matching method for the specified argument.
        /// </summary>
        /// <returns>
        /// The matching method.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrMethod Match(IlrReflectClass[] argumentTypes, IlrReflectArgument.MatchKind matchKind)
        {
            // A varargs match is only attempted on a method declared with variable arguments; a
            // regular match is allowed on any method.
            if (matchKind.IsVarargs() && !IsVarArgs())
            {
                return null;
            }
            IlrMethod_Constants.IlrGenericMethodInfo genericInfo = GetGenericInfo();
            // An unbound generic method is not matched directly: its type arguments are inferred
            // from the call first and the bound method is matched instead.
            if (genericInfo != null && !genericInfo.IsFullyBound())
            {
                System.Collections.IList parameters = GetParameters();
                // Inference pairs each argument with a parameter by index, so a count mismatch
                // rejects the call here, before inference, even in varargs mode.
                if (argumentTypes.Length != parameters.Count)
                {
                    return null;
                }
                IlrMethod res = null;
                IlrType[] typeArgs = InferTypes(argumentTypes);
                if (typeArgs != null)
                {
                    res = genericInfo.BindGenericParameters(typeArgs);
                }
                // When inference fails or binding returns null, the raw (erased) method is matched
                // instead, so a call with raw or incompatible arguments can still resolve.
                if (res != null)
                {
                    return ((IlrReflectMethod) res).Match(argumentTypes, matchKind);
                }
                res = genericInfo.GetRawMethod();
                return ((IlrReflectMethod) res).Match(argumentTypes, matchKind);
            }
            else
            {
                // Non-generic or already bound methods match on their own argument descriptor; the
                // result is this method or null.
                if (GetArgument().Match((IlrType[]) argumentTypes, matchKind))
                {
                    return this;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Infers the types.
        /// </summary>
        /// <param name="argumentTypes">
        /// The argument types.
        /// </param>
        /// <returns>
        /// Collection of types.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrType[] InferTypes(IlrReflectClass[] argumentTypes)
        {
            // Three phases: collect constraints per type parameter from each argument, turn them
            // into types (exact constraints first, then the common supertype of the lower bounds),
            // then fill any gaps from the declared bound.
            IlrType[] typeParameters = GetGenericInfo().GetTypeParameters();
            IlrXomMethod.ConstraintMap typeConstraints = new IlrXomMethod.ConstraintMap(typeParameters.Length);
            System.Collections.IList funcParameters = GetParameters();
            int i = funcParameters.Count;
            for (int j = 0; j < i; j++)
            {
                IlrReflectClass argType = argumentTypes[j];
                IlrParameter funcParameter = (IlrParameter) funcParameters[j];
                IlrType funcType = funcParameter.GetParameterType();
                // Top-level arguments are given kind 1, meaning the argument type must be
                // assignable to the parameter; one failure rejects inference for the whole call.
                if (!InferType(typeConstraints, funcType, argType, 1))
                {
                    return null;
                }
            }
            i = typeParameters.Length;
            System.Collections.IDictionary inferedTypes = new System.Collections.Hashtable(i);
            for (int j = 0; j < i; j++)
            {
                IlrType typeParameter = typeParameters[j];
                System.Collections.IList typeVarConstraints = (System.Collections.IList) ILOG.J2CsMapping.Collections.Collections.Get((System.Collections.IDictionary) typeConstraints, typeParameter);
                if (typeVarConstraints != null)
                {
                    for (int k = 0; k < typeVarConstraints.Count; k++)
                    {
                        IlrXomMethod.TypeConstraint newConstraint = (IlrXomMethod.TypeConstraint) typeVarConstraints[k];
                        // Kind 0 fixes the type exactly. If several exact constraints exist the
                        // last one in the list wins, and a constraint equal to the parameter
                        // itself is ignored.
                        if (newConstraint.constraintKind == 0 && !typeParameter.Equals(newConstraint.type))
                        {
                            ILOG.J2CsMapping.Collections.Collections.Put(inferedTypes, typeParameter, newConstraint.type);
                        }
                    }
                }
            }
            for (int j = 0; j < i; j++)
            {
                IlrType typeParameter = typeParameters[j];
                System.Collections.IList typeVarConstraints = (System.Collections.IList) ILOG.J2CsMapping.Collections.Collections.Get((System.Collections.IDictionary) typeConstraints, typeParameter);
                if (typeVarConstraints != null)
                {
                    System.Collections.IList superTypes = null;
                    for (int k = 0; k < typeVarConstraints.Count; k++)
                    {
                        IlrXomMethod.TypeConstraint newConstraint = (IlrXomMethod.TypeConstraint) typeVarConstraints[k];
                        // Kind 1 constraints are lower bounds, which are merged into their least
                        // upper bound; kind -1 constraints are collected but not used here.
                        if (newConstraint.constraintKind == 1)
                        {
                            if (superTypes == null)
                                superTypes = new System.Collections.ArrayList();
                            ILOG.J2CsMapping.Collections.Collections.Add(superTypes, newConstraint.type);
                        }
                    }
                    // Runs for every constrained parameter and overwrites any exact type found
                    // above. If the parameter has only exact constraints, superTypes stays null
                    // and that null list is passed to Lub.
                    IlrClass inferedType = LowerUpperBound(superTypes);
                    if (inferedType == null)
                    {
                        // No common supertype means the arguments cannot share one binding for
                        // this parameter, so the whole call fails inference.
                        return null;
                    }
                    else
                    {
                        ILOG.J2CsMapping.Collections.Collections.Put(inferedTypes, typeParameter, inferedType);
                    }
                }
            }
            IlrType[] inferedList = new IlrType[i];
            for (int j = 0; j < i; ++j)
            {
                IlrType typeParameter = typeParameters[j];
                IlrType inferedType = (IlrType) ILOG.J2CsMapping.Collections.Collections.Get(inferedTypes, typeParameter);
                if (inferedType == null)
                {
                    // A parameter that no argument constrains gets its first declared bound, made
                    // non-recursive: T with bound Comparable<T> does not expand without end.
                    inferedList[j] = ILOG.CoreRuleEngine.Bom.Util.IlrGenericUtilities.GetUnrecursiveType(GetMutableObjectModel(), ((IlrTypeVariable) typeParameter).GetBounds()[0], new ILOG.J2CsMapping.Collections.HashedSet());
                }
                else if (inferedType is IlrTypeVariable)
                {
                    // A result that is still a type variable cannot be bound, so inference is
                    // given up.
                    return null;
                }
                else
                {
                    inferedList[j] = inferedType;
                }
            }
            return inferedList;
        }

        /// <summary>
        /// Infers the type.
        /// </summary>
        /// <param name="typeConstraints">
        /// The type constraints.
        /// </param>
        /// <param name="Fi">
        /// The Fi.
        /// </param>
        /// <param name="Ai">
        /// The Ai.
        /// </param>
        /// <param name="constraintKind_0">
        /// The constraintKind_0.
        /// </param>
        /// <returns>
        /// True if infered, false otherwise.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private bool InferType(IlrXomMethod.ConstraintMap typeConstraints, IlrType Fi, IlrType Ai, int constraintKind_0)
        {
            // A null argument type adds no constraint and does not block inference.
            if (Ai == null)
            {
                return true;
            }
            // Arguments that are not classes cannot be compared structurally, so inference fails.
            if (!Ai.IsClass())
            {
                return false;
            }
            return InferType2(typeConstraints, Fi, (IlrClass) Ai, constraintKind_0);
        }

        /// <summary>
        /// Infers the type.
        /// </summary>
        /// <param name="typeConstraints">
        /// The type constraints.
        /// </param>
        /// <param name="Fi">
        /// The Fi.
        /// </param>
        /// <param name="Ai">
        /// The Ai.
        /// </param>
        /// <param name="constraintKind_0">
        /// The constraintKind_0.
        /// </param>
        /// <returns>
        /// True if infered, false otherwise.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private bool InferType2(IlrXomMethod.ConstraintMap typeConstraints, IlrType Fi, IlrClass Ai, int constraintKind_0)
        {
            if (Fi.IsTypeVariable())
            {
                // The argument type becomes a lower bound of the type variable, whatever kind the
                // caller passed.
                typeConstraints.AddConstraint((IlrTypeVariable) Fi, new IlrXomMethod.TypeConstraint(Ai, 1));
            }
            else if (Fi.IsArray())
            {
                if (Ai.IsArray())
                {
                    // Array component types are matched with kind -1; an array parameter given a
                    // non-array argument falls through and returns true.
                    return InferType(typeConstraints, Fi.GetComponentType(), Ai.GetComponentType(), -1);
                }
            }
            else if (Fi.IsClass())
            {
                IlrClass_Constants.IlrGenericClassInfo genInfoFi = ((IlrClass) Fi).GetGenericInfo();
                if (genInfoFi != null && !genInfoFi.IsFullyBound())
                {
                    IlrClass genericDef = genInfoFi.GetGenericDefinition();
                    // A raw argument cannot supply type arguments, so only assignability to the
                    // raw form of the parameter is checked.
                    if (ILOG.CoreRuleEngine.Bom.Util.IlrClassUtilities.IsRawClass(Ai))
                    {
                        IlrClass rawClass = genInfoFi.GetRawClass();
                        return rawClass.IsAssignableFrom(Ai);
                    }
                    // Generic definitions are compared by reference; a match pairs the type
                    // arguments position by position.
                    if (Ai.GetGenericInfo() != null && (object) genericDef == (object) Ai.GetGenericInfo().GetGenericDefinition())
                    {
                        return InferTypeFromSameGenericDefinition(typeConstraints, genInfoFi, Ai.GetGenericInfo(), constraintKind_0);
                    }
                    // Otherwise the argument's supertypes are searched for the same generic
                    // definition. The first match decides; none means the argument cannot fit the
                    // parameter.
                    ILOG.J2CsMapping.Collections.IIterator superClasses = Ai.AllSuperclasses();
                    while (superClasses.HasNext())
                    {
                        IlrClass superCl = (IlrClass) superClasses.Next();
                        IlrClass_Constants.IlrGenericClassInfo superInfo = superCl.GetGenericInfo();
                        if (superInfo != null && (object) genericDef == (object) superInfo.GetGenericDefinition())
                        {
                            return InferTypeFromSameGenericDefinition(typeConstraints, genInfoFi, superInfo, constraintKind_0);
                        }
                    }
                    return false;
                }
            }
            // Parameters that are not generic, or already fully bound, add no constraints and
            // accept any argument here.
            return true;
        }

        /// <summary>
        /// Infers type from same generic definition.
        /// </summary>
        /// <param name="typeConstraints">
        /// The typeConstraints.
        /// </param>
        /// <param name="FiGenInfo">
        /// The FiGenInfo.
        /// </param>
        /// <param name="AiGenInfo">
        /// The AiGenInfo.
        /// </param>
        /// <param name="constraintKind_0">
        /// The constraintKind_0.
        /// </param>
        /// <returns>
        /// True if type is infered.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private bool InferTypeFromSameGenericDefinition(IlrXomMethod.ConstraintMap typeConstraints, IlrClass_Constants.IlrGenericClassInfo FiGenInfo, IlrClass_Constants.IlrGenericClassInfo AiGenInfo, int constraintKind_0)
        {
            IlrType[] FiTypeArgs = FiGenInfo.GetTypeParameters();
            IlrType[] AiTypeArgs = AiGenInfo.GetTypeParameters();
            // Both lists come from the same generic definition, so they are assumed to have the
            // same length.
            for (int i = 0; i < FiTypeArgs.Length; i++)
            {
                IlrType FiTypeArg = FiTypeArgs[i];
                IlrType AiTypeArg = AiTypeArgs[i];
                if (FiTypeArg.IsWildcardType())
                {
                    IlrWildcardType FiWildcardArg = (IlrWildcardType) FiTypeArg;
                    IlrType[] lowerBounds = FiWildcardArg.GetLowerBounds();
                    // "? super X": the argument's type argument must be a supertype of X, recorded
                    // with kind 1 against X.
                    if (lowerBounds != null && lowerBounds.Length > 0)
                    {
                        if (!AiTypeArg.IsWildcardType())
                        {
                            if (!InferType(typeConstraints, lowerBounds[0], AiTypeArg, 1))
                            {
                                return false;
                            }
                        }
                        else
                        {
                            IlrWildcardType AiWildcardArg = (IlrWildcardType) AiTypeArg;
                            IlrType[] aiLowerBounds = AiWildcardArg.GetLowerBounds();
                            // A "? extends" argument gives nothing to infer from a "? super"
                            // parameter and is skipped.
                            if (aiLowerBounds != null && aiLowerBounds.Length > 0 && !InferType(typeConstraints, lowerBounds[0], aiLowerBounds[0], 1))
                            {
                                return false;
                            }
                        }
                    }
                    else
                    {
                        // The variable holds upper bounds from here on. A wildcard with neither
                        // bound would fail at index 0.
                        lowerBounds = FiWildcardArg.GetUpperBounds();
                        if (!AiTypeArg.IsWildcardType())
                        {
                            // "? extends X": the argument's type argument is matched against X
                            // with kind -1.
                            if (!InferType(typeConstraints, lowerBounds[0], AiTypeArg, -1))
                            {
                                return false;
                            }
                        }
                        else
                        {
                            IlrWildcardType AiWildcardArg = (IlrWildcardType) AiTypeArg;
                            IlrType[] aiLowerBounds = AiWildcardArg.GetLowerBounds();
                            // Only an argument wildcard without a lower bound is compared through
                            // its first upper bound; a "? super" argument is skipped.
                            if (aiLowerBounds == null || aiLowerBounds.Length <= 0)
                            {
                                aiLowerBounds = AiWildcardArg.GetUpperBounds();
                                if (!InferType(typeConstraints, lowerBounds[0], aiLowerBounds[0], 1))
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // A concrete type argument must match exactly, so kind 0 is passed down.
                    if (!InferType(typeConstraints, FiTypeArg, AiTypeArg, 0))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Lower upper bound.
        /// </summary>
        /// <param name="subTypes">
        /// List of sub types.
        /// </param>
        /// <returns>
        /// The upper bound class.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrClass LowerUpperBound(System.Collections.IList subTypes)
        {
            // Computes the least common superclass of the listed classes in the object model's
            // inheritance hierarchy.
            return GetDynamicObjectModel().GetInheritanceHierarchy().Lub(subTypes);
        }

        /// <summary>
        /// Returns the matching variable arguments method for the specified argument.
        /// </summary>
        /// <returns>
        /// The matching method.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrMethod MatchVarargs(IlrReflectClass[] argumentTypes)
        {
            return Match(argumentTypes, IlrReflectArgument.MatchKind.VARARGS);
        }

        /// <summary>
        /// Returns true if the method is the most specific among the specified methods. A method is the most specific if all its parameters are more specific than the other methods's ones.
        /// </summary>
        /// <param name="methods">
        /// The list of methods to compare to.
        /// </param>
        /// <returns>
        /// true if the method is the most specific among the specified methods.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool IsMostSpecific(System.Collections.IList methods)
        {
            return IsMostSpecific(methods, IlrReflectArgument.MatchKind.REGULAR);
        }

        /// <summary>
        /// Returns true if the method is the most specific among the specified methods. A method is the most specific if all its parameters are more specific than the other methods's ones.
        /// </summary>
        /// <param name="members">
        /// The list of methods to compare to.
        /// </param>
        /// <param name="matchKind">
        /// The matchKind.
        /// </param>
        /// <returns>
        /// true if the method is the most specific among the specified methods.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool IsMostSpecific(System.Collections.IList members, IlrReflectArgument.MatchKind matchKind)
        {
            // The comparison itself is done by IlrXomUtilities; the match kind controls whether
            // the last parameter is compared as an array or as varargs elements.
            return IlrXomUtilities.IsMostSpecific((IlrReflectMemberWithParameter) this, members, matchKind);
        }

        /// <summary>
        /// Returns true if the method is the most specific retaining the last parameter as an untouched array, among the specified methods. A method is the most specific if all its parameters are more specific than the other methods's ones.
        /// </summary>
        /// <param name="methods">
        /// The list of methods to compare to.
        /// </param>
        /// <returns>
        /// True if the method is the most specific among the specified methods.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool IsMostSpecificVarargs(System.Collections.IList methods)
        {
            return IsMostSpecific(methods, IlrReflectArgument.MatchKind.VARARGS);
        }

        /// <summary>
        /// Used to store type constraints during method resolution.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private class TypeConstraint
        {
            /// <summary>
            /// Kind values used as constraintKind: -1 subtype, 0 exact, 1 supertype.
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal const int SUB = -1;

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal const int EQUALS = 0;

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal const int SUPER = 1;

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal IlrType type;

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal int constraintKind;

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal TypeConstraint(IlrType referenceType, int constraintKind_0)
            {
                type = referenceType;
                constraintKind = constraintKind_0;
            }
        }

        /// <summary>
        /// Used to store type constraints during method resolution.
        /// </summary>
        [Serializable]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private class ConstraintMap : System.Collections.Hashtable
        {
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal ConstraintMap(int initialCapacity) : base(initialCapacity)
            {
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal ConstraintMap()
            {
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal void AddConstraint(IlrTypeVariable typeVariable, IlrXomMethod.TypeConstraint constraint)
            {
                // One list per type variable; it is created on first use, and a duplicate
                // constraint is added again.
                System.Collections.IList constraints = (System.Collections.IList) ILOG.J2CsMapping.Collections.Collections.Get((System.Collections.IDictionary) this, typeVariable);
                if (constraints == null)
                {
                    constraints = new System.Collections.ArrayList();
                    ILOG.J2CsMapping.Collections.Collections.Put((System.Collections.IDictionary) this, typeVariable, constraints);
                }
                ILOG.J2CsMapping.Collections.Collections.Add(constraints, constraint);
            }
        }
        public IlrXomMethod(IlrMutableClass ilrmutableclass, string name, System.Reflection.MethodInfo method) : base(ilrmutableclass, name, method)
        {
        }

        public IlrXomMethod(IlrMutableClass ilrmutableclass, string name, bool isImplicit, System.Reflection.MethodInfo method) : base(ilrmutableclass, name, isImplicit, method)
        {
        }
    }
}
