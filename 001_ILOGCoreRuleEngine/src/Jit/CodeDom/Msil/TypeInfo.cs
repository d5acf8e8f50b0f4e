using System.CodeDom;
using System.Reflection;

namespace ILOG.CoreRuleEngine.Jit.CodeDom.Msil
{
	/// <summary>
	/// A type descriptor is much like a System.Type.  Except that when it is based on a CodeTypeDeclaration,
	/// it will have information that is not available through Reflection.
	/// 
	/// For example, if you were to do this:
	/// 
	/// 	CodeTypeDeclaration nodeType = new CodeTypeDeclaration("Node");
	/// 	nodeType.Attributes = MemberAttributes.Static;
	/// 	nodeType.BaseTypes.Add("ASTNode");
	/// 	TypeDescriptor descriptor = TypeDescriptor(nodeType);
	/// 	
	/// Then using the TypeDescriptor to create an instance of nodetype is 
	/// illegal because a static class cannot be instanciated.  In this case you would 
	/// not want to be able to access descriptor.Refective.Type because descriptor.Type would 
	/// throw an exception if the CodeTypeDeclaration was declaring a Static class.
	/// 
	/// TypeDescriptor also lets you use a TypeDescriptor without Reflection involved.  This is
	/// handy since eveything in MSIL is described with CodeDom.  Having a TypeDescriptor based on a
	/// CodeTypeDeclaration lets you get type information about a CodeDom generated type.
	/// </summary>
	public abstract class TypeInfo
	{
		/// <summary>
		/// Shared marker for the type of a null literal; it describes object but reports
		/// IsNullType, which lets parameter matching accept it for reference types.
		/// </summary>
		public static TypeInfo NullTypeInfo;
		
		/// <summary>
		/// Created once per process. Every other instance keeps isNull false because the field is
		/// private and set only here.
		/// </summary>
		static TypeInfo ()
		{
			NullTypeInfo = new ReflectedTypeInfo(typeof(object));
			NullTypeInfo.isNull = true;
		}
		
		
		private bool isNull;
		
		public bool IsNullType
		{
			get
			{
				return isNull;
			}
		}
		
		/// <summary>
		/// Carries the in, out or ref direction of the value this type describes; it is not part of
		/// equality.
		/// </summary>
		private FieldDirection direction;
		
		public FieldDirection Direction
		{
			get
			{
				return direction;
			}
			set
			{
				direction = value;
			}
		}
		/// <summary>
		/// A member-wise copy, so that a direction can be set without changing the cached original.
		/// </summary>
		public TypeInfo Copy()
		{
			return (TypeInfo)MemberwiseClone();
		}

		public abstract bool IsArray
		{
			get;
		}

		public abstract int ArrayRank
		{
			get;
		}

		public abstract TypeInfo ElementTypeInfo
		{
			get;
		}

		public abstract string FullName
		{
			get;
		}

		public abstract bool IsInterface
		{
			get;
		}

		public abstract bool IsEnum
		{
			get;
		}

		public abstract bool IsValueType
		{
			get;
		}

		public abstract bool IsDelegate
		{
			get;
		}

		/// <summary>
		/// Parameter and return types of a delegate type; implementations decide what non-delegates
		/// return.
		/// </summary>
		public abstract CodeTypeReference[] GetDelegateParameters();
		public abstract CodeTypeReference GetDelegateReturnType();
		
		/// <summary>
		/// The resolver maps CodeTypeReference values to TypeInfo so that declared parameter types
		/// can be compared with the argument types.
		/// </summary>
		public abstract TypeMemberInfo GetMethod(TypeResolver resolver, string methodName, TypeInfo[] parameters);
		public abstract TypeMemberInfo GetField(string fieldName);
		public abstract TypeMemberInfo GetProperty(string propertyName);
		public abstract TypeMemberInfo GetIndexerProperty(TypeResolver resolver, TypeInfo[] parameters);
		public abstract TypeMemberInfo GetConstructor(TypeResolver resolver, TypeInfo[] parameters);
		public abstract TypeMemberInfo GetTypeConstructor(TypeResolver resolver, TypeInfo[] parameters);
		public abstract TypeMemberInfo GetEvent(string eventName);

		public abstract CodeTypeParameterCollection GetTypeParameters();

		public abstract bool HasReflectedType
		{
			get;
		}


		public abstract System.Type ReflectedType
		{
			get;
		}

		public abstract bool HasDeclaredType
		{
			get;
		}

		public abstract CodeTypeDeclaration DeclaredType
		{
			get;
		}

		public abstract Assembly Assembly
		{
			get;
		}
		
		public abstract TypeInfo BaseTypeInfo
		{
			get;
			set;
		}
		
		protected TypeInfo()
		{
		}
		
		/// <summary>
		/// FullName must not be null when this is used for display or string building.
		/// </summary>
		public override string ToString()
		{
			return FullName;
		}
	}
}
