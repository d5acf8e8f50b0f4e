using System;

namespace ILOG.Rules.BusinessModel
{
	/// <summary>
	/// A property added to a type by the Get/Set static methods of an extender class; its
	/// accessors are <see cref="BomExtendedMethod"/>s.
	/// </summary>
	public class BomExtendedProperty : BomProperty
	{
		public BomExtendedProperty(BomType extendedType, string name, BomMethod getMethod, BomMethod setMethod, BomTypeRef declaredType, BomParameterCollection parameters)
			: base(extendedType, name, declaredType, getMethod, setMethod)
		{
			SetParameters(parameters);
		}

		public override BomMemberTypes MemberType
		{
			get { return BomMemberTypes.ExtendedProperty; }
		}

		internal override BomRuntimeMember Copy(BomType declaringType, BomTypeImporter typeImporter)
		{
			BomMethod getMethod = GetMethod == null ? null : (BomMethod)GetMethod.Copy(declaringType, typeImporter);
			BomMethod setMethod = SetMethod == null ? null : (BomMethod)SetMethod.Copy(declaringType, typeImporter);
			BomExtendedProperty copy = new BomExtendedProperty(declaringType, Name, getMethod, setMethod, typeImporter.ImportTypeRef(DeclaredType), CopyParameters(typeImporter));
			CopyCommon(copy);
			return copy;
		}
	}
}
