/*
 * Provides the type model for code generation over .NET reflection. A subclass supplies the
 * built-in and well-known types, operator result types and subtype tests. The shared code here
 * keeps one wrapper per reflected Type, FieldInfo, ConstructorInfo and MethodInfo, and it builds
 * the helper finders, node factory and interpreter on first request. Member lookups walk a type,
 * then its superclass chain and, under some modifier masks, its super interfaces, filtering by
 * modifier bits, name and argument or index types. Candidates are pruned as they are collected,
 * and the single-result lookups return null unless exactly one survives.
 */
namespace ILOG.CoreRuleEngine.Jit {

using System;
using System.Collections.Generic;
using System.Reflection;
using ILOG.CoreRuleEngine.Jit.Lang;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Text;

/// A reflect object provides information about the types, fields, constructors, 
/// methods, and properties for the code generation.	
public abstract class SolbevanJITReflect {
  /// The predefined set of all modifiers.
  public const int ALL_MODIFIERS = -1;
  /// The predefined set of no modifier.
  public const int NO_MODIFIERS = 0;
  /// The predefined set of all access modifiers.
  public const int ALL_ACCESS_MODIFIERS = 3;
  /// The predefined set of no access modifier.
  public const int NO_ACCESS_MODIFIERS = 0;
  /// The predefined empty set of type parameters
  public static readonly SolbevanJITType[] NO_TYPES = new SolbevanJITType[0];
  /// The predefined empty set of type constraints
  public static readonly SolbevanJITTypeConstraint[] NO_TYPE_CONSTRAINTS = new SolbevanJITTypeConstraint[0];
  
  /// <summary>
  /// Wrapper cache keyed by reflected Type. GetType fills it and ClearNativeClasses empties it, so
  /// repeated lookups of one Type give the same SolbevanJITNativeClass instance until the next
  /// clear.
  /// </summary>
  private readonly IDictionary<Type, SolbevanJITNativeClass> nativeClasses = new Dictionary<Type, SolbevanJITNativeClass>();
  /// <summary>
  /// Constructor wrappers use the same look-up-or-create scheme, filled by
  /// GetConstructor(ConstructorInfo).
  /// </summary>
  private readonly IDictionary<ConstructorInfo, SolbevanJITNativeConstructor> nativeConstructors = new Dictionary<ConstructorInfo, SolbevanJITNativeConstructor>();
  /// <summary>
  /// Filled by GetMethod(MethodInfo). This includes the closed generic methods built in
  /// AddDeclaredMethodsTo, so each distinct closed MethodInfo key gets its own cached wrapper.
  /// </summary>
  private readonly IDictionary<MethodInfo, SolbevanJITNativeMethod> nativeMethods = new Dictionary<MethodInfo, SolbevanJITNativeMethod>();
  /// <summary>
  /// Filled by GetField(FieldInfo) with the same look-up-or-create scheme.
  /// </summary>
  private readonly IDictionary<FieldInfo, SolbevanJITNativeField> nativeFields = new Dictionary<FieldInfo, SolbevanJITNativeField>();
  /// <summary>
  /// This field and the ones below start null, are built by the matching getter on its first call,
  /// and are reused after that. Clear only resets the name generator's state through its own Clear
  /// and never replaces any of these instances.
  /// </summary>
  private SolbevanJITNameGenerator nameGenerator = null;
  private SolbevanJITNodeFactory nodeFactory = null;
  private SolbevanJITNativeTypeParameterFinder typeParameterFinder = null;
  private SolbevanJITNativeTypeConstraintFinder typeConstraintFinder = null;
  private SolbevanJITNativePropertyFinder propertyFinder = null;
  private SolbevanJITNativeAnnotationFinder annotationFinder = null;
  private SolbevanJITNativeEnumFieldFinder enumFieldFinder = null;
  private SolbevanJITNativeInterpreter interpreter = null;


  /// Constructor for SolbevanJITReflect.
	protected internal SolbevanJITReflect() : base() {
  }

  /// <summary>
  /// Factory hooks that the lazy getters call at most once each per reflect object; a subclass
  /// returns a new helper of the matching kind.
  /// </summary>
  public abstract SolbevanJITNativeTypeParameterFinder NewNativeTypeParameterFinder();
  public abstract SolbevanJITNativeTypeConstraintFinder NewNativeTypeConstraintFinder();
  public abstract SolbevanJITNativePropertyFinder NewNativePropertyFinder();
  public abstract SolbevanJITNativeAnnotationFinder NewNativeAnnotationFinder();
  public abstract SolbevanJITNativeEnumFieldFinder NewNativeEnumFieldFinder();
  public abstract SolbevanJITNativeInterpreter NewNativeInterpreter();

  /// <summary>
  /// Adapter factories that receive the class factory they wrap; their construction is left to the
  /// subclass.
  /// </summary>
  public abstract SolbevanJITClassFactoryAdapter NewClassFactoryAdapter(SolbevanJITClassFactory factory);
  public abstract SolbevanJITEnumFactoryAdapter NewEnumFactoryAdapter(SolbevanJITClassFactory factory);
  public abstract SolbevanJITAnnotationFactoryAdapter NewAnnotationFactoryAdapter(SolbevanJITClassFactory factory);

  /// <summary>
  /// Subclass-supplied wrappers for the built-in value kinds. The IsXxxType predicates further down
  /// test these kinds by kind code, not by comparing against these instances.
  /// </summary>
  public abstract SolbevanJITNativeClass GetVoidType();
  public abstract SolbevanJITNativeClass GetBooleanType();
  public abstract SolbevanJITNativeClass GetByteType();
  public abstract SolbevanJITNativeClass GetShortType();
  public abstract SolbevanJITNativeClass GetIntType();
  public abstract SolbevanJITNativeClass GetLongType();
  public abstract SolbevanJITNativeClass GetSByteType();
  public abstract SolbevanJITNativeClass GetUShortType();
  public abstract SolbevanJITNativeClass GetUIntType();
  public abstract SolbevanJITNativeClass GetULongType();
  public abstract SolbevanJITNativeClass GetDecimalType();
  public abstract SolbevanJITNativeClass GetDateType();
  public abstract SolbevanJITNativeClass GetFloatType();
  public abstract SolbevanJITNativeClass GetDoubleType();
  public abstract SolbevanJITNativeClass GetCharType();
  /// <summary>
  /// Resolves a Type from its full name; what comes back for an unknown name is decided by the
  /// subclass.
  /// </summary>
  public abstract Type GetClass(string fullName);
  /// <summary>
  /// Maps a reflected generic Type onto the engine's own type model.
  /// </summary>
  public abstract SolbevanJITType ResolveNativeGenericType(Type type);

  /// <summary>
  /// Reference types the engine needs by name; IsObjectType and IsStringType compare against the
  /// first two with Equals.
  /// </summary>
  public abstract SolbevanJITNativeClass GetObjectType();
  public abstract SolbevanJITNativeClass GetStringType();
  public abstract SolbevanJITNativeClass GetClassType();
  public abstract SolbevanJITNativeClass GetThrowableType();
  public abstract SolbevanJITNativeClass GetCloneableType();
  public abstract SolbevanJITNativeClass GetSerializableType();
  public abstract SolbevanJITNativeClass GetRuntimeType();
  public abstract SolbevanJITNativeClass GetRuntimeTypeType();
  /// <summary>
  /// Hooks behind GetRectangleType, GetEnumSuperType and GetAnnotationSuperType, whose returned
  /// Type objects are wrapped through the shared GetType(Type) cache.
  /// </summary>
  public abstract Type GetRectangleClass(SolbevanJITType arrayType);
  public abstract Type GetRectangleComponentClass(Type clazz);
  public abstract Type GetEnumSuperClass();
  public abstract bool IsEnumClass(Type clazz);
  public abstract Type GetAnnotationSuperClass();

