using System.ComponentModel;
using ILOG.CoreRuleEngine.Factory;
namespace ILOG.CoreRuleEngine.Engine.Base
{
    ///
	/// <summary> * Represents a value which is the result of a binary comparison. An
	///	 * example of binary comparison is an addition: such a binary expression may be
	///	 * represented by a <code>Binary value </code> where the first value and the
	///	 * second value are the operands and <code>opertat</code> is the
	///	 * addition.
	///	 * <p>
	///	 * </p>
	///	 * Objects of this class are usually created by calling
	///	 * {@link IlrRtValueFactory#makeBinaryValue}.</summary>
	///	 * 
	///	 * @see IlrRtValueFactory#makeBinaryValue
	///	 
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrRtBinaryValue : IlrRtValue
    {
        ///
		/// <summary> * The first value of the operation.</summary>
		///	 * @see #getFirst()
		///	 
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRtValue first;
        ///
		/// <summary> * The second value of the operation.</summary>
		///	 * @see #getSecond()
		///	 
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRtValue second;
        ///
		/// <summary> * The operator applied to operands.</summary>
		///	 
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrBinaryOperator operat;
        ///
		/// <summary> * Constructs a binary value equal to <code>v1 <code>op</code> v2</code>, using a binary operator</summary>
		///	 * @param v1 the first value of the operation.
		///	 * @param op the operator used for the operation.
		///	 * @param v2 the second value of the operation.
		///	 
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRtBinaryValue(IlrRtValue v1, IlrRtValue v2, IlrBinaryOperator operat)
                : base(v1.reflect, operat.GetResultType(v1.reflect))
        {
            // The base receives v1's reflect and the type the operator gives for v1's type. The
            // type of v2 never enters the result type, so operands must already agree, or the
            // operator must accept the first operand's type.
            this.first = v1;
            this.second = v2;
            this.operat = operat;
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
            if (!(arg is IlrRtBinaryValue))
            {
                // The argument has already been unwrapped, so a cast around a binary value still
                // reaches this point as a binary value. Any other kind of value is not equivalent.
                return false;
            }
            IlrRtBinaryValue value_ren = (IlrRtBinaryValue)arg;
            // Operands are matched by position, so a commutative operation written with swapped
            // operands, like "a + b" and "b + a", is not detected as equivalent.
            return operat.Equals(value_ren.operat)
					&& first.IsEquivalentTo(value_ren.first, level)
					&& second.IsEquivalentTo(value_ren.second, level);
        }

        ///
		/// <summary> * See {@link IlrRtValue#exploreValue}.</summary>
		///	 
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override object ExploreValue(IlrValueExplorer explorer)
        {
            // Double dispatch: the explorer's overload for binary values is chosen, so a collector
            // reaches both operands.
            return explorer.ExploreValue(this);
        }
    }
}
