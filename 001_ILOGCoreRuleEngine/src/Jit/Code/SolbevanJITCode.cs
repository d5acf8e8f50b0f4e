using System.ComponentModel;
using ILOG.J2CsMapping.Util;

namespace ILOG.CoreRuleEngine.Jit.Code
{
	/// <summary> <code>legacy.SolbevanJITCode</code> is the root of all the high level internal representations.
	/// Every high level instruction is represented by an SolbevanJITCode. For
	/// instance the <code>ADD</code> IL instruction is represented by an
	/// SolbevanJITBinary object. Every SolbevanJITCode owns the instructions that follows it
	/// in the code sequence. The structure it internally uses is thus a tree
	/// (actually, a list) of SolbevanJITCodes that are to be executed sequentially. This
	/// list is ordered from position <code>0</code>, so the head of the sequence
	/// is position <code>0</code>.
	/// </summary>
	/// <seealso cref="SolbevanJITArrayCode">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITArrayLength">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITArrayLoad">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITArrayStore">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITBadCodeException">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITBinary">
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
	/// <seealso cref="SolbevanJITByteConvert">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITCharConvert">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITCheckCast">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITCodeVisitor">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITCompare">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITDoubleConvert">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITFieldLoad">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITFieldStatLoad">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITFieldStatStore">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITFieldStore">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITFloatConvert">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITGoto">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITGotoTable">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITIfFalse">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITIfTrue">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITIncrement">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITInstanceof">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITIntConvert">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITInvokeDynamic">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITInvokeStatic">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITInvokeSuper">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITLineNumber">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITLoad">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITLongConvert">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITLookupTable">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITMultiNewArray">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITMultiNewArray.MAX_DIMENSIONS">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITNeg">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITNew">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITNewArray">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITNewObject">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITNoOperation">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITPop">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITPop2">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITPush">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITReturn">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITScope">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITShortConvert">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITStore">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITThrow">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITVariable">
	/// 
	/// </seealso>
	/// <seealso cref="SolbevanJITVarPattern">
	/// 
	/// </seealso>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "SolbevanJITCode.SolbevanJITCode.#GetType()", Justification="Ignore.")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class SolbevanJITCode
    {
        /// <summary>
        /// Each node owns the rest of the sequence through this link; null marks the end of the
        /// list.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITCode next;
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal SolbevanJITCode()
        {
            // Assigns the field to itself, so the link stays null.
            this.next = next;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal SolbevanJITCode(SolbevanJITCode next_0)
        {
            this.next = next_0;
        }
        /// <summary>
        /// Counts the links after this node, not the nodes: a single node gives 0, a chain of three
        /// gives 2.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetLength()
        {
            SolbevanJITCode stat = this;
            int length = 0;
            for (; stat.next != null; stat = stat.next)
            {
                length++;
            }
            return length;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SolbevanJITCode GetNext()
        {
            return next;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetNext(SolbevanJITCode next_0)
        {
            this.next = next_0;
        }
        /// <summary>
        /// Walks to the tail; runs for ever if the list contains a cycle.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SolbevanJITCode GetLast()
        {
            SolbevanJITCode stat = this;
            for (; stat.next != null; stat = stat.next)
            {
            }
            return stat;
        }
        /// <summary>
        /// Splices the whole chain starting at code right after this node; for A-&gt;B, inserting
        /// X-&gt;Y gives A-&gt;X-&gt;Y-&gt;B.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Insert(SolbevanJITCode code)
        {
            if (code != null)
            {
                if (next == null)
                {
                    next = code;
                }
                else
                {
                    SolbevanJITCode next0 = next;
                    SolbevanJITCode last = code.GetLast();
                    next = code;
                    last.next = next0;
                }
            }
        }
        /// <summary>
        /// Links code after the current tail; any chain that follows code is kept.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Append(SolbevanJITCode code)
        {
            if (code != null)
            {
                SolbevanJITCode last = GetLast();
                last.next = code;
            }
        }

        /// <summary> Accepts a visitor of the instruction.
        /// 
        /// </summary>
        /// <param name="visitor">to use
        /// 
        /// </param>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract void Accept(SolbevanJITCodeVisitor visitor);
    }
}