  /// <summary>
  /// Result type of each binary operator for a pair of operand types. The subclass defines the
  /// promotion rules and what comes back for operands the operator does not accept.
  /// </summary>
  public abstract SolbevanJITType GetIfType(SolbevanJITType first, SolbevanJITType second);
  public abstract SolbevanJITType GetADDType(SolbevanJITType first, SolbevanJITType second);
  public abstract SolbevanJITType GetSUBType(SolbevanJITType first, SolbevanJITType second);
  public abstract SolbevanJITType GetMULType(SolbevanJITType first, SolbevanJITType second);
  public abstract SolbevanJITType GetDIVType(SolbevanJITType first, SolbevanJITType second);
  public abstract SolbevanJITType GetREMType(SolbevanJITType first, SolbevanJITType second);
  public abstract SolbevanJITType GetSHLType(SolbevanJITType first, SolbevanJITType second);
  public abstract SolbevanJITType GetUSHRType(SolbevanJITType first, SolbevanJITType second);
  public abstract SolbevanJITType GetSHRType(SolbevanJITType first, SolbevanJITType second);
  public abstract SolbevanJITType GetANDType(SolbevanJITType first, SolbevanJITType second);
  public abstract SolbevanJITType GetORType(SolbevanJITType first, SolbevanJITType second);
  public abstract SolbevanJITType GetXORType(SolbevanJITType first, SolbevanJITType second);
  public abstract SolbevanJITType GetCOND_ANDType(SolbevanJITType first, SolbevanJITType second);
  public abstract SolbevanJITType GetCOND_ORType(SolbevanJITType first, SolbevanJITType second);
  public abstract SolbevanJITType GetEQType(SolbevanJITType first, SolbevanJITType second);
  public abstract SolbevanJITType GetNEType(SolbevanJITType first, SolbevanJITType second);
  public abstract SolbevanJITType GetLTType(SolbevanJITType first, SolbevanJITType second);
  public abstract SolbevanJITType GetLEType(SolbevanJITType first, SolbevanJITType second);
  public abstract SolbevanJITType GetGTType(SolbevanJITType first, SolbevanJITType second);
  public abstract SolbevanJITType GetGEType(SolbevanJITType first, SolbevanJITType second);
  public abstract SolbevanJITType GetASSIGNType(SolbevanJITType first, SolbevanJITType second);
  public abstract SolbevanJITType GetADD_ASSIGNType(SolbevanJITType first, SolbevanJITType second);
  public abstract SolbevanJITType GetSUB_ASSIGNType(SolbevanJITType first, SolbevanJITType second);
  public abstract SolbevanJITType GetMUL_ASSIGNType(SolbevanJITType first, SolbevanJITType second);
  public abstract SolbevanJITType GetDIV_ASSIGNType(SolbevanJITType first, SolbevanJITType second);
  public abstract SolbevanJITType GetREM_ASSIGNType(SolbevanJITType first, SolbevanJITType second);
  public abstract SolbevanJITType GetSHL_ASSIGNType(SolbevanJITType first, SolbevanJITType second);
  public abstract SolbevanJITType GetUSHR_ASSIGNType(SolbevanJITType first, SolbevanJITType second);
  public abstract SolbevanJITType GetSHR_ASSIGNType(SolbevanJITType first, SolbevanJITType second);
  public abstract SolbevanJITType GetAND_ASSIGNType(SolbevanJITType first, SolbevanJITType second);
  public abstract SolbevanJITType GetOR_ASSIGNType(SolbevanJITType first, SolbevanJITType second);
  public abstract SolbevanJITType GetXOR_ASSIGNType(SolbevanJITType first, SolbevanJITType second);
  public abstract SolbevanJITType GetCOND_AND_ASSIGNType(SolbevanJITType first, SolbevanJITType second);
  public abstract SolbevanJITType GetCOND_OR_ASSIGNType(SolbevanJITType first, SolbevanJITType second);
  /// <summary>
  /// Unary counterparts that take the single operand type.
  /// </summary>
  public abstract SolbevanJITType GetPOSType(SolbevanJITType argument);
  public abstract SolbevanJITType GetNEGType(SolbevanJITType argument);
  public abstract SolbevanJITType GetNOTType(SolbevanJITType argument);
  public abstract SolbevanJITType GetPRE_DECRType(SolbevanJITType argument);
  public abstract SolbevanJITType GetPRE_INCRType(SolbevanJITType argument);
  public abstract SolbevanJITType GetPOST_DECRType(SolbevanJITType argument);
  public abstract SolbevanJITType GetPOST_INCRType(SolbevanJITType argument);
  /// <summary>
  /// Promotion helpers, overloaded for one and for two operand types.
  /// </summary>
  public abstract SolbevanJITType GetArithmeticPromotion(SolbevanJITType first, SolbevanJITType second);
  public abstract SolbevanJITType GetShiftPromotion(SolbevanJITType argument);
  public abstract SolbevanJITType GetLogicalPromotion(SolbevanJITType first, SolbevanJITType second);
  public abstract SolbevanJITType GetConditionalPromotion(SolbevanJITType first, SolbevanJITType second);
  public abstract SolbevanJITType GetEqualityPromotion(SolbevanJITType first, SolbevanJITType second);
  public abstract SolbevanJITType GetComparisonPromotion(SolbevanJITType first, SolbevanJITType second);
  public abstract SolbevanJITType GetArithmeticPromotion(SolbevanJITType argument);
  public abstract SolbevanJITType GetLogicalPromotion(SolbevanJITType argument);
  /// <summary>
  /// Category tests on an engine type, all decided by the subclass.
  /// </summary>
  public abstract bool IsIntNumberType(SolbevanJITType type);
  public abstract bool IsUIntNumberType(SolbevanJITType type);
  public abstract bool IsLongNumberType(SolbevanJITType type);
  public abstract bool IsULongNumberType(SolbevanJITType type);
  public abstract bool IsFloatNumberType(SolbevanJITType type);
  public abstract bool IsNumberType(SolbevanJITType type);
  public abstract bool IsRuntimeType(SolbevanJITType type);
  public abstract bool IsRectangleType(SolbevanJITType type);
  public abstract bool IsReferenceType(SolbevanJITType type);

  /// <summary>
  /// Subtype tests. Every parameter, argument, index and signature comparison in this class goes
  /// through the runtime variant.
  /// </summary>
  public abstract bool IsStaticSubTypeOf(SolbevanJITType subType, SolbevanJITType superType);
  public abstract bool IsRuntimeSubTypeOf(SolbevanJITType subType, SolbevanJITType superType);

  /// <summary>
  /// Variants of the two subtype tests that apply to component types.
  /// </summary>
  public abstract bool IsStaticSubComponentTypeOf(SolbevanJITType subComponentType, SolbevanJITType superComponentType);
  public abstract bool IsRuntimeSubComponentTypeOf(SolbevanJITType subComponentType, SolbevanJITType superComponentType);
 
  /// <summary>
  /// Resets the name generator first, then empties all four wrapper caches. GetNameGenerator builds
  /// a generator if none exists, so clearing a fresh reflect object creates one. Wrappers handed
  /// out earlier are still usable, but later lookups build new ones.
  /// </summary>
  public virtual void Clear() {
    ClearNameGenerator();
    ClearNativeClasses();
    ClearNativeFields();
    ClearNativeConstructors();
    ClearNativeMethods();
  }


  /// <summary>
  /// The first call stores the result of NewNameGenerator, and every later call returns that same
  /// instance. The getters below follow the same pattern with their own factory hook.
  /// </summary>
  public SolbevanJITNameGenerator GetNameGenerator() {
    if (nameGenerator == null) {
      nameGenerator = NewNameGenerator();
    }
    return nameGenerator;
  }
  
  public SolbevanJITNodeFactory GetNodeFactory() {
    if (nodeFactory == null) {
      nodeFactory = NewNodeFactory();
    }
    return nodeFactory;
  }
  
  public SolbevanJITNativeTypeParameterFinder GetNativeTypeParameterFinder() {
    if (typeParameterFinder == null) {
      typeParameterFinder = NewNativeTypeParameterFinder();
    }
    return typeParameterFinder;
  }

  public SolbevanJITNativeTypeConstraintFinder GetNativeTypeConstraintFinder() {
    if (typeConstraintFinder == null) {
      typeConstraintFinder = NewNativeTypeConstraintFinder() ;
    }
    return typeConstraintFinder;
  }
  
  public SolbevanJITNativePropertyFinder GetNativePropertyFinder() {
    if (propertyFinder == null) {
      propertyFinder = NewNativePropertyFinder();
    }
    return propertyFinder;
  }
  
  public SolbevanJITNativeAnnotationFinder GetNativeAnnotationFinder() {
    if (annotationFinder == null) {
      annotationFinder = NewNativeAnnotationFinder();
    }
    return annotationFinder;
  }
  
  public SolbevanJITNativeEnumFieldFinder GetNativeEnumFieldFinder() {
    if (enumFieldFinder == null) {
      enumFieldFinder = NewNativeEnumFieldFinder();
    }
    return enumFieldFinder;
  }
  
  public SolbevanJITNativeInterpreter GetNativeInterpreter() {
    if (interpreter == null) {
      interpreter = NewNativeInterpreter();
    }
    return interpreter;
  }
  
  /// <summary>
  /// This method is not cached: each call returns a new generator. Only GetNameGenerator hands out
  /// the shared one that GetNextName and the prefix methods use.
  /// </summary>
  public SolbevanJITNameGenerator NewNameGenerator() {
    SolbevanJITNameGenerator result = new SolbevanJITNameGenerator();
    return result;
  }

  /// <summary>
  /// Passes this reflect object to the factory so the nodes it builds can query types through it.
  /// Unlike the finder hooks, this factory is not abstract.
  /// </summary>
  public SolbevanJITNodeFactory NewNodeFactory() {
    SolbevanJITNodeFactory result = new SolbevanJITNodeFactory(this);
    return result;
  }

/// Returns A list of expression's type.
/// @param expressions A list of expression
/// @return A list of expression's type
public SolbevanJITType[] GetTypes(params SolbevanJITExpr[] expressions) {
  // A null array comes back as null rather than as an empty array. A null element inside the array
  // is not checked and throws when its GetType is called.
  if (expressions == null) {
    return null;
  }
  int n = expressions.Length;
  SolbevanJITType[] result = new SolbevanJITType[n];
  for (int i = 0; i < n; i++) {
    SolbevanJITExpr expression = expressions[i];
    // This GetType belongs to the engine expression and yields a SolbevanJITType, not the CLR
    // runtime type of the expression object.
    SolbevanJITType type = expression.GetType();
    result[i] = type;
  }
  return result;
}
  
/// <summary>
/// Delegates to the shared native interpreter, creating it on first use. The array overload below
/// applies this call to each element.
/// </summary>
public SolbevanJITExpr Reduce(SolbevanJITExpr expression) {
  SolbevanJITNativeInterpreter i = GetNativeInterpreter();
  return i.Reduce(expression);
}

