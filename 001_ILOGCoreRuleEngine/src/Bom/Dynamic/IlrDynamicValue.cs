/*
 * Abstract base class for dynamic values that carry named properties. The property store is
 * created on the first write, through SetPropertyValue, SetPersistentProperty or AddAll. Until
 * then, reads return the default, name iteration is empty and persistence checks return false.
 * Every call is forwarded to one IlrDynamicProperties instance, so a value set through any of
 * these methods is seen by the others.
 */
namespace ILOG.CoreRuleEngine.Bom.Dynamic
{
    using System;
    using ILOG.J2CsMapping.Collections;
    using ILOG.J2CsMapping.Util;

    [System.Serializable]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public abstract class IlrDynamicValue : ILOG.CoreRuleEngine.Bom.IlrAbstractValue, ILOG.CoreRuleEngine.Bom.IlrProperties, ILOG.CoreRuleEngine.Bom.IlrTransientProperties
    {
        /// <summary>
        /// Null means no property has been set yet; every reader checks for that before forwarding.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Bom.Dynamic.IlrDynamicProperties properties;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual ILOG.J2CsMapping.Collections.IIterator PropertyNames()
        {
            if (this.properties == null)
            {
                // An iterator over an empty list is returned instead of null, so callers can
                // always loop.
                return new ILOG.J2CsMapping.Collections.IteratorAdapter(ILOG.J2CsMapping.Collections.Collections.EMPTY_LIST.GetEnumerator());
            }
            return this.properties.PropertyNames();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual object GetPropertyValue(string propertyName)
        {
            // Behaves like the two-argument form with a null default.
            return this.GetPropertyValue(propertyName, (object)null);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual object GetPropertyValue(string propertyName, object defaultValue)
        {
            // For example, with no store, GetPropertyValue("unit", "kg") returns "kg" without
            // creating a store.
            if (this.properties != null)
            {
                return this.properties.GetPropertyValue(propertyName, defaultValue);
            }
            return defaultValue;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void SetPropertyValue(string propertyName, object value_ren)
        {
            if (this.properties == null)
            {
                this.properties = new ILOG.CoreRuleEngine.Bom.Dynamic.IlrDynamicProperties();
            }
            this.properties.SetPropertyValue(propertyName, value_ren);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void RemoveProperty(string propertyName)
        {
            if (this.properties != null)
            {
                this.properties.RemoveProperty(propertyName);
            }
        }

        /// <summary>
        /// A persistent property takes either a string or a nested IlrProperties value; both
        /// overloads create the store on demand.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void SetPersistentProperty(string propertyName, string value_ren)
        {
            if (this.properties == null)
            {
                this.properties = new ILOG.CoreRuleEngine.Bom.Dynamic.IlrDynamicProperties();
            }
            this.properties.SetPersistentProperty(propertyName, value_ren);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void SetPersistentProperty(string propertyName, ILOG.CoreRuleEngine.Bom.IlrProperties value_ren)
        {
            if (this.properties == null)
            {
                this.properties = new ILOG.CoreRuleEngine.Bom.Dynamic.IlrDynamicProperties();
            }
            this.properties.SetPersistentProperty(propertyName, value_ren);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual bool IsPropertyPersistent(string propertyName)
        {
            // A value with no store has no persistent properties, so the answer is false and
            // nothing is allocated.
            return this.properties != null && this.properties.IsPropertyPersistent(propertyName);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void AddAll(ILOG.CoreRuleEngine.Bom.IlrProperties properties)
        {
            // Merging into a value with no properties first creates the store, then hands the
            // given properties to the store's AddAll.
            if (this.properties == null)
            {
                this.properties = new ILOG.CoreRuleEngine.Bom.Dynamic.IlrDynamicProperties();
            }
            this.properties.AddAll(properties);
        }
    }
}
