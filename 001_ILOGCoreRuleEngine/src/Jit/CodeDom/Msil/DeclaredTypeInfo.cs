/*
 * Describes a type that exists only as a CodeDom CodeTypeDeclaration, answering the TypeInfo
 * questions about kind, base type and members by reading the declaration instead of using
 * reflection. Member lookups scan the declaration's Members in order and match names by ordinal
 * comparison. For methods, constructors and indexers they also match parameter types, resolved
 * through the caller's TypeResolver. The first hit is wrapped in a DeclaredTypeMemberInfo named
 * from FullName. Equality and hashing both rest on the full name. No reflected type or assembly is
 * reported, so callers branch on HasReflectedType or HasDeclaredType.
 */
using System.CodeDom;

namespace ILOG.CoreRuleEngine.Jit.CodeDom.Msil
{
	/// <summary>
	/// A type descriptor is much like a System.Type.  Except that when it is based on a CodeDom * Declaration, 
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
	public class DeclaredTypeInfo: TypeInfo
	{
		/// <summary>
		/// Set by the constructor or setter, or filled in lazily by the BaseTypeInfo getter.
		/// </summary>
		TypeInfo baseType = null;
		private TypeInfo elementType = null;
		int arrayRank = 0;
		/// <summary>
		/// Replaced by every public constructor; the empty default is only kept by the private
		/// constructor.
		/// </summary>
		private CodeTypeDeclaration declaredType = new CodeTypeDeclaration();

		/// <summary>
		/// When empty, FullName falls back to the declaration's simple Name.
		/// </summary>
		private string declaredTypeFullName = string.Empty;
		
		private DeclaredTypeInfo() {}

		public DeclaredTypeInfo(CodeTypeDeclaration typeDeclaration, string fullName)
		{
			if (typeDeclaration == null)
			{
				throw new System.ArgumentNullException("typeDeclaration");
			}

			declaredType = typeDeclaration;
			declaredTypeFullName = fullName;
		}

		/// <summary>
		/// Array form: element and base type are both required, and IsArray also needs a rank above
		/// zero; rank itself is not checked.
		/// </summary>
		public DeclaredTypeInfo(CodeTypeDeclaration typeDeclaration, string fullName, 
			TypeInfo baseTypeInfo, TypeInfo element, int rank)
		{
			if (typeDeclaration == null)
			{
				throw new System.ArgumentNullException("typeDeclaration");
			}
			if (element == null)
			{
				throw new System.ArgumentNullException("element");
			}
			if (baseTypeInfo == null)
			{
				throw new System.ArgumentNullException("baseTypeInfo");
			}

			this.elementType = element;
			this.arrayRank = rank;
			this.baseType = baseTypeInfo;
			declaredType = typeDeclaration;
			declaredTypeFullName = fullName;
		}

		public override bool IsArray
		{
			get
			{
				return (elementType != null && arrayRank > 0);
			}
		}

		public override TypeInfo BaseTypeInfo
		{
			// The result is cached once found. Enum is tested before struct, and struct before
			// class, so the first matching flag decides: System.Enum, System.ValueType or object.
			// A declaration matching none of them returns null and is not cached, so the check
			// runs again on each call.
			get
			{
				if (this.baseType != null)
				{
					return this.baseType;
				}

				if (declaredType.IsEnum)
				{
					this.baseType = new ReflectedTypeInfo(typeof(System.Enum));
				}
				else if (declaredType.IsStruct)
				{
					this.baseType = new ReflectedTypeInfo(typeof(System.ValueType));
				}
				else if (declaredType.IsClass)
				{
					this.baseType = new ReflectedTypeInfo(typeof(object));
				}

				return this.baseType;
			}
			set
			{
				this.baseType = value;
			}
		}

		public override TypeInfo ElementTypeInfo
		{
			get
			{
				return this.elementType;
			}
		}

		public override bool IsDelegate
		{
			get
			{
				return declaredType is CodeTypeDelegate;
			}
		}

		/// <summary>
		/// Never returns null: a non-delegate gets an empty array, and a delegate gets its
		/// parameter types in declaration order.
		/// </summary>
		public override CodeTypeReference[] GetDelegateParameters()
		{
			CodeTypeReference[] ret = new CodeTypeReference[0];
			if (IsDelegate)
			{
				CodeTypeDelegate d = declaredType as CodeTypeDelegate;
				ret = new CodeTypeReference[d.Parameters.Count];
				int i = 0;
				foreach (CodeParameterDeclarationExpression p in d.Parameters)
				{
					ret[i++] = p.Type;
				}
			}
			return ret;
		}