  /// <summary>
  /// Unlike GetTypes there is no null check, so a null array throws. The output has the same length
  /// and order as the input, with each element reduced separately.
  /// </summary>
  public SolbevanJITExpr[] Reduce(SolbevanJITExpr[] expressions) {
    int n = expressions.Length;
    SolbevanJITExpr[] result = new SolbevanJITExpr[n];
    for (int i = 0; i < n; i++) {
      SolbevanJITExpr expression = expressions[i];
      SolbevanJITExpr value = Reduce(expression);
      result[i] = value;
    }
    return result;
  }



/// Returns the next name produced by the name generator.
/// @return The next name produced by the name generator
public string GetNextName() {
  // Every caller of this reflect object draws from the one generator instance held in
  // nameGenerator, which GetNameGenerator creates if needed.
  SolbevanJITNameGenerator g = GetNameGenerator();
  return g.GetNextName();
}
  
///
/// Returns the current prefix of the name generator.
/// @return The current prefix of the name generator
///

public string GetNamePrefix() {
  SolbevanJITNameGenerator g = GetNameGenerator();
  return g.GetPrefix();
}

///
/// Sets the prefix of the name generator with the given prefix.
/// @param prefix The prefix of the name generator
///

public void SetNamePrefix(string prefix) {
  SolbevanJITNameGenerator g = GetNameGenerator();
  g.SetPrefix(prefix);
}

///
/// Clears the name generator.
/// @see SolbevanJITNameGenerator#clear()
///

public void ClearNameGenerator() {
  SolbevanJITNameGenerator g = GetNameGenerator();
  g.Clear();
}

/// <summary>
/// Each of these four methods empties one wrapper cache only; the other caches and the lazily built
/// helpers keep their contents.
/// </summary>
public void ClearNativeClasses() {
  nativeClasses.Clear();
}

public void ClearNativeFields() {
  nativeFields.Clear();
}

public void ClearNativeConstructors() {
  nativeConstructors.Clear();
}

public void ClearNativeMethods() {
  nativeMethods.Clear();
}


/// Returns the native representation of the given class.
/// @param clazz The class
/// @return A native representation of the given class
public SolbevanJITNativeClass GetType(Type clazz) {
  // The new wrapper is registered before GetDeclaredConstraintCount runs. If working out the
  // constraints leads back to GetType for the same Type, that call finds this wrapper instead of
  // building a second one.
  SolbevanJITNativeClass result = nativeClasses.Get(clazz);
  if (result == null) {
    result = new SolbevanJITNativeClass(this, clazz);
    nativeClasses.Put(clazz, result);
    // The returned count is discarded; the call is made only for its effect on the new wrapper,
    // which is already cached at this point.
    result.GetDeclaredConstraintCount();
  }
  return result;
}

/// <summary>
/// A null from GetRectangleClass passes through as null; any other Type is wrapped through the
/// shared cache.
/// </summary>
public SolbevanJITNativeClass GetRectangleType(SolbevanJITType arrayType) {
  Type clazz = GetRectangleClass(arrayType);
  if (clazz == null) {
    return null;
  }
  SolbevanJITNativeClass result = GetType(clazz);
  return result;
}

/// <summary>
/// Unlike GetRectangleType there is no null check here, so the subclass's Type goes straight to
/// GetType.
/// </summary>
public SolbevanJITNativeClass GetEnumSuperType() {
  Type clazz = GetEnumSuperClass();
  SolbevanJITNativeClass result = GetType(clazz);
  return result;
}

public SolbevanJITNativeClass GetAnnotationSuperType() {
  Type clazz = GetAnnotationSuperClass();
  SolbevanJITNativeClass result = GetType(clazz);
  return result;
}
  
/// <summary>
/// Pairs parameters and arguments by position. It returns null when the lengths differ or when any
/// argument is not a runtime subtype of its parameter, and empty arrays give an empty substitution.
/// Example: parameters [T, U] with arguments [string, int] succeed only if
/// IsRuntimeSubTypeOf(string, T) and IsRuntimeSubTypeOf(int, U) both hold.
/// </summary>
public SolbevanJITTypeSubstitution GetTypeSubstitution(SolbevanJITType[] typeParameters,
                                                  SolbevanJITType[] typeArguments) {
  int n1 = typeParameters.Length;
  int n2 = typeArguments.Length;
  if (n1 != n2) {
    return null;
  }
  SolbevanJITTypeSubstitution result = new SolbevanJITTypeSubstitution();
  for (int i = 0; i < n1; ++i) {
    SolbevanJITType typeParameter = typeParameters[i];
    SolbevanJITType typeArgument = typeArguments[i];
    if (IsTypeSubstitution(typeParameter, typeArgument)) {      
      result.Put(typeParameter, typeArgument);
    } else {
      return null;
    }
  }
  return result;
}

/// <summary>
/// Works like GetTypeSubstitution, but the keys are the function's declared parameter types at each
/// position, so the map goes from parameter types to argument types. AddDeclaredMethodsTo treats a
/// null result as the signal to fall back to the raw method.
/// </summary>
public SolbevanJITTypeSubstitution GetCallSubstitution(SolbevanJITFunction function,
                                                  params SolbevanJITType[] typeArguments) {
  int n1 = function.GetParameterCount();
  int n2 = typeArguments.Length;
  if (n1 != n2) {
    return null;
  }
  SolbevanJITTypeSubstitution result = new SolbevanJITTypeSubstitution();
  for (int i = 0; i < n1; ++i) {
    SolbevanJITType typeParameter = function.GetParameterTypeAt(i);
    SolbevanJITType typeArgument = typeArguments[i];
    if (IsTypeSubstitution(typeParameter, typeArgument)) {      
      result.Put(typeParameter, typeArgument);
    } else {
      return null;
    }
  }
  return result;
}
  
/// <summary>
/// A type argument fits a type parameter when it is a runtime subtype of it. The two arguments are
/// passed to IsRuntimeSubTypeOf in reverse order from this method's own parameters.
/// </summary>
public bool IsTypeSubstitution(SolbevanJITType typeParameter,
                               SolbevanJITType typeArgument) {
  return IsRuntimeSubTypeOf(typeArgument, typeParameter);
}
  
/// <summary>
/// True in two cases: the argument is a different type that fits the parameter, or it is the
/// parameter itself and that parameter has WILDCARD kind. So passing a type's own parameters as
/// arguments counts as an instantiation only when they are all wildcards.
/// </summary>
public bool IsTypeInstantiation(SolbevanJITType typeParameter,
                                SolbevanJITType typeArgument) {
  return ((!typeArgument.Equals(typeParameter) &&
           IsTypeSubstitution(typeParameter, typeArgument)) ||
          ((typeArgument.Equals(typeParameter) &&
            typeParameter.GetKind() == SolbevanJITType_Constants.WILDCARD)));
}

/// <summary>
/// Empty input returns the shared NO_TYPES array. Each type is first looked up directly in the
/// substitution, and a hit replaces it.
/// </summary>
public SolbevanJITType[] GetSubstitutedTypes(SolbevanJITType[] types,
                                        SolbevanJITTypeSubstitution substitution) {
  int n = types.Length;
  if (n == 0) {
    return NO_TYPES;
  }
  SolbevanJITType[] result = new SolbevanJITType[n];
  for (int i = 0; i < n; ++i) {
    SolbevanJITType type = types[i];
    SolbevanJITType substitutedType = substitution.Get(type);
    if (substitutedType == null) {
      // On a miss, only a VARIABLE kind gets further work. A new type parameter is built that
      // carries just the constraints whose bounds the substitution maps, each with its original
      // kind and the mapped bound. Constraints without a bound, or with an unmapped bound, are
      // left out. Example: variable T with bounds A and B under the substitution {A→X} becomes a
      // new parameter with one constraint bounded by X.
      int kind = type.GetKind();
      if (kind == SolbevanJITType_Constants.VARIABLE) {
        // A type whose kind is VARIABLE is cast to SolbevanJITTypeParameterFactory here; a
        // variable of any other class makes this cast throw.
        SolbevanJITTypeParameterFactory typeParameter = (SolbevanJITTypeParameterFactory) type;
        SolbevanJITTypeParameterFactory substitutedTypeParameter = null;
        for (int j = 0; j < typeParameter.GetConstraintCount(); ++j) {
          SolbevanJITTypeConstraint constraint = typeParameter.GetConstraintAt(j);
          if (constraint.GetBound() != null) {
            SolbevanJITType substitutedBound = substitution.Get(constraint.GetBound());
            if (substitutedBound != null) {
              // The new parameter is created lazily, so a variable with no mapped bound keeps its
              // original object in the result.
              if (substitutedTypeParameter == null) {
                substitutedTypeParameter = new SolbevanJITTypeParameterFactory(this);
              }
              SolbevanJITTypeConstraint substitutedConstraint = new SolbevanJITTypeConstraint(constraint.GetKind(),
                                                                                    substitutedBound); 
              substitutedTypeParameter.AddConstraint(substitutedConstraint);
            }
          }
        }
        if (substitutedTypeParameter != null) {
          substitutedType = substitutedTypeParameter;
        }
      }
    }
    if (substitutedType == null) {
      result[i] = type;
    } else {
      result[i] = substitutedType;
    }
  }
  return result;
}

/// <summary>
/// Copies the type's declared parameters in declaration order into a fresh array, or returns the
/// shared NO_TYPES when there are none.
/// </summary>
public SolbevanJITType[] GetDeclaredTypeParameters(SolbevanJITType type) {
  int n = type.GetDeclaredTypeParameterCount();
  if (n == 0) {
    return NO_TYPES;
  }
  SolbevanJITType[] result = new SolbevanJITType[n];
  for (int i = 0; i < n; ++i) {
    SolbevanJITType typeParameter = type.GetDeclaredTypeParameterAt(i);
    result[i] = typeParameter;
  }
  return result;
}
  
/// <summary>
/// Returns false when the type declares no parameters. Parameters missing from the substitution are
/// skipped, so a substitution that maps none of them still gives true. Each mapped parameter must
/// pass IsTypeInstantiation.
/// </summary>
public bool IsInstantiation(SolbevanJITType type,
                            SolbevanJITTypeSubstitution substitution) {
  int n = type.GetDeclaredTypeParameterCount();
  if (n == 0) {
    return false;
  }
  for (int i = 0; i < n; ++i) {
    SolbevanJITType typeParameter = type.GetDeclaredTypeParameterAt(i);
    SolbevanJITType typeArgument = substitution.Get(typeParameter);
    if (typeArgument != null &&
        !IsTypeInstantiation(typeParameter, typeArgument)) {
      return false;
    }
  }
  return true;
}
  
/// <summary>
/// Positional form: the counts must match, and each argument must pass IsTypeInstantiation with its
/// parameter. Unlike the substitution overload, a type with no parameters and an empty argument
/// array gives true, because the loop never runs.
/// </summary>
public bool IsInstantiation(SolbevanJITType type,
                            SolbevanJITType[] arguments) {
  int m = arguments.Length;
  int n = type.GetDeclaredTypeParameterCount();
  if (m == n) {
    for (int i = 0; i < n; ++i) {
      SolbevanJITType typeParameter = type.GetDeclaredTypeParameterAt(i);
      SolbevanJITType typeArgument = arguments[i];
      if (!IsTypeInstantiation(typeParameter, typeArgument)) {
        return false;
      }
    }
    return true;
  }
  return false;
}

/// <summary>
/// Method counterpart of the type overload above, with the same NO_TYPES result when the method
/// declares no type parameters.
/// </summary>
public SolbevanJITType[] GetDeclaredTypeParameters(SolbevanJITMethod method) {
  int n = method.GetDeclaredTypeParameterCount();
  if (n == 0) {
    return NO_TYPES;
  }
  SolbevanJITType[] result = new SolbevanJITType[n];
  for (int i = 0; i < n; ++i) {
    SolbevanJITType typeParameter = method.GetDeclaredTypeParameterAt(i);
    result[i] = typeParameter;
  }
  return result;
}

/// <summary>
/// Same rules as the type overload: false with no type parameters, parameters missing from the
/// substitution skipped, and mapped ones tested with IsTypeInstantiation.
/// </summary>
public bool IsInstantiation(SolbevanJITMethod method,
                            SolbevanJITTypeSubstitution substitution) {
  int n = method.GetDeclaredTypeParameterCount();
  if (n == 0) {
    return false;
  }
  for (int i = 0; i < n; ++i) {
    SolbevanJITType typeParameter = method.GetDeclaredTypeParameterAt(i);
    SolbevanJITType typeArgument = substitution.Get(typeParameter);
    if (typeArgument != null &&
        !IsTypeInstantiation(typeParameter, typeArgument)) {
      return false;
    }
  }
  return true;
}
  
/// <summary>
/// Same positional rules as the type overload; a method with no type parameters and an empty
/// argument array gives true.
/// </summary>
public bool IsInstantiation(SolbevanJITMethod method,
                            SolbevanJITType[] arguments) {
  int m = arguments.Length;
  int n = method.GetDeclaredTypeParameterCount();
  if (m == n) {
    for (int i = 0; i < n; ++i) {
      SolbevanJITType typeParameter = method.GetDeclaredTypeParameterAt(i);
      SolbevanJITType typeArgument = arguments[i];
      if (!IsTypeInstantiation(typeParameter, typeArgument)) {
        return false;
      }
    }
    return true;
  }
  return false;
}

/// Returns the native representation of the given field.
/// @param field The field
/// @return A native representation of the given field
///

public SolbevanJITNativeField GetField(FieldInfo field) {
  // Look-up-or-create keyed by the FieldInfo; GetConstructor and GetMethod below follow the same
  // scheme with their own caches. Unlike GetType(Type), nothing is called on the new wrapper
  // before it is returned.
  SolbevanJITNativeField result = nativeFields.Get(field);
  if (result == null) {
    result = new SolbevanJITNativeField(this, field);
    nativeFields.Put(field, result);
  }
  return result;
}

public SolbevanJITNativeConstructor GetConstructor(ConstructorInfo constructor) {
  SolbevanJITNativeConstructor result = nativeConstructors.Get(constructor);
  if (result == null) {
    result = new SolbevanJITNativeConstructor(this, constructor);
    nativeConstructors.Put(constructor, result);
  }
  return result;
}

/// <summary>
/// Also reached from AddDeclaredMethodsTo with closed generic MethodInfo objects made by
/// MakeGenericMethod, so those closures get cached wrappers like any other method.
/// </summary>
public SolbevanJITNativeMethod GetMethod(MethodInfo method) {
  SolbevanJITNativeMethod result = nativeMethods.Get(method);
  if (result == null) {
    result = new SolbevanJITNativeMethod(this, method);
    nativeMethods.Put(method, result);
  }
  return result;
}

/// <summary>
/// These forwarders create their finder on first use through the lazy getter, then hand the
/// reflected member on; the result is whatever the finder returns.
/// </summary>
public SolbevanJITType[] GetDeclaredTypeParameters(Type clazz) {
  SolbevanJITNativeTypeParameterFinder f = GetNativeTypeParameterFinder();
  return f.GetDeclaredTypeParameters(clazz);
}
  
public SolbevanJITType[] GetDeclaredTypeParameters(MethodInfo method) {
  SolbevanJITNativeTypeParameterFinder f = GetNativeTypeParameterFinder();
  return f.GetDeclaredTypeParameters(method);
}

public SolbevanJITTypeConstraint[] GetDeclaredTypeConstraints(Type clazz) {
  SolbevanJITNativeTypeConstraintFinder f = GetNativeTypeConstraintFinder();
  return f.GetDeclaredTypeConstraints(clazz);
}
  
public SolbevanJITTypeConstraint[] GetDeclaredTypeConstraints(MethodInfo method) {
  SolbevanJITNativeTypeConstraintFinder f = GetNativeTypeConstraintFinder();
  return f.GetDeclaredTypeConstraints(method);
}


public SolbevanJITNativeProperty[] GetDeclaredProperties(Type clazz) {
  SolbevanJITNativePropertyFinder f = GetNativePropertyFinder();
  return f.GetDeclaredProperties(clazz);
}
  
/// <summary>
/// All annotation overloads share one annotation finder instance. The parameter variants return an
/// array of arrays rather than a flat array.
/// </summary>
public SolbevanJITNativeAnnotation[] GetDeclaredAnnotations(Type clazz) {
  SolbevanJITNativeAnnotationFinder f = GetNativeAnnotationFinder();
  return f.GetDeclaredAnnotations(clazz);
}

public SolbevanJITNativeAnnotation[] GetDeclaredAnnotations(ConstructorInfo constructor) {
  SolbevanJITNativeAnnotationFinder f = GetNativeAnnotationFinder();
  return f.GetDeclaredAnnotations(constructor);
}
  
public SolbevanJITNativeAnnotation[][] GetDeclaredParameterAnnotations(ConstructorInfo constructor) {
  SolbevanJITNativeAnnotationFinder f = GetNativeAnnotationFinder();
  return f.GetDeclaredParameterAnnotations(constructor);
}
  
public SolbevanJITNativeAnnotation[] GetDeclaredAnnotations(FieldInfo field) {
  SolbevanJITNativeAnnotationFinder f = GetNativeAnnotationFinder();
  return f.GetDeclaredAnnotations(field);
}
  
public SolbevanJITNativeAnnotation[] GetDeclaredAnnotations(MethodInfo method) {
  SolbevanJITNativeAnnotationFinder f = GetNativeAnnotationFinder();
  return f.GetDeclaredAnnotations(method);
}
  
public SolbevanJITNativeAnnotation[][] GetDeclaredParameterAnnotations(MethodInfo method) {
  SolbevanJITNativeAnnotationFinder f = GetNativeAnnotationFinder();
  return f.GetDeclaredParameterAnnotations(method);
}

public SolbevanJITNativeAnnotation[] GetDeclaredAnnotations(SolbevanJITNativeProperty property) {
  SolbevanJITNativeAnnotationFinder f = GetNativeAnnotationFinder();
  return f.GetDeclaredAnnotations(property);
}

/// <summary>
/// Both enum field queries share one enum field finder instance.
/// </summary>
public bool IsDeclaredEnumField(FieldInfo field) {
  SolbevanJITNativeEnumFieldFinder f = GetNativeEnumFieldFinder();
  return f.IsDeclaredEnumField(field);
}
  
public FieldInfo[] GetDeclaredEnumFields(Type clazz) {
  SolbevanJITNativeEnumFieldFinder f = GetNativeEnumFieldFinder();
  return f.GetDeclaredEnumFields(clazz);
}

/// <summary>
/// Each of these predicates compares the type's kind code with one constant, so any type object
/// reporting that kind matches, whatever instance it is.
/// </summary>
public bool IsVoidType(SolbevanJITType type) {
  int kind = type.GetKind();
  return kind == SolbevanJITType_Constants.VOID;
}
public bool IsBooleanType(SolbevanJITType type) {
  int kind = type.GetKind();
  return kind == SolbevanJITType_Constants.BOOLEAN;
}
public bool IsByteType(SolbevanJITType type) {
  int kind = type.GetKind();
  return kind == SolbevanJITType_Constants.BYTE;
}
public bool IsShortType(SolbevanJITType type) {
  int kind = type.GetKind();
  return kind == SolbevanJITType_Constants.SHORT;
}
public bool IsIntType(SolbevanJITType type) {
  int kind = type.GetKind();
  return kind == SolbevanJITType_Constants.INT;
}
public bool IsLongType(SolbevanJITType type) {
  int kind = type.GetKind();
  return kind == SolbevanJITType_Constants.LONG;
}
public bool IsSByteType(SolbevanJITType type) {
  int kind = type.GetKind();
  return kind == SolbevanJITType_Constants.SBYTE;
}
public bool IsUShortType(SolbevanJITType type) {
  int kind = type.GetKind();
  return kind == SolbevanJITType_Constants.USHORT;
}
public bool IsUIntType(SolbevanJITType type) {
  int kind = type.GetKind();
  return kind == SolbevanJITType_Constants.UINT;
}
public bool IsULongType(SolbevanJITType type) {
  int kind = type.GetKind();
  return kind == SolbevanJITType_Constants.ULONG;
}
public bool IsDecimalType(SolbevanJITType type) {
  int kind = type.GetKind();
  return kind == SolbevanJITType_Constants.DECIMAL;
}
public bool IsDateType(SolbevanJITType type) {
  int kind = type.GetKind();
  return kind == SolbevanJITType_Constants.DATE;
}
public bool IsFloatType(SolbevanJITType type) {
  int kind = type.GetKind();
  return kind == SolbevanJITType_Constants.FLOAT;
}
public bool IsDoubleType(SolbevanJITType type) {
  int kind = type.GetKind();
  return kind == SolbevanJITType_Constants.DOUBLE;
}
public bool IsCharType(SolbevanJITType type) {
  int kind = type.GetKind();
  return kind == SolbevanJITType_Constants.CHAR;
}
/// <summary>
/// The object and string tests use Equals against the subclass's wrappers instead of a kind code,
/// so their outcome depends on the type's Equals implementation.
/// </summary>
public bool IsObjectType(SolbevanJITType type) {
  SolbevanJITType objectType = GetObjectType();
  return type.Equals(objectType);
}
public bool IsStringType(SolbevanJITType type) {
  SolbevanJITType stringType = GetStringType();
  return type.Equals(stringType);
}
public bool IsClassType(SolbevanJITType type) {
  int kind = type.GetKind();
  return kind == SolbevanJITType_Constants.CLASS;
}
public bool IsArrayType(SolbevanJITType type) {
  int kind = type.GetKind();
  return kind == SolbevanJITType_Constants.ARRAY;
}
public bool IsEnumType(SolbevanJITType type) {
  int kind = type.GetKind();
  return kind == SolbevanJITType_Constants.ENUM;
}
public bool IsInterfaceType(SolbevanJITType type) {
  int kind = type.GetKind();
  return kind == SolbevanJITType_Constants.INTERFACE;
}
/// <summary>
/// The annotation test asks the type itself rather than comparing a kind code.
/// </summary>
public bool IsAnnotationType(SolbevanJITType type) {
  return type.IsAnnotation();
}


/// Return true when the super class is included in a subclass
/// 
/// @param superType Super class which is tested whether it is included or not
/// @param subType Subclass
/// @return true when specified superclass is included in specified subclass
public virtual bool IsSuperClassOf(SolbevanJITType superType, SolbevanJITType subType) {
  // The walk starts at subType's superclass and stops at the first null, and interfaces are not
  // considered. Example: for C : B : A, IsSuperClassOf(A, C) checks B, then A, and returns true,
  // while IsSuperClassOf(C, C) returns false.
  for (SolbevanJITType other = subType.GetSuperClass(); other != null; other = other.GetSuperClass()) {
    if (other.Equals(superType)) {
      return true;
    }
  }
  return false;
}


/// Return true when the super interface is included in a subclass
/// 
/// @param superType Super interface which is tested whether it is included or not
/// @param subType Subclass
/// @return true when specified super interface is included in specified subclass
public virtual bool IsSuperInterfaceOf(SolbevanJITType superType, SolbevanJITType subType) {
  // Depth-first search: each direct super interface is compared and then searched recursively
  // before the next one. Only subType's own interface tree is searched, not interfaces reached
  // through its superclass. In the loop header, i holds the count and j the index.
  for (int i = subType.GetSuperInterfaceCount(), j = 0; j < i; j++) {
    SolbevanJITType other = subType.GetSuperInterfaceAt(j);
    if (other.Equals(superType) || IsSuperInterfaceOf(superType, other)) {
      return true;
    }
  }
  return false;
}
  
/// Return true when the modifiers are all within modifiersOn and none of them is in modifiersOff
/// 
/// @param modifiers Modifiers which are tested
/// @param modifiersOn Modifiers which are allowed
/// @param modifiersOff Modifiers which are not allowed
/// @return True when the modifiers match, otherwise false
private bool MatchModifiers(int modifiers,
                            int modifiersOn,
                            int modifiersOff) {
  // Both conditions are bit tests: every bit set in modifiers must also be set in modifiersOn, and
  // none may be set in modifiersOff. With modifiersOn = -1 (ALL_MODIFIERS) the first test always
  // passes, and with modifiersOff = 0 so does the second. Example: modifiers 5, on 7, off 8 gives
  // (5 & 7) == 5 and (5 & 8) == 0, so true. A modifiers value of 0 matches any pair.
  return (((modifiers & modifiersOn) == modifiers) && ((modifiers & modifiersOff) == 0));
}
  
public bool IsSubSignatureOf(SolbevanJITFunction first,
                             SolbevanJITFunction second) {
  // Counts the positions where the first function's parameter type is a runtime subtype of the
  // second's against the positions where it is not. It returns true when the subtype positions are
  // at least as many, and false when the parameter counts differ. Example: three parameters with
  // two subtype positions give ev = 2 and uv = 1, so true. Both directions can hold at once, as
  // with two parameterless functions (0 >= 0), or with (A, Y) and (B, X) where A is a subtype of B
  // and X of Y.
  int n1 = first.GetParameterCount();
  int n2 = second.GetParameterCount();
  if (n1 == n2) {
    int ev = 0;
    int uv = 0;
    for (int i = 0; i < n1; ++i) {
      SolbevanJITType argType1 = first.GetParameterTypeAt(i);
      SolbevanJITType argType2 = second.GetParameterTypeAt(i);
      if (IsRuntimeSubTypeOf(argType1, argType2)) {
        ++ev;
      } else {
        ++uv;
      }
    }
    return ev >= uv;
  }
  return false;
}

/// <summary>
/// A null argTypes counts as no arguments. Each argument must be a runtime subtype of the parameter
/// at the same position, and a count mismatch gives false.
/// </summary>
public bool IsCallableWith(SolbevanJITFunction function, params SolbevanJITType[] argTypes) {
  int n1 = argTypes == null ? 0 : argTypes.Length;
  int n2 = function.GetParameterCount();
  if (n1 == n2) {
    for (int i = 0; i < n1; i++) {
      SolbevanJITType parameterType = function.GetParameterTypeAt(i);
      SolbevanJITType argType = argTypes[i];
      if (! IsRuntimeSubTypeOf(argType, parameterType)) {
        return false;
      }
    }
    return true;
  }
  return false;
}

/// <summary>
/// Prunes the collected list as each function arrives. If an existing entry is a sub-signature of
/// the newcomer, the newcomer is dropped. Entries that the newcomer is a sub-signature of are
/// removed, and removals made before such a drop stay in effect. Because the existing-entry test
/// runs first, the earlier entry wins when both directions hold. For example, of two parameterless
/// functions only the first added is kept.
/// </summary>
private void AddFunctionTo<T>(T function, IList<T> functions) where T:SolbevanJITFunction {
  for (int n = functions.Count, i = 0; i < n; ++i) {
    SolbevanJITFunction other = (SolbevanJITFunction) functions[i];
    if (IsSubSignatureOf(other, function)) {
      return;
    }
    if (IsSubSignatureOf(function, other)) {
      // Stepping i and n back makes the element that shifted into the freed slot the next one
      // checked, and keeps the bound in line with the shorter list.
      functions.RemoveAt(i);
      --i;
      --n;
    }
  }
  functions.Add(function);
}

/// Returns true when the field's modifiers match and the field is named like the name argument.
/// 
/// @param field The field to be checked
/// @param modifiersOn Modifiers which are allowed
/// @param modifiersOff Modifiers which are not allowed
/// @param name name of the field
/// @return True when the field matches
public bool IsField(SolbevanJITField field,
                    int modifiersOn,
                    int modifiersOff,
                    string name) {
  // The modifier mask is tested first; the name is then compared with string.Equals, which is
  // ordinal and case-sensitive.
  int modifiers = field.GetModifiers();
  if (MatchModifiers(modifiers, modifiersOn, modifiersOff)) {
    string fieldName = field.GetName();
    if (fieldName.Equals(name)) {
      return true;
    }
  }
  return false;
}

/// <summary>
/// Hiding is decided by name alone; types and modifiers play no part.
/// </summary>
public bool IsHiddenBy(SolbevanJITField hidden,
                       SolbevanJITField hiding) {
  string nameHidden = hidden.GetName();
  string nameHiding = hiding.GetName();
  return nameHidden.Equals(nameHiding);
}

/// <summary>
/// Returns the first declared field, in declaration order, that passes IsField, or null. Only the
/// given type is searched, not its bases.
/// </summary>
public SolbevanJITField GetDeclaredField(SolbevanJITType type,
                                    int modifiersOn,
                                    int modifiersOff,
                                    string name) {
  for (int n = type.GetDeclaredFieldCount(),
       i = 0; i < n; ++i) {
    SolbevanJITField field = type.GetDeclaredFieldAt(i);
    if (IsField(field, modifiersOn, modifiersOff, name)) {
      return field;
    }
  }
  return null;
}

/// <summary>
/// The values -1 and 0 equal ALL_MODIFIERS and NO_MODIFIERS, so fields with any modifiers pass. The
/// other convenience overloads below pass the same pair.
/// </summary>
public SolbevanJITField GetDeclaredField(SolbevanJITType type,
                                    string name) {
  return GetDeclaredField(type,
                           -1,
                           0,
                           name);
}

/// <summary>
/// A field is added only if no collected field has the same name. Every candidate reaching here
/// already matched the requested name, so the list never holds more than one field.
/// </summary>
private void AddFieldTo(SolbevanJITField field,
                        IList<SolbevanJITField> fields) {
  for (int n = fields.Count,
       i = 0; i < n; ++i) {
    SolbevanJITField other = fields[i];
    if (IsHiddenBy(field, other)) {
      return;
    }
  }
  fields.Add(field);
}

private void AddDeclaredFieldsTo(SolbevanJITType type,
                                 int modifiersOn,
                                 int modifiersOff,
                                 string name,
                                 IList<SolbevanJITField> fields) {
  SolbevanJITField declaredField = GetDeclaredField(type,
                                               modifiersOn,
                                               modifiersOff,
                                               name);
  if (declaredField != null) {
    AddFieldTo(declaredField, fields);
  }
}
  
/// <summary>
/// The type's own field is offered first, then the superclass chain recursively, then super
/// interfaces. With the name-based hiding in AddFieldTo, the nearest declaration is the one kept.
/// Super interfaces are searched only when SolbevanJITModifier reports both the static and the
/// final flag in modifiersOn.
/// </summary>
private void AddFieldsTo(SolbevanJITType type,
                         int modifiersOn,
                         int modifiersOff,
                         string name,
                         IList<SolbevanJITField> fields) {
  SolbevanJITType superClass = type.GetSuperClass();
  int superInterfaceCount = type.GetSuperInterfaceCount();
  AddDeclaredFieldsTo(type,
                      modifiersOn,
                      modifiersOff,
                      name,
                      fields);
  if (superClass != null) {
    AddFieldsTo(superClass,
                modifiersOn,
                modifiersOff,
                name,
                fields);
  }
  if (SolbevanJITModifier.IsStatic(modifiersOn) &&
      SolbevanJITModifier.IsFinal(modifiersOn)) {
    for (int i = 0; i < superInterfaceCount; ++i) {
      SolbevanJITType superInterface = type.GetSuperInterfaceAt(i);
      AddFieldsTo(superInterface,
                  modifiersOn,
                  modifiersOff,
                  name,
                  fields);
    }
  }
}
  
/// <summary>
/// The list is converted to an array of the same length through the mapping library's
/// Collections.ToArray, and that call's return value is what the method returns.
/// </summary>
private SolbevanJITField[] MakeFieldArray(IList<SolbevanJITField> fields) {
  int n = fields.Count;
  SolbevanJITField[] result = new SolbevanJITField[n];
  result = Collections.ToArray(fields, result);
  return result;
}

/// <summary>
/// Returns every field that survives. Because of the name-based hiding, this is an array of zero or
/// one element: the nearest field with that name that passes the masks.
/// </summary>
public SolbevanJITField[] GetFields(SolbevanJITType type,
                               int modifiersOn,
                               int modifiersOff,
                               string name) {
  IList<SolbevanJITField> fields = new List<SolbevanJITField>();
  AddFieldsTo(type,
              modifiersOn,
              modifiersOff,
              name,
              fields);
  return MakeFieldArray(fields);
}

public SolbevanJITField[] GetFields(SolbevanJITType type,
                               string name) {
  return GetFields(type,
                    -1,
                    0,
                    name);
}

/// <summary>
/// Runs the same search as GetFields and returns the single surviving field, or null when no type
/// on the searched path declares a matching one.
/// </summary>
public SolbevanJITField GetField(SolbevanJITType type,
                            int modifiersOn,
                            int modifiersOff,
                            string name) {
  IList<SolbevanJITField> fields = new List<SolbevanJITField>();
  AddFieldsTo(type,
              modifiersOn,
              modifiersOff,
              name,
              fields);
  if (fields.Count == 1) {
    return fields[0];
  }
  return null;
}

public SolbevanJITField GetField(SolbevanJITType type,
                            string name) {
  return GetField(type,
                   -1,
                   0,
                   name);
}



/// Returns true when the constructor's modifiers are all within the modifiersOn argument, 
/// none of them is in the modifiersOff argument and it is callable with the types.
/// @param constructor The constructor to be checked
/// @param modifiersOn Modifiers which are allowed
/// @param modifiersOff Modifiers which are not allowed
/// @param argTypes The types which have to be callable with the constructor 
/// @return True when the constructor matches
public bool IsConstructor(SolbevanJITConstructor constructor,
                          int modifiersOn,
                          int modifiersOff,
                          SolbevanJITType[] argTypes) {
  // The modifier mask and the constructor's own IsCallableWith on the argument types must both
  // pass.
  int modifiers = constructor.GetModifiers();
  if (MatchModifiers(modifiers, modifiersOn, modifiersOff) &&
      constructor.IsCallableWith(argTypes)) {
    return true;
  }
  return false;
}
  
/// <summary>
/// One constructor is a sub-constructor of another when its declaring type is a runtime subtype of
/// the other's and its signature passes the majority test of IsSubSignatureOf.
/// </summary>
public bool IsSubConstructorOf(SolbevanJITConstructor first,
                               SolbevanJITConstructor second) {
  SolbevanJITType firstType = first.GetDeclaringType();
  SolbevanJITType secondType = second.GetDeclaringType();
  return (IsRuntimeSubTypeOf(firstType, secondType) &&
          IsSubSignatureOf(first, second));
}

/// <summary>
/// Only the given type's own constructors are examined. Matches go through AddFunctionTo, so of two
/// overloads related by IsSubSignatureOf the more specific one is kept.
/// </summary>
private void AddDeclaredConstructorsTo(SolbevanJITType type,
                                       int modifiersOn,
                                       int modifiersOff,
                                       SolbevanJITType[] argTypes,
                                       IList<SolbevanJITConstructor> constructors) {
  for (int n = type.GetDeclaredConstructorCount(),
       i = 0; i < n; ++i) {
    SolbevanJITConstructor constructor = type.GetDeclaredConstructorAt(i);
    if (IsConstructor(constructor,
                      modifiersOn,
                      modifiersOff,
                      argTypes)) {
      AddFunctionTo(constructor, constructors);
    }
  }
}
  
private SolbevanJITConstructor[] MakeConstructorArray(IList<SolbevanJITConstructor> constructors) {
  int n = constructors.Count;
  SolbevanJITConstructor[] result = new SolbevanJITConstructor[n];
  result = Collections.ToArray(constructors, result);
  return result;
}

public SolbevanJITConstructor[] GetDeclaredConstructors(SolbevanJITType type,
                                                   int modifiersOn,
                                                   int modifiersOff,
                                                   SolbevanJITType[] argTypes) {
  IList<SolbevanJITConstructor> constructors = new List<SolbevanJITConstructor>();
  AddDeclaredConstructorsTo(type,
                            modifiersOn,
                            modifiersOff,
                            argTypes,
                            constructors);
  return MakeConstructorArray(constructors);
}

public SolbevanJITConstructor[] GetDeclaredConstructors(SolbevanJITType type,
                                                   params SolbevanJITType[] argTypes) {
  return GetDeclaredConstructors(type,
                                  -1,
                                  0,
                                  argTypes);
}

/// <summary>
/// Returns null when no constructor matches and also when several survive pruning, so an ambiguous
/// argument list yields null rather than a choice.
/// </summary>
public SolbevanJITConstructor GetDeclaredConstructor(SolbevanJITType type,
                                                int modifiersOn,
                                                int modifiersOff,
                                                SolbevanJITType[] argTypes) {
  IList<SolbevanJITConstructor> constructors = new List<SolbevanJITConstructor>();
  AddDeclaredConstructorsTo(type,
                            modifiersOn,
                            modifiersOff,
                            argTypes,
                            constructors);
  if (constructors.Count == 1) {
    return constructors[0];
  }
  return null;
}

public SolbevanJITConstructor GetDeclaredConstructor(SolbevanJITType type,
                                                params SolbevanJITType[] argTypes) {
  return GetDeclaredConstructor(type,
                                 -1,
                                 0,
                                 argTypes);
}
  
/// <summary>
/// Asks for a declared constructor with no arguments. Parameterless constructors are always mutual
/// sub-signatures, so at most one survives, and the -1 and 0 masks accept any modifiers.
/// </summary>
public SolbevanJITConstructor GetDefaultConstructor(SolbevanJITType type) {
  return GetDeclaredConstructor(type,
                                 new SolbevanJITType[0]);
}

/// Returns true when the method's modifiers are all within the modifiersOn argument, 
/// none of them is in the modifiersOff argument, it is named like the name argument 
/// and is callable with the argTypes arguments.
/// @param method The method to be checked
/// @param modifiersOn Modifiers which are allowed
/// @param modifiersOff Modifiers which are not allowed
/// @param name A name to compare with the method name
/// @param argTypes The types which have to be callable with the method
/// @return True when the method matches
public bool IsMethod(SolbevanJITMethod method,
                     int modifiersOn,
                     int modifiersOff,
                     string name,
                     SolbevanJITType[] argTypes) {
  // Checks run in this order: modifier mask, exact ordinal name, then the method's own
  // IsCallableWith on the argument types.
  int modifiers = method.GetModifiers();
  if (MatchModifiers(modifiers, modifiersOn, modifiersOff)) {
    string methodName = method.GetName();
    if (methodName.Equals(name) &&
        method.IsCallableWith(argTypes)) {
      return true;
    }
  }
  return false;
}

/// <summary>
/// A static method and an instance method never relate. Two static methods with the same name
/// compare by signature alone, and two instance methods also need the first's declaring type to be
/// a runtime subtype of the second's. Different names give false.
/// </summary>
public bool IsSubMethodOf(SolbevanJITMethod first,
                          SolbevanJITMethod second) {
  string nameFirst = first.GetName();
  string nameSecond = second.GetName();
  if (nameFirst.Equals(nameSecond)) {
    int modifiersFirst = first.GetModifiers();
    int modifiersSecond = second.GetModifiers();
    if (SolbevanJITModifier.IsStatic(modifiersFirst) &&
        SolbevanJITModifier.IsStatic(modifiersSecond)) {
      return IsSubSignatureOf(first, second);
    }
    if (!SolbevanJITModifier.IsStatic(modifiersFirst) &&
        !SolbevanJITModifier.IsStatic(modifiersSecond)) {
      SolbevanJITType firstType = first.GetDeclaringType();
      SolbevanJITType secondType = second.GetDeclaringType();
      return (IsRuntimeSubTypeOf(firstType, secondType) &&
              IsSubSignatureOf(first, second));
    }
  }
  return false;
}
  
private void AddDeclaredMethodsTo(SolbevanJITType type,
                                  int modifiersOn,
                                  int modifiersOff,
                                  string name,
                                  SolbevanJITType[] argTypes,
                                  IList<SolbevanJITMethod> methods) {
  // The type's own by-name lookup has already narrowed the candidates. Each one then takes one of
  // three paths: a native generic .NET method is closed over types inferred from the arguments,
  // another generic method is instantiated through a call substitution or replaced by its raw
  // form, and a non-generic method is tested directly.
  IList<SolbevanJITMethod> ms = type.GetDeclaredMethodsByName(name);
  foreach (SolbevanJITMethod method in ms) {
    if (method is SolbevanJITNativeMethod && 
        ((SolbevanJITNativeMethod) method).GetNativeMethod().IsGenericMethod) {
      MethodInfo mi = ((SolbevanJITNativeMethod) method).GetNativeMethod();
      // Only native generic methods whose parameter count and type parameter count both equal the
      // argument count are closed. Others with a different count add nothing.
      if (mi.GetParameters().Length == argTypes.Length &&
          mi.GetGenericArguments().Length == argTypes.Length) {
        Type[] typeParameters = new Type[argTypes.Length];
        for (int i=0; i<argTypes.Length; ++i) {
          Type parameterType = mi.GetParameters()[i].ParameterType;
          // This cast requires every argument type to be an SolbevanJITNativeClass whenever a native
          // generic method with a matching count is seen.
          Type argType = ((SolbevanJITNativeClass) argTypes[i]).GetNativeClass();
          // Types are inferred per position. When argument and parameter are both arrays the
          // element type is used, when both are generic the argument's first generic argument is
          // used, and otherwise the argument type itself. Example: M<T>(List<T>) with List<int>
          // gives T = int, M<T>(T[]) with string[] gives T = string, and M<T>(T) with int gives T
          // = int.
          if (argTypes[i].IsArray() && parameterType.IsArray) {
            typeParameters[i] = argType.GetElementType();
          }
          else if (argType.IsGenericType && parameterType.IsGenericType) {
            typeParameters[i] = argType.GetGenericArguments()[0];
          }
          else {
            typeParameters[i] = argType;
          }
        }
        // MakeGenericMethod throws ArgumentException when an inferred type violates a constraint
        // of the method, and nothing here catches it. The closed method is wrapped through the
        // cached GetMethod(MethodInfo) and then goes straight to AddFunctionTo.
        mi = mi.MakeGenericMethod(typeParameters);
        SolbevanJITMethod genericMethod = GetMethod(mi);

        AddFunctionTo(genericMethod, methods);
      }
    }
    else if (method.IsGeneric()) {
      // A null substitution means the counts differ or some argument does not fit, and the raw
      // method is tried instead. Either candidate must still pass IsMethod, and a null from
      // Instantiate or GetRawMethod adds nothing.
      SolbevanJITTypeSubstitution t = GetCallSubstitution(method, argTypes);
      if (t != null) {
        SolbevanJITMethod i = method.Instantiate(t);
        if (i != null &&
            IsMethod(i,
                     modifiersOn,
                     modifiersOff,
                     name,
                     argTypes)) {
          AddFunctionTo(i, methods);
        }
      } else {
        SolbevanJITMethod i = method.GetRawMethod();
        if (i != null &&
            IsMethod(i,
                     modifiersOn,
                     modifiersOff,
                     name,
                     argTypes)) {
          AddFunctionTo(i, methods);
        }
      }
    } else if (IsMethod(method,
                        modifiersOn,
                        modifiersOff,
                        name,
                        argTypes)) {
      AddFunctionTo(method, methods);
    }
  }
}
  
private SolbevanJITMethod[] MakeMethodArray(IList<SolbevanJITMethod> methods) {
    int n = methods.Count;
    SolbevanJITMethod[] result = new SolbevanJITMethod[n];
    result = Collections.ToArray(methods, result);
    return result;
  }

