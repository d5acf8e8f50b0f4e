/*
 * Returns declared type parameters as SolbevanJITType arrays, for a type or a MethodInfo.
 */
using System;
using System.Reflection;



namespace ILOG.CoreRuleEngine.Jit {
    public interface SolbevanJITNativeTypeParameterFinder {
        SolbevanJITType[] GetDeclaredTypeParameters(Type clazz);
        SolbevanJITType[] GetDeclaredTypeParameters(MethodInfo method);
    }
}
