using System;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Factory;
namespace ILOG.CoreRuleEngine.Engine.Base
{
    ///
	/// <summary> * Represents the <code>narrowing check-cast</code> operation (as done in
	///	 * Java) on a value.</summary>
	///	 *
	///	 * <p>
	///	 * </p>
	///	 * Objects of this class are usually created by calling
	///	 * {@link IlrRtValueFactory#makeCastValue}.
	///	 * 
	///	 * @see IlrRtValueFactory#makeCastValue
	///	 
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class IlrRtCastValue : IlrRtValue
    {
        ///
		/// <summary> * The object on which to perform the cast.</summary>
		///	 
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRtValue value_ren;
        ///
		/// <summary> * The type of the cast operation. This value cannot be <code>null</code>.</summary>
		///	 * @see #getCastType()
		///	 
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrUnaryOperator operat;
        ///
		/// <summary> * Constructs the <code>cast</code> of a value. The type of the cast is
		///	 * given separately.</summary>
		///	 * @param type The type of the cast. This value cannot be <code>null</code>.
		///	 * @param value the value to cast. This parameter cannot be <code>null</code>.
		///	 
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRtCastValue(IlrReflectClass type, IlrRtValue value_ren, IlrUnaryOperator op)
                : base(value_ren.reflect, type)
        {
            // The base takes reflect from the wrapped value and the target type as this value's
            // type. The wrapped value keeps its own type, and the equivalence check relies on
            // that.
            this.value_ren = value_ren;
            this.operat = op;
        }

        ///
		/// <summary> * Gets the cast value.</summary>
		///	 * @return the casted value.
		///	 
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRtValue GetValue()
        {
            // Returns the wrapped value, which may itself be a cast.
            return this.value_ren;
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
            return type == arg.type
				&& value_ren.IsEquivalentTo((arg is IlrRtCastValue) ? ((IlrRtCastValue)arg).value_ren : arg, level);
        }

        ///
		/// <summary> * See {@link IlrRtValue#exploreValue}.</summary>
		///	 
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Object ExploreValue(IlrValueExplorer explorer)
        {
            // Double dispatch: the collector overload simply visits the wrapped value.
            return explorer.ExploreValue(this);
        }
    }
}