  public SolbevanJITMethod[] GetDeclaredMethods(SolbevanJITType type,
                                           int modifiersOn,
                                           int modifiersOff,
                                           string name,
                                           SolbevanJITType[] argTypes) {
    IList<SolbevanJITMethod> methods = new List<SolbevanJITMethod>();
    AddDeclaredMethodsTo(type,
                          modifiersOn,
                          modifiersOff,
                          name,
                          argTypes,
                          methods);
    return MakeMethodArray(methods);
  }
  
  public SolbevanJITMethod[] GetDeclaredMethods(SolbevanJITType type,
                                           string name,
                                           params SolbevanJITType[] argTypes) {
    return GetDeclaredMethods(type,
                               -1,
                               0,
                               name,
                               argTypes);
  }

  /// <summary>
  /// Returns null when nothing matches or when several methods survive pruning in the type's own
  /// declarations.
  /// </summary>
  public SolbevanJITMethod GetDeclaredMethod(SolbevanJITType type,
                                        int modifiersOn,
                                        int modifiersOff,
                                        string name,
                                        SolbevanJITType[] argTypes) {
    IList<SolbevanJITMethod> methods = new List<SolbevanJITMethod>();
    AddDeclaredMethodsTo(type,
                          modifiersOn,
                          modifiersOff,
                          name,
                          argTypes,
                          methods);
    if (methods.Count == 1) {
      return methods[0];
    }
    return null;
  }
  
