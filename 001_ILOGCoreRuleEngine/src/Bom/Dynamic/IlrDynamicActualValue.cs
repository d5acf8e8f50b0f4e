/*
 * Holds a concrete value together with its model type. The type is resolved lazily. While the
 * owning dynamic object model is linking, a placeholder missing-reference type is swapped for the
 * real type once that type is available. The swap is stored, so later calls return the real type
 * directly.
 */
namespace ILOG.CoreRuleEngine.Bom.Dynamic
{
    using ILOG.CoreRuleEngine.Bom.Mutable;
    using ILOG.J2CsMapping.Collections;
    using ILOG.J2CsMapping.Util;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrDynamicActualValue : ILOG.CoreRuleEngine.Bom.Dynamic.IlrDynamicValue, ILOG.CoreRuleEngine.Bom.Mutable.IlrMutableActualValue, ILOG.CoreRuleEngine.Bom.IlrActualValue, ILOG.CoreRuleEngine.Bom.IlrAbstractValue, ILOG.CoreRuleEngine.Bom.IlrProperties, ILOG.CoreRuleEngine.Bom.IlrTransientProperties
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private object value_ren;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Bom.IlrType type;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual object GetValue()
        {
            return this.value_ren;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual ILOG.CoreRuleEngine.Bom.IlrType GetType()
        {
            // All three conditions must hold: a type is set, it reports itself as a missing
            // reference, and its object model is in the linking phase. That model must be an
            // IlrDynamicObjectModel, or the cast fails.
            if (this.type != null && this.type.IsMissingReference() && ((ILOG.CoreRuleEngine.Bom.Dynamic.IlrDynamicObjectModel)this.type.GetObjectModel()).IsLinking())
            {
                ILOG.CoreRuleEngine.Bom.Dynamic.IlrDynamicMissingReference dymr = (ILOG.CoreRuleEngine.Bom.Dynamic.IlrDynamicMissingReference)this.type;
                ILOG.CoreRuleEngine.Bom.IlrType realType = dymr.GetRealType();
                // If the real type is not known yet, the placeholder is kept and returned, so a
                // later call can try the resolution again.
                if (realType != null)
                {
                    this.type = realType;
                }
            }
            return this.type;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void SetValue(object value_ren)
        {
            this.value_ren = value_ren;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void SetType(ILOG.CoreRuleEngine.Bom.IlrType type)
        {
            this.type = type;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override string ToString()
        {
            // Requires a value to have been set, since the stored value is used without a null
            // check.
            return this.value_ren.ToString();
        }
    }
}
