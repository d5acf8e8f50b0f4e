/*
 * Holds a long constant and answers questions about it for other numeric kinds. IsLong is constant
 * true and GetLong returns the stored value, while each remaining Is test and Get conversion
 * passes the value to the object returned by GetNativeInterpreter, so narrowing and fit checks are
 * decided there. The type object goes to the base constant class apart from the value, and SetLong
 * changes the value in place.
 */
namespace ILOG.CoreRuleEngine.Jit.Lang
{
    /// <summary>
    /// Long constant node, the 64-bit counterpart of SolbevanJITIntExpr.
    /// </summary>
    public class SolbevanJITLongExpr : SolbevanJITConstantExpr
    {

        /// <summary>
        /// The only state this class adds to the base constant.
        /// </summary>
        private long value;


        /// <summary>
        /// Leaves value at the C# default of 0 and sets no type through this class.
        /// </summary>
        protected internal SolbevanJITLongExpr()
        {
        }

        public SolbevanJITLongExpr(SolbevanJITType type)
            : base(type)
        {
            // The starting value is taken from the interpreter's GetDefaultLong, not from a
            // literal.
            this.value = GetNativeInterpreter().GetDefaultLong();
        }

        public SolbevanJITLongExpr(long value, SolbevanJITType type)
            : base(type)
        {
            this.value = value;
        }

        /// <returns>bool</returns>
        public sealed override bool IsByte()
        {
            return GetNativeInterpreter().IsByte(value);
        }

        /// <returns>bool</returns>
        public sealed override bool IsShort()
        {
            return GetNativeInterpreter().IsShort(value);
        }

        /// <returns>bool</returns>
        public sealed override bool IsInt()
        {
            // Unlike the int node, fitting into an int is not assumed but asked of the
            // interpreter, since a long may lie outside the int range, e.g. 5000000000.
            return GetNativeInterpreter().IsInt(value);
        }

        /// <returns>bool</returns>
        public sealed override bool IsLong()
        {
            // Always true, because the stored value is already a long.
            return true;
        }

        /// <returns>bool</returns>
        public sealed override bool IsSByte()
        {
            return GetNativeInterpreter().IsSByte(value);
        }

        /// <returns>bool</returns>
        public sealed override bool IsUShort()
        {
            return GetNativeInterpreter().IsUShort(value);
        }

        /// <returns>bool</returns>
        public sealed override bool IsUInt()
        {
            return GetNativeInterpreter().IsUInt(value);
        }

        /// <returns>bool</returns>
        public sealed override bool IsULong()
        {
            return GetNativeInterpreter().IsULong(value);
        }

        /// <returns>bool</returns>
        public sealed override bool IsFloat()
        {
            return GetNativeInterpreter().IsFloat(value);
        }

        /// <returns>bool</returns>
        public sealed override bool IsDouble()
        {
            return GetNativeInterpreter().IsDouble(value);
        }

        /// <returns>bool</returns>
        public sealed override bool IsDecimal()
        {
            return GetNativeInterpreter().IsDecimal(value);
        }

        /// <returns>bool</returns>
        public sealed override bool IsChar()
        {
            return GetNativeInterpreter().IsChar(value);
        }

        /// <returns>byte</returns>
        public sealed override byte GetByte()
        {
            return GetNativeInterpreter().GetByte(value);
        }

        /// <returns>short</returns>
        public sealed override short GetShort()
        {
            return GetNativeInterpreter().GetShort(value);
        }

        /// <returns>int</returns>
        public sealed override int GetInt()
        {
            // Narrowing to int is done by the interpreter, so the result for a value such as
            // 5000000000 that exceeds the int range is defined there.
            return GetNativeInterpreter().GetInt(value);
        }

        /// <returns>long</returns>
        public sealed override long GetLong()
        {
            // Returned unchanged, with no trip through the interpreter.
            return value;
        }

        /// <returns>sbyte</returns>
        public sealed override sbyte GetSByte()
        {
            return GetNativeInterpreter().GetSByte(value);
        }

        /// <returns>ushort</returns>
        public sealed override ushort GetUShort()
        {
            return GetNativeInterpreter().GetUShort(value);
        }

        /// <returns>uint</returns>
        public sealed override uint GetUInt()
        {
            return GetNativeInterpreter().GetUInt(value);
        }

        /// <returns>ulong</returns>
        public sealed override ulong GetULong()
        {
            return GetNativeInterpreter().GetULong(value);
        }

        /// <returns>float</returns>
        public sealed override float GetFloat()
        {
            // Float and double conversions are delegated too, so any precision loss for large
            // longs follows the interpreter's rules.
            return GetNativeInterpreter().GetFloat(value);
        }

        /// <returns>double</returns>
        public sealed override double GetDouble()
        {
            return GetNativeInterpreter().GetDouble(value);
        }

        /// <returns>decimal</returns>
        public sealed override decimal GetDecimal()
        {
            return GetNativeInterpreter().GetDecimal(value);
        }

        /// <returns>char</returns>
        public sealed override char GetChar()
        {
            return GetNativeInterpreter().GetChar(value);
        }

        public void SetLong(long value)
        {
            // Only the value changes; the type passed at construction is kept.
            this.value = value;
        }

        public sealed override void Accept(SolbevanJITExprVisitor visitor)
        {
            visitor.Visit(this);
        }

    }
}
