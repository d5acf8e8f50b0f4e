/*
 * Holds a decimal constant as an expression node. Every conversion query except the decimal ones
 * is answered by passing the stored decimal to the native interpreter from the base class. Each Is
 * method asks whether the value can be read as that type, and each Get method asks for the
 * converted value, so questions of range, rounding and fractional loss for a decimal are settled
 * by the interpreter. The value can be replaced through SetDecimal, and Accept dispatches visitors
 * on this exact class.
 */
namespace ILOG.CoreRuleEngine.Jit.Lang
{
    /// <summary>
    /// A constant node storing a decimal, with its declared expression type kept by the base class.
    /// </summary>
    public class SolbevanJITDecimalExpr : SolbevanJITConstantExpr
    {
        /// <summary>
        /// The only stored value, read afresh by every query, so SetDecimal affects all later
        /// answers.
        /// </summary>
        private decimal value_ren;

        protected internal SolbevanJITDecimalExpr()
        {
        }

        public SolbevanJITDecimalExpr(SolbevanJITType type)
            : base(type)
        {
            // Without a value, the constant starts from the interpreter's default decimal.
            value_ren = GetNativeInterpreter().GetDefaultDecimal();
        }

        public SolbevanJITDecimalExpr(decimal value_ren, SolbevanJITType type)
            : base(type)
        {
            this.value_ren = value_ren;
        }

        /// <summary>
        /// Whether a decimal such as 2.5 counts as an integral type is decided by the interpreter's
        /// decimal overloads, not here.
        /// </summary>
        public sealed override bool IsByte()
        {
            return GetNativeInterpreter().IsByte(value_ren);
        }

        public sealed override bool IsShort()
        {
            return GetNativeInterpreter().IsShort(value_ren);
        }

        public sealed override bool IsInt()
        {
            return GetNativeInterpreter().IsInt(value_ren);
        }

        public sealed override bool IsLong()
        {
            return GetNativeInterpreter().IsLong(value_ren);
        }

        public sealed override bool IsSByte()
        {
            return GetNativeInterpreter().IsSByte(value_ren);
        }

        public sealed override bool IsUShort()
        {
            return GetNativeInterpreter().IsUShort(value_ren);
        }

        public sealed override bool IsUInt()
        {
            return GetNativeInterpreter().IsUInt(value_ren);
        }

        public sealed override bool IsULong()
        {
            return GetNativeInterpreter().IsULong(value_ren);
        }

        public sealed override bool IsFloat()
        {
            return GetNativeInterpreter().IsFloat(value_ren);
        }

        public sealed override bool IsDouble()
        {
            return GetNativeInterpreter().IsDouble(value_ren);
        }

        /// <summary>
        /// A decimal constant is a decimal by construction, so no interpreter check is made.
        /// </summary>
        public sealed override bool IsDecimal()
        {
            return true;
        }

        public sealed override bool IsChar()
        {
            return GetNativeInterpreter().IsChar(value_ren);
        }

        public sealed override byte GetByte()
        {
            return GetNativeInterpreter().GetByte(value_ren);
        }

        public sealed override short GetShort()
        {
            return GetNativeInterpreter().GetShort(value_ren);
        }

        public sealed override int GetInt()
        {
            return GetNativeInterpreter().GetInt(value_ren);
        }

        public sealed override long GetLong()
        {
            return GetNativeInterpreter().GetLong(value_ren);
        }

        public sealed override sbyte GetSByte()
        {
            return GetNativeInterpreter().GetSByte(value_ren);
        }

        public sealed override ushort GetUShort()
        {
            return GetNativeInterpreter().GetUShort(value_ren);
        }

        public sealed override uint GetUInt()
        {
            return GetNativeInterpreter().GetUInt(value_ren);
        }

        public sealed override ulong GetULong()
        {
            return GetNativeInterpreter().GetULong(value_ren);
        }

        public sealed override float GetFloat()
        {
            return GetNativeInterpreter().GetFloat(value_ren);
        }

        public sealed override double GetDouble()
        {
            return GetNativeInterpreter().GetDouble(value_ren);
        }

        /// <summary>
        /// Returns the stored decimal as is, with no interpreter call.
        /// </summary>
        public sealed override decimal GetDecimal()
        {
            return value_ren;
        }

        public sealed override char GetChar()
        {
            return GetNativeInterpreter().GetChar(value_ren);
        }

        /// <summary>
        /// Replaces the value in place and leaves the declared type unchanged.
        /// </summary>
        public void SetDecimal(decimal value_ren)
        {
            this.value_ren = value_ren;
        }

        /// <summary>
        /// The static type of this selects the visitor overload for decimal constants.
        /// </summary>
        public sealed override void Accept(SolbevanJITExprVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
