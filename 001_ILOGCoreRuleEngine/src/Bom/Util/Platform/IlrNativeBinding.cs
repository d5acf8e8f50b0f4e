using System;
using System.Text;
using System.Collections;
using ILOG.J2CsMapping.Util;
using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Bom;
using BCL = ILOG.CoreRuleEngine.Bom.Mutable;
using System.Reflection;
namespace ILOG.CoreRuleEngine.Bom.Util.Platform {
    /// <summary>
    /// The platform-specific Java/EDM interoperability interface.
    /// </summary>
	[Serializable]
    public abstract class IlrNativeBinding {
        /// <summary>
        /// Tags are consecutive from MIN_TYPE_TAG, and each one is used directly as a row index
        /// into primitiveTypesTable. A new tag therefore needs a row at the same position, and
        /// MAX_TYPE_TAG must stay above the last tag.
        /// </summary>
        public const int MIN_TYPE_TAG = 0;
        public const int VOID_TYPE_TAG = 0;
        public const int BOOLEAN_TYPE_TAG = 1;
        public const int CHAR_TYPE_TAG = 2;
        public const int BYTE_TYPE_TAG = 3;
        public const int SBYTE_TYPE_TAG = 4;
        public const int FLOAT_TYPE_TAG = 5;
        public const int DOUBLE_TYPE_TAG = 6;
        public const int SHORT_TYPE_TAG = 7;
        public const int INT_TYPE_TAG = 8;
        public const int LONG_TYPE_TAG = 9;
        public const int ULONG_TYPE_TAG = 10;
        public const int UINT_TYPE_TAG = 11;
        public const int USHORT_TYPE_TAG = 12;
        public const int DECIMAL_TYPE_TAG = 13;
        public const int DATETIME_TYPE_TAG = 14;
        public const int MAX_TYPE_TAG = 15;

        /// <summary>
        /// These three values are the only ones SetNativeMemberAccess recognises. Any other value
        /// leaves the current reflector in place.
        /// </summary>
        public const int NATIVE_PUBLIC_MEMBERS_ACCESS = 1;
        public const int NATIVE_ALL_MEMBERS_ACCESS = 2;
        public const int NATIVE_SMART_MEMBERS_ACCESS = 3;

        /// <summary>
        /// Each row is indexed by type tag. Column 0 is read by GetPrimitiveClass and column 1 by
        /// GetWrapperClass. Reordering rows changes what every tag resolves to, so rows must stay
        /// aligned with the tag constants above.
        /// </summary>
        public static readonly Type[][] primitiveTypesTable =
	new Type[][]{
        new Type[] {typeof (void), typeof(void)},
        new Type[] {typeof (Boolean), typeof(Boolean)},
        new Type[] {typeof (Char), typeof(Char)},
        new Type[] {typeof (byte), typeof(byte)},
        new Type[] {typeof (sbyte), typeof(sbyte)},
        new Type[] {typeof (float), typeof(float)}, 
        new Type[] {typeof (Double), typeof(Double)},
        new Type[] {typeof (Int16), typeof(Int16)},
        new Type[] {typeof (Int32), typeof(Int32)},
        new Type[] {typeof (Int64), typeof(Int64)},
        new Type[] {typeof (UInt64), typeof(UInt64)},
        new Type[] {typeof (UInt32), typeof(UInt32)},
        new Type[] {typeof (UInt16), typeof(UInt16)},
        new Type[] {typeof (decimal), typeof(DateTime)},
        new Type[] {typeof (Enum), typeof(Enum)},
        new Type[] {typeof (decimal), typeof(decimal)}};

        /// <summary>
        /// This static field is shared by every binding instance, and it starts with public-only
        /// inspection. SetNativeMemberAccess replaces it process-wide, so a change affects all
        /// later reflection done through it.
        /// </summary>
        internal static NativeMemberReflector nativeMemberReflector =
            new NativePublicMemberReflector();

        /// <summary>
        /// Because the array has zero length, sharing one instance cannot leak changes between
        /// callers.
        /// </summary>
        internal static readonly Type[] EMPTY_TYPE_ARRAY = new Type[0];

        public IlrNativeBinding() {
        }

