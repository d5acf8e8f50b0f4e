/*
 * Describes a type in the JIT reflection model: kind tests, names and descriptor, supertype links,
 * array and generic views, and declared members. Instantiate accepts either argument types or a
 * SolbevanJITTypeSubstitution, the type that GetTypeSubstitution returns.
 */
using System;
using System.Collections.Generic;




namespace ILOG.CoreRuleEngine.Jit {
	public interface SolbevanJITType: SolbevanJITMember, SolbevanJITReflectElement, SolbevanJITAnnotatedElement {
		bool IsClass(Type clazz);
		bool IsGeneric();
		bool IsVariable();
		bool IsWildcard();
		bool IsArray();
		bool IsEnum();
		bool IsAnnotation();
		int GetKind();
		int GetStackSize();
		SolbevanJITParsedClassName GetParsedFullName();
		string GetFullName();
		string GetPackageName();
		string GetSimpleName();
		string GetDescriptor();
		SolbevanJITType GetSuperClass();
		int GetSuperInterfaceCount();
		SolbevanJITType GetSuperInterfaceAt(int index);
		SolbevanJITType GetGenericType();
		SolbevanJITType GetRawType();
		SolbevanJITType GetUnderlyingType();
		SolbevanJITType GetComponentType();
		int GetDimensionCount();
		SolbevanJITType GetArrayType();
		SolbevanJITType GetArrayType(int dimensionCount);
		int GetDeclaredTypeParameterCount();
		SolbevanJITType GetDeclaredTypeParameterAt(int index);
		/// <summary>
		/// Members are enumerated through a count plus an index accessor, read from 0 to count - 1.
		/// GetDeclaredMethodsByName is the only lookup that returns a list.
		/// </summary>
		int GetDeclaredConstructorCount();
		SolbevanJITConstructor GetDeclaredConstructorAt(int index);
		int GetDeclaredFieldCount();
		SolbevanJITField GetDeclaredFieldAt(int index);
		int GetDeclaredMethodCount();
		SolbevanJITMethod GetDeclaredMethodAt(int index);
		IList<SolbevanJITMethod> GetDeclaredMethodsByName(string name);
		int GetDeclaredPropertyCount();
		SolbevanJITProperty GetDeclaredPropertyAt(int index);
		int GetDeclaredEnumFieldCount();
		SolbevanJITField GetDeclaredEnumFieldAt(int index);
		int GetDeclaredConstraintCount();
		SolbevanJITTypeConstraint GetDeclaredConstraintAt(int index);
		/// <summary>
		/// Because the parameter is params, the type arguments can be listed directly. A single
		/// substitution argument binds to the other overload.
		/// </summary>
		SolbevanJITType Instantiate(params SolbevanJITType[] arguments);
		SolbevanJITType Instantiate(SolbevanJITTypeSubstitution substitution);
		SolbevanJITTypeSubstitution GetTypeSubstitution();
	}
}
