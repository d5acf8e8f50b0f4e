/*
 * Abstract description of one member of a type: constructor, method, field, property or event. The
 * TypeInfo lookups return it, with DeclaredTypeMemberInfo as the subclass built by declared types.
 * Callers read the Is* flags to learn which kind they hold before using the kind-specific members.
 */
using System.CodeDom;

namespace ILOG.CoreRuleEngine.Jit.CodeDom.Msil
{
	public abstract class TypeMemberInfo
	{
		public abstract TypeInfo DeclaringTypeInfo
		{
			get;
		}

		public abstract string FullName
		{
			get;
		}

		public abstract string Name
		{
			get;
		}

		public abstract bool IsInitOnly
		{
			get;
		}

		public abstract bool IsStatic
		{
			get;
		}

		public abstract bool IsSpecialName
		{
			get;
		}

		public abstract CodeTypeReference ReturnType
		{
			get;
		}

		public abstract bool IsConstructor
		{
			get;
		}

		public abstract bool IsMethod
		{
			get;
		}

		public abstract bool IsField
		{
			get;
		}

		public abstract bool IsProperty
		{
			get;
		}

		public abstract bool IsEvent
		{
			get;
		}

		public abstract CodeTypeReference[] GetParameterTypes();

		public abstract object GetStaticFieldValue();

		protected TypeMemberInfo()
		{
		}
	}
}
