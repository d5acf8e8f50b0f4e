/*
 * Models a static reference whose value is its own name, so GetValue and ToString both report the
 * name. Names passed through SetName and through the two-argument constructor are converted by
 * IlrDynamicModelElement.ToJavaIdentifier before they are stored. The peer expression is not a
 * field. It is the string property "peer", read and written through the inherited GetStringProp
 * and SetStringProp helpers. Persistent properties are supported, and the enclosing namespace
 * stays null until SetEnclosingNamespace is called.
 */
using ILOG.CoreRuleEngine.Bom.Mutable;
namespace ILOG.CoreRuleEngine.Bom.Dynamic
{
	/// <summary>Implementation of the interface <see cref="ILOG.CoreRuleEngine.Bom.IlrStaticReference">IlrStaticReference</see>.</summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrDynamicStaticReference : ILOG.CoreRuleEngine.Bom.Dynamic.IlrDynamicModelElement, ILOG.CoreRuleEngine.Bom.Mutable.IlrMutableStaticReference, ILOG.CoreRuleEngine.Bom.IlrStaticReference, ILOG.CoreRuleEngine.Bom.IlrModelElement, ILOG.CoreRuleEngine.Bom.IlrAbstractValue, ILOG.CoreRuleEngine.Bom.IlrProperties, ILOG.CoreRuleEngine.Bom.IlrTransientProperties
	{
		/// <summary>
		/// Set only through SetEnclosingNamespace; every constructor leaves it null.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private ILOG.CoreRuleEngine.Bom.IlrNamespace enclosingNamespace;

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrDynamicStaticReference() : base()
		{
			enclosingNamespace = null;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrDynamicStaticReference(ILOG.CoreRuleEngine.Bom.IlrObjectModel objectModel) : base(objectModel)
		{
			enclosingNamespace = null;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrDynamicStaticReference(ILOG.CoreRuleEngine.Bom.IlrObjectModel objectModel, string name) : base(objectModel, IlrDynamicModelElement.ToJavaIdentifier(name))
		{
			enclosingNamespace = null;
		}

		/// <summary>
		/// Passes name to the base constructor as given, without the ToJavaIdentifier call that the
		/// two-argument overload makes. It then stores the peer expression as a property.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrDynamicStaticReference(ILOG.CoreRuleEngine.Bom.IlrObjectModel objectModel, string name, string peerExpression) : base(objectModel, name)
		{
			enclosingNamespace = null;
			SetPeerExpression(peerExpression);
		}

		/// <summary>Returns a string representation of this reference.</summary>
		/// <returns> The value of the static reference.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override string ToString()
		{
			// Reports the name, since GetValue returns GetName(). A null name makes this call
			// throw.
			return GetValue().ToString();
		}

		/// <summary>Returns the value of this reference.</summary>
		/// <returns> The value of the static reference.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public object GetValue()
		{
			return GetName();
		}

		/// <summary>
		/// Every rename is converted through ToJavaIdentifier, so the stored name can differ from
		/// the argument.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void SetName(string name)
		{
			base.SetName(ILOG.CoreRuleEngine.Bom.Dynamic.IlrDynamicModelElement.ToJavaIdentifier(name));
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override ILOG.CoreRuleEngine.Bom.IlrNamespace GetEnclosingNamespace()
		{
			return enclosingNamespace;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void SetEnclosingNamespace(ILOG.CoreRuleEngine.Bom.IlrNamespace enclosingNamespace)
		{
			this.enclosingNamespace = enclosingNamespace;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override bool SupportsPersistentProperties()
		{
			return true;
		}

		/// <summary>Returns the peer expression associated with a static reference.</summary>
		/// <returns> A peer expression.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual string GetPeerExpression()
		{
			// Returns whatever string is stored under the property key "peer", the same key that
			// SetPeerExpression writes.
			return GetStringProp("peer");
		}

		/// <summary>Sets the peer expression associated with a static reference.</summary>
		/// <param name="peerExpression"> A peer expression.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void SetPeerExpression(string peerExpression)
		{
			SetStringProp("peer", peerExpression);
		}
	}
}
