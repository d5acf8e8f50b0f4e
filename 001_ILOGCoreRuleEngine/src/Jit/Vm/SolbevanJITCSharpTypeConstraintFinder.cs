using ILOG.J2CsMapping.Reflect;
using System;
using System.Collections.Generic;

namespace ILOG.CoreRuleEngine.Jit.Vm {
/// <summary>
/// Maps the generic constraints of a type into JIT type constraints, each bounded by subtypes.
/// </summary>
internal class SolbevanJITCSharpTypeConstraintFinder: SolbevanJITNativeTypeConstraintFinder {

    /// <summary>
    /// Inner Fields.
    /// </summary>
    private SolbevanJITReflect reflect;

    /// <summary>
    /// Constructors.
    /// </summary>
    private SolbevanJITCSharpTypeConstraintFinder() {
        this.reflect = null;
    }

    public SolbevanJITCSharpTypeConstraintFinder(SolbevanJITReflect ilxjitreflect) {
        this.reflect = ilxjitreflect;
    }

    /// <summary>
    /// Returns one constraint per constraint type, in reflection order; with no constraints it
    /// returns the shared empty array.
    /// </summary>
    public SolbevanJITTypeConstraint[] GetDeclaredTypeConstraints(System.Type clazz) {
        // The reflect passed in must be an SolbevanJITCSharpReflect, or this cast throws
        // InvalidCastException.
        System.Type[] types = ((SolbevanJITCSharpReflect)(object)this.reflect).GetGenericReflect().GetGenericParameterConstraints(clazz);

        if ((types != null) && types.Length > 0) {
            int count = types.Length;
            SolbevanJITTypeConstraint[] constraints = new SolbevanJITTypeConstraint[count];

            for (int i = 0; i < count; i++) {
                SolbevanJITType type = this.reflect.GetType(types[i]);
                constraints[i] = new SolbevanJITTypeConstraint(SolbevanJITTypeConstraint.EXTENDS, type);
            }

            return constraints;
        }

        return SolbevanJITReflect.NO_TYPE_CONSTRAINTS;
    }
    
    /// <summary>
    /// The list is never filled, so this overload always returns an empty array whatever the method
    /// declares.
    /// </summary>
    public SolbevanJITTypeConstraint[] GetDeclaredTypeConstraints(System.Reflection.MethodInfo method) {
        reflect.GetMethod(method);
        method.GetGenericArguments();
        List<SolbevanJITTypeConstraint> constraints = new List<SolbevanJITTypeConstraint>();

        return constraints.ToArray();
    }

    /// <summary>
    /// Find the corresponding SolbevanJITTypeParameterFactory in the method. If the parameter
    /// is not found, throw an Exception. It shouldn't happen as long as the scope hierarchy
    /// is correct when resolving constraints of the type.
    /// </summary>
    /// <param name="jitMethod">The JIT's method where to search the type parameter is.</param>
    /// <param name="name">The type parameter's name.</param>
    /// <returns>The SolbevanJITTypeParameterFactory from the jitMethod.</returns>
    /// <exception cref="System.Exception">IllegalState</exception>
    private SolbevanJITTypeParameterFactory FindCorrespondingTypeParameter(SolbevanJITMethod jitMethod, String name) {
        // Only declared parameters of kind VARIABLE are matched, by simple name; the first match
        // wins.
        for (int j = 0; j < jitMethod.GetDeclaredTypeParameterCount(); j++) {
            SolbevanJITType varparam = jitMethod.GetDeclaredTypeParameterAt(j);

            // Check if they are the same parameter.
            if (varparam.GetKind() == SolbevanJITType_Constants.VARIABLE && varparam.GetSimpleName().Equals(name)) {
                return ((SolbevanJITTypeParameterFactory)varparam);
            }
        }

        // Reaching here means the name is not declared on this method.
        throw new System.Exception("IllegalState " + name);
    }
}
}