        /// <summary>
        /// This reflector inspects only what the parameterless Type reflection calls expose. When
        /// the runtime refuses reflection with a SecurityException, each method returns an empty
        /// array instead of propagating the exception. Callers therefore see a type with no
        /// members, not a failure.
        /// </summary>
        internal class NativePublicMemberReflector : NativeMemberReflector {

            internal NativePublicMemberReflector() {
            }

            #region NativeMemberReflector Members

            /// <summary>
            /// A new empty array is returned on every refusal, so callers may keep or modify the
            /// result freely.
            /// </summary>
            public ConstructorInfo[] GetConstructors(Type clazz) {
                try {
                    return clazz.GetConstructors();
                } 
				catch (System.Security.SecurityException) {
                    
                }
                return new ConstructorInfo[0];
            }

            public MethodInfo[] GetMethods(Type clazz) {
                try {
                    return clazz.GetMethods();
                }
				catch (System.Security.SecurityException) {
                    
                }
                return new MethodInfo[0];
            }

            public FieldInfo[] GetFields(Type clazz) {
                try {
                    return clazz.GetFields();
                } 
				catch (System.Security.SecurityException) {
                    
                }
                return new FieldInfo[0];
            }
            #endregion
        }

        /// <summary>
        /// This reflector is selected by NATIVE_ALL_MEMBERS_ACCESS. Its contract matches the other
        /// reflectors: a SecurityException is swallowed and an empty array is returned.
        /// </summary>
        internal class NativeDeclaredMemberReflector : NativeMemberReflector {

            internal NativeDeclaredMemberReflector() {
            }

            #region NativeMemberReflector Members

            public ConstructorInfo[] GetConstructors(Type clazz) {
                try {
                    return clazz.GetConstructors(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                } 
				catch (System.Security.SecurityException) {
                    
                }
                return new ConstructorInfo[0];
            }

            public MethodInfo[] GetMethods(Type clazz) {
                try {
                    return clazz.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
                } 
				catch (System.Security.SecurityException) {
                    
                }
                return new MethodInfo[0];
            }

            public FieldInfo[] GetFields(Type clazz) {
                try {
                    return clazz.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
                } 
				catch (System.Security.SecurityException) {
                    
                }
                return new FieldInfo[0];
            }
            #endregion
        }

        /// <summary>
        /// This reflector is selected by NATIVE_SMART_MEMBERS_ACCESS. On a SecurityException it
        /// makes one more attempt, and only if that also throws does it fall back to an empty
        /// array.
        /// </summary>
        internal class NativeSmartMemberReflector : NativeMemberReflector {

            internal NativeSmartMemberReflector() {
            }

            #region NativeMemberReflector Members

            public ConstructorInfo[] GetConstructors(Type clazz) {
                try {
                    return clazz.GetConstructors();
                } 
				catch (System.Security.SecurityException) {
                    try {
                        // may be in a Partially or Fully trusted assembly with access to non public fields
                        return clazz.GetConstructors();
                    } 
					catch (System.Security.SecurityException) {
                        
                    }
                }
                return new ConstructorInfo[0];
            }

            public MethodInfo[] GetMethods(Type clazz) {
                try {
                    return clazz.GetMethods();
                } 
				catch (System.Security.SecurityException) {
                    try {
                        // may be in a Partially or Fully trusted assembly with access to non public fields
                        return clazz.GetMethods();
                    } 
					catch (System.Security.SecurityException) {
                        
                    }
                }
                return new MethodInfo[0];
            }

            public FieldInfo[] GetFields(Type clazz) {
                try {
                    return clazz.GetFields();
                } 
				catch (System.Security.SecurityException) {
                    try {
                        // may be in a Partially or Fully trusted assembly with access to non public fields
                        return clazz.GetFields();
                    } 
					catch (System.Security.SecurityException) {
                        
                    }
                }
                return new FieldInfo[0];
            }
            #endregion
        }

        /// <summary>
        /// Every implementation must return a non-null array. Code that uses nativeMemberReflector
        /// can then iterate the result without a null check, even when reflection was denied.
        /// </summary>
        internal interface NativeMemberReflector {
            ConstructorInfo[] GetConstructors(Type clazz);
            MethodInfo[] GetMethods(Type clazz);
            FieldInfo[] GetFields(Type clazz);
        }

        public abstract short Box(short value);

        public abstract char Box(char value);

        public abstract byte Box(byte value);

