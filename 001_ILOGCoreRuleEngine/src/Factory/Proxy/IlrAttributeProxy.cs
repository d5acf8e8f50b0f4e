/*
 * Presents an underlying attribute through the composite reflect model. Flags, inverse name and
 * native field are read straight from the wrapped attribute, while types and initial values are
 * turned into proxies of the shared composite model. Reader and writer access comes from the
 * driver of the declaring reflect class, and that driver is handed this proxy rather than the
 * wrapped attribute. For a restriction, GetOriginAttribute searches the superclasses for an
 * attribute of the same name.
 */
using ILOG.CoreRuleEngine.Bom;
using System.Reflection;
using System.ComponentModel;
using System;
using System.Runtime.CompilerServices;

namespace ILOG.CoreRuleEngine.Factory.Proxy
{
	
	/// <summary>
	/// Proxy class for <see cref="ILOG.CoreRuleEngine.Bom.IlrAttribute" />.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrAttributeProxy : IlrMemberProxy, IlrReflectField, ILOG.CoreRuleEngine.Bom.IlrAttribute
	{
		/// <summary>
		/// The wrapped attribute, set once by the constructor; every delegating member below reads
		/// it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ILOG.CoreRuleEngine.Bom.IlrAttribute attribute;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrAttributeProxy(IlrCompositeReflect compositeReflect, ILOG.CoreRuleEngine.Bom.IlrAttribute attribute)
			: base(compositeReflect)
		{
			this.attribute = attribute;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override ILOG.CoreRuleEngine.Bom.IlrMember GetRealMember()
		{
			return attribute;
		}
		
		/// <summary>
		/// Returns this proxy, not the wrapped attribute, so callers keep working with proxies.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual ILOG.CoreRuleEngine.Bom.IlrAttribute GetXOMField()
		{
			return this;
		}

		/// <summary>
		/// Synchronized on this instance. Returns null when the declaring reflect class has no
		/// driver; otherwise the driver is asked for a reader for this proxy.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrClassDriver_Constants.Reader GetReader()
		{
			IlrClassDriver driver = GetDeclaringReflectClass().GetDriver();
			if (driver == null)
			{
				return null;
			}
			return driver.GetReader(this);
		}
		
		[MethodImpl(MethodImplOptions.Synchronized)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrClassDriver_Constants.Writer GetWriter()
		{
			IlrClassDriver driver = GetDeclaringReflectClass().GetDriver();
			if (driver == null)
			{
				return null;
			}
			return driver.GetWriter(this);
		}
		
		/// <summary>
		/// Looks up the composite model's proxy for the wrapped attribute's type and casts it to
		/// IlrReflectClass, which throws InvalidCastException if that proxy is not a reflect class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrReflectClass GetReflectType()
		{
			return (IlrReflectClass)compositeModel.GetTypeProxy(attribute.GetAttributeType());
		}

		/// <summary>
		/// Goes through the base member's GetMemberType instead of reading the wrapped attribute,
		/// unlike GetReflectType.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual ILOG.CoreRuleEngine.Bom.IlrType GetAttributeType()
		{
			return GetMemberType();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool IsRestriction()
		{
			return attribute.IsRestriction();
		}
		
		/// <summary>
		/// Returns null unless this is a restriction. Otherwise it walks the declaring class's
		/// superclasses in list order, looks the name up in each one's AllAttributes, and stops at
		/// the first hit. With superclasses [A, B], where only B has the name, the result is B's
		/// attribute; if neither has it, the result is null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual ILOG.CoreRuleEngine.Bom.IlrAttribute GetOriginAttribute()
		{
			if (!IsRestriction())
			{
				return null;
			}
			ILOG.CoreRuleEngine.Bom.IlrAttribute originAttr = null;
			for (int i = 0; originAttr == null && i < GetDeclaringClass().
                GetSuperclasses().Count; i++)
			{
                ILOG.CoreRuleEngine.Bom.IlrClass c = (ILOG.CoreRuleEngine.Bom.IlrClass)GetDeclaringClass().GetSuperclasses()[i];
				originAttr = (ILOG.CoreRuleEngine.Bom.IlrAttribute)ILOG.CoreRuleEngine.Bom.Util.IlrModelUtilities.NextModelElement(c.AllAttributes(), GetName());
			}
			return originAttr;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool IsTransient()
		{
			return attribute.IsTransient();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool IsReadonly()
		{
			return attribute.IsReadonly();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool IsWriteonly()
		{
			return attribute.IsWriteonly();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool IsAbstract()
		{
			return attribute.IsAbstract();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual string GetInverse()
		{
			return attribute.GetInverse();
		}

		/// <summary>
		/// Visiting is not supported here, so every call throws NotSupportedException.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool Visit(ILOG.CoreRuleEngine.Bom.IlrObjectModel_Constants.Visitor visitor)
		{
			throw new System.NotSupportedException();
		}
		
		/// <summary>
		/// Returns the same FieldInfo as GetNativeField.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual FieldInfo GetJavaField()
		{
			return attribute.GetNativeField();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual FieldInfo GetNativeField()
		{
			return attribute.GetNativeField();
		}
		
		/// <summary>
		/// The wrapped initial value is cast to IlrAbstractValue before it is wrapped in a value
		/// proxy of the composite model.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object GetInitialValue()
		{
			return IlrProxyUtilities.CreateValueProxy(compositeModel, (ILOG.CoreRuleEngine.Bom.IlrAbstractValue)attribute.GetInitialValue());
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object GetStaticFinalFieldValue()
		{
			throw new System.NotSupportedException("ilog.rules.engine.new");
		}
	}
}
