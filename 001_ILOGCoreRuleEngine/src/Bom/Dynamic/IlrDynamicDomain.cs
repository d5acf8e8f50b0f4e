/*
 * Base class for the dynamic domain types. It holds the object model, the related model element, a
 * list of static references and a property store that is created on demand. Property reads return
 * null or the supplied default while no store exists, and the first write creates an
 * IlrDynamicProperties instance. Subclasses call FireUpdate after changing a field. The update
 * reaches the object model only when that model is an IlrDynamicObjectModel, so a domain with no
 * model or another kind of model changes silently.
 */
namespace ILOG.CoreRuleEngine.Bom.Dynamic
{
    using System;
    using System.Collections;
    using ILOG.J2CsMapping.Collections;
    using ILOG.J2CsMapping.Util;

    [System.Serializable]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrDynamicDomain : ILOG.CoreRuleEngine.Bom.IlrDomain, ILOG.CoreRuleEngine.Bom.IlrTransientProperties
    {
        /// <summary>
        /// Set by the constructors and overwritten by SetRelatedElement.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Bom.IlrObjectModel objectModel;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Bom.IlrModelElement relatedElement;

        /// <summary>
        /// This list is null after the parameterless constructor and a new ArrayList after the
        /// one-argument constructor. After the two-argument constructor or SetStaticReferences, it
        /// is the caller's own list.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal System.Collections.IList referenceList;

        /// <summary>
        /// Stays null until a property is written, so domains without properties never allocate a
        /// store.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Bom.IlrProperties properties;

        /// <summary>
        /// Leaves both the object model and the reference list null; AddStaticReference and
        /// SetRelatedElement can fill them later.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrDynamicDomain()
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrDynamicDomain(ILOG.CoreRuleEngine.Bom.IlrObjectModel objectModel)
        {
            this.objectModel = objectModel;
            this.referenceList = new System.Collections.ArrayList();
        }

        /// <summary>
        /// The given list is kept as is, so later calls to AddStaticReference add to that same
        /// list.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrDynamicDomain(ILOG.CoreRuleEngine.Bom.IlrObjectModel objectModel, System.Collections.IList referenceList)
        {
            this.objectModel = objectModel;
            this.referenceList = referenceList;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public ILOG.CoreRuleEngine.Bom.IlrObjectModel GetObjectModel()
        {
            return this.objectModel;
        }

        /// <summary>
        /// The element must not be null, because its object model is read first. That model
        /// replaces the domain's own model.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetRelatedElement(ILOG.CoreRuleEngine.Bom.IlrModelElement element)
        {
            this.objectModel = element.GetObjectModel();
            this.relatedElement = element;
        }

        /// <summary>
        /// Without a store, an iterator over an empty list is returned, so callers can loop without
        /// a null check.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual ILOG.J2CsMapping.Collections.IIterator PropertyNames()
        {
            if (this.properties == null)
            {
                return new ILOG.J2CsMapping.Collections.IteratorAdapter(ILOG.J2CsMapping.Collections.Collections.EMPTY_LIST.GetEnumerator());
            }
            return this.properties.PropertyNames();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object GetProperty(string propertyName)
        {
            if (this.properties != null)
            {
                return this.properties.GetPropertyValue(propertyName);
            }
            return null;
        }

        /// <summary>
        /// SetProperty and SetPropertyValue write to the same store, so a value set through either
        /// one is read back by GetProperty and GetPropertyValue alike.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetProperty(string propertyName, object value_ren)
        {
            if (this.properties == null)
            {
                this.properties = new ILOG.CoreRuleEngine.Bom.Dynamic.IlrDynamicProperties();
            }
            this.properties.SetPropertyValue(propertyName, value_ren);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual object GetPropertyValue(string propertyName)
        {
            return this.GetPropertyValue(propertyName, (object)null);
        }

        /// <summary>
        /// For example, GetPropertyValue("color", "red") returns "red" when no property has ever
        /// been set on this domain.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual object GetPropertyValue(string propertyName, object defaultValue)
        {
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
            // Removing a property from a domain that has no store does nothing.
            if (this.properties != null)
            {
                this.properties.RemoveProperty(propertyName);
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual ILOG.CoreRuleEngine.Bom.IlrModelElement GetRelatedElement()
        {
            return this.relatedElement;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Collections.IList GetStaticReferences()
        {
            return this.referenceList;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public System.Collections.ArrayList GetDynamicStaticReferences()
        {
            // Returns null when no list exists or when the list is another IList type, so callers
            // must check before using ArrayList members.
            if (this.referenceList is System.Collections.ArrayList)
            {
                return (System.Collections.ArrayList)this.referenceList;
            }
            else
            {
                return null;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetStaticReferences(System.Collections.IList referenceList)
        {
            this.referenceList = referenceList;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void AddStaticReference(ILOG.CoreRuleEngine.Bom.IlrStaticReference reference)
        {
            // The list is created here if needed, so a domain built with the parameterless
            // constructor can still take references.
            if (this.referenceList == null)
            {
                this.referenceList = new System.Collections.ArrayList();
            }
            System.Collections.ICollection ENCLOSING_INST = this.referenceList;
            ILOG.J2CsMapping.Collections.Collections.Add(ENCLOSING_INST, reference);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual ILOG.CoreRuleEngine.Bom.Dynamic.IlrDynamicStaticReference AddStaticReference(string name)
        {
            ILOG.CoreRuleEngine.Bom.Dynamic.IlrDynamicStaticReference staticReference;
            // The new reference uses this domain's object model, which is null if no model has
            // been assigned yet.
            staticReference = new ILOG.CoreRuleEngine.Bom.Dynamic.IlrDynamicStaticReference(this.GetObjectModel(), name);
            this.AddStaticReference(staticReference);
            return staticReference;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void TrimToSize()
        {
            // Only an ArrayList can shrink its capacity; any other list type is left unchanged.
            if (this.referenceList is System.Collections.ArrayList)
            {
                ((System.Collections.ArrayList)this.referenceList).TrimToSize();
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal void FireUpdate(string property, object oldValue, object value_ren)
        {
            // When the model is null or not dynamic, the update is dropped without an error.
            if (this.GetObjectModel() is ILOG.CoreRuleEngine.Bom.Dynamic.IlrDynamicObjectModel)
            {
                ((ILOG.CoreRuleEngine.Bom.Dynamic.IlrDynamicObjectModel)this.GetObjectModel()).FireUpdate(this, property, oldValue, value_ren);
            }
        }

        /// <summary>
        /// Booleans are boxed to object so the dynamic model's single FireUpdate can receive them.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal void FireUpdate(string property, bool oldValue, bool value_ren)
        {
            if (this.GetObjectModel() is ILOG.CoreRuleEngine.Bom.Dynamic.IlrDynamicObjectModel)
            {
                ((ILOG.CoreRuleEngine.Bom.Dynamic.IlrDynamicObjectModel)this.GetObjectModel()).FireUpdate(this, property, (object)oldValue, (object)value_ren);
            }
        }
    }
}
