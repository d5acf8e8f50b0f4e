/*
 * Static helpers over the rule engine's type models: they derive package and class names, test
 * numeric, cast and assignment compatibility, classify how a parameter type accepts an argument,
 * and check whether an overload is the most specific. The class keeps no state, and its methods
 * are independent except for two links. IsApplicableExtended relies on GetPrimitiveType to pair
 * wrapper types with primitives on the Java platform. The two-argument IsMostSpecific and
 * IsMostSpecificVarargs both pass through to the three-argument IsMostSpecific with a fixed match
 * kind.
 */
namespace ILOG.CoreRuleEngine.Factory {
using System;
using System.Collections;
using System.Reflection;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Util;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Text;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Factory;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrXomUtilities {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static string ComputePackageName(IlrType clazz) {
            // An array type takes its package from its element type, so the method recurses down
            // the component chain before it looks at namespaces.
            IlrType componentType = clazz.GetComponentType();
            if (componentType != null) {
                return ComputePackageName(componentType);
            }
            IlrNamespace ns = clazz.GetEnclosingNamespace();
            if (ns != null) {
                // The loop walks outward to the nearest IlrBomPackage. If the chain ends first,
                // the name of the outermost namespace is returned instead. A type with no
                // enclosing namespace gives null.
                while(!(ns is IlrBomPackage)) {
                    IlrNamespace ens = ns.GetEnclosingNamespace();
                    if (ens == null) {
                        return ns.GetFullyQualifiedName();
                    }
                    ns = ens;
                }
                return ns.GetFullyQualifiedName();
            }
            return null;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static string GetClassName(IlrReflectClass clazz) {
            IlrReflectClass componentType = clazz.GetComponentClass();
            if (componentType != null) {
                // For an array, the result is the component's class name plus brackets. For
                // example, a component whose class name is a.B yields "a.B[]".
                return componentType.GetClassName() + "[]";
            }
            return clazz.GetFullyQualifiedName();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static string GetShortClassName(IlrReflectClass clazz) {
            string qualifiedName = clazz.GetClassName();
            string packageName = clazz.GetPackageName();
            if (packageName == null || packageName.Length == 0) {
                return qualifiedName;
            }
            // The package prefix and one separator character are both removed. For example,
            // "com.x.Foo" with package "com.x" (length 5) gives Substring(6), which is "Foo". This
            // assumes the qualified name starts with the package name followed by a single
            // separator.
            return qualifiedName.Substring(packageName.Length + 1);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static bool MatchShortClassName(IlrReflectClass clazz, string shortName) {
            // The name is compared by exact, case-sensitive string equality.
            return ( clazz.GetName().Equals(shortName));
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static bool IsNumber(IlrReflectClass clazz) {
            // Only the six primitives listed count as numbers, so char, boolean and any other
            // primitive return false.
            return clazz.IsPrimitive()
                && (clazz == clazz.GetReflect().GetByteType()
                    || clazz == clazz.GetReflect().GetShortType()
                    || clazz == clazz.GetReflect().GetIntType()
                    || clazz == clazz.GetReflect().GetLongType()
                    || clazz == clazz.GetReflect().GetFloatType()
                    || clazz == clazz.GetReflect().GetDoubleType());
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static bool IsPossibleInstanceOf(IlrReflectClass thisType, IlrReflectClass valueType) {
            // The result is true when either type can be assigned from the other, so a value of
            // valueType could be a thisType at run time. A null valueType, or a primitive on
            // either side, gives false.
            return valueType != null
                && !valueType.IsPrimitive()
                && !thisType.IsPrimitive()
                && (thisType.IsAssignableFrom(valueType)
                    || valueType.IsAssignableFrom(thisType));
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static bool IsCastableFrom(IlrReflectClass resultType, IlrReflectClass initialType) {
            IlrReflect reflect = resultType.GetReflect();
            // A null initialType stands for a value with no type, which can be cast to any
            // non-primitive result type.
            if (initialType == null) {
                return !resultType.IsPrimitive();
            }
            if (resultType.IsAssignableFrom(initialType)) {
                return true;
            }
            // Downcasts are accepted as well as upcasts.
            if (initialType.IsAssignableFrom(resultType)) {
                return true;
            }
            // Past the reference checks, both sides must be numbers (by the instance IsNumber) or
            // char for the cast to be allowed.
            if (!resultType.IsNumber() && resultType != reflect.CharType() 
                    || !initialType.IsNumber() && initialType != reflect.CharType()) {
                return false;
            }
            return true;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static bool IsAssignableFrom(IlrReflectClass leftType, IlrReflectClass rightType, object rightValue) {
            IlrReflect reflect = leftType.GetReflect();
            // When normal applicability fails, the only remaining case is an int with a known
            // value being narrowed into a smaller type whose range holds it.
            if (leftType.IsApplicable(rightType)) {
                return true;
            }
            if (rightType != reflect.IntType()) {
                return false;
            }
            if (rightValue == null) {
                return false;
            }
            // Convert.ToInt32 throws if rightValue cannot be converted to an int.
            int intValue = (int)(System.Convert.ToInt32(rightValue));
            // Byte is the unsigned .NET byte, so its range is 0..255; the signed SByte takes
            // -128..127.
            if (leftType == reflect.ByteType() && intValue >= 0 && intValue <= 255) {
                return true;
            }
            if (leftType == reflect.SByteType() && intValue >= - 128 && intValue <= 127) {
                return true;
            }
            // For example, 200 is accepted for Byte but not for SByte, and 40000 is accepted for
            // char (0..65535) but not for short.
            if (leftType == reflect.ShortType() && intValue >= - 32768 && intValue <= 32767) {
                return true;
            }
            if (leftType == reflect.CharType() && intValue >= 0 && intValue <= 65535) {
                return true;
            }
            return false;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static IlrType GetPrimitiveType(IlrType wrapper) {
            // Wrapper names are matched only when the namespace name starts with "java.lang".
            // Because this is a prefix check, any namespace that begins with it also qualifies.
            IlrNamespace ns = wrapper.GetEnclosingNamespace();
            if (ns == null) {
                return null;
            }
            string nsName = ns.GetFullyQualifiedName();
            if (nsName == null || !nsName.StartsWith("java.lang")) {
                return null;
            }
            IlrObjectModel om = wrapper.GetObjectModel();
            
            string name = wrapper.GetName();
            if (name.Equals("Integer")) {
                return om.GetIntType();
            }
            if (name.Equals("Boolean")) {
                return om.GetBooleanType();
            }
            if (name.Equals("Character")) {
                return om.GetCharType();
            }
            if (name.Equals("Short")) {
                return om.GetShortType();
            }
            if (name.Equals("Byte")) {
                return om.GetByteType();
            }
            if (name.Equals("Long")) {
                return om.GetLongType();
            }
            if (name.Equals("Float")) {
                return om.GetFloatType();
            }
            if (name.Equals("Double")) {
                return om.GetDoubleType();
            }
            // Names not listed, and wrappers outside that namespace, give null.
            return null;
        }
        
        /// <summary>
        /// Make a conjecture as to how an applicability matches in the case that a match is failing, for the purpose of debugging
        /// </summary>
        /// <param name="par"> a lefthand side or parameter type </param>
        /// <param name="arg"> an argument or righthand side type </param>
        /// <returns> a method application type, including those that are not applicable </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static IlrReflectClass_Constants.Applicable IsApplicableExtended(IlrType par, IlrType arg) {
            // On platforms other than Java, the result can only be APPLICABLE or NOT_APPLICABLE.
            if (par.IsApplicable(arg)) {
                return IlrReflectClass_Constants.Applicable.APPLICABLE;
            }
            if (par.GetObjectModel().GetPlatform() == IlrObjectModel_Constants.Platform.JAVA) {
                if (arg == null) {
                    return IlrReflectClass_Constants.Applicable.NOT_APPLICABLE;
                }
                if (par.IsPrimitiveType()) {
                    // The wrapper argument is mapped to its primitive. For example, an Integer
                    // argument becomes int, and if a primitive par accepts int, the match is
                    // classified as UNBOXING.
                    IlrType parPrimitive = GetPrimitiveType(arg);
                    if (parPrimitive != null && par.IsApplicable(parPrimitive)) {
                        return IlrReflectClass_Constants.Applicable.UNBOXING;
                    }
                } else {
                    // A void argument is excluded, so only real primitive values are considered
                    // for boxing.
                    if (arg.IsPrimitiveType() && arg != arg.GetObjectModel().GetVoidType()) {
                        // GetPrimitiveType(par) gives the primitive for a wrapper par. For
                        // example, par Integer and arg int are equal after this mapping, which
                        // gives BOXING.
                        IlrType wrapper = GetPrimitiveType(par);
                        if (wrapper == arg) {
                            return IlrReflectClass_Constants.Applicable.BOXING;
                        } 
                        // If the mapping does not match, a primitive arg that par can be assigned
                        // from also counts as BOXING.
                        IlrClass argClass = (IlrClass)arg;
                        if (par.IsAssignableFrom(argClass)) {
                            return IlrReflectClass_Constants.Applicable.BOXING;
                        }
                    }
                }
            }     
            return IlrReflectClass_Constants.Applicable.NOT_APPLICABLE;
        }


        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static bool IsMostSpecific(IlrReflectMemberWithParameter par, IList members) {
            return IsMostSpecific(par, members, IlrReflectArgument.MatchKind.REGULAR);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static bool IsMostSpecificVarargs(IlrReflectMemberWithParameter par, IList members) {
            return IsMostSpecific(par, members, IlrReflectArgument.MatchKind.VARARGS);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static bool IsMostSpecific(IlrReflectMemberWithParameter par, IList members, IlrReflectArgument.MatchKind matchKind) {
            int memberCount = members.Count;
            // The loop returns false as soon as par's argument matches the argument of any other
            // member under matchKind. par itself is skipped by reference comparison. An empty
            // list, or a list holding only par, returns true.
            for (int i = 0; i < memberCount; i++) {
                IlrReflectMemberWithParameter member = (IlrReflectMemberWithParameter) members[i];
                if (par != member) {
                    IlrReflectArgument memberArg = member.GetArgument();
                    if (par.GetArgument().Match(memberArg, matchKind)) {
                        return false;
                    }
                }
            }
            return true;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static bool ComputeHasWildcardArgument(IList parameters) {
            // A null list counts as having no wildcard. Otherwise the first wildcard parameter
            // type returns true. Each element must be an IlrParameter, or the cast throws
            // InvalidCastException.
            if (parameters == null) {
                return false;
            } 
            int n = parameters.Count;
            for (int i = 0; i < n; i++) {
                IlrType parType = ((IlrParameter) parameters[i]).GetParameterType();
                if (parType.IsWildcardType()) {
                    return true;
                }
            }
            return false;
        }
    }
}
