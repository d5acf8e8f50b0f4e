/*
 * Maps .NET reflection types onto a mutable rule-engine object model and resolves model members
 * back to reflection. IntrospectClass and ApplyModifiers name a class, place it under a package or
 * declaring class, and set its modifiers. The Create* methods build constructors, methods, fields,
 * properties, parameters and supertypes through a model factory. GetNative* methods go the other
 * way, finding reflected members by name and by exact native parameter types. Name lookup runs
 * through the static GetNativeType, which tries this assembly, then the AppDomain after loading
 * the configured extra assemblies once, then an optional assembly scanner. Runtime names that mark
 * nesting with '+' are turned into dotted language names throughout.
 */
using ILOG.CoreRuleEngine.Bom.Mutable;
using System;
using System.Collections;
using System.Reflection;
using ILOG.J2CsMapping.Util;
using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Util.Resources;
using ILOG.J2CsMapping.Reflect;
using System.Security.Permissions;
using System.Security;

namespace ILOG.CoreRuleEngine.Bom.Util.Platform {
/// <summary>
/// Binding for C# types; most methods read reflection data and write it into model elements passed
/// in by the caller.
/// </summary>
public class IlrCSharpBinding : IlrNativeBinding {
  /// <summary>
  /// Read only by InternalCreateConstructors, which calls Accept on it for each candidate
  /// constructor; it stays null when the parameterless constructor is used.
  /// </summary>
  protected IlrModelFilter modelFilter;
  /// <summary>
  /// Shared by all instances. Once non-null it marks that AddAssemblyPathToAppDomain has already
  /// run, so the configured assembly list is read and loaded at most once per process.
  /// </summary>
  static private IList assemblyPath = null;
  /// <summary>
  /// Controls the last step of GetNativeType. It starts from configuration, is cleared when the
  /// scanner throws, and can be set again through UseAssemblyScanner.
  /// </summary>
  static private bool useAssemblyScanner = true;
  /// <summary>
  /// Inverts the "ilog.disableAssemblyScanner" app setting (default false), so the scanner is on
  /// unless that setting is true.
  /// </summary>
  static IlrCSharpBinding() {
    useAssemblyScanner
        = !IlrResources.GetCurrentConfiguration().GetBoolFromAppSettings(
            "ilog.disableAssemblyScanner", false);
  }
  internal IlrCSharpBinding() {
  }

  protected IlrCSharpBinding(IlrModelFilter filter) {
    this.modelFilter = filter;
  }

  /// <summary>
  /// Each Box overload returns its argument unchanged.
  /// </summary>
  public override short Box (short s) {
    return s;
  }
  public override char Box (char c) {
    return c;
  }
  public override byte Box (byte b) {
    return b;
  }
  public override int Box (int i) {
    return i;
  }

  /// <summary>
  /// The first matching branch sets visibility. IsPublic and IsNotPublic are true only for
  /// top-level types, so a top-level public type is public and a top-level non-public one is
  /// protected. A nested type is public when its declaring type is public at top level; otherwise
  /// it gets package visibility. The sealed and abstract flags are then copied as they are.
  /// </summary>
  public override void ApplyModifiers (
      IlrMutableClass ilrMutableClass, Type clazz) {
    ilrMutableClass.SetInterface(clazz.IsInterface);
    if (clazz.IsPublic) {
      ilrMutableClass.SetPublic();
    } else
      if (clazz.IsNotPublic) {
      ilrMutableClass.SetProtected();
    } else if (clazz.IsNested &&
               clazz.DeclaringType.IsPublic) {
      ilrMutableClass.SetPublic();
    } else {
      ilrMutableClass.SetPackageVisibility();
    }
    ilrMutableClass.SetSealed(clazz.IsSealed);
    ilrMutableClass.SetAbstract(clazz.IsAbstract);
  }

  /// <summary>
  /// The order is: the reflected declaring type, then a class found by cutting the name at its last
  /// '+', then a package named by everything before the last '.', then the default package. For
  /// example, "A.B.C" with no declaring type gives package "A.B". A name with no dot, or with a dot
  /// only at index 0, goes to the default package.
  /// </summary>
  public override IlrNamespace GetParent (
      IlrMutableClass ilrMutableClass, Type clazz) {
    IlrMutableObjectModel model = ilrMutableClass.GetMutableObjectModel();
    Type decl = clazz.DeclaringType;
    if (decl == null) {
      decl = GetParentClass(model, clazz);
    }
    if (decl != null) {
      return model.MapNativeClass(decl);
    }
    String fullName = clazz.FullName;
    int pos = fullName.LastIndexOf(".");
    if (pos >= 1) {
      String parentName = fullName.Substring(0, pos);
            return ilrMutableClass.GetMutableObjectModel().
                MakePackage(parentName);
    }
    return ilrMutableClass.GetObjectModel().GetDefaultPackage();
  }
  /// <summary>
  /// For "Ns.Outer+Inner" this looks up "Ns.Outer" through the static GetNativeType. A name without
  /// a '+' past index 0 gives null.
  /// </summary>
  protected Type GetParentClass (IlrObjectModel model, Type clazz) {
    String fullName = clazz.FullName;
    int pos = fullName.LastIndexOf("+");
    if (pos > 0) {
      String parentName = fullName.Substring(0, pos);
      return GetNativeType(parentName);
    }
    return null;
  }

