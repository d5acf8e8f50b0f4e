/*
 * Returns declared type constraints for either a System.Type or a MethodInfo, through two
 * overloads.
 */
using System;
using System.Reflection;


namespace ILOG.CoreRuleEngine.Jit {
	public interface SolbevanJITNativeTypeConstraintFinder 
	{
		SolbevanJITTypeConstraint[] GetDeclaredTypeConstraints(Type clazz);
		SolbevanJITTypeConstraint[] GetDeclaredTypeConstraints(MethodInfo method);
	}
}
