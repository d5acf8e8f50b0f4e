using System;
using ILOG.CoreRuleEngine.Bom.Mutable;
using ILOG.J2CsMapping.IO;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Util;

namespace ILOG.CoreRuleEngine.Bom.Dynamic
{
	/// <summary>Dynamic member implementation.</summary>

	[Serializable]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public abstract class IlrDynamicMember : IlrDynamicModelElement, IlrMutableMember, IlrSerializable
	{
		/// <summary>The parent class.</summary>
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal IlrMutableClass parentClass;

		/// <summary>The member type.</summary>
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal IlrType memberType;

		/// <summary>The domain for this member.</summary>
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrDomain domain;

		/// <summary>The member qualifiers.</summary>
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal int qualifiers;

		/// <summary> Returns whether this member is dynamic or not.
		/// <p>
		/// For instance, in the case of reflect, this means that the member has been declared
		/// dynamically rather than natively.
		/// </p>
		/// </summary>
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public abstract bool IsDynamic();

		/// <summary>Constructor for dynamic member.</summary>

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal IlrDynamicMember()
		{
			// Visibility, static and final are all packed into this one bit set; zero means
			// package visibility with neither static nor final set.
			qualifiers = 0;
			parentClass = null;
		}

		/// <summary>Constructor for dynamic member.</summary>
		
		/// <param name="objectModel">The object model containing this member.</param>
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal IlrDynamicMember(IlrObjectModel objectModel) : base(objectModel)
		{
			// The qualifiers are cleared before the business-model check so that SetPublic below
			// starts from an empty bit set.
			qualifiers = 0;
			parentClass = null;
			// Business object models make every new member public, while other models leave it at
			// package visibility until a modifier is set.
			if (objectModel.IsBusiness())
			{
				// by default all members are public in the business object model
				SetPublic();
			}
		}

		/// <summary>Constructor for dynamic member.</summary>
		
		/// <param name="objectModel">The object model containing this member.</param>
		
		/// <param name="name">The name of this member.</param>
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal IlrDynamicMember(IlrObjectModel objectModel, string name) : base(objectModel, name)
		{
			qualifiers = 0;
			parentClass = null;
			if (objectModel.IsBusiness())
			{
				// by default all members are public in the business object model
				SetPublic();
			}
		}
		
		/// <summary>Returns the enclosing namespace of this member.</summary>

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override IlrNamespace GetEnclosingNamespace()
		{
			// The namespace of a member is its declaring class, so this returns null while the
			// member has no parent class.
			return GetDeclaringClass();
		}

		/// <summary>Returns this member's parent class.</summary>

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrClass GetDeclaringClass()
		{
			return parentClass;
		}

		/// <summary>Returns this member's dynamic declaring class.</summary>

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal IlrDynamicClass GetDynamicDeclaringClass()
		{
			// This cast throws when the parent class is a mutable class that is not an
			// IlrDynamicClass, and returns null when there is no parent.
			return (IlrDynamicClass)parentClass;
		}

		/// <summary>Sets this member's parent class.</summary>
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void SetDeclaringClass(IlrMutableClass parentClass)
		{
			this.parentClass = parentClass;
		}

		/// <summary>
		/// This is a hook that each visibility setter calls before changing bits; it does nothing
		/// here.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal virtual void CheckRW()
		{
		}

		// --------------------------------------------------------------
		// Javadoc in interface IlrMember.
		// --------------------------------------------------------------

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void SetPackageVisibility()
		{
			// Mask 14 is the three visibility bits (2 public, 4 protected, 8 private), so clearing
			// them all leaves package visibility; static (16) and final (32) are kept.
			qualifiers &= ~14;
		}

		// --------------------------------------------------------------
		// Javadoc in interface IlrMember.
		// --------------------------------------------------------------

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual bool IsPublic()
		{
			// Public is bit 2, and the setters keep at most one of bits 2, 4 and 8 set at a time.
			return GetModifier(2);
		}

		// --------------------------------------------------------------
		// Javadoc in interface IlrMutableMember.
		// --------------------------------------------------------------

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void SetPublic()
		{
			CheckRW();
			// The visibility bits are cleared first so that exactly one remains set; for example,
			// qualifiers 24 (private, static) becomes 18 (public, static).
			qualifiers &= ~14;
			qualifiers |= 2;
		}

		// --------------------------------------------------------------
		// Javadoc in interface IlrMember.
		// --------------------------------------------------------------

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual bool IsProtected()
		{
			return GetModifier(4);
		}

		// --------------------------------------------------------------
		// Javadoc in interface IlrMutableMember.
		// --------------------------------------------------------------

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void SetProtected()
		{
			CheckRW();
			// Clearing bits 2, 4 and 8 first keeps the visibilities mutually exclusive.
			qualifiers &= ~14;
			qualifiers |= 4;
		}

		// --------------------------------------------------------------
		// Javadoc in interface IlrMember.
		// --------------------------------------------------------------

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual bool IsPrivate()
		{
			return GetModifier(8);
		}

		// --------------------------------------------------------------
		// Javadoc in interface IlrMutableMember.
		// --------------------------------------------------------------

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void SetPrivate()
		{
			CheckRW();
			// Clearing bits 2, 4 and 8 first keeps the visibilities mutually exclusive.
			qualifiers &= ~14;
			qualifiers |= 8;
		}

		// --------------------------------------------------------------
		// Javadoc in interface IlrMember.
		// --------------------------------------------------------------

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual bool IsStatic()
		{
			// Static is bit 16; it is independent of the visibility bits.
			return GetModifier(16);
		}

		// --------------------------------------------------------------
		// Javadoc in interface IlrMember.
		// --------------------------------------------------------------

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual bool IsFinal()
		{
			// Final is bit 32; it is independent of the visibility bits.
			return GetModifier(32);
		}

		// --------------------------------------------------------------
		// Javadoc in interface IlrMutableMember.
		// --------------------------------------------------------------

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void SetStatic(bool flag)
		{
			// Unlike the visibility setters, this does not call CheckRW.
			SetModifier(flag, 16);
		}

		//
		// Sets the final flag.
		//

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void SetFinal(bool flag)
		{
			SetModifier(flag, 32);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal virtual void SetModifiers(int modifiers)
		{
			// Only one visibility is kept, tested in the order public, private, protected, so a
			// mask carrying several takes the first match.
			if (IlrModifier.IsPublic(modifiers))
			{
				SetPublic();
			}
			else if (IlrModifier.IsPrivate(modifiers))
			{
				SetPrivate();
			}
			else if (IlrModifier.IsProtected(modifiers))
			{
				SetProtected();
			}
			else
			{
				SetPackageVisibility();
			}
			// Static and final are always overwritten, so flags set earlier are cleared when
			// absent from the modifiers.
			SetStatic(IlrModifier.IsStatic(modifiers));
			SetFinal(IlrModifier.IsFinal(modifiers));
		}

		// --------------------------------------------------------------
		// Javadoc in interface IlrMutableMember.
		// --------------------------------------------------------------

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void SetMemberType(IlrType type)
		{
			IlrType oldType = memberType;
			memberType = type;
			// The update is fired even when the new type equals the old one.
			FireUpdate("memberType", oldType, type);
		}

		/// <summary>Returns this member's type.</summary>

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrType GetMemberType()
		{
			return memberType;
		}

		/// <summary>Returns this member's domain.</summary>

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrDomain GetDomain()
		{
			// A local domain overrides the type's domain; without one this falls back to the
			// member type, which throws when the member type is null.
			if (domain != null)
			{
				return domain;
			}
			return GetMemberType().GetDomain();
		}

		/// <summary>Returns this member's local domain.</summary>
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrDomain GetLocalDomain()
		{
			return domain;
		}

		// --------------------------------------------------------------
		// Javadoc in interface IlrMutableMember.
		// --------------------------------------------------------------

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void SetDomain(IlrDomain domain)
		{
			IlrDomain oldDomain = this.domain;
			this.domain = domain;
			// A null domain just clears the local domain, so GetDomain falls back to the type's
			// domain; a non-null domain must be an IlrDynamicDomain or the cast throws.
			if (domain != null)
				((IlrDynamicDomain)domain).SetRelatedElement(this);
			FireUpdate("domain", oldDomain, domain);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override bool SupportsPersistentProperties()
		{
			return true;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void Detach()
		{}

		/// <summary>Returns the value of the specified modifier for this 
		/// <see cref="IlrDynamicMember"/>.</summary>

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal bool GetModifier(int mask)
		{
			// The result is true when any bit of the mask is set, not only when all are set.
			return (qualifiers & mask) != 0;
		}

		// --------------------------------------------------------------
		// Javadoc in interface IlrMutableMember.
		// --------------------------------------------------------------

		public virtual void SetModifier(bool flag, int mask)
		{
			// Other qualifier bits are left untouched; for example, flag false with mask 16 turns
			// 18 into 2.
			if (flag)
				qualifiers |= mask;
			else
				qualifiers &= ~mask;
		}

	}
}