  /// <summary>
  /// Works on the dotted language name, in which '+' is already '.'. It takes the text after the
  /// last '$', or else after the last '.', so "Ns.Outer+Inner" gives "Inner". A name whose
  /// separator is missing or at index 0 is returned whole.
  /// </summary>
  public override string GetClassName (Type clazz) {
    String fullName = GetFullyQualifiedClassName(clazz);
    String className;
    int pos = fullName.LastIndexOf("$");
    if (pos < 0) {
      pos = fullName.LastIndexOf(".");
    }
    if (pos >= 1) {
      className = fullName.Substring(pos + 1);
    } else {
      className = fullName;
    }
    return className;
  }
  /// <summary>
  /// An array is mapped by mapping its element type through the object model and asking for that
  /// type's array type, so int[][] resolves via int[] and then int. If any level cannot be mapped,
  /// the result is null.
  /// </summary>
  public override IlrType MapNativeType (
      IlrMutableObjectModel objectModel, Type clazz) {
    if (clazz.IsArray) {
      IlrType elementType =
          objectModel.MapNativeType(clazz.GetElementType());
      if (elementType == null) {
        return null;
      }
      return elementType.GetArrayType();
    }
    return CreateClass(objectModel, clazz);
  }
  /// <summary>
  /// Overridable hook. By default the object model's factory builds the class.
  /// </summary>
  protected internal virtual IlrType CreateClass(
      IlrMutableObjectModel objectModel,
      Type clazz) {
    return objectModel.GetModelFactory().CreateClass(clazz);
  }

  /// <summary>
  /// Resolves the name with GetNativeType first. An unknown name returns null rather than throwing.
  /// </summary>
  public override IlrType MapNativeType (
      IlrMutableObjectModel objectModel, String className) {
    Type clazz = this.GetNativeType(objectModel, className);
    if (clazz != null) {
      return MapNativeType(objectModel, clazz);
    }
    return null;
  }

  /// <summary>
  /// No type parameters are created for methods here. The constructor overload below does the same.
  /// </summary>
  public override void CreateTypeParameters (
          IlrMutableClass clazz, IlrMutableMethod ilrMethod,
          MethodInfo method) {
    // do nothing
  }
  public override void CreateTypeParameters (
          IlrMutableClass clazz, IlrMutableConstructor ilrConstructor,
          ConstructorInfo constructor) {
    // do nothing
  }
  /// <summary>
  /// Generic definitions are not mapped by this binding; callers get null.
  /// </summary>
  public override IlrClass MapNativeGenericDefinition (
          IlrMutableObjectModel objectModel, String className,
          int number) {
    return null;
  }

