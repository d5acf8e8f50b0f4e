/*
 * Exposes a business object model method through the composite model's reflect interfaces. Flag
 * queries, the inverse, exceptions and native methods are forwarded to the wrapped method. Return
 * types and exceptions are mapped through the composite model, and parameters through
 * IlrProxyUtilities. The argument descriptor and the wildcard flag are computed on first use and
 * then reused. Overload matching goes through the argument descriptor, except for generic methods
 * that are not fully bound, which delegate to their raw method. Specificity ranking is left to
 * IlrXomUtilities, and visiting and overload lookup throw.
 */
namespace ILOG.CoreRuleEngine.Factory.Proxy
{
	using IlrMethod = ILOG.CoreRuleEngine.Bom.IlrMethod;
	using IlrMember = ILOG.CoreRuleEngine.Bom.IlrMember;
	using IlrParameter = ILOG.CoreRuleEngine.Bom.IlrParameter;
	using IlrType = ILOG.CoreRuleEngine.Bom.IlrType;
	using IlrMethod_Constants = ILOG.CoreRuleEngine.Bom.IlrMethod_Constants;
	using IlObjectOutputStream = ILOG.J2CsMapping.IO.IlObjectOutputStream;
	using IlObjectInputStream = ILOG.J2CsMapping.IO.IlObjectInputStream;
	using System.Collections.Generic;
    using System;
	public class IlrMethodProxy:IlrMemberProxy, IlrReflectMethod
	{
		/// <summary>
		/// Built once by GetArgument from the parameters and the varargs flag, then shared by
		/// GetSignature, GetArgumentTypes, GetLastArgumentType and Match.
		/// </summary>
		private IlrReflectArgument argument;

		/// <summary>
		/// Stays null until HasWildcardArgument first runs, so IlrXomUtilities computes the answer
		/// only once per proxy.
		/// </summary>
		private System.Nullable<bool> hasWildcardArgument;

		public IlrMethod method;

		public IlrMethodProxy(IlrCompositeReflect compositeModel, IlrMethod method) : base(compositeModel)
		{
			this.method = method;
		}

		protected internal override IlrMember GetRealMember()
		{
			return this.method;
		}

		public virtual string GetSignature()
		{
			return this.GetArgument().GetSignature();
		}

		public virtual IlrReflectArgument GetArgument()
		{
			if (this.argument == null)
			{
				// Built from GetParameters, so the descriptor sees the parameter entries produced
				// there rather than the raw parameters.
				this.argument = new IlrReflectArgument(this.GetParameters(), this.IsVarArgs());
			}
			return this.argument;
		}

		public virtual IlrMethod GetXOMMethod()
		{
			// The proxy itself is returned, not the wrapped method, so callers stay within the
			// composite model.
			return this;
		}

		public virtual IlrReflectClass GetReflectReturnType()
		{
			return (IlrReflectClass)this.compositeModel.GetTypeProxy(this.method.GetReturnType());
		}

		public virtual IlrClassDriver_Constants.Invoker GetInvoker()
		{
			IlrClassDriver driver = this.GetDeclaringReflectClass().GetDriver();
			if (driver != null)
			{
				// Null is returned when the declaring reflect class has no driver.
				return driver.GetInvoker(this);
			}
			return null;
		}

		public virtual bool IsEqualsMethod()
		{
			IlrReflect reflect = this.GetReflect();
			// True only for exactly one parameter whose type is the reflect object class, the name
			// "equals" and the reflect boolean return type; both types are compared by reference.
			return this.GetArgumentNumber() == 1 && ((IlrParameter)this.GetParameters()[0]).GetParameterType() == reflect.GetObjectClass() && this.GetName().Equals("equals") && this.GetReflectReturnType() == reflect.BooleanType();
		}

		public virtual int GetArgumentNumber()
		{
			System.Collections.IList parameters = this.GetParameters();
			
			if (parameters != null)
			{
				return parameters.Count;
			}
			return 0;
		}

		public virtual IlrReflectClass[] GetArgumentTypes()
		{
			return this.GetArgument().GetTypes();
		}

		public virtual bool HasWildcardArgument()
		{
			if (!this.hasWildcardArgument.HasValue)
			{
				this.hasWildcardArgument = IlrXomUtilities.ComputeHasWildcardArgument(this.GetParameters());
			}
			return this.hasWildcardArgument.Value;
		}

		public virtual IlrReflectClass GetLastArgumentType()
		{
			IlrReflectClass[] types = this.GetArgument().GetTypes();
			// Needs at least one argument type; with an empty array the index is -1 and the access
			// throws.
			return types[types.Length - 1];
		}

		public virtual IlrMethod Match(IlrReflectClass[] argumentTypes)
		{
			return this.Match(argumentTypes, IlrReflectArgument.MatchKind.REGULAR);
		}

