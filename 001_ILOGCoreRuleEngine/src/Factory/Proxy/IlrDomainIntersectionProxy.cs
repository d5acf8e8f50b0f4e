/*
 * Presents an underlying domain intersection through the shared composite model, turning its
 * member domains into domain proxies. Transient properties are taken from the wrapped domain
 * through GetRealTransientProperties.
 */
using ILOG.CoreRuleEngine.Bom;
using System.Collections;
using System;
using ILOG.J2CsMapping.Util;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Factory.Proxy
{
	
	/// <summary>
	/// Proxy class for <see cref="ILOG.CoreRuleEngine.Bom.IlrDomainIntersection" />.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrDomainIntersectionProxy :  IlrTransientPropertiesProxy, ILOG.CoreRuleEngine.Bom.IlrDomainIntersection
	{
		
		/// <summary>
		/// the shared CompositeModel.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrCompositeReflect compositeModel;
		
		/// <summary>
		/// the underlying ILOG.CoreRuleEngine.Bom.IlrDomainIntersection.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private ILOG.CoreRuleEngine.Bom.IlrDomainIntersection realDomain;
		
		/// <summary>
		/// Create a new DomainIntersectionProxy.
		/// </summary>
		/// <param name="compositeModel">
		/// the shared CompositeModel
		/// </param>
		/// <param name="realDomain">
		/// the underlying ILOG.CoreRuleEngine.Bom.IlrDomainIntersection
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrDomainIntersectionProxy(IlrCompositeReflect compositeModel, ILOG.CoreRuleEngine.Bom.IlrDomainIntersection realDomain)
		{
			this.compositeModel = compositeModel;
			this.realDomain = realDomain;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override ILOG.CoreRuleEngine.Bom.IlrTransientProperties GetRealTransientProperties()
		{
			return realDomain;
		}
		
		/// <summary>
		/// Keeps null as null and returns the shared empty list for an empty input. Otherwise each
		/// element is cast to IlrDomain and wrapped in order, so three domains give three proxies
		/// in the same order. An element that is not an IlrDomain makes the cast throw.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IList GetDomains()
		{
			IList list = realDomain.GetDomains();
			if (list == null)
			{
				return null;
			}
			int size = list.Count;
			if (size == 0)
			{
				return J2CsMapping.Collections.Collections.EMPTY_LIST;
			}
			IList proxies = new System.Collections.ArrayList(size);
			for (int i = 0; i < size; i++)
			{
				J2CsMapping.Collections.Collections.Add(proxies, IlrProxyUtilities.CreateDomainProxy(compositeModel, (ILOG.CoreRuleEngine.Bom.IlrDomain)list[i]));
			}
			return proxies;
		}
		
		/// <summary>
		/// Static references are not supported; any call throws NotSupportedException.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IList GetStaticReferences()
		{
			throw new System.NotSupportedException();
		}
		
		/// <summary>
		/// The intersection reports no related element.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual ILOG.CoreRuleEngine.Bom.IlrModelElement GetRelatedElement()
		{
			return null;
		}
	}
}
