/*
 * Presents an underlying constructor through the composite reflect model. Its parameters are
 * wrapped one by one into parameter handlers. An argument descriptor is built from those handlers
 * and the varargs flag, then cached, and it backs the signature, argument types and varargs
 * matching. Specificity checks go to IlrXomUtilities, the creator comes from the declaring class's
 * driver, and method-only operations return null or throw NotSupportedException.
 */
using ILOG.CoreRuleEngine.Bom;
using System.Reflection;
using ILOG.J2CsMapping.Util;
using System.ComponentModel;
using System;
using System.Collections;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Factory.Proxy
{
	
	/// <summary>
	/// Proxy class for <see cref="ILOG.CoreRuleEngine.Bom.IlrConstructor" />.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrConstructorProxy : IlrMemberProxy, IlrReflectConstructor, ILOG.CoreRuleEngine.Bom.IlrConstructor
	{
		/// <summary>
		/// Built on the first GetArgument call and never reset, so later calls reuse the handlers
		/// from the first GetParameters call.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrReflectArgument argument;
		
		/// <summary>
		/// Boxed bool cache; null means the value has not been computed yet.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private object hasWildcardArgument;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ILOG.CoreRuleEngine.Bom.IlrConstructor constructor;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrConstructorProxy(IlrCompositeReflect compositeModel, ILOG.CoreRuleEngine.Bom.IlrConstructor constructor)
			: base(compositeModel)
		{
			this.constructor = constructor;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override ILOG.CoreRuleEngine.Bom.IlrMember GetRealMember()
		{
			return constructor;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual string GetSignature()
		{
			return GetArgument().GetSignature();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrReflectArgument GetArgument()
		{
			if (argument == null)
			{
				argument = new IlrReflectArgument(GetParameters(), IsVarArgs());
			}
			return argument;
		}

		/// <summary>
		/// Counts the wrapped constructor's parameters, giving 0 when the parameter list is null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual int GetArgumentNumber()
		{
			IList parameters = GetParameters();
			if (parameters != null)
			{
				return parameters.Count;
			}
			return 0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrReflectClass[] GetArgumentTypes()
		{
			return GetArgument().GetTypes();
		}
		
		/// <summary>
		/// Needs at least one argument type; with none, indexing Length - 1 throws
		/// IndexOutOfRangeException.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrReflectClass GetLastArgumentType()
		{
			IlrReflectClass[] argumentTypes = GetArgument().GetTypes();
			return argumentTypes[argumentTypes.Length - 1];
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool HasWildcardArgument()
		{
			// Computed once from the wrapped parameters and then served from the cache.
			if (hasWildcardArgument == null)
			{
				hasWildcardArgument = IlrXomUtilities.ComputeHasWildcardArgument(GetParameters());
			}
			return (bool)hasWildcardArgument;
		}
		
		/// <summary>
		/// Returns this proxy when the cached argument descriptor accepts the given types as
		/// varargs, and null otherwise.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual ILOG.CoreRuleEngine.Bom.IlrConstructor MatchVarargs(IlrReflectClass[] argumentTypes)
		{
			if (GetArgument().MatchVarargs(argumentTypes))
			{
				return this;
			}
			return null;
		}
		
		/// <summary>
		/// Plain overload check; IsMostSpecificVarargs does the same with VARARGS matching.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool IsMostSpecific(IList methods)
		{
			return IsMostSpecific(methods, IlrReflectArgument.MatchKind.REGULAR);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool IsMostSpecificVarargs(IList methods)
		{
			return IsMostSpecific(methods, IlrReflectArgument.MatchKind.VARARGS);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool IsMostSpecific(IList members, IlrReflectArgument.MatchKind matchKind)
		{
			return IlrXomUtilities.IsMostSpecific(this, members, matchKind);
		}
		
		/// <summary>
		/// A null or empty parameter list is returned unchanged. Otherwise a new list is built on
		/// each call, holding one IlrParameter handler per parameter in the same order, so two
		/// parameters give a two-element list of handlers.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IList GetParameters()
		{
			IList parameters = constructor.GetParameters();
			int size = ((parameters == null) ? 0 : parameters.Count);
			if (size == 0)
			{
				return parameters;
			}
			IList proxies = new ArrayList(size);
			for (int i = 0; i < size; i++)
			{
				ILOG.J2CsMapping.Collections.Collections.Add(proxies, IlrProxyUtilities.CreatePolyvalentHandler(compositeModel, typeof(ILOG.CoreRuleEngine.Bom.IlrParameter), parameters[i]));
			}
			return proxies;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool IsAbstract()
		{
			return constructor.IsAbstract();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool IsSynchronized()
		{
			return constructor.IsSynchronized();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool IsMethod()
		{
			return constructor.IsMethod();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool IsConstructor()
		{
			return constructor.IsConstructor();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool IsOperator()
		{
			return constructor.IsOperator();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool IsVarArgs()
		{
			return constructor.IsVarArgs();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool IsDestructor()
		{
			return constructor.IsDestructor();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual ILOG.CoreRuleEngine.Bom.IlrType GetReturnType()
		{
			return compositeModel.GetTypeProxy(constructor.GetReturnType());
		}

		/// <summary>
		/// Each declared exception class is replaced by its class proxy from the composite model.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IList GetMethodExceptions()
		{
			return compositeModel.GetClassProxies(constructor.GetMethodExceptions());
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual string GetInverse()
		{
			return constructor.GetInverse();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool Visit(ILOG.CoreRuleEngine.Bom.IlrObjectModel_Constants.Visitor visitor)
		{
			throw new System.NotSupportedException();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual ILOG.CoreRuleEngine.Bom.IlrConstructor GetXOMConstructor()
		{
			return this;
		}
		
		/// <summary>
		/// Like GetReturnType but cast to IlrReflectClass, and not virtual.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrReflectClass GetReflectReturnType()
		{
			return (IlrReflectClass)compositeModel.GetTypeProxy(constructor.GetReturnType());
		}

		/// <summary>
		/// Returns null when the declaring reflect class has no driver; otherwise the driver
		/// supplies the constructor for this proxy.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrClassDriver_Constants.Constructor GetCreator()
		{
			IlrClassDriver driver = GetDeclaringReflectClass().GetDriver();
			if (driver != null)
			{
				return driver.GetConstructor(this);
			}
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual ConstructorInfo GetNativeConstructor()
		{
			return constructor.GetNativeConstructor();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual ConstructorInfo GetJavaConstructor()
		{
			return constructor.GetJavaConstructor();
		}
		
		/// <summary>
		/// Overload lookup is not supported here and throws NotSupportedException, as does
		/// GetUppermostOverloadedMethod.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual ILOG.CoreRuleEngine.Bom.IlrMethod GetOverloadedMethod(ILOG.CoreRuleEngine.Util.IlrSelector selector)
		{
			throw new System.NotSupportedException();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual ILOG.CoreRuleEngine.Bom.IlrMethod GetUppermostOverloadedMethod(ILOG.CoreRuleEngine.Util.IlrSelector selector)
		{
			throw new System.NotSupportedException();
		}

		/// <summary>
		/// A constructor has no MethodInfo, so this and GetNativeMethod return null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual MethodInfo GetJavaMethod()
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual MethodInfo GetNativeMethod()
		{
			return null;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string ToString()
		{
			return constructor.ToString();
		}
		
		/// <summary>
		/// Builds a new generic-info proxy from the wrapped constructor on each call, but only when
		/// the constructor reports generic info.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual ILOG.CoreRuleEngine.Bom.IlrMethod_Constants.IlrGenericMethodInfo GetGenericInfo()
		{
			if (constructor.GetGenericInfo() != null)
			{
				return new IlrGenericMethodInfoProxy(compositeModel, constructor);
			}
			return null;
		}
	}
}
