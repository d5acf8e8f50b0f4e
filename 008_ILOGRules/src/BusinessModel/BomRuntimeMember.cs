using System;
using System.Text;

namespace ILOG.Rules.BusinessModel
{
	/// <summary>
	/// A member that exists at run time on objects of its declaring type: a field, a property or
	/// a method.
	/// </summary>
	public abstract class BomRuntimeMember : BomMember
	{
		private BomTypeRef _declaredType;
		private BomParameterCollection _parameters = BomParameterCollection.EmptyParameters;
		private bool _isStatic;
		private bool _isOverride;

		protected BomRuntimeMember(BomType declaringType, string name, BomTypeRef declaredType)
			: base(declaringType, name)
		{
			_declaredType = declaredType;
		}

		/// <summary>
		/// The type of the value: field or property type, method return type.
		/// </summary>
		public BomTypeRef DeclaredType
		{
			get { return _declaredType; }
		}

		internal void SetDeclaredType(BomTypeRef declaredType)
		{
			_declaredType = declaredType;
		}

		public BomParameterCollection Parameters
		{
			get { return _parameters; }
		}

		internal void SetParameters(BomParameterCollection parameters)
		{
			_parameters = parameters ?? BomParameterCollection.EmptyParameters;
		}

		public bool IsStatic
		{
			get { return _isStatic; }
			set { _isStatic = value; }
		}

		public bool IsOverride
		{
			get { return _isOverride; }
			set { _isOverride = value; }
		}

		public virtual bool CanRead
		{
			get { return false; }
		}

		public virtual bool CanWrite
		{
			get { return false; }
		}

		/// <summary>
		/// The full name followed by the parameter types between the given brackets, as in
		/// "Ns.Type.Method(System.Int32,System.String)".
		/// </summary>
		protected string GetUniqueName(char open, char close, bool always)
		{
			if (!always && _parameters.Count == 0)
			{
				return FullName;
			}
			return FullName + open + BomUtilities.GetParametersString(_parameters, true) + close;
		}

		protected override string DefaultDisplayTextImpl
		{
			get
			{
				StringBuilder text = new StringBuilder();
				text.Append(IsStatic ? DeclaringType.Name : "{this}");
				text.Append('.').Append(Name);
				if ((MemberType & BomMemberTypes.Method) != 0)
				{
					text.Append('(').Append(BomUtilities.GetParametersDisplayText(_parameters)).Append(')');
				}
				else if (_parameters.Count > 0)
				{
					text.Append('[').Append(BomUtilities.GetParametersDisplayText(_parameters)).Append(']');
				}
				return text.ToString();
			}
		}

		/// <summary>
		/// The code that invokes this member: its Translation property with "{this}" replaced by
		/// the context's instance name and "{n}" by its n-th argument, or else the plain member
		/// access ("$.Name(`0, `1)", or "Ns.Type.Name(...)" when static).
		/// </summary>
		public string GetInvocationString(BomInvocationContext context)
		{
			string translation = BomMemberProperties.GetTranslation(this);
			StringBuilder text = new StringBuilder();
			if (!String.IsNullOrEmpty(translation))
			{
				TextParser parser = new TextParser(translation);
				while (parser.Read())
				{
					switch (parser.TokenType)
					{
						case TextParser.Token.This:
							text.Append(context.InstanceName);
							break;
						case TextParser.Token.Argument:
							text.Append(context.Args != null && parser.Argument < context.Args.Length ? context.Args[parser.Argument] : "{" + parser.Argument + "}");
							break;
						default:
							text.Append(parser.Text);
							break;
					}
				}
				return text.ToString();
			}
			text.Append(IsStatic ? DeclaringType.FullName.Replace('+', '.') : context.InstanceName).Append('.').Append(Name);
			bool method = (MemberType & BomMemberTypes.Method) != 0;
			if (method || _parameters.Count > 0)
			{
				text.Append(method ? '(' : '[');
				for (int i = 0; i < _parameters.Count; i++)
				{
					if (i > 0)
					{
						text.Append(", ");
					}
					text.Append(context.Args != null && i < context.Args.Length ? context.Args[i] : "{" + i + "}");
				}
				text.Append(method ? ')' : ']');
			}
			return text.ToString();
		}

		/// <summary>
		/// Copies this member, with its parameters and properties, into a type of another model.
		/// </summary>
		internal abstract BomRuntimeMember Copy(BomType declaringType, BomTypeImporter typeImporter);

		internal BomParameterCollection CopyParameters(BomTypeImporter typeImporter)
		{
			if (_parameters.Count == 0)
			{
				return BomParameterCollection.EmptyParameters;
			}
			BomParameterCollection copy = new BomParameterCollection();
			foreach (BomParameter parameter in _parameters)
			{
				copy.Add(parameter.Copy(typeImporter));
			}
			return copy;
		}

		internal void CopyCommon(BomRuntimeMember copy)
		{
			copy.IsStatic = IsStatic;
			copy.IsOverride = IsOverride;
			copy.CopyPropertiesFrom(this);
		}

		/// <summary>
		/// Two runtime members are equal when they have the same kind, unique name, value type
		/// and staticness.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (ReferenceEquals(this, obj))
			{
				return true;
			}
			BomRuntimeMember other = obj as BomRuntimeMember;
			return other != null
				&& other.MemberType == MemberType
				&& other.UniqueName == UniqueName
				&& other.IsStatic == IsStatic
				&& other.CanRead == CanRead
				&& other.CanWrite == CanWrite
				&& (other.DeclaredType == null ? DeclaredType == null : DeclaredType != null && other.DeclaredType.FullName == DeclaredType.FullName);
		}

		public override int GetHashCode()
		{
			return UniqueName.GetHashCode();
		}
	}
}
