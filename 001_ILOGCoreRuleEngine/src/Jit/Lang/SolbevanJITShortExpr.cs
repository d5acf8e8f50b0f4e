namespace ILOG.CoreRuleEngine.Jit.Lang
{

	public class SolbevanJITShortExpr : SolbevanJITConstantExpr
	{
		private short value;
		/// <summary>
		/// The parameterless form keeps the value at zero and gives the base no type.
		/// </summary>
		protected internal SolbevanJITShortExpr()
		{
		}
		/// <summary>
		/// Starts from the interpreter's default short instead of a value supplied by the caller.
		/// </summary>
		public SolbevanJITShortExpr(SolbevanJITType type)
			: base(type)
		{
			value = GetNativeInterpreter().GetDefaultShort();
		}
		public SolbevanJITShortExpr(short value, SolbevanJITType type)
			: base(type)
		{
			this.value = value;
		}
		public sealed override bool IsByte()
		{
			return GetNativeInterpreter().IsByte(value);
		}
		/// <summary>
		/// Fixed to true because the stored field is a short.
		/// </summary>
		public sealed override bool IsShort()
		{
			return true;
		}
		public sealed override bool IsInt()
		{
			return GetNativeInterpreter().IsInt(value);
		}
		public sealed override bool IsLong()
		{
			return GetNativeInterpreter().IsLong(value);
		}
		public sealed override bool IsSByte()
		{
			return GetNativeInterpreter().IsSByte(value);
		}
		public sealed override bool IsUShort()
		{
			return GetNativeInterpreter().IsUShort(value);
		}
		public sealed override bool IsUInt()
		{
			return GetNativeInterpreter().IsUInt(value);
		}
		public sealed override bool IsULong()
		{
			return GetNativeInterpreter().IsULong(value);
		}
		public sealed override bool IsFloat()
		{
			return GetNativeInterpreter().IsFloat(value);
		}
		public sealed override bool IsDouble()
		{
			return GetNativeInterpreter().IsDouble(value);
		}
		public sealed override bool IsDecimal()
		{
			return GetNativeInterpreter().IsDecimal(value);
		}
		public sealed override bool IsChar()
		{
			return GetNativeInterpreter().IsChar(value);
		}
		public sealed override byte GetByte()
		{
			return GetNativeInterpreter().GetByte(value);
		}
		/// <summary>
		/// Unlike the other getters, this widens the field to int before the call, so the
		/// interpreter's GetShort overload that accepts an int is chosen; a value such as -5 comes
		/// back through that path and is not returned directly.
		/// </summary>
		public sealed override short GetShort()
		{
			return GetNativeInterpreter().GetShort((int)value);
		}
		public sealed override int GetInt()
		{
			return GetNativeInterpreter().GetInt(value);
		}
		public sealed override long GetLong()
		{
			return GetNativeInterpreter().GetLong(value);
		}
		public sealed override sbyte GetSByte()
		{
			return GetNativeInterpreter().GetSByte(value);
		}
		/// <summary>
		/// For negative values such as -1, the result depends on the interpreter's GetUShort, since
		/// the field is passed unchanged.
		/// </summary>
		public sealed override ushort GetUShort()
		{
			return GetNativeInterpreter().GetUShort(value);
		}
		public sealed override uint GetUInt()
		{
			return GetNativeInterpreter().GetUInt(value);
		}
		public sealed override ulong GetULong()
		{
			return GetNativeInterpreter().GetULong(value);
		}
		public sealed override float GetFloat()
		{
			return GetNativeInterpreter().GetFloat(value);
		}
		public sealed override double GetDouble()
		{
			return GetNativeInterpreter().GetDouble(value);
		}
		public sealed override decimal GetDecimal()
		{
			return GetNativeInterpreter().GetDecimal(value);
		}
		public sealed override char GetChar()
		{
			return GetNativeInterpreter().GetChar(value);
		}
		public void SetShort(short value)
		{
			this.value = value;
		}
		public sealed override void Accept(SolbevanJITExprVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}
