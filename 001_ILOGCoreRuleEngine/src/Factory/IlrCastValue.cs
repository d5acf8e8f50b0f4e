/*
 * Models a cast expression: a wrapped value paired with the reflect class it is cast to. The
 * target class is fixed at construction, either mapped through a reflect or taken directly.
 * GetOperator supplies the unary operator that performs the conversion, preferring a custom
 * evaluator over the standard cast evaluator. ExploreValue hands the node to a factory explorer.
 */
namespace ILOG.CoreRuleEngine.Factory
{
    using System;
    using ILOG.CoreRuleEngine.Bom;
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class IlrCastValue : IlrValue
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrReflectClass clazz;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrValue value_ren;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrCastValue(Type clazz, IlrValue value) : base(value.reflect)
        {
            // The base constructor has already stored value.reflect, so the Type is mapped through
            // the wrapped value's reflect. A null value fails earlier, when base(value.reflect) is
            // evaluated.
            this.clazz = reflect.MapClass(clazz);
            value_ren = value;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrCastValue(IlrType type, IlrValue value_ren) : base(value_ren.reflect)
        {
            clazz = reflect.MapClass(type);
            this.value_ren = value_ren;
        }

        /// <include file='adoc.xml' path='adoc/intfsp/mth[@name="ctr2"]/*' />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrCastValue(IlrReflectClass type, IlrValue value_ren) : base(type.GetReflect())
        {
            // Here the reflect comes from the target class rather than from the wrapped value,
            // unlike the other two constructors.
            clazz = type;
            this.value_ren = value_ren;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrReflectClass GetReflectType()
        {
            return clazz;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrValue GetValue()
        {
            return value_ren;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string GetClassName()
        {
            return clazz.GetClassName();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string GetShortClassName()
        {
            return clazz.GetShortClassName();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrUnaryOperator GetOperator()
        {
            // A custom unary evaluator for this target and source pair takes precedence. The
            // standard cast evaluator is built from the same two classes only when the custom
            // lookup yields null.
            IlrUnaryOperator opCustom = GetCustomOperator();
            return opCustom != null ? opCustom : IlrUnaryEvaluator.GetCastEvaluator(clazz, value_ren.GetReflectType());
        }
        
        /// <summary> 
        /// Tests whether the value already has the target type.
        /// </summary>
        /// <returns> true if the cast is useless,
        ///           as the value is already the expected type</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsTautology()
        {
            // This is a reference comparison, so two distinct class objects describing the same
            // type count as different and the cast is not reported as useless.
            return (object)clazz == (object)value_ren.GetReflectType();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrUnaryOperator GetCustomOperator()
        {
            return IlrCustomUnaryEvaluator.GetEvaluator(clazz, value_ren.GetReflectType());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Object ExploreValue(IlrFactoryExplorer explorer)
        {
            // This is double dispatch: the explorer's overload for cast values decides the work,
            // and its result is returned unchanged.
            return explorer.ExploreValue(this);
        }
    }
}
