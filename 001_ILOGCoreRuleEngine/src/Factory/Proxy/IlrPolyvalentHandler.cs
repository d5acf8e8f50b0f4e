/*
 * Forwards each reflected method call to the wrapped value and rewraps the result through the
 * composite model. Types, domains and values get wrappers, any object model is replaced by the
 * composite model itself, and other results pass through unchanged.
 */
using System;
using ILOG.CoreRuleEngine.Bom;
using ILOG.J2CsMapping.Reflect;

namespace ILOG.CoreRuleEngine.Factory.Proxy
{
	public class IlrPolyvalentHandler : InvocationHandler 
	{
		internal IlrCompositeReflect compositeModel;
		internal System.Object realValue;

		internal IlrPolyvalentHandler(IlrCompositeReflect compositeModel, System.Object parameter)
		{
			this.compositeModel = compositeModel;
			realValue = parameter;
		}

		public virtual object Invoke(object proxy, System.Reflection.MethodInfo method, System.Object[] args)
		{
			System.Object result = Helper.Invoke(method, realValue, args);
			// The first matching test wins when a result implements more than one of these
			// interfaces.
			if (result is IlrType)
				return compositeModel.GetTypeProxy((IlrType)result);
			if (result is IlrDomain)
				return IlrProxyUtilities.CreateDomainProxy(compositeModel, (IlrDomain)result);
			if (result is IlrAbstractValue)
				return IlrProxyUtilities.CreateValueProxy(compositeModel, (IlrAbstractValue)result);
			if (result is IlrObjectModel)
				return compositeModel;
			return result;
		}
	}
}
