/*
 * Presents an underlying enumerated domain through the shared composite model. Its values are
 * returned as value proxies, and transient properties are taken from the wrapped domain.
 */
using ILOG.CoreRuleEngine.Bom;
using System.Collections;
using System;
using ILOG.J2CsMapping.Util;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Factory.Proxy
{
	
	/// <summary>
	/// Proxy class for <see cref="ILOG.CoreRuleEngine.Bom.IlrEnumeratedDomain" />.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrEnumeratedDomainProxy :  IlrTransientPropertiesProxy, ILOG.CoreRuleEngine.Bom.IlrEnumeratedDomain
	{
		
		/// <summary>
		/// the shared CompositeModel.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrCompositeReflect compositeModel;
		
		/// <summary>
		/// the underlying ILOG.CoreRuleEngine.Bom.IlrEnumeratedDomain.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private ILOG.CoreRuleEngine.Bom.IlrEnumeratedDomain realDomain;
		
		/// <summary>
		/// Create a new EnumeratedDomainProxy.
		/// </summary>
		/// <param name="compositeModel">
		/// the shared CompositeModel
		/// </param>
		/// <param name="realDomain">
		/// the underlying ILOG.CoreRuleEngine.Bom.IlrEnumeratedDomain
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrEnumeratedDomainProxy(IlrCompositeReflect compositeModel, ILOG.CoreRuleEngine.Bom.IlrEnumeratedDomain realDomain)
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
		/// The conversion is done entirely by IlrProxyUtilities.CreateValueProxies, so the handling
		/// of null and empty lists is whatever that helper does.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IList GetValues()
		{
			return IlrProxyUtilities.CreateValueProxies(compositeModel, realDomain.GetValues());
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
		/// The enumerated domain reports no related element.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual ILOG.CoreRuleEngine.Bom.IlrModelElement GetRelatedElement()
		{
			return null;
		}
	}
}