        public abstract int Box(int value);

        /// <summary>
        /// Auto-boxes the given boolean.
        /// </summary>
        /// <param name="value">The boolean.</param>
        /// <returns><code>value</code></returns>
        public bool Box(bool value) {
            // A bool needs no conversion, so the value is returned unchanged. This is the only Box
            // overload with a body here.
            return value;
        }

        /// <summary>
        /// Introspects the given class.
        /// </summary>
        /// <param name="ilrmutableclass">The mutable class.</param>
        /// <param name="clazz">The class to introspect.</param>
        /// <returns>The class superclass name, <code>null</code> of none.</returns>
        public abstract string IntrospectClass(BCL.IlrMutableClass ilrmutableclass, Type clazz);

        /// <summary>
        /// Returns the class for the given name in the given IRL class.
        /// </summary>
        /// <param name="ilrclass">An Ilr class.</param>
        /// <param name="str">A class name.</param>
        /// <returns>The corresponding class, <code>null</code> if undefined.</returns>
        public abstract System.Type GetClassFromIlrClass(IlrClass ilrclass, string str);

        /// <summary>
        /// Loads the class with the given name with the given class loader.
        /// </summary>
        /// <param name="classloader">A class loader.</param>
        /// <param name="str">The name of the class to load.</param>
        /// <returns>The corresponding class in the runtime binding.</returns>
        public abstract Type LoadClass(Assembly classloader, string str);

        /// <summary>
        /// Returns the name of the class as returned by the Ilr class
        /// 'getName()' method.
        /// </summary>
        /// <param name="nativeClass">A native class.</param>
        /// <returns>The corresponding name.</returns>
        public abstract string NativeRuntimeToLanguageName(Type nativeClass);

        /// <summary>
        /// Returns the Ilr language name for the given native class name.
        /// </summary>
        /// <param name="className">A native class name.</param>
        /// <returns>The corresponding Ilr language name.</returns>
        public abstract string NativeLanguageToRuntimeName(string className);

        /// <summary>
        /// Computes the corresponding runtime parameter classes for the
        /// parameters of the given runtime method object.
        /// </summary>
        /// <param name="list">A list of native classes.</param>
        /// <returns>The corresponding native parameter classes.</returns>
        public abstract Type[] GetNativeParameterClasses(IList list);

        /// <summary>
        /// Returns the type of the given Ilr attribute.
        /// </summary>
        /// <param name="attribute">An Ilr attribute.</param>
        /// <returns>The corresponding Ilr type.</returns>
        public abstract IlrType GetAttributeType(BCL.IlrMutableAttribute attribute);

        /// <summary>
        /// Returns the runtime constructor for the given Ilr constructor.
        /// </summary>
        /// <param name="ilrconstructor">An Ilr constructor.</param>
        /// <returns>The corresponding runtime constructor.</returns>
        public abstract ConstructorInfo GetNativeConstructor(IlrConstructor ilrconstructor);

        /// <summary>
        /// Returns the runtime method object for the given Ilr method.
        /// </summary>
        /// <param name="ilrmethod">An Ilr method.</param>
        /// <returns>The corresponding runtime method object.</returns>
        public abstract MethodInfo GetNativeMethod(IlrMethod ilrmethod);

        /// <summary>
        /// Returns the return type contained in the given Ilr mutable method.
        /// </summary>
        /// <param name="method">An Ilr mutable method.</param>
        /// <returns>The corresponding Ilr type, <code>null</code> if none.</returns>
        public abstract IlrType GetReturnType(BCL.IlrMutableMethod method);

        /// <summary>
        /// Returns whether the given Ilr method has variable arguments.
        /// </summary>
        /// <param name="method">An Ilr method.</param>
        /// <returns><code>true</code> if the given method has variable arguments;
        /// <code>false</code> otherwise.</returns>
        public abstract bool IsVarArgs(IlrMethod method);

        /// <summary>
        /// Returns whether the given Ilr constructor has variable arguments.
        /// </summary>
        /// <param name="method">An Ilr constructor.</param>
        /// <returns><code>true</code> if the given constructor has variable
        /// arguments, <code>false</code> otherwise.</returns>
        public abstract bool IsVarArgs(IlrConstructor method);

