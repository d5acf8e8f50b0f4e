using System;

namespace ILOG.Rules.BusinessModel
{
	/// <summary>
	/// A method of a BOM type; also the accessors of a property.
	/// </summary>
	public class BomMethod : BomRuntimeMember
	{
		private BomElement _parent;

		public BomMethod(BomType declaringType, string name, BomTypeRef returnType)
			: base(declaringType, name, returnType)
		{
		}

		public BomMethod(BomType declaringType, string name, BomTypeRef returnType, BomParameter[] parameters)
			: base(declaringType, name, returnType)
		{
			SetParameters(new BomParameterCollection(parameters));
		}

		public override BomMemberTypes MemberType
		{
			get { return BomMemberTypes.Method; }
		}

		/// <summary>
		/// "Ns.Type.Method(System.Int32,System.String)"; "Ns.Type.Method()" without parameters.
		/// </summary>
		public override string UniqueName
		{
			get { return GetUniqueName('(', ')', true); }
		}

		/// <summary>
		/// The property whose accessor this method is, or else the declaring type.
		/// </summary>
		public override BomElement Parent
		{
			get { return _parent ?? DeclaringType; }
		}

		internal void SetParent(BomElement parent)
		{
			_parent = parent;
		}

		/// <summary>
		/// An accessor takes the display text of its property: the getter as it is, the setter as
		/// "set ... to {n}" ("make it {n} that ..." for a bool value), {n} being its value parameter.
		/// </summary>
		protected override string DefaultDisplayTextImpl
		{
			get
			{
				BomProperty property = _parent as BomProperty;
				string text = property == null ? null : property.DisplayText;
				if (String.IsNullOrEmpty(text) || (property.GetMethod != this && Parameters.Count == 0))
					return base.DefaultDisplayTextImpl;
				if (property.GetMethod == this)
					return text;
				BomParameter value = Parameters[Parameters.Count - 1];
				string slot = "{" + (Parameters.Count - 1) + "}";
				return value.TypeRef.TypeId == BomTypeId.Bool ? "make it " + slot + " that " + text : "set " + text + " to " + slot;
			}
		}

		internal override BomRuntimeMember Copy(BomType declaringType, BomTypeImporter typeImporter)
		{
			BomMethod copy = new BomMethod(declaringType, Name, typeImporter.ImportTypeRef(DeclaredType));
			copy.SetParameters(CopyParameters(typeImporter));
			CopyCommon(copy);
			return copy;
		}
	}
}
