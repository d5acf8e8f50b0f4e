/*
 * Describes a range domain with a lower and a higher bound, each of which can be included or
 * excluded. Both bounds start unset and both inclusion flags start true. Every setter stores the
 * new value first and then reports the old and new values through the inherited FireUpdate. That
 * call only reaches listeners when the domain's object model is an IlrDynamicObjectModel.
 */
namespace ILOG.CoreRuleEngine.Bom.Dynamic
{
    using ILOG.CoreRuleEngine.Bom.Mutable;
    using ILOG.J2CsMapping.Collections;
    using ILOG.J2CsMapping.Util;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrDynamicBoundedDomain : ILOG.CoreRuleEngine.Bom.Dynamic.IlrDynamicDomain, ILOG.CoreRuleEngine.Bom.Mutable.IlrMutableBoundedDomain, ILOG.CoreRuleEngine.Bom.IlrBoundedDomain, ILOG.CoreRuleEngine.Bom.IlrDomain, ILOG.CoreRuleEngine.Bom.IlrTransientProperties
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Bom.IlrAbstractValue higherBound;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Bom.IlrAbstractValue lowerBound;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private bool lowerBoundIncluded;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private bool higherBoundIncluded;

        /// <summary>
        /// Uses the parameterless base constructor, which sets no object model. The setters'
        /// updates therefore go nowhere until SetRelatedElement gives the domain a model.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrDynamicBoundedDomain()
        {
            // Both ends start as included. With bounds 1 and 10 the domain reports the closed
            // range from 1 to 10 until one of the flags is cleared.
            this.higherBoundIncluded = true;
            this.lowerBoundIncluded = true;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual ILOG.CoreRuleEngine.Bom.IlrAbstractValue GetHigherBound()
        {
            return this.higherBound;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual ILOG.CoreRuleEngine.Bom.IlrAbstractValue GetLowerBound()
        {
            return this.lowerBound;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual bool IsLowerBoundIncluded()
        {
            return this.lowerBoundIncluded;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual bool IsHigherBoundIncluded()
        {
            return this.higherBoundIncluded;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void SetHigherBound(ILOG.CoreRuleEngine.Bom.IlrAbstractValue higherBound)
        {
            // The old value is captured before the assignment so the update event can carry both
            // values. The event fires even when the new bound equals the old one.
            ILOG.CoreRuleEngine.Bom.IlrAbstractValue oldHigherBound = this.higherBound;
            this.higherBound = higherBound;
            this.FireUpdate("higherBound", (object)oldHigherBound, (object)higherBound);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void SetLowerBound(ILOG.CoreRuleEngine.Bom.IlrAbstractValue lowerBound)
        {
            ILOG.CoreRuleEngine.Bom.IlrAbstractValue oldLowerBound = this.lowerBound;
            this.lowerBound = lowerBound;
            this.FireUpdate("lowerBound", (object)oldLowerBound, (object)lowerBound);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void SetHigherBoundIncluded(bool higherBoundIncluded)
        {
            // Booleans go through the bool overload of FireUpdate, which boxes them before
            // forwarding them to the model.
            bool oldHigherBoundIncluded = this.higherBoundIncluded;
            this.higherBoundIncluded = higherBoundIncluded;
            this.FireUpdate("higherBoundIncluded", oldHigherBoundIncluded, higherBoundIncluded);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void SetLowerBoundIncluded(bool lowerBoundIncluded)
        {
            bool oldLowerBoundIncluded = this.lowerBoundIncluded;
            this.lowerBoundIncluded = lowerBoundIncluded;
            this.FireUpdate("lowerBoundIncluded", oldLowerBoundIncluded, lowerBoundIncluded);
        }
    }
}
