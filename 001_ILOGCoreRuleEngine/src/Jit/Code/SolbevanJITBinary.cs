using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Jit.Code
{
	
	/// <summary> <code>SolbevanJITBinary</code> does all computations on numbers such as addition,
	/// comparison... It carries an <code>oper</code> attribute the value of which
	/// designates which operation should be done upon the previous values
	/// introduced in the instruction flow.
	/// </summary>
	/// <seealso cref="SolbevanJITCode">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITBinary.ILLEGAL">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITBinary.ADD">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITBinary.SUB">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITBinary.MUL">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITBinary.DIV">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITBinary.REM">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITBinary.SHL">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITBinary.USHR">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITBinary.SHR">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITBinary.AND">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITBinary.OR">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITBinary.XOR">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITBinary.EQ">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITBinary.NE">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITBinary.LT">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITBinary.LE">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITBinary.GT">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITBinary.GE">
	/// 
	/// </seealso>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SolbevanJITBinary : SolbevanJITCode
    {
        /// <summary>
        /// Marks a node whose operator has not been set; the parameterless constructor starts with
        /// it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ILLEGAL = -1;
        /// <summary>
        /// Operator codes run from 0 to 16 with no gaps; a visitor tells the operation apart by
        /// this value alone.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int ADD = 0;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SUB = 1;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int MUL = 2;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int DIV = 3;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int REM = 4;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SHL = 5;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int USHR = 6;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SHR = 7;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int AND = 8;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int OR = 9;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int XOR = 10;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int EQ = 11;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int NE = 12;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int LT = 13;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int LE = 14;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int GT = 15;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int GE = 16;

        /// <summary>
        /// Type of the operands and result; null until set when the parameterless constructor is
        /// used.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITType type;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private int oper;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SolbevanJITBinary()
        {
            this.oper = ILLEGAL;
            this.type = null;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SolbevanJITBinary(int oper_0, SolbevanJITType type)
        {
            this.oper = oper_0;
            this.type = type;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SolbevanJITBinary(int oper_0, SolbevanJITType type, SolbevanJITCode next)
            : base(next)
        {
            this.oper = oper_0;
            this.type = type;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetOperator()
        {
            return oper;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetOperator(int oper_0)
        {
            this.oper = oper_0;
        }
        /// <summary>
        /// Hides object.GetType() with a different return type, so calls through an object
        /// reference still return the CLR type.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SolbevanJITType GetType()
        {
            return type;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetType(SolbevanJITType type)
        {
            this.type = type;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Accept(SolbevanJITCodeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