  /// <summary>
  /// Fills in the model class from reflection and returns its language-form name. Arrays only get
  /// modifiers set. Other types are split at their last nesting '+' or namespace '.'. The part
  /// after the split becomes the simple name, and the part before it becomes the container: an
  /// existing element, the declaring class, or a new package. The returned string has every '+'
  /// turned into '.'.
  /// </summary>
  public override string IntrospectClass (
      IlrMutableClass ilrMutableClass, Type clazz) {
    String runtimeName = clazz.FullName;
    IlrMutableObjectModel model = ilrMutableClass.GetMutableObjectModel();
    String className;
    // An array keeps its whole runtime name, converted to dotted form, as its name and is not
    // attached to a container.
    if (clazz.IsArray) {
      // inner class name does not get the $ version between brackets
      className = NativeRuntimeToLanguageName(runtimeName);
    } else {
            int pos = -1;
            // For a generic runtime name such as "Ns.Outer+Gen`1[[Arg, Asm]]", only the text
            // before "[[" is searched for '+'. This keeps a '+' inside the type arguments from
            // being read as nesting.
            if (System.Environment.Version.Major >= 2
                && runtimeName.IndexOf("[[") > 0) {
                // generic form
                int genPos = runtimeName.IndexOf("[[");
                String runTimeP1 = runtimeName.Substring(0, genPos);
                pos = runTimeP1.LastIndexOf("+");
            } else {
                pos = runtimeName.LastIndexOf("+");
            }
            // Records whether the split was at a nesting '+' or at a namespace '.'. Only a nesting
            // split tries to load the container class by name.
            bool nested = true;
      if (pos < 0) {
                nested = false;
                pos = runtimeName.LastIndexOf(".");
      }
      IlrModelElement parent;
      // Example: "Ns.A+B+C" splits at the last '+', giving className "C" and parentName "Ns.A+B",
      // which becomes "Ns.A.B" below. "Ns.Cls" splits at the dot into "Cls" and "Ns".
      if (pos >= 1) {
        className = runtimeName.Substring(pos + 1);
                String parentName = runtimeName.Substring(0, pos);
                if (parentName.IndexOf("+") > 0) {
                    // This was needed in .NET 2.0 (as experienced with the
                    // Visual Studio 2005 final release candidate).
                    // It is not known whether it will be needed on success-
                    // or predecessors of this release.
                    parentName = parentName.Replace('+', '.');
                }
                // An element already registered under the dotted parent name is used first. Only
                // when none exists is a parent built from reflection.
                parent = GetExistingParent(parentName, ilrMutableClass);
                if (parent == null) {
        Type parentClass = clazz.DeclaringType;
        if (parentClass == null) {
                        // The container text keeps its '+' form, so it can be loaded from the
                        // type's own assembly.
                        if (nested) {
                            String container = runtimeName.Substring(0, pos);
                            try {
                                parentClass = LoadClass(
                                        clazz.Assembly, container);
                            } catch (Exception e) {
                                parentClass = null;
                            }
                        }
                    }
                    parent = GetParent(ilrMutableClass, parentClass,
                            parentName);
                }
            } else {
                className = runtimeName;
                parent = model.GetDefaultPackage();
            }
            // A parent that is a namespace but neither a mutable package nor a mutable class
            // leaves the class unattached. A parent that is not a namespace at all raises an
            // exception.
            if (parent is IlrNamespace) {
                if (parent is IlrMutablePackage) {
                    ilrMutableClass.AddToPackage((IlrMutablePackage) parent);
                } else if (parent is IlrMutableClass) {
                    ilrMutableClass.AddToClass((IlrMutableClass) parent);
                }
            } else {
                throw new Exception("Unexpected");
        }
      ilrMutableClass.SetInterface(clazz.IsInterface);
    }
    // Since IsPublic is false for every nested type, this branch makes nested types protected,
    // even public ones.
    ilrMutableClass.SetAbstract(clazz.IsAbstract);
    if (clazz.IsPublic) {
      ilrMutableClass.SetPublic();
    } else {
      ilrMutableClass.SetProtected();
    }
    ilrMutableClass.SetSealed(clazz.IsSealed);
    ilrMutableClass.SetAbstract(clazz.IsAbstract);
        // For non-array types this converts only the simple name, so "Ns.Outer+Inner" returns
        // "Inner".
        return NativeRuntimeToLanguageName(className);
  }
    /// <summary>
    /// Looks up the dotted parent name in the whole object model. The method is virtual, so
    /// subclasses can change how an existing parent is found.
    /// </summary>
    internal virtual IlrModelElement GetExistingParent(
            String parentName,
            IlrMutableClass ilrMutableClass) {
        IlrModelElement parent = ilrMutableClass.GetObjectModel().
                GetModelElement(parentName);
        return parent;
    }

    /// <summary>
    /// A known declaring type is mapped as a class. Without one, a package of the given name is
    /// created or fetched.
    /// </summary>
    internal virtual IlrModelElement GetParent(IlrMutableClass ilrMutableClass,
            Type declatingClass, String parentName) {
        IlrModelElement parent;
        if (declatingClass != null) {
            parent = ilrMutableClass.GetMutableObjectModel().
                    MapNativeClass(declatingClass);
        } else {
            parent = ilrMutableClass.GetMutableObjectModel().
                    MakePackage(parentName);
        }
        return parent;
    }

    /// <summary>
    /// First tries the given name in the model's class-loader assembly and ignores any failure. If
    /// that finds nothing and the model class has a component type with a native class, it builds
    /// "&lt;component full name&gt;[]", for example "System.Int32[]", and loads it from the
    /// component's assembly, or from the model loader when that assembly is null. An exception on
    /// this second path returns null.
    /// </summary>
    public override System.Type GetClassFromIlrClass(IlrClass ilrMutableClass,
            String clazzName) {
        Type nativeClass = null;
        if (clazzName != null) {
            IlrObjectModel model = ilrMutableClass.GetObjectModel();
            Assembly loader = model.GetClassLoader();
            try {
                nativeClass = LoadClass(loader, clazzName);
            } catch (Exception e) {
                // it does not matter because in this case, the component
                // type won't be a problem
            }
        }
        if (nativeClass == null) {
            if (ilrMutableClass.GetComponentType() != null) {
                Type compClass
                    = ilrMutableClass.GetComponentType().GetNativeClass();
                if (compClass != null) {
                    try {
                        IlrObjectModel model
                            = ilrMutableClass.GetObjectModel();
                        String arrayClassName = compClass.FullName + "[]";
                        Assembly classLoader = compClass.Assembly;
                        if (classLoader != null) {
                            nativeClass = LoadClass(classLoader,
                                arrayClassName);
                        } else {
                            classLoader = ilrMutableClass.GetObjectModel().
                                GetClassLoader();
                            nativeClass = LoadClass(classLoader,
                                arrayClassName);
                        }
                    } catch (Exception e) {
                        return null;
                    }
                }
            }
        }
        return nativeClass;
    }