        /// <summary>
        /// Returns the type of the given Ilr component property.
        /// </summary>
        /// <param name="property">An Ilr mutable component property.</param>
        /// <returns>The corresponding Ilr type.</returns>
        public abstract IlrType GetPropertyType(BCL.IlrMutableComponentProperty property);

        /// <summary>
        /// Returns the runtime field for the given Ilr attribute.
        /// </summary>
        /// <param name="ilrattribute">An Ilr attribute.</param>
        /// <returns>The corresponding runtime field.</returns>
        public abstract FieldInfo GetNativeField(IlrAttribute ilrattribute);

        /// <summary>
        /// Returns the runtime field for the given Ilr component property.
        /// </summary>
        /// <param name="ilrcomponentproperty">An Ilr component property.</param>
        /// <returns>The corresponding runtime field.</returns>
        public abstract PropertyInfo GetNativeDescriptor(IlrComponentProperty ilrcomponentproperty);

        /// <summary>
        /// Returns the Java array type corresponding to the given Ilr type.
        /// </summary>
        /// <param name="ilrtype">An Ilr type.</param>
        /// <returns>The corresponding runtime array class.</returns>
        public abstract Type GetNativeArrayClass(IlrType ilrtype);

        /// <summary>
        /// Returns the fully qualified name for the given class.
        /// </summary>
        /// <param name="clazz">A class.</param>
        /// <returns>The corresponding fully qualified name.</returns>
        public abstract string GetFullyQualifiedClassName(Type clazz);

        /// <summary>
        /// Sets the Ilr class modifiers for the given class.
        /// </summary>
        /// <param name="ilrMutableClass">An Ilr mutable class.</param>
        /// <param name="clazz">A class.</param>
        public abstract void ApplyModifiers(BCL.IlrMutableClass ilrMutableClass, Type clazz);

        /// <summary>
        /// Returns the Ilr class name for the given class.
        /// </summary>
        /// <param name="clazz">A class.</param>
        /// <returns>The corresponding class name.</returns>
        public abstract string GetClassName(Type clazz);

        /// <summary>
        /// Returns the parent Ilr mutable class for the given class.
        /// </summary>
        /// <param name="ilrMutableClass">An Ilr mutable class.</param>
        /// <param name="clazz">A class.</param>
        /// <returns>The corresponding Ilr mutable class, <code>null</code> if none.</returns>
        public abstract IlrNamespace GetParent(BCL.IlrMutableClass ilrMutableClass,
                                               Type clazz);

        /// <summary>
        /// Binds the given generic class to the given type parameters.
        /// </summary>
        /// <param name="clazz">An Ilr class.</param>
        /// <param name="genericClass">A generic java class.</param>
        /// <param name="typeParameters">A list of Ilr types.</param>
        /// <returns>The corresponding runtime class.</returns>
        public abstract Type BindGenericClass(IlrClass clazz, Type genericClass,
                                              IlrType[] typeParameters);

        /// <summary>
        /// Binds the given generic method to the given type parameters.
        /// </summary>
        /// <param name="method">An Ilr mutable method.</param>
        /// <param name="genericMethod">A generic method.</param>
        /// <param name="typeParameters">A list of Ilr type parameters.</param>
        /// <returns>The corresponding generic method.</returns>
        public abstract MethodInfo BindGenericMethod(IlrMethod method, MethodInfo genericMethod,
                                               IlrType[] typeParameters);

        /// <summary>
        /// Creates the type parameters for the given method.
        /// </summary>
        /// <param name="clazz">An Ilr mutable class.</param>
        /// <param name="ilrMethod">An Ilr mutable method.</param>
        /// <param name="method">A method.</param>
        public abstract void CreateTypeParameters(BCL.IlrMutableClass clazz,
                                                 BCL.IlrMutableMethod ilrMethod,
                                                 MethodInfo method);

        /// <summary>
        /// Creates the type parameters for the given constructor.
        /// </summary>
        /// <param name="clazz">An Ilr mutable class.</param>
        /// <param name="ilrConstructor">An Ilr mutable constructor.</param>
        /// <param name="constructor">A constructor.</param>
        public abstract void CreateTypeParameters(BCL.IlrMutableClass clazz,
                                                 BCL.IlrMutableConstructor ilrConstructor,
                                                 ConstructorInfo constructor);

