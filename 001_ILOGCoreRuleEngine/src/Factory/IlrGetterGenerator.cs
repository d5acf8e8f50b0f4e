/*
 * Compiles field, property and method accessors into dynamic methods with emitted IL, so members
 * are read, written or invoked through object-typed delegates instead of reflection. Each public
 * static Generate overload checks the shared instance and the configuration flag and points the
 * loader at the member's declaring assembly. It then calls a synchronized GenerateGetter, which
 * returns a cached holder or builds one with GenerateClass and stores it in the table keyed by the
 * member. The Emit helpers convert between object and the member's real types by boxing, unboxing
 * and casting. Any exception is written to standard error and yields null.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Reflection.Emit;
using System.IO;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using ILOG.CoreRuleEngine.Util.Resources;

namespace ILOG.CoreRuleEngine.Factory {
/// <summary>
/// Result holder for one field: GenerateClass fills Getter and Setter, and GenerateGetter sets
/// field afterwards, before the holder is handed out.
/// </summary>
public class IlrFieldGetter {
        public FieldInfo field;
        public FieldGetter Getter;
        public FieldSetter Setter;
}
/**
 * Generator for field, property and method accessors.
 * <p>
 * Builds dynamic methods that read and write members without going
 * through reflection on each call.
 */
[EditorBrowsable(EditorBrowsableState.Never)]
public sealed class IlrGetterGenerator {
    /// <summary>
    /// Configuration key read once in the static constructor; generation defaults to true when the
    /// setting gives no value.
    /// </summary>
    internal const String MSIL_GENERATION_KEY = "ilog.rules.msilgeneration";

    /// <summary>
    /// Read into MSIL_DEBUG at type initialization, defaulting to false.
    /// </summary>
    internal const String MSIL_DEBUG_KEY = "ilog.rules.msilgeneration.debug";

    internal const short PUBLIC = 0x0001; /* visible to everyone */

    internal const short PRIVATE = 0x0002; /* visible only to the defining class */
    internal const short PROTECTED = 0x0004; /* visible to subclasses */
    internal const short STATIC = 0x0008; /* instance variable is static */
    internal const short FINAL = 0x0010; /* no further subclassing, overriding */
    internal const short SYNCHRONIZED = 0x0020; /* wrap method call in monitor lock */
    internal const short VOLATILE = 0x0040; /* can cache in register */
    internal const short TRANSIENT = 0x0080; /* not persistent */
    internal const short NATIVE = 0x0100; /* implemented in C */
    internal const short INTERFACE = 0x0200; /* class is an interface */
    internal const short ABSTRACT = 0x0400; /* no definition provided */
    /// <summary>
    /// When false, every static Generate overload returns null before touching the cache.
    /// </summary>
    internal static bool MSIL_GENERATION;
    internal static bool MSIL_DEBUG;
    internal static Hashtable utf8table;
    /// <summary>
    /// Cache shared by fields, properties and methods, keyed by the reflection member object. Only
    /// the synchronized GenerateGetter methods read or write it. Failures are never stored, so a
    /// failed member is generated again on the next request.
    /// </summary>
    internal Hashtable table;
    /// <summary>
    /// Created with this class's assembly as parent; its alternate assembly is overwritten by every
    /// static Generate call.
    /// </summary>
    internal IlrMemoryClassLoader loader;
    internal short access;
    internal short interfaceCount;
    internal short fieldCount;
    internal short methodCount;
    internal short attributeCount;
    internal short maxStack;
    internal ArrayList constants;
    /// <summary>
    /// Shared instance that all static Generate overloads delegate to; it is created last in the
    /// static constructor.
    /// </summary>
    internal static IlrGetterGenerator gen;
    /// <summary>
    /// Runs once at type initialization, so later changes to the two settings do not affect
    /// MSIL_GENERATION or MSIL_DEBUG.
    /// </summary>
    static IlrGetterGenerator() {
        MSIL_GENERATION =
            IlrResources.GetCurrentConfiguration().GetBoolFromAppSettings(
                MSIL_GENERATION_KEY, true);
        MSIL_DEBUG =
            IlrResources.GetCurrentConfiguration().GetBoolFromAppSettings(
                MSIL_DEBUG_KEY, false);
        utf8table = new Hashtable();
        gen = new IlrGetterGenerator();
    }