  public SolbevanJITMethod GetDeclaredMethod(SolbevanJITType type,
                                        string name,
                                        params SolbevanJITType[] argTypes) {
    return GetDeclaredMethod(type,
                              -1,
                              0,
                              name,
                              argTypes);
  }
  
  /// <summary>
  /// Searches the type first, then its superclass chain recursively, and super interfaces only when
  /// SolbevanJITModifier.IsStatic(modifiersOff) holds; the convenience overloads pass 0 for
  /// modifiersOff. All levels share one list and one pruning pass, so a base method related to a
  /// derived one by IsSubSignatureOf can be removed or can block it.
  /// </summary>
  private void AddMethodsTo(SolbevanJITType type,
                            int modifiersOn,
                            int modifiersOff,
                            string name,
                            SolbevanJITType[] argTypes,
                            IList<SolbevanJITMethod> methods) {
    SolbevanJITType superClass = type.GetSuperClass();
    AddDeclaredMethodsTo(type,
                          modifiersOn,
                          modifiersOff,
                          name,
                          argTypes,
                          methods);
    if (superClass != null) {
      AddMethodsTo(superClass,
                    modifiersOn,
                    modifiersOff,
                    name,
                    argTypes,
                    methods);
    }
    if (SolbevanJITModifier.IsStatic(modifiersOff)) {
      for (int n = type.GetSuperInterfaceCount(),
           i = 0; i < n; ++i) {
        SolbevanJITType superInterface = type.GetSuperInterfaceAt(i);
        AddMethodsTo(superInterface,
                      modifiersOn,
                      modifiersOff,
                      name,
                      argTypes,
                      methods);
      }
    }
  }