  /// <summary>
  /// Both IsVarArgs overloads report false. CreateMethods marks varargs on the model method itself
  /// from ParamArrayAttribute.
  /// </summary>
  public override bool IsVarArgs(IlrMethod method) {
    return false;
  }
  public override bool IsVarArgs(IlrConstructor method) {
    return false;
  }

    /// <summary>
    /// Assembly.GetType returns null for an unknown name, and any exception is also turned into
    /// null, as is a null assembly. Nested types must be named with '+' here.
    /// </summary>
    public override Type LoadClass(Assembly loader, string className) {
        if (loader != null) {
            try {
                return loader.GetType(className);
            } catch (System.Exception e) {
                // Failed to load class from the given assembly
            }
        }
        return null;
    }

  /// <summary>
  /// When FullName is null, as for a generic type parameter, the name is rebuilt from Namespace and
  /// Name before conversion.
  /// </summary>
  public override String NativeRuntimeToLanguageName (Type nativeClass) {
    if (nativeClass.FullName == null) {
      String runtimeName = nativeClass.Namespace + "." + nativeClass.Name;
      return NativeRuntimeToLanguageName(runtimeName);
    }
    return NativeRuntimeToLanguageName(nativeClass.FullName);
    }
    /// <summary>
    /// Replaces every '+' with '.', so "Ns.Outer+Inner" becomes "Ns.Outer.Inner". The dotted form
    /// no longer tells nesting from namespace. GetType copes with this by retrying with the last
    /// '.' as '+'.
    /// </summary>
    internal virtual string NativeRuntimeToLanguageName(string runtimeName) {
        if (runtimeName.LastIndexOf('+') != -1) {
            return runtimeName.Replace("+", ".");
        }
        return runtimeName;
    }
  public override string GetFullyQualifiedClassName (Type clazz) {
    return NativeRuntimeToLanguageName(clazz);
  }
  /// <summary>
  /// Applies the same '+'-to-'.' conversion, so the returned name stays dotted.
  /// </summary>
  public override String NativeLanguageToRuntimeName (String className) {
    return NativeRuntimeToLanguageName(className);
  }

  /// <summary>
  /// Returns an empty array for a null or empty list, so a parameterless member is resolved
  /// through GetConstructor or GetMethod. A parameter whose model type has no native class gives
  /// null. A parameter with no model type leaves a null slot in the array.
  /// </summary>
  public override Type[] GetNativeParameterClasses (IList paras) {
    if (paras == null || paras.Count == 0) {
      return Type.EmptyTypes;
    }
    Type[] classes = new Type[paras.Count];
    int k = 0;
    foreach (IlrParameter pr in paras) {
      IlrType paraType = pr.GetParameterType();
      if (paraType != null) {
        classes[k] = paraType.GetNativeClass();
        if (classes[k] == null) {
          return null;
        }
      }
      k++;
    }
    return classes;
  }

  /// <summary>
  /// Returns null when the declaring class has no native class or when a parameter type cannot be
  /// resolved. Otherwise it asks reflection for a public instance constructor that matches the
  /// parameter types exactly.
  /// </summary>
  public override ConstructorInfo GetNativeConstructor (
      IlrConstructor constructor) {
    IlrClass clazz = constructor.GetDeclaringClass();
    if (clazz != null && clazz.GetNativeClass() != null) {
      Type[] classes = GetNativeParameterClasses(constructor.GetParameters());
      if (classes != null) {
        return clazz.GetNativeClass().GetConstructor(classes);
      }
    }
    return null;
  }
  /// <summary>
  /// Matches by name and exact native parameter types among public methods. An unresolvable
  /// parameter type makes the result null without querying reflection.
  /// </summary>
  public override MethodInfo GetNativeMethod (IlrMethod method) {
    IlrClass clazz = method.GetDeclaringClass();
    if (clazz != null && clazz.GetNativeClass() != null) {
      Type[] classes = GetNativeParameterClasses(method.GetParameters());
      if (classes != null) {
        return clazz.GetNativeClass().GetMethod(
          method.GetName(),
          classes);
      }
    }
    return null;
  }
  /// <summary>
  /// Only public fields are found by Type.GetField(string). A missing class, native class or field
  /// gives null.
  /// </summary>
  public override FieldInfo GetNativeField (IlrAttribute attribute) {
    FieldInfo field = null;
    IlrClass clazz = attribute.GetDeclaringClass();
    if (clazz != null) {
      Type nativeClass = clazz.GetNativeClass();
      if (nativeClass != null) {
        field = nativeClass.GetField(
            attribute.GetName());
      }
    }
    return field;
  }

