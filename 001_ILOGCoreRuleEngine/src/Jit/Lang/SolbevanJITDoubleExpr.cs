/*
 * Holds a double constant as an expression node. Every conversion query except the double ones is
 * answered by passing the stored double to the native interpreter from the base class. Each Is
 * method asks whether the value can be read as that type, and each Get method asks for the
 * converted value, so range checks, truncation and fractional loss are handled by the interpreter.
 * The value can be replaced through SetDouble, and Accept dispatches visitors on this exact class.
 */
namespace ILOG.CoreRuleEngine.Jit.Lang
{
    /// <summary>
    /// A constant node storing a double, with its declared expression type kept by the base class.
    /// </summary>
    public class SolbevanJITDoubleExpr : SolbevanJITConstantExpr
    {
        /// <summary>
        /// The only stored value, read afresh by every query, so SetDouble affects all later
        /// answers.
        /// </summary>
        private double value_ren;

        protected internal SolbevanJITDoubleExpr()
        {
        }

        public SolbevanJITDoubleExpr(SolbevanJITType type)
            : base(type)
        {
            // Without a value, the constant starts from the interpreter's default double.
            value_ren = GetNativeInterpreter().GetDefaultDouble();
        }

        public SolbevanJITDoubleExpr(double value_ren, SolbevanJITType type)
            : base(type)
        {
            this.value_ren = value_ren;
        }

        /// <summary>
        /// Whether a double such as 3.0 or 3.5 counts as an integral type is decided by the
        /// interpreter's double overloads.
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

        /// <summary>
        /// A double constant is a double by construction, so no interpreter check is made.
        /// </summary>
        public sealed override bool IsDouble()
        {
            return true;
        }

        public sealed override bool IsDecimal()
        {
            return GetNativeInterpreter().IsDecimal(value_ren);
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

        /// <summary>
        /// Returns the stored double as is, with no interpreter call.
        /// </summary>
        public sealed override double GetDouble()
        {
            return value_ren;
        }

        public sealed override decimal GetDecimal()
        {
            return GetNativeInterpreter().GetDecimal(value_ren);
        }

        public sealed override char GetChar()
        {
            return GetNativeInterpreter().GetChar(value_ren);
        }

        /// <summary>
        /// Replaces the value in place and leaves the declared type unchanged.
        /// </summary>
        public void SetDouble(double value_ren)
        {
            this.value_ren = value_ren;
        }

        /// <summary>
        /// The static type of this selects the visitor overload for double constants.
        /// </summary>
        public sealed override void Accept(SolbevanJITExprVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