  public SolbevanJITMethod[] GetMethods(SolbevanJITType type,
                                   int modifiersOn,
                                   int modifiersOff,
                                   string name,
                                   SolbevanJITType[] argTypes) {
    IList<SolbevanJITMethod> methods = new List<SolbevanJITMethod>();
    AddMethodsTo(type,
                  modifiersOn,
                  modifiersOff,
                  name,
                  argTypes,
                  methods);
    return MakeMethodArray(methods);
  }
  
  public SolbevanJITMethod[] GetMethods(SolbevanJITType type,
                                   string name,
                                   params SolbevanJITType[] argTypes) {
    return GetMethods(type,
                       -1,
                       0,
                       name,
                       argTypes);
  }

  /// <summary>
  /// Returns the only survivor across the whole searched hierarchy, or null when none or several
  /// remain.
  /// </summary>
  public SolbevanJITMethod GetMethod(SolbevanJITType type,
                                int modifiersOn,
                                int modifiersOff,
                                string name,
                                SolbevanJITType[] argTypes) {
    IList<SolbevanJITMethod> methods = new List<SolbevanJITMethod>();
    AddMethodsTo(type,
                  modifiersOn,
                  modifiersOff,
                  name,
                  argTypes,
                  methods);
    if (methods.Count == 1) {
      return methods[0];
    }
    return null;
  }