    public IlrGetterGenerator() {
        table = new Hashtable();
        Assembly assembly = this.GetType().Assembly;
        loader = new IlrMemoryClassLoader(assembly);
    }
    /**
     * Generates a static getter.
     * 
     * @return FieldGetter si ok, null else.
     */
    public static IlrFieldGetter Generate(FieldInfo field) {
        try {
            if ((gen == null) || (!MSIL_GENERATION)) {
                return null;
            }
            Assembly assembly = field.DeclaringType.Assembly;
            if (gen == null) {
                return null;
            }
            gen.loader.SetAlternateLoader(assembly);
            return gen.GenerateGetter(field);
        }
        catch (Exception e) {
            System.Console.Error.WriteLine("** Linkage Error");
            System.Console.Error.WriteLine
                ("** Field accessor optimization deactivated : " + e);
        }
        return null;
    }
    /**
     * Generates a static getter for the given field.
     * 
     * @return a FieldGetter if ok else null .
     */
    [MethodImpl(MethodImplOptions.Synchronized)]
    internal IlrFieldGetter GenerateGetter(FieldInfo field) {
        IlrFieldGetter getter = (IlrFieldGetter)table[field];
        if (getter != null) {
            return getter;
        }
        try {
            getter = GenerateClass(field);
            table[field] = getter;
            getter.field = field;
            return getter;
        }
        catch (IOException e) {
            System.Console.Error.WriteLine("** optimization fail error : " +
                                           e);
        }
        catch (TypeLoadException e) {
            System.Console.Error.WriteLine("** optimization fail error : " +
                                           e);
        }
        catch (TargetException e) {
            System.Console.Error.WriteLine("** optimization fail error : " +
                                           e);
        }
        catch (MemberAccessException e) {
            System.Console.Error.WriteLine("** optimization fail error : " +
                                           e);
        }
        return null;
    }
    /// <summary>
    /// Builds two dynamic methods: a getter taking the target as object and returning the field
    /// value as object, and a setter taking the target and the new value. The name only labels the
    /// method: for field Count on type Shop.Item with hash code 42, the getter is
    /// IlrGetField_Shop.Item_Count42.
    /// </summary>
    private IlrFieldGetter GenerateClass(FieldInfo field) {
        int klid = field.GetHashCode();
        string className = "IlrGetField_" + field.DeclaringType.FullName+
            "_"+field.Name +klid;
        DynamicMethod getter = new DynamicMethod
            (className, typeof(Object), new Type[] { typeof(Object) },
            typeof(IlrFieldGetter).Module);
        ILGenerator il = getter.GetILGenerator();
    
        // Add code
        il.Emit(OpCodes.Ldarg_0);
        // For a struct declaring type, the boxed target is unboxed to an address that Ldfld reads
        // through; a class target is used as the object reference.
        EmitUnboxForCall(il, field.DeclaringType);
        il.Emit(OpCodes.Ldfld, field);
        Type ftype = field.FieldType;
        // Value-typed results are boxed because the delegate returns object, so an int field
        // holding 5 comes back as a boxed Int32 5; reference-typed values pass through.
        EmitBoxForValueType(il, ftype);
        il.Emit(OpCodes.Ret);
        className = "IlrSetField_" + field.DeclaringType.FullName + "_" +field.Name +klid;
        DynamicMethod setter = new DynamicMethod
            (className, typeof(void), new Type[] { typeof(Object), typeof(Object) },
            typeof(IlrFieldGetter).Module);
        il=setter.GetILGenerator();
        il.Emit(OpCodes.Ldarg_0);
        il.Emit(OpCodes.Ldarg_1);
        // An enum value is unboxed as its underlying type, so an int-backed enum goes through
        // Unbox plus Ldind_I4.
        if (ftype.IsEnum) ftype=Enum.GetUnderlyingType(ftype);
        EmitUnboxValueType(il, ftype);
        il.Emit(OpCodes.Stfld, field);
        il.Emit(OpCodes.Ret);
        IlrFieldGetter result = new IlrFieldGetter();
        // CreateDelegate completes each dynamic method; FieldGetter must match the
        // object-to-object signature, and FieldSetter the two-object signature returning void.
        result.Getter = (FieldGetter)getter.CreateDelegate(
            typeof(FieldGetter));
        result.Setter = (FieldSetter)setter.CreateDelegate(
            typeof(FieldSetter));
        return result;
    }

