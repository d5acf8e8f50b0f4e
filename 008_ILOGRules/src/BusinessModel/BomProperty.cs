using System;

namespace ILOG.Rules.BusinessModel
{
	/// <summary>
	/// A property of a BOM type, read through its get method and written through its set method.
	/// </summary>
	public class BomProperty : BomRuntimeMember
	{
		private BomMethod _getMethod;
		private BomMethod _setMethod;

		public BomProperty(BomType declaringType, string name, BomTypeRef declaredType, BomMethod getMethod, BomMethod setMethod)
			: base(declaringType, name, declaredType)
		{
			SetGetMethod(getMethod);
			SetSetMethod(setMethod);
		}

		public override BomMemberTypes MemberType
		{
			get { return BomMemberTypes.Property; }
		}

		/// <summary>
		/// "Ns.Type.Name", or "Ns.Type.Item[System.Int32]" for an indexer.
		/// </summary>
		public override string UniqueName
		{
			get { return GetUniqueName('[', ']', false); }
		}

		public BomMethod GetMethod
		{
			get { return _getMethod; }
		}

		public BomMethod SetMethod
		{
			get { return _setMethod; }
		}

		/// <summary>
		/// The accessor is reparented to this property. Null clears the slot and leaves the former
		/// accessor's parent untouched.
		/// </summary>
		internal void SetGetMethod(BomMethod method)
		{
			_getMethod = method;
			if (method != null)
			{
				method.SetParent(this);
			}
		}

		internal void SetSetMethod(BomMethod method)
		{
			_setMethod = method;
			if (method != null)
			{
				method.SetParent(this);
			}
		}

		/// <summary>
		/// Readable and writable follow the presence of the accessors.
		/// </summary>
		public override bool CanRead
		{
			get { return _getMethod != null; }
		}

		public override bool CanWrite
		{
			get { return _setMethod != null; }
		}

		internal override BomRuntimeMember Copy(BomType declaringType, BomTypeImporter typeImporter)
		{
			// Accessors are copied for the new declaring type; the constructor then reparents them
			// to the copy.
			BomMethod getMethod = _getMethod == null ? null : (BomMethod)_getMethod.Copy(declaringType, typeImporter);
			BomMethod setMethod = _setMethod == null ? null : (BomMethod)_setMethod.Copy(declaringType, typeImporter);
			BomProperty copy = new BomProperty(declaringType, Name, typeImporter.ImportTypeRef(DeclaredType), getMethod, setMethod);
			// The constructor takes no parameters, so indexer parameters are copied separately.
			copy.SetParameters(CopyParameters(typeImporter));
			CopyCommon(copy);
			return copy;
		}
	}
}