        /// <summary>
        /// Creates the constructors for the given class.
        /// </summary>
        /// <param name="flag">A <code>boolean</code> used to specify
        /// if members not visible by the type eclipse must be handled.</param>
        /// <param name="ilrmutableclass">An Ilr mutable class.</param>
        /// <param name="list">A list of constructors.</param>
        /// <param name="ilrmodelfactory">An Ilr mutable object model factory.</param>
        public abstract void CreateConstructors(bool flag,
                                               BCL.IlrMutableClass ilrmutableclass,
                                               IList list,
                                               BCL.IlrModelFactory ilrmodelfactory);

        /// <summary>
        /// Creates the methods for the given class.
        /// </summary>
        /// <param name="set">A set of signatures for the methods.</param>
        /// <param name="ilrmutableclass">An Ilr mutable class.</param>
        /// <param name="map">A map of Ilr methods.</param>
        /// <param name="ilrmodelfactory">An Ilr mutable object model factory.</param>
        public abstract void CreateMethods(ISet set,
                                          BCL.IlrMutableClass ilrmutableclass,
                                          IlrMethodCollection map,
                                          BCL.IlrModelFactory ilrmodelfactory);

        /// <summary>
        /// Creates the attributes for the given class.
        /// </summary>
        /// <param name="flag">A <code>boolean</code> used to specify if members
        /// not visible by the type eclipse must be handled.</param>
        /// <param name="ilrmutableclass">An Ilr mutable class.</param>
        /// <param name="list">The list of attributes.</param>
        /// <param name="ilrmodelfactory">An Ilr mutable object model factory.</param>
        public abstract void CreateAttributes(bool flag,
                                             BCL.IlrMutableClass ilrmutableclass,
                                             IDictionary list,
                                             BCL.IlrModelFactory ilrmodelfactory);

        /// <summary>
        /// Creates the component properties for the given class.
        /// </summary>
        /// <param name="flag">A <code>boolean</code> used to specify if members
        /// not visible by the type eclipse must be handled.</param>
        /// <param name="ilrmutableclass">An Ilr mutable class.</param>
        /// <param name="list0">The list of component properties previously created.</param>
        /// <param name="list">The list of all of component properties for the class.</param>
        /// <param name="ilrmodelfactory">An Ilr mutable object model factory.</param>
        public abstract void CreateComponentProperties(bool flag,
                                                      BCL.IlrMutableClass ilrmutableclass,
                                                      IList list, IList list0,
                                                      BCL.IlrModelFactory ilrmodelfactory);

        /// <summary>
        /// The "bean" property descriptors for the given class.
        /// </summary>
        /// <param name="ilrclass">An Ilr class.</param>
        /// <returns>The array of bean property descriptors.</returns>
        public abstract PropertyInfo[] GetPropertyDescriptors(IlrClass ilrclass);

        /// <summary>
        /// Create the parameters of the indexed component property .
        /// </summary>
        /// <param name="ilrmutableindexedcomponentproperty">The index component property.</param>
        /// <param name="ilrmodelfactory">An Ilr mutable object model factory.</param>
        public abstract void CreateIndexedComponentPropertyParameters(BCL.IlrMutableIndexedComponentProperty ilrmutableindexedcomponentproperty,
                                                                     BCL.IlrModelFactory ilrmodelfactory);

        /// <summary>
        /// Creates the super classes for the given class.
        /// </summary>
        /// <param name="ilrmutableclass">An Ilr mutable class.</param>
        /// <returns>A collection of super classes.</returns>
        public abstract IList CreateSuperClasses(BCL.IlrMutableClass ilrmutableclass);

        /// <summary>
        /// Sets the parameters of the given method in its Ilr mutable form.
        /// </summary>
        /// <param name="ilrmutablemethod">An Ilr mutable method.</param>
        /// <param name="ilrmodelfactory">An Ilr mutable object model factory.</param>
        public abstract void GetParameters(BCL.IlrMutableMethod ilrmutablemethod,
                                          BCL.IlrModelFactory ilrmodelfactory);

        /// <summary>
        /// Sets the parameters of the given constructor in its Ilr mutable form.
        /// </summary>
        /// <param name="ilrmutableconstructor">An Ilr mutable constructor.</param>
        /// <param name="ilrmodelfactory">An Ilr mutable object model factory.</param>
        public abstract void GetParameters(BCL.IlrMutableConstructor ilrmutableconstructor,
                                          BCL.IlrModelFactory ilrmodelfactory);

