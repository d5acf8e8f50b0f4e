/*
 * Represents a generic type variable in the dynamic object model: a named type with optional
 * bounds and a declaring element, both null until their setters run. It has no native class and no
 * enclosing namespace, and Detach does nothing. IsInstantiableTo records or checks, in a
 * dictionary supplied by the caller, a binding from another type variable to this one. Repeated
 * calls sharing one dictionary therefore have to agree on a single binding per variable. Equality
 * combines declaring-element identity, name and bounds, while the hash uses the name alone.
 */
using System;
using System.Collections;
using ILOG.CoreRuleEngine.Bom.Mutable;
using ILOG.J2CsMapping.Collections;
namespace ILOG.CoreRuleEngine.Bom.Dynamic
{
	/// <summary>Implementation of the interface <see cref="ILOG.CoreRuleEngine.Bom.IlrTypeVariable">IlrTypeVariable</see>.</summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrDynamicTypeVariable : ILOG.CoreRuleEngine.Bom.Dynamic.IlrDynamicType, ILOG.CoreRuleEngine.Bom.Mutable.IlrMutableTypeVariable
	{
		/// <summary>
		/// Holds the caller's array reference rather than a copy; it is null until SetBounds is
		/// called.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private ILOG.CoreRuleEngine.Bom.IlrType[] bounds;

		/// <summary>
		/// Compared by reference in Equals; null until SetDeclaringElement is called.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private ILOG.CoreRuleEngine.Bom.IlrModelElement declaringElement;

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrDynamicTypeVariable(ILOG.CoreRuleEngine.Bom.IlrObjectModel model, string name) : base(model, name)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override bool IsTypeVariable()
		{
			return true;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void SetBounds(ILOG.CoreRuleEngine.Bom.IlrType[] bounds)
		{
			this.bounds = bounds;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override ILOG.CoreRuleEngine.Bom.IlrNamespace GetEnclosingNamespace()
		{
			return null;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override System.Type GetNativeClass()
		{
			return null;
		}

		/// <summary>
		/// Succeeds when otherType is this very type, or when otherType is a type variable that is
		/// either unbound in bindings or already bound to this. An unbound variable gets bound to
		/// this as a side effect. Example: with empty bindings, T matches and records T -&gt; this;
		/// a different variable later checking T against the same dictionary finds that binding and
		/// returns false. Any type that is neither this nor a type variable returns false.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override bool IsInstantiableTo(System.Collections.IDictionary bindings, ILOG.CoreRuleEngine.Bom.IlrType otherType)
		{
			if (this == otherType)
			{
				return true;
			}
			if (otherType is ILOG.CoreRuleEngine.Bom.IlrTypeVariable)
			{
				object binding = ILOG.J2CsMapping.Collections.Collections.Get(bindings, otherType);
				if (binding == null)
				{
					ILOG.J2CsMapping.Collections.Collections.Put(bindings, otherType, this);
					return true;
				}
				if (binding == this)
				{
					return true;
				}
			}
			return false;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void Detach()
		{
		}

		/// <summary>Compares a type variable to another type variable.</summary>
		/// <param name="obj"> An Object.</param>
		/// <returns> <c>true</c> if <c>obj</c> is a type variable that is equal to this one.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override bool Equals(object obj)
		{
			if (obj == this)
			{
				return true;
			}
			// Any IlrTypeVariable implementation can compare equal, not only this class.
			if (obj is ILOG.CoreRuleEngine.Bom.IlrTypeVariable)
			{
				ILOG.CoreRuleEngine.Bom.IlrTypeVariable typeVariable = (ILOG.CoreRuleEngine.Bom.IlrTypeVariable)obj;
				// Declaring elements are compared by reference. Bounds are compared element by
				// element.
				return typeVariable.GetDeclaringElement() == declaringElement && typeVariable.GetName().Equals(GetName()) && ILOG.CoreRuleEngine.Util.IlrUtils.Equals(GetBounds(), typeVariable.GetBounds());
			}
			return false;
		}

		/// <summary>Returns the hashCode of the type variable.</summary>
		/// <returns> An int.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override int GetHashCode()
		{
			// Hashing on the name alone is consistent with Equals, because equal variables must
			// have equal names.
			return GetName().GetHashCode();
		}

		/// <summary>Returns the declaring element of a type variable.</summary>
		/// <returns> The type variable's declaring element.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual ILOG.CoreRuleEngine.Bom.IlrModelElement GetDeclaringElement()
		{
			return this.declaringElement;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void SetDeclaringElement(ILOG.CoreRuleEngine.Bom.IlrModelElement element)
		{
			this.declaringElement = element;
		}

		/// <summary>Returns the bounds of the type variable.</summary>
		/// <returns> The bounds of the type variable.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual ILOG.CoreRuleEngine.Bom.IlrType[] GetBounds()
		{
			return bounds;
		}
	}
}
