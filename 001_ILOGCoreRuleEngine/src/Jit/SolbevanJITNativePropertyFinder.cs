/*
 * Lists the properties a System.Type declares as SolbevanJITNativeProperty objects.
 */
using System;



namespace ILOG.CoreRuleEngine.Jit {
	public interface SolbevanJITNativePropertyFinder
	{
		SolbevanJITNativeProperty[] GetDeclaredProperties(Type clazz);
	}
}
