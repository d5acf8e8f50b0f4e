/*
 * Defines the reflective member model of the Jit layer. A member is also a reflect element and an
 * annotated element, and has a declaring type and modifiers. Functions add parameters, exception
 * types and a type substitution; constructors and methods are functions, and fields have a type
 * and a name.
 */
using System;

namespace ILOG.CoreRuleEngine.Jit
{
	public interface SolbevanJITField : SolbevanJITMember
	{
		/// <summary>
		/// Returns a SolbevanJITType, not the System.Type of object.GetType; cast to object to get
		/// the runtime type of the implementation.
		/// </summary>
		SolbevanJITType GetType();
		String GetName();
		bool IsEnumConstant();
	}

	public interface SolbevanJITFunction : SolbevanJITMember
	{
		int GetParameterCount();
		SolbevanJITType GetParameterTypeAt(int index);
		SolbevanJITAnnotation[] GetParameterDeclaredAnnotationsAt(int index);
		bool IsCallableWith(SolbevanJITType[] argumentTypes);
		SolbevanJITType[] GetExceptionType();
		SolbevanJITTypeSubstitution GetTypeSubstitution();
	}

	public interface SolbevanJITMember : SolbevanJITReflectElement, SolbevanJITAnnotatedElement
	{
		SolbevanJITType GetDeclaringType();
		int GetModifiers();
	}

	/// <summary>
	/// Constructor of a type: a function without return type.
	/// </summary>
	public interface SolbevanJITConstructor : SolbevanJITFunction
	{
	}

	public interface SolbevanJITMethod : SolbevanJITFunction
	{
		SolbevanJITType GetReturnType();
		String GetName();
		bool IsGeneric();
		SolbevanJITMethod GetGenericMethod();
		int GetDeclaredTypeParameterCount();
		SolbevanJITType GetDeclaredTypeParameterAt(int index);
		SolbevanJITMethod Instantiate(SolbevanJITType[] arguments);
		SolbevanJITMethod Instantiate(SolbevanJITTypeSubstitution substitution);
		SolbevanJITMethod GetRawMethod();
	}
}
