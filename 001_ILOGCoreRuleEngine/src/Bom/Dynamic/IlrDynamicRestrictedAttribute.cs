/*
 * Builds a dynamic attribute that narrows an attribute taken from elsewhere, called the origin.
 * The origin is either passed in or found later by name in the declaring class's superclasses, and
 * it is cached once found. Most queries are passed on to the origin: the modifiers, the
 * visibility, and the type and domain when no local one has been set. The type, the domain and the
 * initial value can be set locally, and setting the modifiers throws. Changing the declaring class
 * or the initial value fires an update event with the old and new values.
 */
using System;
using System.Reflection;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Bom.Mutable;
using ILOG.CoreRuleEngine.Bom.Util;
using ILOG.J2CsMapping.Util;
namespace ILOG.CoreRuleEngine.Bom.Dynamic
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrDynamicRestrictedAttribute: IlrDynamicMember, IlrMutableAttribute
	{
		/// <summary>
		/// Cached origin. It stays null after the name-only constructor until GetOriginAttribute
		/// resolves it, and SetName resets it to null.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrAttribute attribute;
		/// <summary>
		/// Local initial value; it is set only through SetInitialValue and is not taken from the
		/// origin.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private IlrAbstractValue initialValue;

		/// <summary>
		/// The name comes from the origin. The origin is stored before SetDeclaringClass runs, so
		/// the class's attribute list already holds a fully set-up member.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrDynamicRestrictedAttribute(IlrObjectModel objectModel, IlrAttribute originAttribute, IlrMutableClass declaringClass) : base(objectModel, originAttribute.GetName())
		{
			this.attribute = originAttribute;
			SetDeclaringClass(declaringClass);
		}
		
		/// <summary>
		/// The origin is left null here, so the first call to GetOriginAttribute searches the
		/// superclasses by this name.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected internal IlrDynamicRestrictedAttribute(IlrObjectModel objectModel, String name, IlrMutableClass declaringClass) : base(objectModel, name)
		{
			SetDeclaringClass(declaringClass);
		}
		
		/// <summary>
		/// Detaches from the old class before attaching to the new one, so the member is never
		/// listed in two classes. Moving from A to B calls A.RemoveAttribute and then
		/// B.AddAttribute. Passing null only detaches it.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void SetDeclaringClass(IlrMutableClass aClass)
		{
			IlrMutableClass old = this.parentClass;
			if (this.parentClass != null)
				this.parentClass.RemoveAttribute(this);
			this.parentClass = aClass;
			if (this.parentClass != null)
				this.parentClass.AddAttribute(this);
			FireUpdate("declaringClass", old, aClass);
		}
		
		/// <summary>
		/// When nothing is cached, checks each superclass's AllAttributes in order and keeps the
		/// first match by name. Needs a declaring class at that point. If no superclass matches,
		/// the result is null and the search runs again on the next call.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrAttribute GetOriginAttribute()
		{
			if (this.attribute == null)
			{
				for (int i = 0; this.attribute == null && i < GetDeclaringClass().GetSuperclasses().Count; i++)
				{
					IlrClass c = (IlrClass) GetDeclaringClass().GetSuperclasses()[i];
					this.attribute = (IlrAttribute) IlrModelUtilities.NextModelElement(c.AllAttributes(), GetName());
				}
			}
			return this.attribute;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual Boolean IsRestriction()
		{
			return true;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override Boolean IsDynamic()
		{
			return true;
		}
		
		/// <summary>
		/// Clearing the cache first makes the next lookup use the new name. This holds even when
		/// the origin came from the constructor.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void SetName(String name)
		{
			this.attribute = null;
			base.SetName(name);
		}
		
		/// <summary>
		/// The type is stored through SetMemberType, and GetAttributeType prefers it over the
		/// origin's type.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void SetAttributeType(IlrType type)
		{
			SetMemberType(type);
		}
		
		/// <summary>
		/// Modifiers are read only from the origin. SetStatic, SetReadonly, SetWriteonly and
		/// SetAbstract all throw NotSupportedException.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override Boolean IsStatic()
		{
			return GetOriginAttribute().IsStatic();
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void SetReadonly(Boolean set)
		{
			throw new NotSupportedException();
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void SetWriteonly(Boolean set)
		{
			throw new NotSupportedException();
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void SetAbstract(Boolean set)
		{
			throw new NotSupportedException();
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual Boolean IsReadonly()
		{
			return GetOriginAttribute().IsReadonly();
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual Boolean IsWriteonly()
		{
			return GetOriginAttribute().IsWriteonly();
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual Boolean IsAbstract()
		{
			return GetOriginAttribute().IsAbstract();
		}
		
		/// <summary>
		/// Accepts the value and does nothing with it; GetInverse still returns null.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void SetInverse(String inverse)
		{
		}
		
		/// <summary>
		/// Ignored; IsTransient keeps reporting the origin's flag.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void SetTransient(Boolean flag)
		{
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void SetStatic(Boolean staticFlag)
		{
			throw new NotSupportedException();
		}
		
		/// <summary>
		/// Goes through GetAttributeType so that the local type and the link-time fix-up both
		/// apply.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override IlrType GetMemberType()
		{
			return GetAttributeType();
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void SetInitialValue(IlrAbstractValue initialValue_0)
		{
			Object old = this.initialValue;
			this.initialValue = initialValue_0;
			FireUpdate("initialValue", old, initialValue_0);
		}
		
		/// <summary>
		/// A local type wins. While the model is linking, that type is passed through FixType and
		/// stored back, so the fixed type is kept for later calls. With no local type, the origin's
		/// member type is used.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IlrType GetAttributeType()
		{
			if (this.memberType != null)
			{
				if (GetDynamicObjectModel().IsLinking())
				{
					this.memberType = FixType(this.memberType);
				}
				return this.memberType;
			}
			return GetOriginAttribute().GetMemberType();
		}
		
		/// <summary>
		/// Returns false without calling the visitor.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual Boolean Visit(IlrObjectModel_Constants.Visitor visitor)
		{
			return false;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual Boolean IsTransient()
		{
			return GetOriginAttribute().IsTransient();
		}
		
		/// <summary>
		/// No Java or native field backs this member, so both return null.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual FieldInfo GetJavaField()
		{
			return null;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual FieldInfo GetNativeField()
		{
			return null;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual String GetInverse()
		{
			return null;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual Object GetInitialValue()
		{
			return this.initialValue;
		}
		
		/// <summary>
		/// A local domain takes precedence, and the origin's domain is used only when none is set.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override IlrDomain GetDomain()
		{
			if (GetLocalDomain() == null)
			{
				return GetOriginAttribute().GetDomain();
			}
			return GetLocalDomain();
		}
		
		/// <summary>
		/// Visibility always comes from the origin.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override Boolean IsPrivate()
		{
			return GetOriginAttribute().IsPrivate();
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override Boolean IsProtected()
		{
			return GetOriginAttribute().IsProtected();
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override Boolean IsPublic()
		{
			return GetOriginAttribute().IsPublic();
		}
	}
}
