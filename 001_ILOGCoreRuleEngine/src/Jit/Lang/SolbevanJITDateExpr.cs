/*
 * Holds a DateTime constant as an expression node. Every numeric query is answered by passing the
 * stored date to the native interpreter obtained from the base class, which decides whether a date
 * can be read as that type and what the converted value is. Unlike the numeric constant nodes, it
 * also overrides IsDate and GetDate and answers them itself. These two are plain overrides, not
 * sealed, so a subclass may redefine them while the numeric queries stay fixed. The value can be
 * replaced through SetDate, and Accept dispatches visitors on this exact class.
 */
namespace ILOG.CoreRuleEngine.Jit.Lang
{
    using System;

    /// <summary>
    /// A constant node storing a DateTime, with its declared expression type kept by the base
    /// class.
    /// </summary>
    public class SolbevanJITDateExpr : SolbevanJITConstantExpr
    {
        /// <summary>
        /// The only stored value; every query reads it afresh, so SetDate changes all later
        /// answers.
        /// </summary>
        private DateTime value_ren;

        protected internal SolbevanJITDateExpr()
        {
        }

        public SolbevanJITDateExpr(SolbevanJITType type)
            : base(type)
        {
            // Without a value, the constant starts from the interpreter's default date.
            value_ren = GetNativeInterpreter().GetDefaultDate();
        }

        public SolbevanJITDateExpr(DateTime value_ren, SolbevanJITType type)
            : base(type)
        {
            this.value_ren = value_ren;
        }

        /// <summary>
        /// Each numeric check passes the DateTime to the interpreter's date overload, so any rule
        /// that lets a date count as a number lives there.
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

        public sealed override bool IsChar()
        {
            return GetNativeInterpreter().IsChar(value_ren);
        }

        /// <summary>
        /// Always true for this class, with no interpreter call.
        /// </summary>
        public override bool IsDate()
        {
            return true;
        }

        /// <summary>
        /// The numeric getters convert the date through the interpreter, so their results follow
        /// its rules and not the DateTime's own fields.
        /// </summary>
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

        public sealed override char GetChar()
        {
            return GetNativeInterpreter().GetChar(value_ren);
        }

        /// <summary>
        /// Returns the stored DateTime as is.
        /// </summary>
        public override System.DateTime GetDate()
        {
            return value_ren;
        }

        /// <summary>
        /// Replaces the value in place and leaves the declared type unchanged.
        /// </summary>
        public void SetDate(System.DateTime value_ren)
        {
            this.value_ren = value_ren;
        }

        /// <summary>
        /// The static type of this selects the visitor overload for date constants.
        /// </summary>
        public sealed override void Accept(SolbevanJITExprVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