  /// <summary>
  /// Requires the model method to carry its native MethodInfo. The return type goes through the
  /// object model's type references.
  /// </summary>
  public override IlrType GetReturnType (IlrMutableMethod method) {
    return method.GetObjectModel().GetTypeReference(
        method.GetNativeMethod().ReturnType);
  }

  /// <summary>
  /// Property types are not resolved here; callers get null.
  /// </summary>
  public override IlrType GetPropertyType (
          IlrMutableComponentProperty property) {
    return null;
  }

  // bind generic class
    public override System.Type BindGenericClass(IlrClass clazz,
            System.Type genericClass,
            IlrType[] typeParameters) {
    return genericClass;
  }

  // bind generic method
    public override MethodInfo BindGenericMethod(IlrMethod method,
            MethodInfo genericMethod,
            IlrType[] typeParameters) {
    return genericMethod;
  }

  // descriptors
  public override PropertyInfo GetNativeDescriptor (
      IlrComponentProperty property) {
    PropertyInfo pd = null;
    IlrClass clazz = property.GetDeclaringClass();
    if (clazz != null && clazz.GetNativeClass() != null) {
      PropertyInfo[] descriptors = GetPropertyDescriptors(clazz);
      for (int i = 0; i < descriptors.Length; i++) {
        if (descriptors[i].Name.Equals(property.GetName())) {
          pd = descriptors[i];
          break;
        }
      }
    }
    return pd;
  }

  /// <summary>
  /// Passes the reflected parameter infos on to the base class's matching routine.
  /// </summary>
  static public IlrMethod GetMethod(
          IlrMethodCollection methods, String name,
          ParameterInfo[] pInfos) {
    Type[] types = new Type[pInfos.Length];
    int i = 0;
    foreach (ParameterInfo pInfo in pInfos) {
      types[i++] = pInfo.ParameterType;
    }
    return IlrNativeBinding.GetMethod(methods, name, pInfos);
  }

  /// <summary>
  /// Builds "&lt;element full name&gt;[]" and loads it from the element type's assembly. A load
  /// failure gives null.
  /// </summary>
  public override Type GetNativeArrayClass(IlrType type) {
    Type arrayClass = null;
    Assembly loader = type.GetNativeClass().Assembly;
    try {
      arrayClass = LoadClass(loader, type.GetNativeClass().FullName + "[]");
    }
    catch (Exception e) {
    }
    return arrayClass;
  }

  /// <summary>
  /// In complete mode every public constructor is considered. Otherwise only constructors whose
  /// parameters match no existing model constructor are. Each candidate must then pass modelFilter,
  /// so modelFilter has to be set whenever a candidate reaches that check.
  /// </summary>
  protected void InternalCreateConstructors (bool complete,
      IlrMutableClass clazz, IList currentConstructors,
      IlrModelFactory modelFactory) {
    ConstructorInfo[] constructors = GetConstructors(clazz);
    foreach (ConstructorInfo constructor in constructors) {
      if (complete ||
          IlrNativeBinding.GetConstructor(currentConstructors, constructor.GetParameters()) == null) {
        if (modelFilter.Accept(clazz, constructor)) {
          CreateConstructor(clazz, constructor, modelFactory);
        }
      }
    }
  }
  protected IlrMutableConstructor CreateConstructor (
          IlrMutableClass clazz, ConstructorInfo javaConstructor,
          IlrModelFactory modelFactory) {
    return modelFactory.CreateConstructor(clazz, javaConstructor);
  }
  /// <summary>
  /// In GetConstructors, GetMethods and GetFields, a SecurityException is printed to the console
  /// and an empty array is returned, so the class simply appears to have no such members.
  /// </summary>
  protected ConstructorInfo[] GetConstructors (IlrMutableClass clazz) {
    try {
      return clazz.GetNativeClass().GetConstructors();
    } catch (SecurityException e) {
      Console.WriteLine(e);
    }
    return new ConstructorInfo[0];
  }
  protected MethodInfo[] GetMethods (IlrMutableClass clazz) {
    try {
      return clazz.GetNativeClass().GetMethods();
    } catch (SecurityException e) {
      Console.WriteLine(e);
    }
    return new MethodInfo[0];
  }
  protected FieldInfo[] GetFields (IlrMutableClass clazz) {
    try {
      return clazz.GetNativeClass().GetFields();
    } catch (SecurityException e) {
      Console.WriteLine(e);
    }
    return new FieldInfo[0];
  }

public override void CreateConstructors (
      bool complete, IlrMutableClass clazz,
      IList currentConstructors, IlrModelFactory modelFactory) {
    nativeMemberReflector.GetConstructors(clazz.GetNativeClass());
  }

