/*
 * Holds a byte constant as an expression node. Every conversion query except the byte ones is
 * answered by handing the stored byte to the native interpreter obtained from the base class. Each
 * Is method asks whether the value can be read as that type, and each Get method asks for it
 * converted to that type, so callers can read the constant in any numeric form without knowing how
 * it is stored. The value can be replaced after construction, and visitors dispatch on this exact
 * class through Accept.
 */
namespace ILOG.CoreRuleEngine.Jit.Lang
{
    /// <summary>
    /// A constant node whose stored form is a byte, while the declared expression type passed to
    /// the constructors is kept by the base class.
    /// </summary>
    public class SolbevanJITByteExpr : SolbevanJITConstantExpr
    {
        /// <summary>
        /// The only stored value; every Is and Get call reads it afresh, so a later SetByte changes
        /// all of their answers.
        /// </summary>
        private byte value_ren;

        protected internal SolbevanJITByteExpr()
        {
        }

        public SolbevanJITByteExpr(SolbevanJITType type)
            : base(type)
        {
            // With no value given, the constant starts from the interpreter's default byte, cast
            // to byte from whatever type that call returns.
            value_ren = (byte)GetNativeInterpreter().GetDefaultByte();
        }

        public SolbevanJITByteExpr(byte value_ren, SolbevanJITType type)
            : base(type)
        {
            this.value_ren = value_ren;
        }

        /// <summary>
        /// A byte constant is a byte by construction, so this answers without consulting the
        /// interpreter.
        /// </summary>
        public sealed override bool IsByte()
        {
            return true;
        }

        /// <summary>
        /// From here on, each query passes the byte to the matching interpreter overload, so the
        /// range and conversion rules for a byte live there and not in this class.
        /// </summary>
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
            return GetNativeInterpreter().IsFloat(value_ren);
        }

        public sealed override bool IsDecimal()
        {
            return GetNativeInterpreter().IsDecimal(value_ren);
        }

        public sealed override bool IsChar()
        {
            return GetNativeInterpreter().IsChar(value_ren);
        }

        /// <summary>
        /// Returns the stored byte as is, with no interpreter call.
        /// </summary>
        public sealed override byte GetByte()
        {
            return value_ren;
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

        public sealed override decimal GetDecimal()
        {
            return GetNativeInterpreter().GetDecimal(value_ren);
        }

        public sealed override char GetChar()
        {
            return GetNativeInterpreter().GetChar(value_ren);
        }

        /// <summary>
        /// Replaces the value in place; the declared type held by the base class is left unchanged.
        /// </summary>
        public void SetByte(byte value_ren)
        {
            this.value_ren = value_ren;
        }

        /// <summary>
        /// Passing this with its static type as this class makes the compiler pick the visitor
        /// overload for byte constants.
        /// </summary>
        public sealed override void Accept(SolbevanJITExprVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