		public virtual IlrMethod Match(IlrReflectClass[] argumentTypes, IlrReflectArgument.MatchKind matchKind)
		{
			// A varargs match against a method without varargs fails at once with null.
			if (matchKind.IsVarargs() && !this.IsVarArgs())
			{
				return null;
			}
			IlrMethod_Constants.IlrGenericMethodInfo genericMethodInfo = this.GetGenericInfo();
			if (genericMethodInfo != null && !genericMethodInfo.IsFullyBound())
			{
				// A generic method whose type arguments are not all bound is matched through its
				// raw method, so the result may be that method instead of this proxy.
				return ((IlrReflectMethod)genericMethodInfo.GetRawMethod()).Match(argumentTypes, matchKind);
			}
			if (this.GetArgument().Match(argumentTypes, matchKind))
			{
				return this;
			}
			return null;
		}

		public virtual IlrMethod MatchVarargs(IlrReflectClass[] argumentTypes)
		{
			return this.Match(argumentTypes, IlrReflectArgument.MatchKind.VARARGS);
		}

		public virtual bool IsMostSpecific(System.Collections.IList methods)
		{
			return IlrXomUtilities.IsMostSpecific((IlrReflectMemberWithParameter)this, methods);
		}

		public virtual bool IsMostSpecificVarargs(System.Collections.IList methods)
		{
			return IlrXomUtilities.IsMostSpecificVarargs(this, methods);
		}

		public virtual bool IsMostSpecific(System.Collections.IList members, IlrReflectArgument.MatchKind matchKind)
		{
			return IlrXomUtilities.IsMostSpecific((IlrReflectMemberWithParameter)this, members, matchKind);
		}

		public virtual System.Collections.IList GetParameters()
		{
			System.Collections.IList parameters = this.method.GetParameters();
			// A null or empty list is returned as given, so callers may receive null.
			int num = (parameters == null)?0:parameters.Count;
			if (num == 0)
			{
				return parameters;
			}
			// A new list is built on every call, holding one CreatePolyvalentHandler result per
			// parameter in the original order.
			System.Collections.IList list = new System.Collections.ArrayList(num);
			for (int i = 0; i < num; i++)
			{
				list.Add(IlrProxyUtilities.CreatePolyvalentHandler(this.compositeModel, typeof(Bom.IlrParameter), parameters[i]));
			}
			return list;
		}

		public virtual bool IsAbstract()
		{
			return this.method.IsAbstract();
		}

		public virtual bool IsSynchronized()
		{
			return this.method.IsSynchronized();
		}

		public virtual bool IsMethod()
		{
			return this.method.IsMethod();
		}

		public virtual bool IsConstructor()
		{
			return this.method.IsConstructor();
		}

		public virtual bool IsOperator()
		{
			return this.method.IsOperator();
		}

		public virtual bool IsVarArgs()
		{
			return this.method.IsVarArgs();
		}

		public virtual bool IsDestructor()
		{
			return this.method.IsDestructor();
		}

		public virtual IlrType GetReturnType()
		{
			return this.compositeModel.GetTypeProxy(this.method.GetReturnType());
		}

		public virtual System.Collections.IList GetMethodExceptions()
		{
			return this.compositeModel.GetClassProxies(this.method.GetMethodExceptions());
		}

		public virtual string GetInverse()
		{
			return this.method.GetInverse();
		}

		public virtual bool Visit(Bom.IlrObjectModel_Constants.Visitor visitor)
		{
			// Visiting, GetOverloadedMethod and GetUppermostOverloadedMethod are not supported on
			// the proxy; each throws InvalidOperationException.
			throw new System.InvalidOperationException();
		}

		public virtual IlrMethod GetOverloadedMethod(Util.IlrSelector selector)
		{
			throw new System.InvalidOperationException();
		}

		public virtual IlrMethod GetUppermostOverloadedMethod(Util.IlrSelector selector)
		{
			throw new System.InvalidOperationException();
		}

		public virtual System.Reflection.MethodInfo GetJavaMethod()
		{
			return this.method.GetJavaMethod();
		}

		public virtual System.Reflection.MethodInfo GetNativeMethod()
		{
			return this.method.GetNativeMethod();
		}

		public override string ToString()
		{
			return this.method.ToString();
		}

		public virtual IlrMethod_Constants.IlrGenericMethodInfo GetGenericInfo()
		{
			if (this.method.GetGenericInfo() != null)
			{
				// A new info proxy is made on each call; null when the wrapped method has no
				// generic info.
				return new IlrGenericMethodInfoProxy(this.compositeModel, this.method);
			}
			return null;
		}

		private void WriteObject(IlObjectOutputStream stream)
	{
		stream.DefaultWriteObject();
	}
		private void ReadObject(IlObjectInputStream stream)
	{
		stream.DefaultReadObject();
	}
	}
}