  /// <summary>
  /// Only methods declared by the class itself are considered, not inherited ones. Operator methods
  /// are named either after their return type (explicit and implicit conversions) or after their
  /// symbol, for example op_Addition becomes "+". Other special-name methods, such as property
  /// accessors, keep their runtime name. Names already in existingMethodNames are skipped, and a
  /// null set skips nothing. Conversions and named operators are then skipped as well, so they
  /// never become model methods.
  /// </summary>
  public override void CreateMethods (ISet existingMethodNames,
      IlrMutableClass clazz, IlrMethodCollection currentMethods,
      IlrModelFactory modelFactory) {
    MethodInfo[] methods = nativeMemberReflector.GetMethods(clazz.GetNativeClass());
    int len = methods.Length;
    for (int i = 0; i < len; i++) {
      if (methods[i].DeclaringType == clazz.GetNativeClass()) {
        methods[i].GetParameters();
        String name;
        bool specialName = false;
        if (methods[i].IsSpecialName) {
          if (methods[i].Name == "op_Explicit") {
             specialName = true;
             name = NativeRuntimeToLanguageName(
                methods[i].ReturnType.FullName);
          } else if (methods[i].Name == "op_Implicit") {
             specialName = true;
             name = NativeRuntimeToLanguageName(methods[i].ReturnType.FullName);
          } else {
            String operatorName = GetSpecialMethodName(methods[i]);
            if (operatorName != null) {
              name = operatorName;
              specialName = true;
            } else {
              name = methods[i].Name;
            }
          }
        } else {
          name = methods[i].Name;
        }
        if ((existingMethodNames == null)
            || (!existingMethodNames.Contains(name))) {
          if (specialName) {
            continue;
          }
          IlrMutableMethod method =
              modelFactory.CreateMethod(clazz, methods[i]);
          // Detection of the varargs.
          ParameterInfo[] paraInfo = methods[i].GetParameters();
          if (paraInfo.Length > 0) {
            object[] attributes =
                paraInfo[paraInfo.Length - 1].GetCustomAttributes(true);
            foreach (object attribute in attributes) {
              if (attribute is ParamArrayAttribute) {
                method.SetVarArgs(true);
              }
            }
          }
        }
      }
    }
  }

  /// <summary>
  /// Accepts only methods declared by this class, not inherited ones.
  /// </summary>
  protected bool AcceptMethod(IlrClass clazz, MethodInfo method) {
    return method.DeclaringType == clazz.GetNativeClass();
  }

  /// <summary>
  /// Creates attributes only for fields declared by the class itself. Outside complete mode, a
  /// field whose name is already in currentAttributes is skipped.
  /// </summary>
  public override void CreateAttributes (bool complete,
      IlrMutableClass clazz, IDictionary currentAttributes,
      IlrModelFactory modelFactory) {
    FieldInfo[] fields = nativeMemberReflector.GetFields(clazz.GetNativeClass());
    int len = fields.Length;
    for (int i = 0; i < len; i++) {
      if (fields[i].DeclaringType == clazz.GetNativeClass()) {
        if (complete ||
            IlrModelUtilities.GetModelElement(
                currentAttributes, fields[i].Name) == null) {
          modelFactory.CreateAttribute(clazz, fields[i]);
        }
      }
    }
  }



  /// <summary>
  /// A property with index parameters produces an indexed property. Its existence is checked by
  /// name with a single int index type, and that type array is built once per call. The same
  /// property can then also produce a plain component property by name, so an indexer may yield
  /// both.
  /// </summary>
  public override void CreateComponentProperties (bool complete,
      IlrMutableClass clazz, IList currentProperties,
      IList indexedComponentProperties,
      IlrModelFactory modelFactory) {
    PropertyInfo[] descriptors = GetPropertyDescriptors(clazz);
    IlrType[] typePara = null;
    for (int i = 0; i < descriptors.Length; i++) {
      String name = descriptors[i].Name;
      if (descriptors[i].GetIndexParameters().Length > 0) {
        if (typePara == null) {
          typePara = new IlrType[] {clazz.GetObjectModel().GetIntType() };
        }
        if (complete || IlrClassUtilities.GetIndexedComponentProperty(
            indexedComponentProperties, name, typePara) == null) {
          modelFactory.CreateIndexedComponentProperty(clazz, descriptors[i]);
        }

      }
      if (descriptors[i].PropertyType != null) {
        if (complete || IlrModelUtilities.GetModelElement(
            currentProperties, name) == null) {
          modelFactory.CreateComponentProperty(clazz, descriptors[i]);
        }

      }
    }
  }


