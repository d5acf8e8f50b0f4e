/*
 * Presents an underlying component property through the composite reflect model. Its read and
 * write methods are replaced by the method proxies held by the class proxy of each method's
 * declaring class. The reflect-method, invoker and native-method accessors are all built on those
 * proxies. Readonly and writeonly flags come from the wrapped property, and CanWrite and CanRead
 * are their negations.
 */
using ILOG.CoreRuleEngine.Bom;
using System.Reflection;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Factory.Proxy
{
	/// <summary>
	/// Proxy class for <see cref="ILOG.CoreRuleEngine.Bom.IlrComponentProperty" />.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrComponentPropertyProxy : IlrMemberProxy, IlrReflectComponentProperty, ILOG.CoreRuleEngine.Bom.IlrComponentProperty
	{
		/// <summary>
		/// The wrapped property, set once by the constructor.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal ILOG.CoreRuleEngine.Bom.IlrComponentProperty property;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrComponentPropertyProxy(IlrCompositeReflect compositeModel, ILOG.CoreRuleEngine.Bom.IlrComponentProperty property)
			: base(compositeModel)
		{
			this.property = property;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override ILOG.CoreRuleEngine.Bom.IlrMember GetRealMember()
		{
			return property;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual ILOG.CoreRuleEngine.Bom.IlrComponentProperty GetXOMComponentProperty()
		{
			return this;
		}

		/// <summary>
		/// Returns null when the property has no read method; otherwise returns the invoker of the
		/// reflect read-method proxy.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrClassDriver_Constants.Invoker GetReaderInvoker()
		{
			IlrReflectMethod readMethod = GetReflectReadMethod();
			if (readMethod != null)
			{
				return readMethod.GetInvoker();
			}
			return null;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrClassDriver_Constants.Invoker GetWriterInvoker()
		{
			IlrReflectMethod writeMethod = GetReflectWriteMethod();
			if (writeMethod != null)
			{
				return writeMethod.GetInvoker();
			}
			return null;
		}
		
		/// <summary>
		/// Resolves through the proxied read method, so a property without a read method yields
		/// null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual MethodInfo GetNativeReadMethod()
		{
			ILOG.CoreRuleEngine.Bom.IlrMethod readMethod = GetReadMethod();
			if (readMethod != null)
			{
				return readMethod.GetNativeMethod();
			}
			return null;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual MethodInfo GetNativeWriteMethod()
		{
			ILOG.CoreRuleEngine.Bom.IlrMethod writeMethod = GetWriteMethod();
			if (writeMethod != null)
			{
				return writeMethod.GetNativeMethod();
			}
			return null;
		}
		
		/// <summary>
		/// Casts the method proxy from GetReadMethod; a null result stays null through the cast.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrReflectMethod GetReflectReadMethod()
		{
			return (IlrReflectMethod)GetReadMethod();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrReflectMethod GetReflectWriteMethod()
		{
			return (IlrReflectMethod)GetWriteMethod();
		}

		/// <summary>
		/// This parameterless GetType hides object.GetType. Calls made through this type get the
		/// reflect class of the property type, while calls made through object still get the
		/// runtime type.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrReflectClass GetType()
		{
			return (IlrReflectClass)compositeModel.GetTypeProxy(property.GetPropertyType());
		}
		
		/// <summary>
		/// A property is writable exactly when it is not readonly; CanRead follows the same rule
		/// with writeonly.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool CanWrite()
		{
			return !property.IsReadonly();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool CanRead()
		{
			return !property.IsWriteonly();
		}
		
		/// <summary>
		/// Returns null when there is no read method. Otherwise it takes the class proxy of the
		/// method's declaring class, which must be an IlrClassProxy for the cast to succeed, and
		/// returns its proxy for that method.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual ILOG.CoreRuleEngine.Bom.IlrMethod GetReadMethod()
		{
			ILOG.CoreRuleEngine.Bom.IlrMethod method = property.GetReadMethod();
			if (method == null)
			{
				return null;
			}
			ILOG.CoreRuleEngine.Factory.Proxy.IlrClassProxy classProxy = (ILOG.CoreRuleEngine.Factory.Proxy.IlrClassProxy)compositeModel.GetClassProxy(method.GetDeclaringClass());
			return classProxy.GetMethodProxy(method);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual ILOG.CoreRuleEngine.Bom.IlrMethod GetWriteMethod()
		{
			ILOG.CoreRuleEngine.Bom.IlrMethod method = property.GetWriteMethod();
			if (method == null)
			{
				return null;
			}
			ILOG.CoreRuleEngine.Factory.Proxy.IlrClassProxy classProxy = (ILOG.CoreRuleEngine.Factory.Proxy.IlrClassProxy)compositeModel.GetClassProxy(method.GetDeclaringClass());
			return classProxy.GetMethodProxy(method);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool IsReadonly()
		{
			return property.IsReadonly();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool IsWriteonly()
		{
			return property.IsWriteonly();
		}

		/// <summary>
		/// Returns the type proxy without a cast, so this works even when GetType's cast to
		/// IlrReflectClass would fail.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual ILOG.CoreRuleEngine.Bom.IlrType GetPropertyType()
		{
			return compositeModel.GetTypeProxy(property.GetPropertyType());
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual PropertyInfo GetNativeDescriptor()
		{
			return property.GetNativeDescriptor();
		}
	}
}
