/*
 * Describes a collection domain: a minimum and maximum element count, an element domain, an
 * element type and a flag saying whether the collection is a set. The element domain and element
 * type setters announce their changes through FireUpdate, while SetSet stores its flag without an
 * event. While the owning dynamic object model is linking, the element type is fixed again on each
 * read, and the fixed type replaces the stored one.
 */
namespace ILOG.CoreRuleEngine.Bom.Dynamic
{
    using ILOG.CoreRuleEngine.Bom.Mutable;
    using ILOG.J2CsMapping.Collections;
    using ILOG.J2CsMapping.Util;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrDynamicCollectionDomain : ILOG.CoreRuleEngine.Bom.Dynamic.IlrDynamicDomain, ILOG.CoreRuleEngine.Bom.Mutable.IlrMutableCollectionDomain, ILOG.CoreRuleEngine.Bom.IlrCollectionDomain, ILOG.CoreRuleEngine.Bom.IlrDomain, ILOG.CoreRuleEngine.Bom.IlrTransientProperties
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Bom.IlrDomain elementDomain;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Bom.IlrType elementType;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private int min;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private int max;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private bool isSet;

        /// <summary>
        /// The upper count defaults to int.MaxValue. For example, new IlrDynamicCollectionDomain(1)
        /// gives min 1 and max 2147483647.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrDynamicCollectionDomain(int min_0)
        {
            {
                // The fields are reset first and the count limits are then overwritten below;
                // isSet stays false.
                this.isSet = false;
                this.max = 0;
                this.min = 0;
            }
            this.min = min_0;
            this.max = int.MaxValue;
        }

        /// <summary>
        /// Nothing ties the two limits together, so a max below min is stored as given.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrDynamicCollectionDomain(int min_0, int max_1)
        {
            {
                this.isSet = false;
                this.max = 0;
                this.min = 0;
            }
            this.min = min_0;
            this.max = max_1;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void SetElementDomain(ILOG.CoreRuleEngine.Bom.IlrDomain elementDomain_0)
        {
            ILOG.CoreRuleEngine.Bom.IlrDomain oldElementDomain = this.elementDomain;
            this.elementDomain = elementDomain_0;
            this.FireUpdate("elementDomain", (object)oldElementDomain, (object)elementDomain_0);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void SetElementType(ILOG.CoreRuleEngine.Bom.IlrType elementType_0)
        {
            ILOG.CoreRuleEngine.Bom.IlrType oldElementType = this.elementType;
            this.elementType = elementType_0;
            this.FireUpdate("elementType", (object)oldElementType, (object)elementType_0);
        }

        /// <summary>
        /// Unlike the other setters, this one fires no update event, so listeners are not told of
        /// this change.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void SetSet(bool isSet_0)
        {
            this.isSet = isSet_0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual ILOG.CoreRuleEngine.Bom.IlrDomain GetElementDomain()
        {
            return this.elementDomain;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual ILOG.CoreRuleEngine.Bom.IlrType GetElementType()
        {
            // The cast requires the element type's object model to be an IlrDynamicObjectModel.
            // FixType resolves the type against itself and its result replaces the field, so every
            // read during linking repeats the fix on the latest value.
            if (this.elementType != null && ((ILOG.CoreRuleEngine.Bom.Dynamic.IlrDynamicObjectModel)this.elementType.GetObjectModel()).IsLinking())
            {
                this.elementType = ((ILOG.CoreRuleEngine.Bom.Dynamic.IlrDynamicType)this.elementType).FixType(this.elementType);
            }
            return this.elementType;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual int GetMax()
        {
            return this.max;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual int GetMin()
        {
            return this.min;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual bool IsSet()
        {
            return this.isSet;
        }
    }
}