    /// <summary>
    /// Same flow as the field overload: flag check, alternate assembly update, cached generation,
    /// and every exception logged and turned into null.
    /// </summary>
    public static IlrPropertyGetter Generate(PropertyInfo field) {
        try {
            if ((gen == null) || (!MSIL_GENERATION)) {
                return null;
            }
            Assembly assembly = field.DeclaringType.Assembly;
            if (gen == null) {
                return null;
            }
            gen.loader.SetAlternateLoader(assembly);
            return gen.GenerateGetter(field);
        }
        catch (Exception e) {
            System.Console.Error.WriteLine("** Linkage Error");
            System.Console.Error.WriteLine
                ("** Field accessor optimization deactivated " + e);
        }
        return null;
    }
    /**
     * Generates the accessors for the given property.
     * 
     * @return a PropertyGetter if ok else null .
     */
    [MethodImpl(MethodImplOptions.Synchronized)]
    internal IlrPropertyGetter GenerateGetter(PropertyInfo field) {
        IlrPropertyGetter getter = (IlrPropertyGetter)table[field];
        if (getter != null) {
            return getter;
        }
        try {
            getter = GenerateClass(field);
            getter.field = field;
            table[field] = getter;
            return getter;
        }
        catch (IOException e) {
            System.Console.Error.WriteLine("** optimization fail error : " +
                                           e);
        }
        catch (TypeLoadException e) {
            System.Console.Error.WriteLine("** optimization fail error : " +
                                           e);
        }
        catch (TargetException e) {
            System.Console.Error.WriteLine("** optimization fail error : " +
                                           e);
        }
        catch (MemberAccessException e) {
            System.Console.Error.WriteLine("** optimization fail error : " +
                                           e);
        }
        return null;
    }
    /// <summary>
    /// GetGetMethod and GetSetMethod without arguments return only public accessors. So a getter is
    /// built only for a public get and a setter only for a public set. A read-only property yields
    /// a holder whose Setter is null, and a property with neither accessor yields null.
    /// </summary>
    private IlrPropertyGetter GenerateClass(PropertyInfo property) {
        int klid = property.GetHashCode();
        DynamicMethod getter = null;
        string className = null;
        ILGenerator il = null;
        if (property.GetGetMethod() != null) {
            className = "IlrGetProperty_" + property.DeclaringType.FullName +
                "_" + property.Name + klid;
            getter = new DynamicMethod
                (className, typeof(Object), new Type[] { typeof(Object) },
                typeof(IlrPropertyGetter).Module);
            il = getter.GetILGenerator();
    
            // Add code
            if (property.GetGetMethod().IsStatic) {
                il.Emit(OpCodes.Call, property.GetGetMethod());
            }
            else {
                // Instance getters load the target, unbox it to an address when the declaring type
                // is a struct, and call through Callvirt.
                il.Emit(OpCodes.Ldarg_0);
                EmitUnboxForCall(il, property.DeclaringType);
                il.Emit(OpCodes.Callvirt,property.GetGetMethod());
            }
            Type ftype = property.PropertyType;
            EmitBoxForValueType(il, ftype);
            il.Emit(OpCodes.Ret);
        }
        className = "IlrSetProperty_" + property.DeclaringType.FullName +
            "_" + property.Name + klid;
        DynamicMethod setter = null;
        if (property.GetSetMethod() != null) {
            setter = new DynamicMethod
                (className, typeof(void), 
                 new Type[] { typeof(Object), typeof(Object) },
                 typeof(IlrFieldGetter).Module);
            il = setter.GetILGenerator();
            // A static setter ignores the target argument and receives only the converted value.
            if (!property.GetSetMethod().IsStatic) {
                il.Emit(OpCodes.Ldarg_0);
                EmitUnboxForCall(il, property.DeclaringType);
            }
            il.Emit(OpCodes.Ldarg_1);
            Type type = property.PropertyType;
            // Enum values are unboxed as their underlying integer type, as in the field setter.
            if (type.IsEnum) type = Enum.GetUnderlyingType(type);
            EmitUnboxValueType(il, type);
            if (property.GetSetMethod().IsStatic) {
                il.Emit(OpCodes.Call, property.GetSetMethod());
            }
            else {
                il.Emit(OpCodes.Callvirt, property.GetSetMethod());
            }
            il.Emit(OpCodes.Ret);
        }
        if (getter != null || setter != null) {
            IlrPropertyGetter result = new IlrPropertyGetter();
            if (getter != null) {
                result.Getter = (PropertyGetter)getter.CreateDelegate(
                    typeof(PropertyGetter));
            }
            if (setter != null) {
                result.Setter = (PropertySetter)setter.CreateDelegate(
                    typeof(PropertySetter));
            }
            return result;
        }
        return null;
    }
    /// <summary>
    /// Method counterpart of the field and property overloads, with the same null-on-failure
    /// contract.
    /// </summary>
    public static IlrMethodGetter Generate(MethodInfo meth) {
        try {
            if ((gen == null) || (!MSIL_GENERATION)) {
                return null;
            }
            Assembly assembly = meth.DeclaringType.Assembly;
            if (gen == null) {
                return null;
            }
            gen.loader.SetAlternateLoader(assembly);
            return gen.GenerateGetter(meth);
        }
        catch (Exception e) {
            System.Console.Error.WriteLine("** Linkage Error");
            System.Console.Error.WriteLine
                ("** Field accessor optimization deactivated : " + e);
        }
        return null;
    }
    /**
     * Generates an invoker for the given method.
     * 
     * @return a MethodGetter if ok else null .
     */
    [MethodImpl(MethodImplOptions.Synchronized)]
    internal IlrMethodGetter GenerateGetter(MethodInfo meth) {
        IlrMethodGetter getter = (IlrMethodGetter)table[meth];
        if (getter != null) {
            return getter;
        }
        try {

            getter = GenerateClass(meth);
            getter.meth = meth;
            table[meth] = getter;
            return getter;
        }
        catch (IOException e) {
            System.Console.Error.WriteLine("** optimization fail error : " +
                                           e);
        }
        catch (TypeLoadException e) {
            System.Console.Error.WriteLine("** optimization fail error : " +
                                           e);
        }
        catch (TargetException e) {
            System.Console.Error.WriteLine("** optimization fail error : " +
                                           e);
        }
        catch (MemberAccessException e) {
            System.Console.Error.WriteLine("** optimization fail error : " +
                                           e);
        }
        return null;
    }
    /// <summary>
    /// Emits an invoker that takes the target as object and the arguments as an object array, and
    /// returns the result as object. Each parameter is read from the array by index and converted
    /// to its declared type. The array must have at least as many elements as the method has
    /// parameters, or indexing throws at call time.
    /// </summary>
    private IlrMethodGetter GenerateClass(MethodInfo meth) {
        int klid = meth.GetHashCode();
        string className = 
            "IlrGetMethodValue_" +meth.DeclaringType.FullName+ 
            "_" + meth.Name + klid;
      DynamicMethod getter = new DynamicMethod
            (className, typeof(Object), 
             new Type[] { typeof(Object), typeof(Object[]) },
             typeof(IlrMethodGetter).Module);
          ILGenerator il = getter.GetILGenerator();
      OpCode ARG1 = OpCodes.Ldarg_0;
      OpCode ARG2 = OpCodes.Ldarg_1;
      // Static methods get no target, and the first delegate argument is ignored.
      if (!meth.IsStatic) {
        il.Emit(ARG1);
        EmitUnboxForCall(il, meth.DeclaringType);
      }
      // Worked example: for Add(int a, string b), args[0] is unboxed as Int32 and read with
      // Ldind_I4, and args[1] is cast to string with Castclass.
      for (int i = 0; i < meth.GetParameters().Length; i++) {
        // Push the i'th argument against the callee.
        il.Emit(ARG2);
        EmitPushInteger(il, i);
        Type type = meth.GetParameters()[i].ParameterType;
        il.Emit(OpCodes.Ldelem_Ref);
        if (type.IsPrimitive) {
          EmitUnboxPrimitiveType(il, type);
        }
        else if (type.IsValueType || type == typeof(decimal) ||
                 type == typeof(DateTime)) {
          il.Emit(OpCodes.Unbox, type);
          il.Emit(OpCodes.Ldobj, type);
        }
        else if (type != typeof(Object) && !type.IsByRef) {
          if (type.IsEnum) {
            EmitUnboxPrimitiveType(il, type);
          } else {
            il.Emit(OpCodes.Castclass, type);
          }
        }
      }
      // Static methods use Call; instance methods use Callvirt, which throws
      // NullReferenceException for a null target.
      if (meth.IsStatic) {
          il.Emit(OpCodes.Call, meth);
      } else {
          il.Emit(OpCodes.Callvirt, meth);
      }
      // Void methods push null so every invoker returns an object; other results are boxed when
      // they are value types.
      if (meth.ReturnType == typeof(void)) {
          il.Emit(OpCodes.Ldnull);
      } else {
          Type ftype = meth.ReturnType;
          EmitBoxForValueType(il, ftype);
      }
      il.Emit(OpCodes.Ret);
      IlrMethodGetter result = new IlrMethodGetter();
      result.Method = (MethodInvocation)getter.CreateDelegate
          (typeof(MethodInvocation));
      
        return result;
    }