  /// Returns a unique method or a null method. 
  /// @param type Which type to get the method from
  /// @param name Method name of searching object
  /// @param argTypes Argument types
  /// @return a unique method or a null method
public SolbevanJITMethod GetMethod(SolbevanJITType type,
                                string name,
                                params SolbevanJITType[] argTypes) {
    return GetMethod(type,
                      -1,
                      0,
                      name,
                      argTypes);
  }

  /// <summary>
  /// Two masks are checked: the usual modifiers, then the separate access modifiers. The
  /// convenience overloads pass ALL_ACCESS_MODIFIERS (3, so only the two low bits may be set) and
  /// NO_ACCESS_MODIFIERS (0) for them. After that the name must match exactly and the property's
  /// own IsIndexedBy must accept the index types.
  /// </summary>
  public bool IsProperty(SolbevanJITProperty property,
                         int modifiersOn,
                         int modifiersOff,
                         int accessModifiersOn,
                         int accessModifiersOff,
                         string name,
                         SolbevanJITType[] indexTypes) {
    int modifiers = property.GetModifiers();
    if (MatchModifiers(modifiers, modifiersOn, modifiersOff)) {
      int accessModifiers = property.GetAccessModifiers();
      if (MatchModifiers(accessModifiers, accessModifiersOn, accessModifiersOff)) {
        string propertyName = property.GetName();
        if (propertyName.Equals(name) &&
            property.IsIndexedBy(indexTypes)) {
          return true;
        }
      }
    }
    return false;
  }

  /// <summary>
  /// A null indexTypes counts as none. For a generic property instance, each declared index type is
  /// first replaced by looking up its simple name in the declaring generic type instance's
  /// substitution, and only then is the subtype test run. Example: an index declared as T on a type
  /// instantiated with T mapped to int checks the argument against int.
  /// </summary>
  public bool IsIndexedBy(SolbevanJITProperty property,
                          SolbevanJITType[] indexTypes) {
    int n1 = indexTypes == null ? 0 : indexTypes.Length;
    int n2 = property.GetIndexParameterCount();
    if (n1 == n2) {
      for (int i = 0; i < n1; i++) {
        SolbevanJITType indexType = property.GetIndexParameterTypeAt(i);
        SolbevanJITType argType = indexTypes[i];
        if (property is SolbevanJITGenericPropertyInstance) {
          SolbevanJITGenericPropertyInstance p = (SolbevanJITGenericPropertyInstance) property;
          SolbevanJITGenericTypeInstance t = (SolbevanJITGenericTypeInstance) p.GetDeclaringType();          
          SolbevanJITTypeSubstitution s = t.GetTypeSubstitution();
          indexType = s.GetByName(indexType.GetSimpleName());
        }
        if (! IsRuntimeSubTypeOf(argType, indexType)) {
          return false;
        }
      }
      return true;
    }
    return false;
  }
  
