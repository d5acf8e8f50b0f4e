/*
 * Conditional jump node that tests a single value against zero or null using one of eight codes,
 * with its jump target kept by SolbevanJITJumpCode. Negate yields the opposite test, and Accept
 * routes the node to the SolbevanJITIfValue visitor overload.
 */
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Jit.Code
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SolbevanJITIfValue : SolbevanJITJumpCode
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int ILLEGAL = - 1;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int EQ_ZERO = 0;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int NE_ZERO = 1;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int LT_ZERO = 2;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int LE_ZERO = 3;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int GT_ZERO = 4;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int GE_ZERO = 5;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int IS_NULL = 6;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int IS_NON_NULL = 7;
		
		
		/// <summary>
		/// Boolean tests reuse the zero tests: IS_TRUE is NE_ZERO (1) and IS_FALSE is EQ_ZERO (0),
		/// so Negate(IS_TRUE) returns IS_FALSE without a case of its own.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int IS_TRUE = NE_ZERO;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int IS_FALSE = EQ_ZERO;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int oper;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int Negate(int oper)
		{
			// The comparisons pair off as in SolbevanJITIfTest, LT_ZERO with GE_ZERO and LE_ZERO
			// with GT_ZERO, and the two null tests pair with each other; for example, Negate(6) is
			// 7.
			switch (oper)
			{
				case EQ_ZERO: 
						return NE_ZERO;
				
				case NE_ZERO: 
						return EQ_ZERO;
				
				case LT_ZERO: 
						return GE_ZERO;
				
				case LE_ZERO: 
						return GT_ZERO;
				
				case GT_ZERO: 
						return LE_ZERO;
				
				case GE_ZERO: 
						return LT_ZERO;
				
				case IS_NULL: 
						return IS_NON_NULL;
				
				case IS_NON_NULL: 
						return IS_NULL;
				
				default: 
					// Any other code, including ILLEGAL, gives ILLEGAL.
					return ILLEGAL;
				
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITIfValue():base()
		{
			// A node built this way has no valid operator until SetOperator assigns one, and its
			// target is null from the SolbevanJITJumpCode default.
			oper = ILLEGAL;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITIfValue(int oper, SolbevanJITTarget target):base(target)
		{
			this.oper = oper;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITIfValue(int oper, SolbevanJITTarget target, SolbevanJITCode next):base(target, next)
		{
			this.oper = oper;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetOperator()
		{
			return this.oper;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void  SetOperator(int oper)
		{
			this.oper = oper;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void  Accept(SolbevanJITCodeVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}