        /// <summary>
        /// Create the parameters of the given method in its Ilr mutable form.
        /// </summary>
        /// <param name="csTypesInfo">A list of parameters.</param>
        /// <param name="method">An Ilr mutable method.</param>
        /// <param name="modelFactory">An Ilr mutable object model factory.</param>
        public abstract void CreateParameters(ParameterInfo[] csTypesInfo,
                                              BCL.IlrMutableMethod method,
                                              BCL.IlrModelFactory modelFactory);

        #region IlrMutableObjectModel methods.
        /// <summary>
        /// Maps the class to the Ilr type.
        /// </summary>
        /// <param name="objectModel">An Ilr mutable object model.</param>
        /// <param name="clazz">A class.</param>
        /// <returns>The corresponding Ilr type.</returns>
        public abstract IlrType MapNativeType(BCL.IlrMutableObjectModel objectModel, Type clazz);

        /// <summary>
        /// Maps a class type. 
        /// </summary>
        /// <param name="objectModel">An Ilr mutable object model.</param>
        /// <param name="className">A class name.</param>
        /// <returns>The corresponding Ilr type.</returns>
        public abstract IlrType MapNativeType(BCL.IlrMutableObjectModel objectModel, String className);

        /// <summary>
        /// Maps a generic definition.
        /// </summary>
        /// <param name="objectModel">An Ilr mutable object model.</param>
        /// <param name="className">A class name.</param>
        /// <param name="numberOfGenericParameters">The number of parameters
        /// of the generic definition to resolve.</param>
        /// <returns>The corresponding class.</returns>
        public abstract IlrClass MapNativeGenericDefinition(BCL.IlrMutableObjectModel objectModel,
                                                           String className,
                                                           int numberOfGenericParameters);

        #endregion
        /// <summary>
        /// bool and Boolean name the same System.Boolean type, so this is true for exactly that one
        /// type.
        /// </summary>
        internal static bool IsBooleanKind(Type clazz) {
            return clazz == typeof(bool) || clazz == typeof(Boolean);
        }