  /// <summary>
  /// Returns the public properties of the native class, including inherited ones.
  /// </summary>
  public override PropertyInfo[] GetPropertyDescriptors(IlrClass ilrclass) {
    return ilrclass.GetNativeClass().GetProperties();
  }

  public override void CreateIndexedComponentPropertyParameters (
      IlrMutableIndexedComponentProperty property,
      IlrModelFactory modelFactory) {
  }

  /// <summary>
  /// The base type comes first when there is one; it is absent for interfaces and for
  /// System.Object. Every interface from GetInterfaces follows in reflection order, which includes
  /// inherited interfaces. The list capacity allows for the optional base entry.
  /// </summary>
  public override IList CreateSuperClasses(IlrMutableClass ilrMutableClass) {
    Type clazz = ilrMutableClass.GetNativeClass();

        Type baseType = clazz.BaseType;
        Type[] interfaces = clazz.GetInterfaces();
        int len = interfaces.Length;

        IList superClasses;
        IlrClass superClass;

            if (baseType != null) {
            superClass =
                    ilrMutableClass.GetObjectModel().GetClassReference(
                    baseType);
            superClasses = new ArrayList(len + 1);
            superClasses.Add(superClass);
        } else {
            superClasses = new ArrayList(len);
        }

        for (int i = 0; i < len; i++) {
      superClass =
                ilrMutableClass.GetObjectModel().GetClassReference(
                interfaces[i]);
            superClasses.Add(superClass);
        }
    return superClasses;
  }

  public override void GetParameters (IlrMutableMethod method, 
      IlrModelFactory modelFactory) {
    ParameterInfo[] nativeTypes = method.GetNativeMethod().GetParameters();
    CreateParameters(nativeTypes, method, modelFactory);
  }

  public override void GetParameters (
      IlrMutableConstructor constructor, IlrModelFactory modelFactory) {
    ParameterInfo[] nativeTypes = constructor.GetNativeConstructor().GetParameters();
    CreateParameters(nativeTypes, constructor, modelFactory);
  }

  /// <summary>
  /// Parameter names are generated, not read from reflection. A single parameter is called "arg",
  /// and several are called "arg1", "arg2" and so on. A null array creates no parameters.
  /// </summary>
  public override void CreateParameters (ParameterInfo[] nativeTypes,
      IlrMutableMethod method, IlrModelFactory modelFactory) {
    if (nativeTypes != null) {
      IlrObjectModel objectModel = method.GetObjectModel();

      int max = nativeTypes.Length;
      for (int i = 0; i < max; i++) {
                String name = (max > 1) ? ("arg" + (i + 1)) : "arg";
                modelFactory.CreateParameter(
                        (IlrMutableMemberWithParameter) method, name,
          objectModel.GetTypeReference(nativeTypes[i].ParameterType));
      }
    }
  }

  /// <summary>
  /// Requires the attribute to carry its native FieldInfo, whose FieldType is mapped through the
  /// object model.
  /// </summary>
  public override IlrType GetAttributeType(IlrMutableAttribute attribute) {
    return attribute.GetObjectModel().GetTypeReference(
        attribute.GetNativeField().FieldType);
  }

  /// <summary>
  /// Filled lazily on first use and shared by all instances. It maps operator method names to
  /// symbols; for example, op_Equality gives "==".
  /// </summary>
  static private Hashtable operators;
  private String GetSpecialMethodName(MethodInfo methodInfo) {
    if (operators == null) {
      operators = new Hashtable();
      operators.Add("op_Equality", "==");
      operators.Add("op_Inequality", "!=");
      operators.Add("op_GreaterThan", ">");
      operators.Add("op_GreaterThanOrEqual", ">=");
      operators.Add("op_LessThan", "<");
      operators.Add("op_LessThanOrEqual", "<=");
      operators.Add("op_True", "true");
      operators.Add("op_False", "false");
      operators.Add("op_LogicalNot", "!");
      operators.Add("op_BitwiseAnd", "&");
      operators.Add("op_BitwiseOr", "|");
      operators.Add("op_ExclusiveOr", "^");
      operators.Add("op_OnesComplement", "~");
      // Unary and binary plus map to the same symbol "+", and unary negation and subtraction both
      // map to "-".
      operators.Add("op_UnaryPlus", "+");
      operators.Add("op_UnaryNegation", "-");
      operators.Add("op_Increment", "++");
      operators.Add("op_Decrement", "--");
      operators.Add("op_Addition", "+");
      operators.Add("op_Subtraction", "-");
      operators.Add("op_Multiply", "*");
      operators.Add("op_Division", "/");
      operators.Add("op_Modulus", "%");
      operators.Add("op_LeftShift", "<<");
      operators.Add("op_RightShift", ">>");
    }
    // The Hashtable indexer returns null for a name that is not in the table, so the caller keeps
    // the runtime name.
    String operatorName = (String) operators[methodInfo.Name];
    return operatorName;
  }

