using System;

namespace ILOG.Rules.BusinessModel
{
	/// <summary>
	/// A field of a BOM type.
	/// </summary>
	public class BomField : BomRuntimeMember
	{
		private readonly bool _writable;

		public BomField(BomType declaringType, string name, BomTypeRef declaredType, bool writable)
			: base(declaringType, name, declaredType)
		{
			_writable = writable;
		}

		public override BomMemberTypes MemberType
		{
			get { return BomMemberTypes.Field; }
		}

		public override bool CanRead
		{
			// A field is always readable; writability is fixed at construction.
			get { return true; }
		}

		public override bool CanWrite
		{
			get { return _writable; }
		}

		internal override BomRuntimeMember Copy(BomType declaringType, BomTypeImporter typeImporter)
		{
			// The declared type is imported into the target model; writability is carried over.
			BomField copy = new BomField(declaringType, Name, typeImporter.ImportTypeRef(DeclaredType), _writable);
			CopyCommon(copy);
			return copy;
		}
	}
}
