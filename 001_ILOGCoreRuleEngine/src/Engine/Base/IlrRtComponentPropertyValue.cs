using System.ComponentModel;
using ILOG.CoreRuleEngine.Factory;
namespace ILOG.CoreRuleEngine.Engine.Base
{
    ///
	/// <summary> * Represents a property accessor of an IlrRtIntervalValue .
	/// </summary>
	///	 *
	///	 * <p>
	///	 * </p>
	///	 
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrRtComponentPropertyValue : IlrRtValue, IlrRtAssignable
    {
        /// <summary>
        /// Null means the property is static. See IsStatic.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRtValue objectValue;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectComponentProperty property;
        ///
		/// <summary> * Contructs a component property</summary>
		///	 * @param obj property holder
		///	 * @param property0 the property
		///	 
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRtComponentPropertyValue(IlrRtValue obj, IlrReflectComponentProperty property0)
                : base(property0.GetReflect(), property0.GetType())
        {
            // The type comes from the property, not from the holder value.
            this.objectValue = obj;
            this.property = property0;
        }

        ///
		/// <summary> * See {@link IlrRtValue#isEquivalentTo}.</summary>
		///	 
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool IsEquivalentTo(IlrRtValue arg, int level)
        {
            // Unwrap casts
            arg = IlrRtValue.UnwrapValue(arg);
            // Ensure arg is congruent
            if(!(arg is IlrRtComponentPropertyValue)) {
                // Casts were unwrapped first, so a cast around a property value can still match.
                return false;
            }
            IlrRtComponentPropertyValue value_ren = (IlrRtComponentPropertyValue)arg;
            // When this holder is null (static), only the property is compared and the other
            // holder is ignored.
            return property.Equals(value_ren.property)
				&& (objectValue == null || objectValue.IsEquivalentTo(value_ren.objectValue, level));
        }

        ///
		/// <summary> * Witnesses wether the property iis static.
		/// </summary>
		///	 * <returns> boolean
		///	 * </returns>
		///	 
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsStatic()
        {
            // A null holder is the only marker of a static property. The collector skips the
            // holder when this is true.
            return objectValue == null;
        }

        ///
		/// <summary> * See {@link IlrRtValue#exploreValue}.</summary>
		///	 
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override System.Object ExploreValue(IlrValueExplorer explorer)
        {
            return explorer.ExploreValue(this);
        }

        ///
		/// <summary> * See {@link IlrRtValue#exploreAssignable}.</summary>
		///	 
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual System.Object ExploreAssignable(IlrActionExplorer explorer)
        {
            // Used when the property is the target of an assignment. The action explorer decides
            // what to do with it.
            return explorer.ExploreAssignable(this);
        }
    }
}