		public override CodeTypeReference GetDelegateReturnType()
		{
			if (IsDelegate)
			{
				return (declaredType as CodeTypeDelegate).ReturnType;
			}
			// Non-delegates have no return type to report.
			return null;
		}

		public override int ArrayRank
		{
			get
			{
				return this.arrayRank;
			}
		}

		/// <summary>
		/// Example: built with "Ns.Node" this returns "Ns.Node"; built with an empty name it
		/// returns the declaration's Name, such as "Node". A null full name makes the Length check
		/// throw.
		/// </summary>
		public override string FullName
		{
			get
			{
				if (declaredTypeFullName.Length > 0)
				{
					return declaredTypeFullName;
				}
				return declaredType.Name;
			}
		}

		public override bool IsInterface
		{
			get
			{
				return declaredType.IsInterface;
			}
		}

		public override bool IsEnum
		{
			get
			{
				return declaredType.IsEnum;
			}
		}

		public override bool IsValueType
		{
			get
			{
				// Enums count as value types here, matching IsValueType in reflection.
				return declaredType.IsEnum || declaredType.IsStruct;
			}
		}

		/// <summary>
		/// Hash comes from FullName, as equality does, so two instances wrapping different
		/// declarations with the same name are equal and hash the same.
		/// </summary>
		public override int GetHashCode()
		{
			return this.FullName.GetHashCode();
		}

		/// <summary>
		/// Requires the exact same runtime class, so a reflected descriptor with the same name is
		/// unequal through this overload.
		/// </summary>
		public override bool Equals(object rhs)
		{
			if (rhs == null || this.GetType() != rhs.GetType())
			{
				return false;
			}
			return Equals((TypeInfo) (DeclaredTypeInfo) rhs);
		}

		/// <summary>
		/// Accepts any TypeInfo subclass and compares full names ordinally and case-sensitively; a
		/// null argument throws.
		/// </summary>
		public bool Equals(TypeInfo rhs)
		{
			return string.CompareOrdinal(rhs.FullName, this.FullName) == 0;
		}

