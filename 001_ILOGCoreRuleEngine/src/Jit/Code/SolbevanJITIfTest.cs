/*
 * Conditional jump node that pairs one of six comparison codes with an operand type and inherits
 * its jump target from SolbevanJITJumpCode. Negate maps each code to its logical opposite so a
 * caller can flip the sense of a branch. Accept sends the node to the SolbevanJITIfTest visitor
 * overload.
 */
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Jit.Code
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SolbevanJITIfTest : SolbevanJITJumpCode
	{
		/// <summary>
		/// Negate returns this for any code outside EQ..GE, and nodes built without arguments hold
		/// it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int ILLEGAL = - 1;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int EQ = 0;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int NE = 1;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int LT = 2;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int LE = 3;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int GT = 4;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int GE = 5;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int oper;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private SolbevanJITType type;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int Negate(int oper)
		{
			// Each pair is its own inverse, because LT swaps with GE and LE swaps with GT, so
			// Negate(Negate(x)) == x for 0..5; for example, Negate(LE) turns 3 into GT, which is
			// 4.
			switch (oper)
			{
				case EQ: 
						return NE;
				
				case NE: 
						return EQ;
				
				case LT: 
						return GE;
				
				case LE: 
						return GT;
				
				case GT: 
						return LE;
				
				case GE: 
						return LT;
				
				default: 
					// Unknown codes, including ILLEGAL itself, map to ILLEGAL rather than
					// throwing.
					return ILLEGAL;
				
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITIfTest():base()
		{
			// Operator ILLEGAL and a null type mark an unset node until SetOperator and SetType
			// are called.
			oper = ILLEGAL;
			type = null;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITIfTest(int oper, SolbevanJITType type, SolbevanJITTarget target):base(target)
		{
			this.oper = oper;
			this.type = type;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITIfTest(int oper, SolbevanJITType type, SolbevanJITTarget target, SolbevanJITCode next):base(target, next)
		{
			this.oper = oper;
			this.type = type;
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
		
		/// <summary>
		/// This hides object.GetType on the node, so calling GetType on an SolbevanJITIfTest reference
		/// returns the operand type, not the runtime class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SolbevanJITType GetType()
		{
			return this.type;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void  SetType(SolbevanJITType type)
		{
			this.type = type;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void  Accept(SolbevanJITCodeVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}