  /// <summary>
  /// Applies the same majority rule as IsSubSignatureOf to index parameter types. Two properties
  /// with no index parameters are sub-properties of each other.
  /// </summary>
  public bool IsSubPropertyOf(SolbevanJITProperty first,
                              SolbevanJITProperty second) {
    int n1 = first.GetIndexParameterCount();
    int n2 = second.GetIndexParameterCount();
    if (n1 == n2) {
      int ev= 0;
      int uv =0;
      for (int i = 0; i < n1; ++i) {
        SolbevanJITType indexType1 = first.GetIndexParameterTypeAt(i);
        SolbevanJITType indexType2 = second.GetIndexParameterTypeAt(i);
        if (IsRuntimeSubTypeOf(indexType1, indexType2)) {
          ++ev;
        } else {
          ++uv;
        }
      }
      return ev >= uv;
    }
    return false;
  }

  /// <summary>
  /// Prunes the same way as AddFunctionTo: an existing entry that is a sub-property of the newcomer
  /// keeps the newcomer out, and entries the newcomer is a sub-property of are removed. Non-indexed
  /// properties always relate both ways, so only the first one found with the requested name
  /// survives, and a derived property wins over base ones found later.
  /// </summary>
  private void AddPropertyTo(SolbevanJITProperty property,
                             IList<SolbevanJITProperty> properties) {
    for (int n = properties.Count,
         i = 0; i < n; ++i) {
      SolbevanJITProperty other = (SolbevanJITProperty) properties[i];
      if (IsSubPropertyOf(other, property)) {
        return;
      }
      if (IsSubPropertyOf(property, other)) {
        properties.RemoveAt(i);
        --i;
        --n;
      }
    }
    properties.Add(property);
  }
  
  /// <summary>
  /// Only the type's own properties are examined; each one that passes IsProperty goes through the
  /// pruning in AddPropertyTo.
  /// </summary>
  private void AddDeclaredPropertiesTo(SolbevanJITType type,
                                       int modifiersOn,
                                       int modifiersOff,
                                       int accessModifiersOn,
                                       int accessModifiersOff,
                                       string name,
                                       SolbevanJITType[] indexTypes,
                                       IList<SolbevanJITProperty> properties) {
    for (int n = type.GetDeclaredPropertyCount(),
         i = 0; i < n; ++i) {
      SolbevanJITProperty property = type.GetDeclaredPropertyAt(i);
      if (IsProperty(property,
                     modifiersOn,
                     modifiersOff,
                     accessModifiersOn,
                     accessModifiersOff,
                     name,
                     indexTypes)) {
        AddPropertyTo(property, properties);
      }
    }
  }
  
  private SolbevanJITProperty[] MakePropertyArray(IList<SolbevanJITProperty> properties) {
    int n = properties.Count;
    SolbevanJITProperty[] result = new SolbevanJITProperty[n];
    result = Collections.ToArray(properties, result);
    return result;
  }

  public SolbevanJITProperty[] GetDeclaredProperties(SolbevanJITType type,
                                                int modifiersOn,
                                                int modifiersOff,
                                                int accessModifiersOn,
                                                int accessModifiersOff,
                                                string name,
                                                SolbevanJITType[] indexTypes) {
    IList<SolbevanJITProperty> properties = new List<SolbevanJITProperty>();
    AddDeclaredPropertiesTo(type,
                            modifiersOn,
                            modifiersOff,
                            accessModifiersOn,
                            accessModifiersOff,
                            name,
                            indexTypes,
                            properties);
    return MakePropertyArray(properties);
  }
  
  public SolbevanJITProperty[] GetDeclaredProperties(SolbevanJITType type,
                                                string name,
                                                params SolbevanJITType[] indexTypes) {
    return GetDeclaredProperties(type,
                                 -1,
                                 0,
                                 ALL_ACCESS_MODIFIERS,
                                 NO_ACCESS_MODIFIERS,
                                 name,
                                 indexTypes);
  }
  
  public SolbevanJITProperty GetDeclaredProperty(SolbevanJITType type,
                                            int modifiersOn,
                                            int modifiersOff,
                                            int accessModifiersOn,
                                            int accessModifiersOff,
                                            string name,
                                            SolbevanJITType[] indexTypes) {
    IList<SolbevanJITProperty> properties = new List<SolbevanJITProperty>();
    AddDeclaredPropertiesTo(type,
                            modifiersOn,
                            modifiersOff,
                            accessModifiersOn,
                            accessModifiersOff,
                            name,
                            indexTypes,
                            properties);
    if (properties.Count == 1) {
      return properties[0];
    }
    return null;
  }

  public SolbevanJITProperty GetDeclaredProperty(SolbevanJITType type,
                                            string name,
                                            params SolbevanJITType[] indexTypes) {
    return GetDeclaredProperty(type,
                               -1,
                               0,
                               ALL_ACCESS_MODIFIERS,
                               NO_ACCESS_MODIFIERS,
                               name,
                               indexTypes);
  }
  
  /// <summary>
  /// Follows the same order as AddMethodsTo: own properties first, then the superclass chain, then
  /// super interfaces only when SolbevanJITModifier.IsStatic(modifiersOff) holds.
  /// </summary>
  private void AddPropertiesTo(SolbevanJITType type,
                               int modifiersOn,
                               int modifiersOff,
                               int accessModifiersOn,
                               int accessModifiersOff,
                               string name,
                               SolbevanJITType[] indexTypes,
                               IList<SolbevanJITProperty> properties) {
    SolbevanJITType superClass = type.GetSuperClass();
    AddDeclaredPropertiesTo(type,
                            modifiersOn,
                            modifiersOff,
                            accessModifiersOn,
                            accessModifiersOff,
                            name,
                            indexTypes,
                            properties);
    if (superClass != null) {
      AddPropertiesTo(superClass,
                      modifiersOn,
                      modifiersOff,
                      accessModifiersOn,
                      accessModifiersOff,
                      name,
                      indexTypes,
                      properties);
    }
    if (SolbevanJITModifier.IsStatic(modifiersOff)) {
      for (int n = type.GetSuperInterfaceCount(),
           i = 0; i < n; ++i) {
        SolbevanJITType superInterface = type.GetSuperInterfaceAt(i);
        AddPropertiesTo(superInterface,
                        modifiersOn,
                        modifiersOff,
                        accessModifiersOn,
                        accessModifiersOff,
                        name,
                        indexTypes,
                        properties);
      }
    }
  }

  public SolbevanJITProperty[] GetProperties(SolbevanJITType type,
                                        int modifiersOn,
                                        int modifiersOff,
                                        int accessModifiersOn,
                                        int accessModifiersOff,
                                        string name,
                                        SolbevanJITType[] indexTypes) {
    IList<SolbevanJITProperty> properties = new List<SolbevanJITProperty>();
    AddPropertiesTo(type,
                    modifiersOn,
                    modifiersOff,
                    accessModifiersOn,
                    accessModifiersOff,
                    name,
                    indexTypes,
                    properties);
    return MakePropertyArray(properties);
  }
  
  public SolbevanJITProperty[] GetProperties(SolbevanJITType type,
                                        string name,
                                        params SolbevanJITType[] indexTypes) {
    return GetProperties(type,
                         -1,
                         0,
                         ALL_ACCESS_MODIFIERS,
                         NO_ACCESS_MODIFIERS,
                         name,
                         indexTypes);
  }
  
  /// <summary>
  /// Returns null when nothing matches or when several properties survive pruning across the
  /// searched hierarchy.
  /// </summary>
  public SolbevanJITProperty GetProperty(SolbevanJITType type,
                                    int modifiersOn,
                                    int modifiersOff,
                                    int accessModifiersOn,
                                    int accessModifiersOff,
                                    string name,
                                    SolbevanJITType[] indexTypes) {
    IList<SolbevanJITProperty> properties = new List<SolbevanJITProperty>();
    AddPropertiesTo(type,
                    modifiersOn,
                    modifiersOff,
                    accessModifiersOn,
                    accessModifiersOff,
                    name,
                    indexTypes,
                    properties);
    if (properties.Count == 1) {
      return properties[0];
    }
    return null;
  }

  public SolbevanJITProperty GetProperty(SolbevanJITType type,
                                    string name,
                                    params SolbevanJITType[] indexTypes) {
    return GetProperty(type,
                       -1,
                       0,
                       ALL_ACCESS_MODIFIERS,
                       NO_ACCESS_MODIFIERS,
                       name,
                       indexTypes);
  }

  /// Returns true if the function is compatible with the specified types.
  /// @param function Function to be tested
  /// @param argTypes Types to be checked
  /// @return True if the function is compatible with the specified types
  public bool IsSameSignature(SolbevanJITFunction function, params SolbevanJITType[] argTypes) {
    // Stricter than IsCallableWith: each argument type must be the same object as the parameter
    // type, or a runtime subtype of it in both directions. A null argTypes counts as none.
    // Example: with parameter P and argument A where only A is a subtype of P, b2 is true but b1
    // is false, so the result is false.
    int n1 = argTypes == null ? 0 : argTypes.Length;
    int n2 = function.GetParameterCount();
    if (n1 == n2) {
      for (int i = 0; i < n1; i++) {
        SolbevanJITType parameterType = function.GetParameterTypeAt(i);
        SolbevanJITType argType = argTypes[i];
        if ((object) parameterType != (object) argType) {
          bool b1 = IsRuntimeSubTypeOf(parameterType, argType);
          bool b2 = IsRuntimeSubTypeOf(argType, parameterType);
          if (! (b1 && b2)) {
            return false;
          }
        }
      }
      return true;
    }
    return false;
  }


}  

}