  /// <summary>
  /// Resolves the name through the static lookup.
  /// </summary>
  internal Type GetNativeType (
      IlrMutableObjectModel model, String className) {
    return GetNativeType(className);
  }

  /// <summary>
  /// Tries the assembly containing this class first. Next it loads the configured assemblies and
  /// searches every assembly in the AppDomain. Finally, if enabled, it asks the assembly scanner. A
  /// name found nowhere gives null.
  /// </summary>
  static public Type GetNativeType (String className) {
    // First ask the current assembly, which loaded this class.
    Assembly self = typeof(IlrCSharpBinding).Assembly;
    Type result = GetType(self, className);
    if (result != null) {
        return result;
    }
    // The configured assemblies are loaded before the AppDomain is enumerated, so the search below
    // includes them.
    AddAssemblyPathToAppDomain();
    Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
    foreach (Assembly assembly in assemblies) {
        result = GetType(assembly, className);
        if (result != null) {
            return result;
        }
    }
    if (useAssemblyScanner) {
        try {
            // If AssemblyScanner fails then stop using it for next calls
            if (AssemblyScanner.Self == null) {
                AssemblyScanner.Initialize();
                // Because by default there is no Permission to do the scanner
                // but the scanner is robust without it.
                new SecurityPermission(
                    SecurityPermissionFlag.ControlAppDomain).Demand();
                AssemblyScanner.Self = new AssemblyScanner();
            }

            return AssemblyScanner.Self.Resolve(className);
        } catch (Exception e) {
                    // Later calls skip the scanner until UseAssemblyScanner(true) turns it back
                    // on.
                    useAssemblyScanner = false;
        }
    }
    return null;
  }

  static public void UseAssemblyScanner(bool assemblyScanner)
  {
      // Takes effect on the next GetNativeType call.
      useAssemblyScanner = assemblyScanner;
  }

  // Load the type represented by its fully qualified name.
  static private Type GetType(Assembly assembly, String className) {
      // Ask this assembly.
      Type result = assembly.GetType(className);
      if (result != null) {
          return result;
      }
      // Could not load the type, look for an inner class.
      int lastDotIndex = className.LastIndexOf(".");
      // A dotted inner-class name such as "Ns.Outer.Inner" is retried as "Ns.Outer+Inner". Only
      // the last dot is replaced, so "Ns.A.B.C" is retried only as "Ns.A.B+C".
      if (lastDotIndex > 0) {
          String lastClassName = className.Substring(lastDotIndex + 1);
          String str = className.Substring(0, lastDotIndex) + "+" + lastClassName;
          result = assembly.GetType(str);
          if (result != null) {
              return result;
          }
      }
      return null;
  }

  /// <summary>
  /// Reads "ilog.assemblyPath" as semicolon-separated paths relative to the base directory. For
  /// example, "a.dll;b.dll" loads BaseDirectory+"a.dll" and then BaseDirectory+"b.dll". Nothing is
  /// loaded when the base directory is a web URL. Because assemblyPath is assigned before loading
  /// starts, a failing LoadFrom leaves it set, and the remaining entries are not tried on later
  /// calls.
  /// </summary>
  static private void AddAssemblyPathToAppDomain() {
      if (assemblyPath == null) {
          String baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
          assemblyPath = new ArrayList();
          string aPath = IlrResources.GetCurrentConfiguration().GetFromAppSettings("ilog.assemblyPath");
          if (aPath != null && !IsWebContext(baseDirectory)) {
              foreach (string path in aPath.Split(new char[] {';'})) {
                  // An entry is skipped only when its text equals the full display name of an
                  // assembly already in the domain. Empty segments from doubled or trailing
                  // semicolons are skipped too.
                  if ((path != null) && path.Length > 0 && !alreadyPresentInDomain(path)) {
                      Assembly ass = Assembly.LoadFrom(
                              baseDirectory + path);
                      assemblyPath.Add(ass);
                  }
              }
          }
      }
  }

  static private bool IsWebContext(String basedir) {
      return (basedir.StartsWith("http://") || basedir.StartsWith("https://"));
        }

    /// <summary>
    /// Compares the text against each loaded assembly's FullName exactly and returns on the first
    /// match.
    /// </summary>
    static private bool alreadyPresentInDomain(string assemblyDisplayName) {
        Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
        foreach (Assembly ass in assemblies) {
            if (ass.FullName == assemblyDisplayName) {
                return true;
  }
        }
        return false;
  }
}
}
