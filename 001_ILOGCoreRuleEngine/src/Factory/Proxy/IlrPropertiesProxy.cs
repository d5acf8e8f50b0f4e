/*
 * Adds persistent-property access on top of the transient wrapper. Subclasses supply the wrapped
 * properties, which also serve as the transient ones. Reads pass through, and both persistent
 * setters throw NotSupportedException.
 */
using System;
using ILOG.CoreRuleEngine.Bom;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Factory.Proxy
{
/// <summary>
/// A simple wrapper for <code>IlrProperties</code>. </summary>
	public abstract class IlrPropertiesProxy : IlrTransientPropertiesProxy, IlrProperties
	{

		protected internal abstract IlrProperties GetRealProperties();

		/// <summary>
		/// The persistent properties also act as the transient source, so subclasses implement only
		/// GetRealProperties.
		/// </summary>
		protected internal override IlrTransientProperties GetRealTransientProperties()
		{
			return GetRealProperties();
		}

		public virtual void SetPersistentProperty(System.String propertyName, System.String value)
		{
			throw new System.NotSupportedException();
		}

		public virtual void SetPersistentProperty(System.String propertyName, IlrProperties value)
		{
			throw new System.NotSupportedException();
		}

		public virtual bool IsPropertyPersistent(System.String propertyName)
		{
			return GetRealProperties().IsPropertyPersistent(propertyName);
		}
	}
}