		/// <summary>
		/// The counts must match. A null-typed argument, such as TypeInfo.NullTypeInfo, matches any
		/// reference-type parameter without comparison. Against a value-type parameter, or when the
		/// argument is typed, the resolved parameter type must compare equal.
		/// </summary>
		private bool HasSameTypes(TypeResolver resolver, CodeParameterDeclarationExpressionCollection parameters, TypeInfo[] expressions)
		{
			if (parameters.Count != expressions.Length)
			{
				return false;
			}

			for (int i=0;i<expressions.Length;i++)
			{
				TypeInfo nodeType = resolver(parameters[i].Type);
				if (nodeType.IsValueType == true || expressions[i].IsNullType == false)
				{
					if (expressions[i].Equals(nodeType) == false)
					{
						return false;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Only CodeMemberMethod members with the exact name are tried. A null parameter array
		/// means no arguments, and null is returned when nothing matches.
		/// </summary>
		public override TypeMemberInfo GetMethod(TypeResolver resolver, string methodName, TypeInfo[] parameters)
		{
			if (parameters == null)
			{
				parameters = new TypeInfo[0];
			}

			foreach (CodeTypeMember member in this.declaredType.Members)
			{
				if (string.CompareOrdinal(methodName, member.Name) == 0)
				{
					if (member is CodeMemberMethod)
					{
						if (HasSameTypes(resolver, ((CodeMemberMethod) member).Parameters, parameters))
						{
							return new DeclaredTypeMemberInfo(this, member, this.FullName + "." + member.Name);
						}
					}
				}
			}
			return null;
		}

		public override TypeMemberInfo GetTypeConstructor(TypeResolver resolver, TypeInfo[] parameters)
		{
			return GetConstructorWork(resolver, parameters, true);
		}

		public override TypeMemberInfo GetConstructor(TypeResolver resolver, TypeInfo[] parameters)
		{
			return GetConstructorWork(resolver, parameters, false);
		}

		/// <summary>
		/// The isStatic flag chooses between instance constructors (CodeConstructor) and the type
		/// initializer (CodeTypeConstructor); other members give null from the cast and are
		/// skipped.
		/// </summary>
		private TypeMemberInfo GetConstructorWork(TypeResolver resolver, TypeInfo[] parameters, bool isStatic)
		{
			if (parameters == null)
			{
				parameters = new TypeInfo[0];
			}

			foreach (CodeTypeMember member in this.declaredType.Members)
			{
				CodeMemberMethod method;
				if (isStatic == false)
				{
					method = member as CodeConstructor;
				}
				else
				{
					method = member as CodeTypeConstructor;
				}
				
				if (method != null)
				{
					if (HasSameTypes(resolver, method.Parameters, parameters))
					{
						// For a type named Ns.Node the name is Ns.Node..ctor, or Ns.Node..cctor
						// for the static case.
						return new DeclaredTypeMemberInfo(this, member,	this.FullName + "." + (isStatic ? ".cctor" : ".ctor"));
					}
				}
			}

			// If nothing matches, a new parameterless constructor is created for the result only;
			// it is not added to the declaration. This method therefore never returns null.
			CodeTypeMember r;
			if (isStatic == false)
			{
				r = new CodeConstructor();
			}
			else
			{
				r = new CodeTypeConstructor();
			}
			CodeTypeMember ctor = r;
			return new DeclaredTypeMemberInfo(this, ctor, this.FullName + "." + (isStatic ? ".cctor" : ".ctor"));
		}

		/// <summary>
		/// Matching is by name alone, so an indexer named Item would also be returned here.
		/// </summary>
		public override TypeMemberInfo GetProperty(string propertyName)
		{
			foreach (CodeTypeMember member in this.declaredType.Members)
			{
				if (string.CompareOrdinal(propertyName, member.Name) == 0)
				{
					if (member is CodeMemberProperty)
					{
						return new DeclaredTypeMemberInfo(this, member, this.FullName + "." + member.Name);
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Only properties named Item with at least one parameter qualify, and their parameters
		/// must match as in HasSameTypes.
		/// </summary>
		public override TypeMemberInfo GetIndexerProperty(TypeResolver resolver, TypeInfo[] parameters)
		{
			if (parameters == null)
			{
				parameters = new TypeInfo[0];
			}

			foreach (CodeTypeMember member in this.declaredType.Members)
			{
				CodeMemberProperty property =  member as CodeMemberProperty;
				if (property != null)
				{
					if (property.Parameters.Count > 0)
					{
						if (string.CompareOrdinal(property.Name, "Item") == 0)
						{
							if (HasSameTypes(resolver, property.Parameters, parameters))
							{
								return new DeclaredTypeMemberInfo(this, member, this.FullName + ".Item");
							}
						}
					}
				}
			}
			return null;
		}

		public override TypeMemberInfo GetField(string fieldName)
		{
			foreach (CodeTypeMember member in this.declaredType.Members)
			{
				if (string.CompareOrdinal(fieldName, member.Name) == 0)
				{
					if (member is CodeMemberField)
					{
						return new DeclaredTypeMemberInfo(this, member, this.FullName + "." + member.Name);
					}
				}
			}
			return null;
		}

		public override TypeMemberInfo GetEvent(string eventName)
		{
			foreach (CodeTypeMember member in this.declaredType.Members)
			{
				if (member is CodeMemberEvent)
				{
					if (string.CompareOrdinal(eventName, member.Name) == 0)
					{
						return new DeclaredTypeMemberInfo(this, member, this.FullName + "." + member.Name);
					}
				}
			}
			return null;
		}

		public override CodeTypeParameterCollection GetTypeParameters()
		{
			return this.declaredType.TypeParameters;
		}

		/// <summary>
		/// A declared type has no runtime Type, so ReflectedType and Assembly return null.
		/// </summary>
		public override bool HasReflectedType
		{
			get
			{
				return false;
			}
		}

		public override System.Type ReflectedType
		{
			get
			{
				return null;
			}
		}

		public override bool HasDeclaredType
		{
			get
			{
				return true;
			}
		}

		public override CodeTypeDeclaration DeclaredType
		{
			get
			{
				return this.declaredType;
			}
		}

		public override System.Reflection.Assembly Assembly
		{
			get
			{
				return null;
			}
		}
	}
}
