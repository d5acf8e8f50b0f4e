/*
 * Holds a char constant as an expression node. Every conversion query except the char ones is
 * answered by passing the stored char to the native interpreter from the base class. Each Is
 * method asks whether the value can be read as that type, and each Get method asks for the
 * converted value, so the numeric view of a character is decided by the interpreter and not here.
 * The value can be replaced through SetChar, and Accept dispatches visitors on this exact class.
 */
namespace ILOG.CoreRuleEngine.Jit.Lang
{
    /// <summary>
    /// A constant node storing a char, with its declared expression type kept by the base class.
    /// </summary>
    public class SolbevanJITCharExpr : SolbevanJITConstantExpr
    {
        /// <summary>
        /// The only stored value, read afresh by every query, so SetChar affects all later answers.
        /// </summary>
        private char value_ren;

        protected internal SolbevanJITCharExpr()
        {
        }

        public SolbevanJITCharExpr(SolbevanJITType type)
            : base(type)
        {
            // Without a value, the constant starts from the interpreter's default char, cast to
            // char from whatever type that call returns.
            value_ren = (char)GetNativeInterpreter().GetDefaultChar();
        }

        public SolbevanJITCharExpr(char value_ren, SolbevanJITType type)
            : base(type)
        {
            this.value_ren = value_ren;
        }

        /// <summary>
        /// Numeric queries hand the character to the interpreter's char overloads, so whether, for
        /// example, a given character fits a byte is decided there.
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

        public sealed override bool IsDecimal()
        {
            return GetNativeInterpreter().IsDecimal(value_ren);
        }

        /// <summary>
        /// A char constant is a char by construction, so this answers without the interpreter.
        /// </summary>
        public sealed override bool IsChar()
        {
            return true;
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

        public sealed override decimal GetDecimal()
        {
            return GetNativeInterpreter().GetDecimal(value_ren);
        }

        /// <summary>
        /// Returns the stored character as is, with no interpreter call.
        /// </summary>
        public sealed override char GetChar()
        {
            return value_ren;
        }

        /// <summary>
        /// Replaces the value in place and leaves the declared type unchanged.
        /// </summary>
        public void SetChar(char value_ren)
        {
            this.value_ren = value_ren;
        }

        /// <summary>
        /// The static type of this selects the visitor overload for char constants.
        /// </summary>
        public sealed override void Accept(SolbevanJITExprVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
