namespace ILOG.CoreRuleEngine.Jit.Lang
{

	public class SolbevanJITSByteExpr : SolbevanJITConstantExpr
	{
		private sbyte value;
		/// <summary>
		/// Leaves the value at the C# default of zero and passes no type to the base constructor.
		/// </summary>
		protected internal SolbevanJITSByteExpr()
		{
		}
		/// <summary>
		/// Typed constant whose value comes from the interpreter's sbyte default instead of from
		/// the caller.
		/// </summary>
		public SolbevanJITSByteExpr(SolbevanJITType type)
			: base(type)
		{
			value = GetNativeInterpreter().GetDefaultSByte();
		}
		public SolbevanJITSByteExpr(sbyte value, SolbevanJITType type)
			: base(type)
		{
			this.value = value;
		}
		public sealed override bool IsByte()
		{
			return GetNativeInterpreter().IsByte(value);
		}
		public sealed override bool IsShort()
		{
			return GetNativeInterpreter().IsShort(value);
		}
		public sealed override bool IsInt()
		{
			return GetNativeInterpreter().IsInt(value);
		}
		public sealed override bool IsLong()
		{
			return GetNativeInterpreter().IsLong(value);
		}
		/// <summary>
		/// Answers true without consulting the interpreter, since the stored value is already an
		/// sbyte.
		/// </summary>
		public sealed override bool IsSByte()
		{
			return true;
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
		/// <summary>
		/// The result for values outside the byte range, such as -1, depends on the interpreter's
		/// GetByte, because the field is passed unchanged.
		/// </summary>
		public sealed override byte GetByte()
		{
			return GetNativeInterpreter().GetByte(value);
		}
		public sealed override short GetShort()
		{
			return GetNativeInterpreter().GetShort(value);
		}
		public sealed override int GetInt()
		{
			return GetNativeInterpreter().GetInt(value);
		}
		public sealed override long GetLong()
		{
			return GetNativeInterpreter().GetLong(value);
		}
		/// <summary>
		/// Returns the stored value directly, with no interpreter call.
		/// </summary>
		public sealed override sbyte GetSByte()
		{
			return value;
		}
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
		public void SetSByte(sbyte value)
		{
			this.value = value;
		}
		public sealed override void Accept(SolbevanJITExprVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}
