using System;
using System.Collections;
using System.Text;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Bom;
using ILOG.J2CsMapping.Util;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Factory
{
	/// <summary>An object implementation based on a hash table, where
	/// attributes are the entries of the table.</summary>
	/// <remarks>This object implementation is used by
	/// <code>IlrHashDriver</code>.</remarks>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Serializable]
	public class IlrHashObject : Hashtable, IlrBindingObject
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrClass clazz;

		/// <summary>Create an IlrHashObject instance with the specified
		/// self class.</summary>
		/// <param name="clazz">The self class of the object.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrHashObject(IlrClass clazz)
			: base(8)
		{
			this.clazz = clazz;
		}

		/// <summary>Test that this object is equal to another.</summary>
		/// <returns><code>True</code> if this object is the same instance as
		/// the other object.</returns>
	
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool Equals(object arg)
		{
			// Identity equality: two objects with identical entries are still different, which
			// keeps them distinct when used as keys even though their contents change.
			return this == arg;
		}

		/// <summary>Hashcodes for all hash object are based on the identity
		/// hashcode of this object.</summary>
		/// <returns>The identity hash code of this object.</returns>
	
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override int GetHashCode()
		{
			// Derived from identity rather than contents, so the hash stays stable while
			// attributes are added or changed.
			return HashCodeUtil.IdentityHashCode(this);
		}

		/// <summary> Represent this object as a string of the form
		/// classname@hashcode
		/// </summary>
		/// <remarks>
		/// where classname is the name of the self class of this object.
		/// </remarks>
		/// <returns> The string representation of this object.
		/// </returns>
	
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string ToString()
		{
			StringBuilder buf = new StringBuilder(100);
			buf.Append(GetXOMClassName());
			buf.Append('@');
			// For example, a class a.B with hash 255 prints as a.B@ff; with no class it prints
			// @ff.
			buf.Append(IlNumber.ToString(GetHashCode(), 16));
			return buf.ToString();
		}

		/// <summary>Get the self class of this object.</summary>
		/// <returns>The self class of this object.</returns>
	
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrClass GetXOMClass()
		{
			return clazz;
		}

		/// <summary>Get the self class of this object in the specified object model.</summary>
		/// <returns>The self class of this object in the specified object model.</returns>
	
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrClass GetXOMClass(IlrObjectModel model)
		{
			// When the models differ, the class is looked up by fully qualified name in the given
			// model, and that lookup's result is returned as is.
			if (clazz.GetObjectModel() != model)
			{
				return model.GetClass(GetXOMClassName());
			}
			return clazz;
		}

		/// <summary>Get the name of the self class of this object.</summary>
		/// <returns>The name of the class of this object.</returns>
	
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual string GetXOMClassName()
		{
			// The class may be null; ToString and the name-based lookup then receive null as the
			// name.
			if (clazz != null)
			{
				return clazz.GetFullyQualifiedName();
			}
			return null;
		}
	}
}