  /// <summary>
  /// Boxes only value types, since reference values are already objects.
  /// </summary>
  private static void EmitBoxForValueType(ILGenerator il, Type ftype) {
    if (ftype.IsValueType) {
      il.Emit(OpCodes.Box, ftype);
    }
  }
  /// <summary>
  /// Unbox leaves a managed pointer to the struct inside the box, which serves as the target of the
  /// following field access or call; reference types need no conversion.
  /// </summary>
  private static void EmitUnboxForCall(ILGenerator il, Type type) {
      if (type.IsValueType) {
        il.Emit(OpCodes.Unbox, type);
        if (type.Equals(typeof(System.ValueType))) {
          il.Emit(OpCodes.Ldobj, type);
          il.Emit(OpCodes.Box, type);
        }
      }
  }
  /// <summary>
  /// Converts the object on the stack to the member type: primitives by Unbox plus a sized load,
  /// other structs by Unbox plus Ldobj, and reference types by Castclass. A box of the wrong type
  /// throws InvalidCastException at call time.
  /// </summary>
  private void EmitUnboxValueType(ILGenerator il, Type type) {
      if (type.IsValueType) {
        if (type.IsPrimitive) {
            EmitUnboxPrimitiveType(il, type);
        }
        else {
            il.Emit(OpCodes.Unbox, type);
            il.Emit(OpCodes.Ldobj, type);
        }
      }
      else {
        il.Emit(OpCodes.Castclass, type);
      }
  }
  /// <summary>
  /// Uses the short forms for 0 to 8 and the general Ldc_I4 otherwise: index 3 emits Ldc_I4_3, and
  /// index 12 emits Ldc_I4 with 12.
  /// </summary>
  private static void EmitPushInteger(ILGenerator il, int i) {
    if (i == 0) {
      il.Emit(OpCodes.Ldc_I4_0);
    }
    else if (i == 1) {
      il.Emit(OpCodes.Ldc_I4_1);
    }
    else if (i == 2) {
      il.Emit(OpCodes.Ldc_I4_2);
    }
    else if (i == 3) {
      il.Emit(OpCodes.Ldc_I4_3);
    }
    else if (i == 4) {
      il.Emit(OpCodes.Ldc_I4_4);
    }
    else if (i == 5) {
      il.Emit(OpCodes.Ldc_I4_5);
    }
    else if (i == 6) {
      il.Emit(OpCodes.Ldc_I4_6);
    }
    else if (i == 7) {
      il.Emit(OpCodes.Ldc_I4_7);
    }
    else if (i == 8) {
      il.Emit(OpCodes.Ldc_I4_8);
    }
    else {
      il.Emit(OpCodes.Ldc_I4, i);
    }
  }
  /// <summary>
  /// Unbox gives the address of the boxed value, and its TypeCode picks a load of matching width. A
  /// primitive with no mapping, such as IntPtr, whose TypeCode is Object, is read with Ldobj and
  /// the type.
  /// </summary>
  private void EmitUnboxPrimitiveType(ILGenerator il, Type type) {
      il.Emit(OpCodes.Unbox, type);
      OpCode code = TypeCode2OpCode(System.Type.GetTypeCode(type));
      if (code == OpCodes.Ldobj) {
          il.Emit(code, type);
      }
      else {
          il.Emit(code);
      }
  }
  /// <summary>
  /// Maps each primitive TypeCode to its indirect load. Boolean reads one signed byte and Char two
  /// unsigned bytes. UInt64 uses Ldind_I8 because CIL has no unsigned 8-byte load and the bits are
  /// the same. Anything else falls back to Ldobj.
  /// </summary>
  private static OpCode TypeCode2OpCode(TypeCode type) {
      switch (type) {
          case TypeCode.Int16: return OpCodes.Ldind_I2;
          case TypeCode.Int32: return OpCodes.Ldind_I4;
          case TypeCode.Int64: return OpCodes.Ldind_I8;
          case TypeCode.UInt16: return OpCodes.Ldind_U2;
          case TypeCode.UInt32: return OpCodes.Ldind_U4;
          case TypeCode.UInt64: return OpCodes.Ldind_I8;
          case TypeCode.Single: return OpCodes.Ldind_R4;
          case TypeCode.Double: return OpCodes.Ldind_R8;
          case TypeCode.Char: return OpCodes.Ldind_U2;
          case TypeCode.Byte: return OpCodes.Ldind_U1;
          case TypeCode.SByte: return OpCodes.Ldind_I1;
          case TypeCode.Boolean: return OpCodes.Ldind_I1;
          default: return OpCodes.Ldobj;
      }
  }
}
}
