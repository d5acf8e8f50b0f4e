/*
 * Passes property reads and SetPropertyValue through to the object returned by
 * GetRealTransientProperties, which is fetched again on each call. AddAll and RemoveProperty throw
 * NotSupportedException.
 */
using System;
using ILOG.CoreRuleEngine.Bom;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Factory.Proxy
{
/// <summary>
/// A simple wrapper for <code>IlrTransientProperties</code>. </summary>
	public abstract class IlrTransientPropertiesProxy : IlrTransientProperties
	{

		protected internal abstract IlrTransientProperties GetRealTransientProperties();

		/// <summary>
		/// Unlike the other members this is not virtual, so subclasses cannot override it to allow
		/// bulk additions.
		/// </summary>
		public void AddAll(IlrProperties properties)
		{
			throw new System.NotSupportedException();
		}

		public virtual IIterator PropertyNames()
		{
			return GetRealTransientProperties().PropertyNames();
		}

		public virtual System.Object GetPropertyValue(System.String propertyName)
		{
			return GetRealTransientProperties().GetPropertyValue(propertyName);
		}

		public virtual System.Object GetPropertyValue(System.String propertyName, System.Object defaultValue)
		{
			return GetRealTransientProperties().GetPropertyValue(propertyName, defaultValue);
		}

		/// <summary>
		/// Writes reach the wrapped object, so a value set through the wrapper is also visible on
		/// the wrapped properties.
		/// </summary>
		public virtual void SetPropertyValue(System.String propertyName, System.Object value)
		{
			GetRealTransientProperties().SetPropertyValue(propertyName, value);
		}

		public virtual void RemoveProperty(System.String propertyName)
		{
			throw new System.NotSupportedException();
		}
	}
}