        /// <summary>
        /// Returns whether the given character is a valid native character for
        /// a Java identifier.
        /// </summary>
        /// <param name="c">A character.</param>
        /// <returns><code>true</code> if the given character is a valid Java
        /// identifier; <code>false</code> otherwise.</returns>
        public static bool IsNativeIdentifierStart(char c) {
            // A first character is accepted if it is an ASCII letter, an underscore, or a code
            // point from 160 to 255. Digits and '$' are rejected. For example, 'é' (233) passes
            // and '1' fails.
            return (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') ||
                     (c >= 160 && c <= 255) || (c == '_');
        }

        /// <summary>
        /// Only ASCII '0' to '9' count here. Other Unicode digits are not accepted.
        /// </summary>
        static bool IsDigit(char c) {
            return c >= '0' && c <= '9';
        }

        /// <summary>
        /// Returns whether the given character is a valid native character for
        /// an embedded Java identifier.
        /// </summary>
        /// <param name="c">A character.</param>
        /// <returns><code>true</code> if the given character is valid identifier
        /// part; <code>false</code> otherwise.</returns>
        internal static bool IsNativeIdentifierPart(char c) {
            // A later character may be anything allowed first, plus an ASCII digit.
            return IsNativeIdentifierStart(c) || IsDigit(c);
        }

        /// <summary>
        /// Returns whether the given string satisfies the Java identifier rules.
        /// </summary>
        /// <param name="name">The string to check.</param>
        /// <returns><code>true</code> if a Java identifier; <code>false</code> otherwise.</returns>
        public static bool IsNativeIdentifier(String name) {
            // Null and the empty string are rejected before name[0] is read, which avoids an index
            // exception. For example, "_a1" is accepted, while "1a" and "a-b" are rejected.
            if (name == null || name.Length <= 0 ||
                     !IsNativeIdentifierStart(name[0])) {
                return false;
            }
            // The scan starts at index 1 because index 0 was already checked against the stricter
            // start rule.
            for (int i = 1; i < name.Length; i++) {
                char c = name[i];
                if (!IsNativeIdentifierPart(c)) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Fills and returns the given string buffer with the given language
        /// name.
        /// </summary>
        /// <param name="buf">A string buffer.</param>
        /// <param name="langName">A language name</param>
        /// <returns>The corresponding Java native name. </returns>
        public static String MakeRtName(StringBuilder buf, String langName) {
            // The buffer is appended to and never cleared, so the result includes any text it
            // already held. With an empty buffer, "System.String" becomes "LSystem.String;".
            buf.Append('L');
            buf.Append(langName);
            buf.Append(';');
            return buf.ToString();
        }

        /// <summary>
        /// Fills and returns the given string buffer with the given informations.
        /// </summary>
        /// <param name="buf">A string buffer.</param>
        /// <param name="langName">A language name.</param>
        /// <param name="expectedLangName">The expected language name.</param>
        /// <param name="letter">The letter to cache.</param>
        /// <param name="defRetVal">The default language name</param>
        /// <returns>The corresponding Java native name.</returns>
        public static String MakeRtName(StringBuilder buf, String langName, String expectedLangName,
                                     char letter, String defRetVal) {
            // expectedLangName must not be null, because Equals is called on it; a null langName
            // simply fails to match. On a match only the single letter is appended. For example,
            // expected "int" with letter 'I' adds "I". Otherwise defRetVal is wrapped as "L" +
            // defRetVal + ";".
            if (expectedLangName.Equals(langName)) {
                buf.Append(letter);
                return buf.ToString();
            }
            return MakeRtName(buf, defRetVal);
        }

        ///<summary>
        /// Used to define if only the public fields will be inspected
        /// or all. 
        ///
        /// </summary>
        ///<param name="flag">
        /// A flag set to one of the following
        /// values: {@link #NATIVE_ALL_MEMBERS_ACCESS},
        /// {@link #NATIVE_PUBLIC_MEMBERS_ACCESS} or 
        /// {@link #NATIVE_SMART_MEMBERS_ACCESS}.</param>
        /// <since>6.7</since>
        public static void SetNativeMemberAccess(int flag) {
            // An unrecognised flag changes nothing, so the previously chosen reflector stays
            // active. Each call installs a fresh reflector instance.
            switch (flag) {
                case NATIVE_PUBLIC_MEMBERS_ACCESS:
                    nativeMemberReflector=new NativePublicMemberReflector();
                    break;
                case NATIVE_ALL_MEMBERS_ACCESS:
                    nativeMemberReflector=new NativeDeclaredMemberReflector();
                    break;
                case NATIVE_SMART_MEMBERS_ACCESS:
                    nativeMemberReflector=new NativeSmartMemberReflector();
                    break;
            }
        }

        /// <summary>
        /// Returns the primitive class for the given type tag.
        /// </summary>
        /// <param name="tag">A type tag.</param>
        /// <returns>The corresponding class.</returns>
        public static System.Type GetPrimitiveClass(int tag) {
            // Tags at or past the table length give null. A negative tag still indexes the array
            // and throws IndexOutOfRangeException.
            if (tag >= primitiveTypesTable.Length) {
                return null;
            }
            return primitiveTypesTable[tag][0];
        }

        /// <summary>
        /// Returns the wrapper class for the given primitive type tag.
        /// </summary>
        /// <param name="tag">A type tag.</param>
        /// <returns>The corresponding class.</returns>
        public static System.Type GetWrapperClass(int tag) {
            // This uses the same bounds rule as GetPrimitiveClass, but reads column 1 of the row.
            if (tag >= primitiveTypesTable.Length) {
                return null;
            }
            return primitiveTypesTable[tag][1];
        }

        /// <summary>
        /// Returns the method of the given name and arguments in the given method
        /// collection.
        /// </summary>
        /// <param name="methods">A method collection.</param>
        /// <param name="name">The method name to look for.</param>
        /// <param name="arguments">An array of arguments.</param>
        /// <returns>The corresponding method.</returns>
        public static IlrMethod GetMethod(IlrMethodCollection methods,
                                              String name,
                                              ParameterInfo[] arguments) {
            // A null collection gives null. Otherwise only the methods sharing the given name are
            // candidates.
            return methods == null ? null :
                GetMethod(methods.GetHomonyms(name), arguments);
        }

        public static IlrMethod GetMethod(ICollection methodList,
		                                ParameterInfo[] arguments) {
            // The first candidate whose parameter types match exactly is returned, so the
            // collection's order decides between duplicates. A null list or no match gives null.
            if (methodList != null) {
                foreach (IlrMethod ilrmethod in methodList) {
                    if (ArgListMatches(ilrmethod.GetParameters(), arguments)) {
                        return (IlrMethod) ilrmethod;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns whether the given list of parameters can contain the given array
        /// of arguments.
        /// </summary>
        /// <param name="parameters">A list of parameters.</param>
        /// <param name="arguments">An array of arguments.</param>
        /// <returns><code>true</code> if the given parameter list contains the
        /// given array of parameters; <code>false</code> otherwise.</returns>
        public static bool ArgListMatches(IList parameters,
                                                ParameterInfo[] arguments) {
            // A null parameter list and an empty one are treated alike. They match only a null or
            // empty argument array.
            if (parameters == null || parameters.Count == 0) {
                return arguments == null || arguments.Length == 0;
            }

            // By this point parameters is known to be non-empty, so missing arguments always mean
            // no match.
            if (arguments == null || arguments.Length == 0) {
                return parameters == null || parameters.Count == 0;
            }

            // There is no varargs or optional-parameter handling; the counts must be equal.
            if (arguments.Length != parameters.Count) {
                return false;
            }

            int len = arguments.Length;
            // Types are compared by exact identity and in order, with no widening or inheritance.
            // For example, parameters (int, string) do not match arguments (int, object).
            for (int i = 0; i < len; i++) {
                if (!(arguments[i].ParameterType==((IlrParameter) parameters[i]).GetParameterType().GetNativeClass()) ) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the constructor corresponding to the given argument class array
        /// from the given constructor collection.
        /// </summary>
        /// <param name="constructorList">A list of constructors.</param>
        /// <param name="arguments">An array of arguments.</param>
        /// <returns>The corresponding constructor.</returns>
        public static IlrConstructor GetConstructor(
                                                IList constructorList,
                                                ParameterInfo[] arguments) {
            // The shared matcher is reused, so the list is expected to hold constructors; a
            // matching element of another kind would fail this cast. No match, or a null list,
            // gives null.
            return (IlrConstructor) GetMethod(constructorList, arguments);
        }

        /// <summary>
        /// Returns whether the given model element can be used as a field type.
        /// </summary>
        /// <param name="type">A model element.</param>
        /// <returns><code>true</code> if the element is a class; <code>false</code> otherwise.</returns>
        internal virtual bool IsFieldType(IlrModelElement type) {
            // Only classes qualify, so other model elements, such as namespaces, are rejected.
            return type is IlrClass;
        }

        /// <summary>
        /// Returns whether the type with the given fully qualified name can be
        /// used as a field type.
        /// </summary>
        /// <param name="om">An object model.</param>
        /// <param name="typefqName">A fully qualified type name.</param>
        /// <returns><code>true</code> if the type is known by the object model
        /// or is a system type; <code>false</code> otherwise.</returns>
        internal virtual bool IsFieldType(IlrObjectModel om, string typefqName) {
            // The object model is consulted first. Types known there are accepted whatever their
            // name.
            IlrClass ilrclass = om.GetClass(typefqName);
            if (ilrclass != null) {
                return true;
            }
            // Any name containing "System." anywhere qualifies, not only names that start with it.
            // A null name throws here, after the object-model lookup.
            if (typefqName.IndexOf("System.") != -1) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The base binding reports no declared exceptions. Callers must accept null here.
        /// </summary>
        internal virtual IList GetExceptions(BCL.IlrMutableMethod method) {
            return null;
        }

        internal virtual IList GetExceptions(BCL.IlrMutableConstructor constructor) {
            return null;
        }

        private IList CreateExceptions(Type[] javaExceptions, ArrayList exceptions,
                                       BCL.IlrMutableMethod method) {
            // When javaExceptions is null, the list passed in is returned unchanged. Otherwise it
            // is replaced by a new list with one class reference per type, in the same order.
            if (javaExceptions != null) {
                exceptions = new ArrayList(javaExceptions.Length);
                foreach (Type exceptionType in javaExceptions) {
                    exceptions.Add(method.GetObjectModel().GetClassReference(exceptionType));
                }
            }
            return exceptions;
        }
    }
}
